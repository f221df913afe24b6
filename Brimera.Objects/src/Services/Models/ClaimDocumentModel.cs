/*
 * Renders a claim document as one blank line followed by the inherited LineItems, each converted
 * to printable rows by the shared TextItemsHelper.Default formatter at compact or standard line
 * width.
 */
using Brimera.Objects.Services;

namespace Brimera.Objects.Services.Models;

public class ClaimDocumentModel : ReportModelBase
{
    public ClaimDocumentModel(SalesOrder salesOrder,
                              List<SalesOrderDetail> salesOrderDetails,
                              string printerUserLogin,
                              string printerPosMachineName)
    {
    }

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        var textItems = new List<TextItem>
        {
            TextItemsHelper.Default.GetTextItemEmpty(compactMode)
        };

        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(this.LineItems, compactMode));
        return textItems;
    }
}
