/*
 * Base class for the user report sections. The constructor writes a centred header-size title and
 * an optional bold description into LineItems, and the Add helpers append name-colon-value lines
 * formatted with the current culture. Subclasses build all their content in their own
 * constructors, after this constructor has run; ToTextItems then hands LineItems to the shared
 * text helper.
 */
using System;
using System.Collections.Generic;

namespace Brimera.Objects.Services.Models;

public abstract class UserReportSectionModel : ReportModelBase
{
    protected UserReportSectionModel(string title, string description = null)
    {
        Title = title;
        LineItems.Add(new TextLineItem(title, ETextAlignment.Center, EFontSize.Header3, EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));

        if (!string.IsNullOrEmpty(description))
        {
            LineItems.Add(new TextLineItem(description, ETextAlignment.Center, EFontSize.Normal, EFontWeight.Bold, EFontStyle.Normal, false, 0, 0, false));
        }
    }

    protected void AddValue(string name, decimal value, EFontWeight fontWeight = EFontWeight.Normal)
    {
        LineItems.Add(new NameValueTextLineItem(name, ":", value.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture), ETextAlignment.Left, EFontSize.Normal, fontWeight, 0, 0));
    }

    protected void AddQuantity(string name, double quantity)
    {
        // Quantities show up to three decimals with trailing zeros dropped, so 3 prints as 3 and
        // 2.5 keeps one decimal in the culture's separator.
        LineItems.Add(new NameValueTextLineItem(name, ":", quantity.ToString("0.###", System.Globalization.CultureInfo.CurrentCulture), ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, 0, 0));
    }

    protected void AddQuantityAndValue(string name, double quantity, decimal value)
    {
        AddQuantity(name + " (QTE)", quantity);
        AddValue(name, value);
    }

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        return TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode);
    }

    protected static bool MatchesLogin(string login, string value)
    {
        // A null or empty login matches only a null or empty value; otherwise the comparison is
        // exact and case-sensitive.
        return string.IsNullOrEmpty(login) ? string.IsNullOrEmpty(value) : string.Equals(value, login, StringComparison.Ordinal);
    }
}
