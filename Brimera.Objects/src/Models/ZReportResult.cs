/*
 * Result of a Z report: currency, total sales and payments, its sections and an info text, with
 * the currency defaulting to euro.
 */
using System.Collections.Generic;

namespace Brimera.Objects.Models
{
    public class ZReportResult
    {
        public string CurrencySymbol { get; set; } = "€";
        public string CurrencyCode { get; set; } = "EUR";
        public decimal TotalSales { get; set; }
        public decimal TotalPayments { get; set; }
        public List<ReportSection> Sections { get; set; } = new List<ReportSection>();
        public string ReportInfo { get; set; }
    }
}
