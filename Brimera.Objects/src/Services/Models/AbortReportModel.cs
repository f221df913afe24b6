/*
 * Builds a printable report of cancelled sales orders from event logs. The constructor filters and
 * sorts the logs, sets Count and TotalValue, and writes a heading, a summary line and two lines
 * per cancellation into LineItems. ToTextItems only hands those finished lines to the shared text
 * helper, so the report content is fixed once construction ends.
 */
using System.Text.RegularExpressions;

namespace Brimera.Objects.Services.Models;

public class AbortReportModel : ReportModelBase
{
    #region Constructors

    public AbortReportModel()
    {

    }

    public AbortReportModel(IEnumerable<EventLog> eventLogs)
    {
        Title = "ABANDONS";

        // Only logs with category "COMMANDE" and type CancelSalesOrder count, and sorting by date
        // makes the detail lines print in time order.
        var rows = eventLogs
            .Where(log => log.Category == "COMMANDE" && log.Type == EEventLogType.CancelSalesOrder)
            .OrderBy(log => log.Date)
            .ToList();

        Count = rows.Count;

        // Absolute values are summed, so a cancellation logged as -12.50 adds 12.50 to the total.
        TotalValue = rows.Sum(log => Math.Abs(log.Value));

        LineItems.Clear();
        LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3));
        LineItems.Add(new TextLineItem(null, ETextAlignment.Center, EFontSize.Small));
        LineItems.Add(new NameValueTextLineItem($"{Count}{(Count > 1 ? " ABANDONS" : " ABANDON")}", ":", TotalValue.ToString("0.00"), ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold, 0, 0));
        LineItems.Add(new TextLineItem());

        foreach (var eventLog in rows)
        {
            // The lazy first group stops at the first " : ", so "ABANDON COMMANDE 42 : Menu. TOTAL
            // : 9.00" gives "42" and "Menu". Without a match, SourceInfo is used and no label is
            // shown.
            var match = Regex.Match(eventLog.Message ?? string.Empty, @"^ABANDON COMMANDE (.*?) : (.*)\. TOTAL : ", RegexOptions.Singleline);
            var sourceInfo = match.Success ? match.Groups[1].Value.Trim() : eventLog.SourceInfo;
            var label = match.Success ? match.Groups[2].Value.Trim() : null;

            LineItems.Add(new NameValueTextLineItem($"{eventLog.Date:dd/MM HH:mm} {sourceInfo}", string.Empty, Math.Abs(eventLog.Value).ToString("0.00"), ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold, 0, 0));
            // Blank parts are dropped before joining, so a missing label leaves no trailing " - ".
            LineItems.Add(new TextLineItem(string.Join(" - ", new[] { eventLog.UserLogin, eventLog.PosMachineName, label }.Where(it => !string.IsNullOrWhiteSpace(it))), ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal));
        }
    }

    #endregion

    #region Public Properties

    public int Count { get; set; }

    public decimal TotalValue { get; set; }

    #endregion

    #region Public Methods

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        return TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode).ToList();
    }

    #endregion
}
