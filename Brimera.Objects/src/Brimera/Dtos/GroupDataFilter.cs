/*
 * Selects a date range, a cash drawer code, a closed POS machine name and the day and month line
 * sets to request, with flag names that match lists in GroupDataResult. The default constructor
 * leaves the dates null, the flags false and the strings null. The copy constructor duplicates
 * another filter property by property, so a caller can adjust the copy without touching the
 * source. All the copied members are values or immutable strings.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class GroupDataFilter
    {
        public GroupDataFilter()
        {
            
        }

        /// <summary>
        /// Throws NullReferenceException if filter is null. Every property has to be listed here; a
        /// property added to the class but not to this list keeps its default value in the copy.
        /// </summary>
        public GroupDataFilter(GroupDataFilter filter)
        {
            BeginDate = filter.BeginDate;
            EndDate = filter.EndDate;
            WithDaySalesDetailLines = filter.WithDaySalesDetailLines;
            WithDayCashInSalesOrderLines = filter.WithDayCashInSalesOrderLines;
            WithDayCashInCashControlLine = filter.WithDayCashInCashControlLine;
            WithDaySalesHeaderLines = filter.WithDaySalesHeaderLines;
            WithMonthSalesDetailLines = filter.WithMonthSalesDetailLines;
            WithMonthCashInSalesOrderLines = filter.WithMonthCashInSalesOrderLines;
            WithMonthSalesHeaderLines = filter.WithMonthSalesHeaderLines;
            CashDrawerCode = filter.CashDrawerCode;
            ClosedPosMachineName = filter.ClosedPosMachineName;
        }

        [DataMember]
        public DateTime? BeginDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public bool WithDaySalesDetailLines { get; set; }

        [DataMember]
        public bool WithDayCashInSalesOrderLines { get; set; }

        [DataMember]
        public bool WithDayCashInCashControlLine { get; set; }

        [DataMember]
        public bool WithDaySalesHeaderLines { get; set; }

        [DataMember]
        public bool WithMonthSalesDetailLines { get; set; }

        [DataMember]
        public bool WithMonthCashInSalesOrderLines { get; set; }

        [DataMember]
        public bool WithMonthSalesHeaderLines { get; set; }

        [DataMember]
        public string CashDrawerCode { get; set; }

        [DataMember]
        public string ClosedPosMachineName { get; set; }
    }
}
