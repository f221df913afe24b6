/*
 * Data-contract record of an invoice number with its document type and signature version string.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class TypeFacture
    {
        /// <summary>
        /// A const, so it is not serialized, and nothing in this class assigns it to
        /// Version_signature.
        /// </summary>
        public const string Version2 = "2";

        [DataMember]
        public string Numero_facture { get; set; }

        [DataMember]
        public string Type_document { get; set; }

        [DataMember]
        public string Version_signature { get; set; }
    }
}
