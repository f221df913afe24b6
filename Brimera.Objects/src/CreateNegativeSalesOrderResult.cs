using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// On failure ErrorMessage is set; on success NegativeSalesOrder holds the created ticket.
    /// </summary>
    [DataContract]
    public class CreateNegativeSalesOrderResult
    {
        [DataMember]
        public SalesOrder? NegativeSalesOrder { get; set; }

        /// <summary>
        /// Error message if the operation failed; null otherwise.
        /// </summary>
        [DataMember]
        public string? ErrorMessage { get; set; }
    }
}
