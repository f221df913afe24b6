/*
 * Data contract for one reprinted-document record: which document and ticket it concerns, the
 * reprint and line numbers, the document type, the operator code, the GDH value, signature fields
 * and the software version. Each property is serialised under its own name by the
 * DataContractSerializer.
 */
namespace Brimera.Objects
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DocumentDuplicata
    {
        [DataMember]
        public string Identifiant { get; set; }
        [DataMember]
        public string Numero_document { get; set; }
        [DataMember]
        public int Numero_reimpression { get; set; }
        [DataMember]
        public int Numero_ligne { get; set; }
        [DataMember]
        public string Numero_ticket { get; set; }
        [DataMember]
        public string Type_document { get; set; }
        [DataMember]
        public string Code_operateur { get; set; }
        [DataMember]
        public string GDH { get; set; }
        [DataMember]
        public string Report_signature { get; set; }
        [DataMember]
        public string Signature { get; set; }
        [DataMember]
        public string Version_logiciel { get; set; }
    }
}
