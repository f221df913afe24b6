/*
 * Selects which statistics to request for an optional date range. It uses fourteen boolean flags
 * that match the fourteen arrays of StatDataResult in number and order, from by hour through lost
 * sales. The default constructor leaves both dates null and all flags false. The copy constructor
 * duplicates another filter so a caller can change the copy without affecting the source.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class StatDataFilter
    {
        public StatDataFilter()
        {
            
        }

        /// <summary>
        /// Throws NullReferenceException when filter is null. All sixteen properties are copied.
        /// The dates and flags are value types, so the copy shares no state with its source. Any
        /// property added to the class must also be added here, or the copy keeps its default
        /// value.
        /// </summary>
        public StatDataFilter(StatDataFilter filter)
        {
            BeginDate = filter.BeginDate;
            EndDate = filter.EndDate;
            WithStatsByHour = filter.WithStatsByHour;
            WithStatsByDay = filter.WithStatsByDay;
            WithStatsByDayOfWeek = filter.WithStatsByDayOfWeek;
            WithStatsByMonth = filter.WithStatsByMonth;
            WithStatsByYear = filter.WithStatsByYear;
            WithStatsForTotal = filter.WithStatsForTotal;
            WithStatsBySalesType = filter.WithStatsBySalesType;
            WithStatsByProductCategory = filter.WithStatsByProductCategory;
            WithStatsByProductLine = filter.WithStatsByProductLine;
            WithStatsByPaymentType = filter.WithStatsByPaymentType;
            WithStatsForCancelled = filter.WithStatsForCancelled;
            WithStatsForOffered = filter.WithStatsForOffered;
            WithStatsForDiscount = filter.WithStatsForDiscount;
            WithStatsForLost = filter.WithStatsForLost;
        }

        [DataMember]
        public DateTime? BeginDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public bool WithStatsByHour { get; set; }

        [DataMember]
        public bool WithStatsByDay { get; set; }

        [DataMember]
        public bool WithStatsByDayOfWeek { get; set; }

        [DataMember]
        public bool WithStatsByMonth { get; set; }

        [DataMember]
        public bool WithStatsByYear { get; set; }

        [DataMember]
        public bool WithStatsForTotal { get; set; }

        [DataMember]
        public bool WithStatsBySalesType { get; set; }

        [DataMember]
        public bool WithStatsByProductCategory { get; set; }

        [DataMember]
        public bool WithStatsByProductLine { get; set; }

        [DataMember]
        public bool WithStatsByPaymentType { get; set; }

        [DataMember]
        public bool WithStatsForCancelled { get; set; }

        [DataMember]
        public bool WithStatsForOffered { get; set; }

        [DataMember]
        public bool WithStatsForDiscount { get; set; }

        [DataMember]
        public bool WithStatsForLost { get; set; }
    }
}
