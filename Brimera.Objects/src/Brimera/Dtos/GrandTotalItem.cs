/*
 * One period entry used by GrandTotals: a period number kept as a string and its begin and end
 * dates. Both dates are non-nullable, so they read as DateTime.MinValue when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class GrandTotalItem
    {
        [DataMember]
        public string PeriodNumber
        {
            get;
            set;
        }

        [DataMember]
        public DateTime BeginDate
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
    }
}
