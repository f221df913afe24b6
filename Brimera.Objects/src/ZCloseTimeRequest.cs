/*
 * Carries an hour and minute pair as two data-contract ints, with no range check.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ZCloseTimeRequest
    {
        [DataMember]
        public int Hours { get; set; }
        [DataMember]
        public int Minutes { get; set; }

        public ZCloseTimeRequest()
        {
        }
    }
}
