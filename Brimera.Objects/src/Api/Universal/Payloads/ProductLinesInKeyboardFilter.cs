/*
 * Filter for product lines tied to a keyboard: an int Keyboard value, a search-all flag and the
 * general ProductFilters.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductLinesInKeyboardFilter
    {
        [DataMember]
        public int Keyboard { get; set; }

        [DataMember]
        public bool SearchInAll { get; set; }

        [DataMember]
        public ProductFilters ProductFilters { get; set; }
    }
}
