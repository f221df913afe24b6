/*
 * Data contract for a request carrying a cash drawer code, an amount and a comment for opening a
 * cash fund.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads;

[DataContract]
public class OpenCashFundRequest
{
   [DataMember] public string CashDrawerCode { get; set; }
   [DataMember] public decimal Value { get; set; }
   [DataMember] public string Comment { get; set; }
}
