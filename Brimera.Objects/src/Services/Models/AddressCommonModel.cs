/*
 * Turns an Address into text lines, one per non-empty field, in a fixed order: the two address
 * lines, additional info, postal code with city, then country. Other models copy its LineItems
 * straight into their own, so this order also sets their layout.
 */
namespace Brimera.Objects.Services.Models;

public class AddressCommonModel : ReportModelBase
{
    #region Constructors

    public AddressCommonModel(Address address, ETextAlignment textAlignment = ETextAlignment.Left)
    {
        if (!string.IsNullOrEmpty(address.AddressLine1))
        {
            LineItems.Add(new TextLineItem(address.AddressLine1 ?? "", textAlignment, EFontSize.Normal));
        }

        if (!string.IsNullOrEmpty(address.AddressLine2))
        {
            LineItems.Add(new TextLineItem(address.AddressLine2 ?? "", textAlignment, EFontSize.Normal));
        }

        if (!string.IsNullOrEmpty(address.AdditionalInfo))
        {
            LineItems.Add(new TextLineItem(address.AdditionalInfo ?? "", textAlignment, EFontSize.Normal));
        }

        if (!string.IsNullOrEmpty(address.PostalCode) || !string.IsNullOrEmpty(address.City))
        {
            // This line is added when either part is set, so with only a city X it reads " X" with
            // a leading space.
            LineItems.Add(new TextLineItem(address.PostalCode + " " + address.City, textAlignment, EFontSize.Normal));
        }

        if (!string.IsNullOrEmpty(address.Country))
        {
            LineItems.Add(new TextLineItem(address.Country ?? "", textAlignment, EFontSize.Normal));
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Only converts LineItems, without the leading empty item that several sibling models add.
    /// </summary>
    public override List<TextItem> ToTextItems(bool compactMode)
    {
        // Mise en forme des textItems
        var textItems = new List<TextItem>();
        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

        // Retour
        return textItems;
    }

    #endregion
}
