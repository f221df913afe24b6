/*
 * Data contract that wraps a single serialized string property, Period.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class CashDrawerReportPayload
    {
        [DataMember]
        public string Period { get; set; }
    }
}
