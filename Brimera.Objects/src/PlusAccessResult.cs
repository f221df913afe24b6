using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// The credentials handed back by the Hub.
    /// </summary>
    [DataContract]
    public class PlusAccessResult
    {
        /// <summary>
        /// Store identifier. ReadReply treats an empty PosId as failure.
        /// </summary>
        [DataMember]
        public string PosId { get; set; }

        /// <summary>True : the account already existed — nothing was created this time.</summary>
        [DataMember]
        public bool AlreadyExisted { get; set; }

        /// <summary>False : no e-mail with the credentials went out.</summary>
        [DataMember]
        public bool CredentialsSent { get; set; }

        /// <summary>
        /// Addresses and key given back with the store account. ApiKey is a plain string that
        /// ObjectHelper serializes with no secret converter.
        /// </summary>
        [DataMember]
        public string BaseUrl { get; set; }

        [DataMember]
        public string PortalUrl { get; set; }

        [DataMember]
        public string ApiKey { get; set; }

        public PlusAccessResult() { }
    }
}
