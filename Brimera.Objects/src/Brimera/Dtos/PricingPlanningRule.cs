/*
 * A named rule that can be switched on and off, with a set of days and a begin and end time. Each
 * time is split into separate hour and minute ints. The rule also carries a keyboard number and a
 * price type. The class checks no ranges, and nothing here says whether the end may come before
 * the begin.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class PricingPlanningRule
    {
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public bool IsActive
        {
            get;
            set;
        }

        /// <summary>
        /// An int array that can be null or empty; the code here gives no mapping from numbers to
        /// weekdays.
        /// </summary>
        [DataMember]
        public int[] Days
        {
            get;
            set;
        }

        [DataMember]
        public int BeginTimeHour
        {
            get;
            set;
        }

        [DataMember]
        public int BeginTimeMinute
        {
            get;
            set;
        }

        [DataMember]
        public int EndTimeHour
        {
            get;
            set;
        }

        [DataMember]
        public int EndTimeMinute
        {
            get;
            set;
        }

        [DataMember]
        public int KeyboardNumber
        {
            get;
            set;
        }

        [DataMember]
        public int PriceType
        {
            get;
            set;
        }
    }
}
