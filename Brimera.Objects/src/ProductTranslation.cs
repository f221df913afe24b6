using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Same contract as ProductTraduction; a DataContract name differs by type name, so the two
    /// serialize under different names.
    /// </summary>
    [DataContract]
    public class ProductTranslation
    {
        ///<summary>Valeur du champ ExternalRef du produit. Clé de représentation du produit dans le magasin.</summary>
        [DataMember]
        public string Key { get; set; }

        /// <summary>Traductions du nom du produit pour fonds de tiroirs.</summary>
        [DataMember]
        public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();

        /// <summary>Traductions de la description du produit pour le catalogue en ligne.</summary>
        [DataMember]
        public Dictionary<string, string> CatalogDescriptions { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Null for an unknown language or a null dictionary; a null lang throws from TryGetValue.
        /// </summary>
        public string GetName(string lang)
        {
            return Names != null && Names.TryGetValue(lang, out string value) ? value : null;
        }

        /// <summary>
        /// A dictionary left null by deserialization is recreated before the write; an existing
        /// entry is replaced.
        /// </summary>
        public void SetName(string lang, string value)
        {
            if (Names == null) Names = new Dictionary<string, string>();
            Names[lang] = value;
        }

        public string GetCatalogDescription(string lang)
        {
            return CatalogDescriptions != null && CatalogDescriptions.TryGetValue(lang, out string value) ? value : null;
        }

        /// <summary>
        /// Same lazy creation as SetName, for catalog descriptions.
        /// </summary>
        public void SetCatalogDescription(string lang, string value)
        {
            if (CatalogDescriptions == null) CatalogDescriptions = new Dictionary<string, string>();
            CatalogDescriptions[lang] = value;
        }
    }
}
