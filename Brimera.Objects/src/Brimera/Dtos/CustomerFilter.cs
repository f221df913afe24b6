/*
 * Customer search criteria. The nullable MaxStatus and Page let a caller leave either one unset.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class CustomerFilter {

        [DataMember]
        public string Keywords { get; set; }

        [DataMember]
        public string AccountNumber { get; set; }

        [DataMember]
        public int? MaxStatus { get; set; }

        [DataMember]
        public int? Page { get; set; }
    }
}
