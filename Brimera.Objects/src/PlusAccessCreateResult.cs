using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Le Hub confirme la création du compte du magasin.
    /// </summary>
    [DataContract]
    public class PlusAccessCreateResult
    {
        /// <summary>Identifiant du magasin.</summary>
        [DataMember]
        public string PosId { get; set; }

        /// <summary>Le compte existait déjà : rien n'a été créé cette fois.</summary>
        [DataMember]
        public bool AlreadyExisted { get; set; }

        /// <summary>Le courriel de confirmation a été envoyé.</summary>
        [DataMember]
        public bool CredentialsSent { get; set; }

        /// <summary>
        /// Parameterless constructor kept for deserializers that need one.
        /// </summary>
        public PlusAccessCreateResult() { }
    }
}
