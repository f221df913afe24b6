using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Outcome of an inventory recording : its code.
    /// </summary>
    [DataContract]
    public class CashBookInventoryResult
    {
        /// <summary>
        /// Outcome code of the recording, read by the register.
        /// </summary>
        [DataMember]
        public string Code { get; set; }
    }
}
