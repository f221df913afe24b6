/*
 * Renders a business's identity block: a title from the alias or the name, the primary address
 * through AddressCommonModel, then the SIRET and APE/VAT lines when present. The address lines are
 * always centred, whatever textAlignment is passed. ToTextItems puts one empty text item before
 * these lines.
 */
namespace Brimera.Objects.Services.Models;

public class BusinessIdentityCommonModel : ReportModelBase
{
    #region Constructors

    public BusinessIdentityCommonModel(BusinessEntity businessEntity, Address primaryAddress, ETextAlignment textAlignment = ETextAlignment.Center)
    {
        // Libellé organisme (title)
        if (!string.IsNullOrWhiteSpace(businessEntity.NameAlias1))
        {
            // When an alias exists it becomes the title. The legal name follows in normal size
            // unless it equals the alias, ignoring case.
            LineItems.Add(new TextLineItem(businessEntity.NameAlias1 ?? "", textAlignment, EFontSize.Title));
            if (!businessEntity.Name.Equals(businessEntity.NameAlias1, StringComparison.InvariantCultureIgnoreCase))
            {
                LineItems.Add(new TextLineItem(businessEntity.Name ?? "", textAlignment, EFontSize.Normal));
            }
        }
        else
        {
            LineItems.Add(new TextLineItem(businessEntity.Name ?? "", textAlignment, EFontSize.Title));
        }

        // Adresse
        LineItems.AddRange(new AddressCommonModel(primaryAddress, ETextAlignment.Center).LineItems);

        // Siret
        if (!string.IsNullOrEmpty(businessEntity.AltId1))
        {
            LineItems.Add(new TextLineItem("SIRET : " + businessEntity.AltId1, textAlignment, EFontSize.Normal));
        }

        // Ape - Vat
        if (!string.IsNullOrEmpty(businessEntity.AltId2) || !string.IsNullOrEmpty(businessEntity.AltId3))
        {
            // This line is added when either identifier is set, so a missing one leaves an empty
            // slot, e.g. "APE X - TVA Intra ".
            LineItems.Add(new TextLineItem("APE " + businessEntity.AltId2 + " - TVA Intra " + businessEntity.AltId3, textAlignment, EFontSize.Normal));
        }
    }

    #endregion

    #region Public Methods

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        // Mise en forme des textItems
        var textItems = new List<TextItem>() { TextItemsHelper.Default.GetTextItemEmpty(compactMode) };
        // The lines come after the item from GetTextItemEmpty.
        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

        // Retour
        return textItems;
    }

    #endregion
}
