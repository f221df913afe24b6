/*
 * Data shapes for batch name translation: an item carries an index, page id and French name; a
 * result carries an index with English, Spanish and German names.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using Brimera.Objects.Services;

namespace Brimera.Objects.Services
{
    public class ProductPageBatchTranslationItem
    {
        public int Index { get; set; }
        public string ProductPageId { get; set; }
        public string NameFR { get; set; }
    }

    public class ProductPageBatchTranslationResult
    {
        public int Index { get; set; }
        public string NameEN { get; set; }
        public string NameES { get; set; }
        public string NameDE { get; set; }
    }
}
