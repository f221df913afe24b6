/*
 * Report of validated cancellations that renders its title and the line items held by the base
 * report as text items.
 */
using Brimera.ApplicationObjects;

namespace Brimera.Objects.Services.Models
{
    public class CancellationReportModel : ReportModelBase
    {
        public CancellationReportModel(IEnumerable<SalesHeaderLine> cancelledSalesOrderHeaderLines, IEnumerable<SalesDetailLine> cancelledSalesOrderDetailLines)
        {
            Title = "DETAIL ABANDONS VALIDÉS";
        }

        /// <summary>
        /// compactMode is passed unchanged to the helper that formats each line item.
        /// </summary>
        public override List<TextItem> ToTextItems(bool compactMode)
        {
            var textItems = new List<TextItem>();

            textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

            return textItems;
        }
    }
}
