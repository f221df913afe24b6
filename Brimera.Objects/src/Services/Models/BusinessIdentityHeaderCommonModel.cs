/*
 * Renders a business identity block mostly from a BusinessEntityHeader: title, address lines,
 * postal code and city, country, SIRET and APE/VAT. Two values come from the BusinessEntity
 * instead: the name compared against the header alias, and the additional info line. Each line is
 * added only when its source is non-empty, and ToTextItems puts one empty item in front.
 */
namespace Brimera.Objects.Services.Models;

public class BusinessIdentityHeaderCommonModel : ReportModelBase
{
    #region Constructors

    public BusinessIdentityHeaderCommonModel(BusinessEntity businessEntity, BusinessEntityHeader businessEntityHeader, ETextAlignment textAlignment = ETextAlignment.Center, EFontSize headerFontSize = EFontSize.Title)
    {
        // Libellé organisme (title)
        if (!string.IsNullOrWhiteSpace(businessEntityHeader.NameAlias1))
        {
            // The header alias becomes the title. The header name follows below unless the
            // entity's own name matches that alias, ignoring case.
            LineItems.Add(new TextLineItem(businessEntityHeader.NameAlias1 ?? "", textAlignment, EFontSize.Title));
            if (!businessEntity.Name.Equals(businessEntityHeader.NameAlias1, StringComparison.InvariantCultureIgnoreCase))
            {
                LineItems.Add(new TextLineItem(businessEntityHeader.Name ?? "", textAlignment, EFontSize.Normal));
            }
        }
        else
        {
            // Without a header alias, the header name is the title line.
            LineItems.Add(new TextLineItem(businessEntityHeader.Name ?? "", textAlignment, EFontSize.Title));
        }

        // Adresse line 1
        if (!string.IsNullOrEmpty(businessEntityHeader.AddressLine1))
        {
            LineItems.Add(new TextLineItem(businessEntityHeader.AddressLine1 ?? "", textAlignment, EFontSize.Normal));
        }

        // Adresse line 2
        if (!string.IsNullOrEmpty(businessEntityHeader.AddressLine2))
        {
            LineItems.Add(new TextLineItem(businessEntityHeader.AddressLine2 ?? "", textAlignment, EFontSize.Normal));
        }

        // Infos additionelles
        if (!string.IsNullOrEmpty(businessEntity.AdditionalInfo))
        {
            // Additional info is read from the BusinessEntity, not the header, and sits between
            // the address lines and the postal code line.
            LineItems.Add(new TextLineItem(businessEntity.AdditionalInfo ?? "", textAlignment, EFontSize.Normal));

        }

        // Postal code - city
        if (!string.IsNullOrEmpty(businessEntityHeader.PostalCode) || !string.IsNullOrEmpty(businessEntityHeader.City))
        {
            // Joined whenever either part is set, so a missing part leaves a lone space at one
            // end.
            LineItems.Add(new TextLineItem(businessEntityHeader.PostalCode + " " + businessEntityHeader.City, textAlignment, EFontSize.Normal));
        }

        // Country
        if (!string.IsNullOrEmpty(businessEntityHeader.Country))
        {
            LineItems.Add(new TextLineItem(businessEntityHeader.Country ?? "", textAlignment, EFontSize.Normal));
        }

        // Siret
        if (!string.IsNullOrEmpty(businessEntityHeader.AltId1))
        {
            LineItems.Add(new TextLineItem("SIRET : " + businessEntityHeader.AltId1, textAlignment, EFontSize.Normal));
        }

        // Ape - Vat
        if (!string.IsNullOrEmpty(businessEntityHeader.AltId2) || !string.IsNullOrEmpty(businessEntityHeader.AltId3))
        {
            // Both labels always print, even if only one of the two identifiers has a value.
            LineItems.Add(new TextLineItem("APE " + businessEntityHeader.AltId2 + " - TVA Intra " + businessEntityHeader.AltId3, textAlignment, EFontSize.Normal));
        }
    }

    #endregion

    #region Public Methods

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        // Mise en forme des textItems
        var textItems = new List<TextItem>() { TextItemsHelper.Default.GetTextItemEmpty(compactMode) };
        // The lines follow a single leading empty item.
        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

        // Retour
        return textItems;
    }

    #endregion
}
