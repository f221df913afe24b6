using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>RenriLia.Plus -> Hub : création du compte du magasin.</summary>
    [DataContract]
    public class PlusAccessCreateRequest
    {
        /// <summary>
        /// ApiKey has no secret converter, so it is serialized as plain text like the other fields.
        /// </summary>
        [DataMember]
        public string PosId { get; set; }

        [DataMember]
        public string ApiKey { get; set; }

        /// <summary>Nom du magasin.</summary>
        [DataMember]
        public string StoreName { get; set; }

        /// <summary>E-mail saisi dans la demande d'accès.</summary>
        [DataMember]
        public string Email { get; set; }

        /// <summary>Régénération volontaire de la clé d'API.</summary>
        [DataMember]
        public bool RenewCredentials { get; set; }

        /// <summary>
        /// Sent to the Hub along with the request. Nothing in this file sets or reads it.
        /// </summary>
        [DataMember]
        public bool ConnectionProven { get; set; }

        public PlusAccessCreateRequest() { }
    }
}
