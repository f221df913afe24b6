/*
 * Report section comparing sales from two origins. In and Out are the two totals, defaulting to
 * lines named "CAISSES" and "PLATEFORMES", and the two lists hold their breakdowns; TotalAll adds
 * the two totals.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class OriginDetailReportItem : ReportItem
    {
        [DataMember]
        public SalesLineComparison In { get; set; } = new SalesLineComparison() { Name = "CAISSES" };

        [DataMember]
        public SalesLineComparison Out { get; set; } = new SalesLineComparison() { Name = "PLATEFORMES" };

        [DataMember]
        public List<SalesLineComparison> DetailInList { get; set; } = new List<SalesLineComparison>();

        [DataMember]
        public List<SalesLineComparison> DetailOutList { get; set; } = new List<SalesLineComparison>();

        public OriginDetailReportItem() { }

        public OriginDetailReportItem(string title)
        {
            this.Title = title;
        }

        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Reads In.Value and Out.Value directly, so it throws if either property has been set to
        /// null.
        /// </summary>
        public decimal TotalAll
        {
            get
            {
                return In.Value + Out.Value;
            }
        }
    }
}
