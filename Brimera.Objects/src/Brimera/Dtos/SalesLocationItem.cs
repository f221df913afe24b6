/*
 * Serializable item placed on a sales location by integer top, left, width and height values, with
 * a name, a sales type string, and background and foreground colors.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class SalesLocationItem
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string SalesType { get; set; }
        [DataMember]
        public int Top { get; set; }
        [DataMember]
        public int Left { get; set; }
        [DataMember]
        public int Width { get; set; }
        [DataMember]
        public int Height { get; set; }
        [DataMember]
        public string BackColor { get; set; }
        [DataMember]
        public string ForeColor { get; set; }
    }
}
