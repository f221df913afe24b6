using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Request naming the cash book to inspect or to act on.
    /// </summary>
    [DataContract]
    public class CashFundStateRequest
    {
        /// <summary>
        /// Code of the drawer inspected or acted on.
        /// </summary>
        [DataMember]
        public string CashDrawerCode { get; set; }
    }
}
