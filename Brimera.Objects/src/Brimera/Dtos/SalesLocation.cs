/*
 * Describes a named sales location with an ordering index, a background color and an array of
 * positioned SalesLocationItem entries.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class SalesLocation
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int OrderIndex { get; set; }
        [DataMember]
        public string BackColor { get; set; }
        [DataMember]
        public SalesLocationItem[] Items { get; set; }
    }
}
