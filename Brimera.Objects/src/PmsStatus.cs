/*
 * Serializable on/off flags describing which PMS integrations are active.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class PmsStatus
    {
        [DataMember]
        public bool ApaleoActive { get; set; }
        [DataMember]
        public bool GeHoActive { get; set; }

        [DataMember]
        public bool ApaleoZTransfer { get; set; }
    }
}
