/*
 * A titled report section whose line items keep their concrete BaseLineItem subtype through JSON
 * serialization.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brimera.Objects.Models
{
    public class ReportSection
    {
        public string Title { get; set; }

        [JsonProperty(ItemTypeNameHandling = TypeNameHandling.Auto)]
        public List<BaseLineItem> LineItems { get; set; } = new List<BaseLineItem>();
    }
}
