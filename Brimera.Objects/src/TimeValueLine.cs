/*
 * Serializable record pairing an integer Hour with three decimal values; its auto-properties are
 * set without change notification.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class TimeValueLine : BaseObject
    {
        [DataMember]
        public int Hour { get; set; }
        [DataMember]
        public decimal Value1 { get; set; }
        [DataMember]
        public decimal Value2 { get; set; }
        [DataMember]
        public decimal Value3 { get; set; }
    }
}
