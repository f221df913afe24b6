/*
 * Builds the cash-fund section of a report. The constructor stores the CashFund and, when it is
 * not null, writes a title, a block of totals and a list of movements into LineItems; a null fund
 * leaves LineItems empty. HasCheckpoint chooses between two totals blocks: a detailed cash audit
 * with counted cash, difference and carry-forward, or a shorter balance summary. ToTextItems only
 * converts the stored lines, so changing CashFund after construction does not change the output.
 */
namespace Brimera.Objects.Services.Models;

public class CashFundReportModel : ReportModelBase
{
    /// <summary>
    /// Sets nothing here, so CashFund stays null.
    /// </summary>
    public CashFundReportModel()
    {
    }

    public CashFundReportModel(CashFund cashFund)
    {
        Title = "FONDS DE CAISSE";
        CashFund = cashFund;

        var lineItems = LineItems;
        // Clearing the inherited list first means the report holds only the lines written below.
        lineItems.Clear();

        if (CashFund != null)
        {
            lineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3));
            // A small line with null text separates the title from the figures, as in
            // AbortReportModel.
            lineItems.Add(new TextLineItem(null, ETextAlignment.Center, EFontSize.Small));

            // In both branches every figure is read from CashFund properties as it stands; none is
            // computed in this model.
            if (CashFund.HasCheckpoint)
            {
                // Cash fund operations
                lineItems.Add(new NameValueTextLineItem("FOND D'OUVERTURE ESPECES", ":", $"{CashFund.CashOpeningValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                lineItems.Add(new NameValueTextLineItem("APPORT ESPECES", ":", $"{CashFund.CashContributionValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                lineItems.Add(new NameValueTextLineItem("SORTIE ESPECES", ":", $"{CashFund.CashWithdrawalValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));

                // Cash sales
                lineItems.Add(new NameValueTextLineItem("ESPECES ENCAISSEES", ":", $"{CashFund.CashSalesValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                lineItems.Add(new NameValueTextLineItem("THEORIQUE ESPECES", ":", $"{CashFund.CashTheoreticalValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));

                // Cash audit
                lineItems.Add(new NameValueTextLineItem("COMPTE ESPECES", ":", CashFund.IsCashNotCounted ? "NON COMPTE" : $"{CashFund.CashCountedValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                // When cash was not counted, the counted value reads "NON COMPTE" and the
                // difference line is left out, because there is no count to compare.
                if (!CashFund.IsCashNotCounted)
                {
                    lineItems.Add(new NameValueTextLineItem("ECART ESPECES", ":", $"{CashFund.CashDifferenceValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                }
                // The reason line depends only on a non-blank reason, not on whether cash was
                // counted.
                if (!string.IsNullOrWhiteSpace(CashFund.CashDifferenceReason))
                {
                    lineItems.Add(new NameValueTextLineItem("MOTIF DE L'ECART", ":", CashFund.CashDifferenceReason, ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                }

                // Cash carry forward
                lineItems.Add(new NameValueTextLineItem("PRELEVEMENT DE CLOTURE", ":", $"{CashFund.CashClosingWithdrawalValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                lineItems.Add(new NameValueTextLineItem("FOND REPRIS", ":", $"{CashFund.CashCarriedForwardValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
            }
            else
            {
                // Without a checkpoint, the lines show the starting fund, contributions, declared
                // cash receipts, withdrawals and the resulting balance.
                lineItems.Add(new NameValueTextLineItem("FOND DEPART ESPECES", ":", $"{CashFund.TotalInitialValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                lineItems.Add(new NameValueTextLineItem("APPORT ESPECES", ":", $"{CashFund.TotalInValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                lineItems.Add(new NameValueTextLineItem("ENCAISSEMENT DECLARE ESPECES", ":", $"{CashFund.TotalCashInValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                lineItems.Add(new NameValueTextLineItem("SORTIE ESPECES", ":", $"{CashFund.TotalOutValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                lineItems.Add(new NameValueTextLineItem("SOLDE FOND ESPECES", ":", $"{CashFund.TotalValue:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
            }

            // The movement list follows whichever totals block was written.
            lineItems.Add(new TextLineItem());
            lineItems.Add(new TextLineItem("DETAILS DES MOUVEMENTS", ETextAlignment.Center, EFontSize.Normal));
            lineItems.Add(new TextLineItem());
            // Each movement prints four lines: type and category, the labelled value, the comment
            // (prefixed even when empty), then a blank separator.
            foreach (var cashFundItem in CashFund.TransactionCashFundItems)
            {
                lineItems.Add(new TextLineItem(cashFundItem.Type + " - " + cashFundItem.Category, ETextAlignment.Left, EFontSize.Normal));
                lineItems.Add(new NameValueTextLineItem(cashFundItem.ValueTypeLabel, ":", $"{cashFundItem.Value:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
                lineItems.Add(new TextLineItem("COMMENT. : " + cashFundItem.Comment, ETextAlignment.Left, EFontSize.Normal));
                lineItems.Add(new TextLineItem());
            }
        }
    }

    #region Public Properties

    /// <summary>
    /// Set by the constructor. The null check there tests this property, not the parameter.
    /// </summary>
    public CashFund CashFund { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns the stored lines as converted by the helper, with no leading empty item.
    /// </summary>
    public override List<TextItem> ToTextItems(bool compactMode)
    {
        var lineItems = LineItems;

        var textItems = new List<TextItem>();
        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(lineItems, compactMode));

        return textItems;
    }

    #endregion
}
