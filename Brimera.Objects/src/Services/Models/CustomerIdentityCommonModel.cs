/*
 * Renders the customer block: a "CLIENT" label, with the account number if asked, the login, then
 * the address through AddressCommonModel and phone, mobile and email lines. The address and person
 * may be null and are then skipped. Customer is read without a check, so it must be present.
 * ToTextItems puts one empty item in front.
 */
namespace Brimera.Objects.Services.Models;

public class CustomerIdentityCommonModel : ReportModelBase
{
    #region Constructors

    public CustomerIdentityCommonModel(Customer customer, Person person, Address primaryAddress, bool withAccountNumber)
    {
        // Libellé client
        if (withAccountNumber)
        {
            // With withAccountNumber set, an account 1024 gives "CLIENT 1024 :".
            LineItems.Add(new TextLineItem("CLIENT " + customer.AccountNumber + " :", ETextAlignment.Left, EFontSize.Normal));
        }
        else
        {
            LineItems.Add(new TextLineItem("CLIENT :", ETextAlignment.Left, EFontSize.Normal));
        }
        // The login line is always added; a null Login prints as an empty line.
        LineItems.Add(new TextLineItem(customer.Login ?? "", ETextAlignment.Left, EFontSize.Normal));

        // Adresse
        if (primaryAddress != null)
        {
            // The address lines are added left-aligned, after the label and login.
            LineItems.AddRange(new AddressCommonModel(primaryAddress, ETextAlignment.Left).LineItems);
        }

        // Téléphone
        if (person != null)
        {
            // Each contact line appears only when its value is non-empty. There is no space after
            // the colon, so the result reads like "TEL :0102".
            if (!string.IsNullOrEmpty(person.Phone))
            {
                LineItems.Add(new TextLineItem("TEL :" + person.Phone, ETextAlignment.Left, EFontSize.Normal));
            }

            // Mobile
            if (!string.IsNullOrEmpty(person.Mobile))
            {
                LineItems.Add(new TextLineItem("MOB :" + person.Mobile, ETextAlignment.Left, EFontSize.Normal));
            }

            // Mail
            if (!string.IsNullOrEmpty(person.Email1))
            {
                LineItems.Add(new TextLineItem("MAIL :" + person.Email1, ETextAlignment.Left, EFontSize.Normal));
            }
        }
    }

    #endregion

    #region Public Methods

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        // Mise en forme des textItems
        var textItems = new List<TextItem>() { TextItemsHelper.Default.GetTextItemEmpty(compactMode) };
        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

        // Retour
        return textItems;
    }

    #endregion
}
