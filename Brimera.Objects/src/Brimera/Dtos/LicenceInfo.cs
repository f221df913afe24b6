/*
 * Describes a licence: its id and level as strings, its end date, and the remaining days as a
 * double, which can carry a fractional day. Nothing here derives RemainingDays from EndDate or
 * keeps the two in step.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class LicenceInfo
    {
        [DataMember]
        public string LicenceId
        {
            get;
            set;
        }
        [DataMember]
        public double RemainingDays
        {
            get;
            set;
        }
        [DataMember]
        public DateTime EndDate
        {
            get;
            set;
        }
        [DataMember]
        public string LicenceLevel
        {
            get;
            set;
        }
    }
}
