/*
 * Summary of a sales order: close date, receipt number and amount due.
 */
using System;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    public class SalesOrderHeader
    {
        public DateTime ClosedDate { get; set; }

        public string ReceiptNumber { get; set; }

        public decimal TotalDue { get; set; }
    }
}
