/*
 * Holds grouped sales output: a date range and two sequences of SalesGroupResultLine, one for
 * sales groups and one for time groups. Each line gives a group name with due and loss totals.
 * Neither class carries data contract attributes.
 */
using System;
using System.Collections.Generic;

namespace Brimera.Dtos
{
    public class SalesGroupResultLine
    {
        public string GroupName { get; set; }
        public decimal TotalDueTaxIncluding { get; set; }
        public decimal TotalDueTaxExcluding { get; set; }
        /// <summary>
        /// The quantities and TotalCost are doubles, while the tax-including and tax-excluding
        /// amounts are decimals.
        /// </summary>
        public double TotalDueQuantity { get; set; }

        public decimal TotalLossTaxIncluding { get; set; }
        public decimal TotalLossTaxExcluding { get; set; }
        public double TotalLossQuantity { get; set; }

        public double TotalCost { get; set; }
    }

    public class SalesGroupResult
    {
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public IEnumerable<SalesGroupResultLine> SalesLines { get; set; }
        public IEnumerable<SalesGroupResultLine> TimeLines { get; set; }
    }
}
