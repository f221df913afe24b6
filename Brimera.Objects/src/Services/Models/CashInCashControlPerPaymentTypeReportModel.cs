/*
 * Builds a printable report of declared payment amounts from cash drawer control items and turns
 * it into text items. The constructor drops loss and excess entries and fills
 * CashControlReportItem. It then takes the total from it and rebuilds LineItems as a title, the
 * total, a blank line, and for each item its declared value, any nonzero gap, and its tip or
 * excess control lines. ToTextItems first passes each line through SplitControlLine, then hands
 * the result to TextItemsHelper for wrapping.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models;

/// <summary>
/// Declared amounts per payment type, with the gap against the expected
/// value and any tip or excess control lines.
/// </summary>
public class CashInCashControlPerPaymentTypeReportModel
  : ReportModelBase
{
  public CashControlReportItem CashControlReportItem { get; set; } = new();

  public CashInCashControlPerPaymentTypeReportModel()
  {
  }

  public CashInCashControlPerPaymentTypeReportModel(
    List<CashDrawerControlItem> cashDrawerControlItems)
  {
    Title = "REGLEMENTS DECLARES";
    // Both the raw codes and their labels are listed, so an item is excluded whether its Type
    // holds the code or the label.
    var gapTypes = new[]
    {
      "PERTE",
      "EXCEDENT",
      PaymentType.GetPaymentTypeLabel("PERTE"),
      PaymentType.GetPaymentTypeLabel("EXCEDENT")
    };
    CashControlReportItem.Fill(
      CashControlReportItem,
      cashDrawerControlItems.Where(
        it => !gapTypes.Contains(it.Type)).ToList(),
      true);

    TotalValue = CashControlReportItem.Total;

    LineItems.Clear();
    LineItems.Add(new TextLineItem(
      Title,
      ETextAlignment.Center,
      EFontSize.Header3, EFontWeight.Normal, EFontStyle.Normal,
      false));
    LineItems.Add(new TextLineItem(
      $"TOTAL : {TotalValue:0.00}",
      ETextAlignment.Center,
      EFontSize.Header3, EFontWeight.Normal, EFontStyle.Normal,
      false));
    LineItems.Add(new TextLineItem());
    foreach (var controlItem in CashControlReportItem.CashDrawerControlItems)
    {
      // A missing declaration prints as 0.00, but no gap line follows, because the gap is computed
      // only when UserValue has a value.
      var declared = controlItem.UserValue ?? 0m;
      LineItems.Add(new NameValueTextLineItem(
        controlItem.PaymentTypeLabel,
        ":",
        declared.ToString("0.00"),
        ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal));

      // The gap is the declared value minus the report value. For example, declaring 95 against
      // 100 gives -5, shown as "MANQUE -5.00".
      var gap = controlItem.UserValue.HasValue
        ? controlItem.UserValue.Value - controlItem.ReportValue
        : (decimal?)null;
      if (gap.HasValue && gap.Value != 0m)
      {
        LineItems.Add(new NameValueTextLineItem(
          "  ÉCART",
          ":",
          GapText(gap.Value),
          ETextAlignment.Left, EFontSize.Small, EFontWeight.Normal));
      }

      foreach (var pocketLine in new[]
               {
                 controlItem.TipControlLine,
                 controlItem.ExcessControlLine
               })
      {
        if (pocketLine is null)
        {
          continue;
        }

        LineItems.Add(new TextLineItem(
          "  " + pocketLine,
          ETextAlignment.Left, EFontSize.Small, EFontWeight.Normal,
          EFontStyle.Normal, false));
      }
    }
  }

  public decimal TotalValue
  {
    get; set;
  }

  /// <summary>
  /// Records the received amount as both the report and the declared
  /// value. When nothing was received the line is left untouched.
  /// Returns true when the line was updated.
  /// </summary>
  public static bool ApplyReceivedCommitment(
    CashDrawerControlItem item,
    decimal received)
  {
    // A zero amount leaves both values of the line unchanged and reports false.
    if (received == 0m)
    {
      return false;
    }

    item.ReportValue = received;
    item.UserValue = received;
    return true;
  }

  /// <summary>
  /// The sign of a negative gap is kept in the text. Zero would read "EXCÉDENT +0.00", but the
  /// constructor never passes zero.
  /// </summary>
  public static string GapText(decimal gap)
    => gap < 0m
      ? $"MANQUE {gap:0.00}"
      : $"EXCÉDENT +{gap:0.00}";

  public bool HasDeclaredCount
  {
    get; set;
  }

  public override List<TextItem> ToTextItems(bool compactMode)
  {
    var width = compactMode
      ? TextItemsHelper.Default.CompactLineCharCount
      : TextItemsHelper.Default.StandardLineCharCount;

    // Split long control lines at their field breaks before wrapping.
    var fitted = new List<BaseLineItem>();
    foreach (var lineItem in LineItems)
    {
      fitted.AddRange(SplitControlLine(lineItem, width));
    }

    var items = new List<TextItem>();
    items.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(
      fitted,
      compactMode));
    return items;
  }

  private static IEnumerable<BaseLineItem> SplitControlLine(
    BaseLineItem lineItem,
    int width)
  {
    int declIndex = -1, gapIndex = -1;
    // Only text lines longer than the width are split, and only when they contain " décl. " with "
    // écart " after it. Every other line passes through unchanged. The two indexes are assigned
    // inside the condition.
    if (lineItem is not TextLineItem { Text: var text } textLineItem ||
        text is null ||
        text.Length <= width ||
        (declIndex = text.LastIndexOf(" décl. ", System.StringComparison.Ordinal)) < 0 ||
        (gapIndex = text.LastIndexOf(" écart ", System.StringComparison.Ordinal)) < 0 ||
        gapIndex < declIndex)
    {
      yield return lineItem;
      yield break;
    }

    // The first segment is the text before the " décl. " marker. The marker parts drop their
    // leading space and join the previous segment when the result fits. Otherwise they start a new
    // line indented by four spaces.
    var segments = new List<string> { text[..declIndex] };
    foreach (var segment in new[]
             {
               text[(declIndex + 1)..gapIndex],
               text[(gapIndex + 1)..]
             })
    {
      var candidate = segments[^1] + " " + segment;
      if (candidate.Length <= width)
      {
        segments[^1] = candidate;
      }
      else
      {
        segments.Add("    " + segment);
      }
    }

    foreach (var segment in segments)
    {
      // Split lines keep the original alignment and font size but are always normal weight and
      // style.
      yield return new TextLineItem(
        segment,
        textLineItem.TextAlignment, textLineItem.FontSize,
        EFontWeight.Normal, EFontStyle.Normal, false);
    }
  }
}
