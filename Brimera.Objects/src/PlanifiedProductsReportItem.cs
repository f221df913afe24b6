/*
 * Two nested report item types: the outer one carries a title, a subtitle and per-product items,
 * and each of those carries a product name, a stored total quantity and its lines.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class PlanifiedProductsReportItem : ReportItem
    {
        public PlanifiedProductsReportItem()
        {
            // The list starts empty, so a report can be filled by adding to it.
            PlanifiedProductReportItems = new List<PlanifiedProductReportItem>();
        }
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string SubTitle { get; set; }

        [DataMember]
        public List<PlanifiedProductReportItem> PlanifiedProductReportItems { get; set; }
    }

    [DataContract]
    public class PlanifiedProductReportItem : ReportItem
    {
        public PlanifiedProductReportItem()
        {
            PlanifiedProductLines = new List<PlanifiedProductLine>();
        }
        /// <summary>
        /// Stored as given; nothing here sums it from the lines.
        /// </summary>
        [DataMember]
        public double TotalQty { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public List<PlanifiedProductLine> PlanifiedProductLines { get; set; }
    }
}
