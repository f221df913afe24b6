/*
 * Data contract for a transfer outcome: a status, an error message and a receipt number.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ApaleoTransferResult
    {
        [DataMember] public EApaleoTransferStatus Status { get; set; }
        [DataMember] public string ErrorMessage { get; set; }
        [DataMember] public string ReceiptNumber { get; set; }
    }
}
