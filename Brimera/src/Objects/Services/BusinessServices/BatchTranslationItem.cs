/*
 * Holds product texts for translation in a batch: an item carries a French name and description,
 * and a result carries English, Spanish and German names plus descriptions in four languages, each
 * tagged with an Index.
 */
namespace Brimera.Objects.Services.BusinessServices
{
    public class BatchTranslationItem
    {
        public int Index { get; set; }
        public string ExternalRef { get; set; }
        public string NameFR { get; set; }
        public string DescriptionFR { get; set; }
    }

    public class BatchTranslationResult
    {
        public int Index { get; set; }
        public string NameEN { get; set; }
        public string NameES { get; set; }
        public string NameDE { get; set; }
        /// <summary>
        /// Unlike the names, the result's descriptions include French, so a result can carry its
        /// own French description.
        /// </summary>
        public string DescFR { get; set; }
        public string DescEN { get; set; }
        public string DescES { get; set; }
        public string DescDE { get; set; }
    }
}
