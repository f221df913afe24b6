/*
 * Collects a phone number on a keypad and looks up the matching LittleBill customer, returning it
 * as the overlay result. While a search runs (IsBusy) or after a match (IsSuccess), keypad input
 * and confirmation are ignored. ConfirmAsync normalises the number, takes the first customer
 * found, shows a greeting for 1.5 seconds and then completes. No match, a failed result or an
 * exception leaves the overlay open with an error message, and Cancel completes with null.
 */
using Brimera.Objects.Custom.LittleBill;
using Brimera.Objects.Custom.LittleBill.Dtos;
using Brimera.Objects.Kiosk;
using Brimera.TechnicalServices;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.State;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de l'overlay de saisie de numéro de téléphone LittleBill : clavier numérique tél + recherche
/// client.
/// </summary>
public sealed class KioskPhoneIdentificationModel : KioskOverlayModel<Customer>, ICancellableOverlay
{
    private readonly KioskBlazorSession _Session;

    public KioskPhoneIdentificationModel(KioskBlazorSession session, KioskLoyaltyConfig config)
    {
        _Session = session;
        Config = config;
        InputText = string.Empty;
    }

    public KioskLoyaltyConfig Config { get; }

    public string InputText { get; private set; }

    /// <summary>Valeur affichée : le numéro formaté avec un espace tous les 2 chiffres</summary>
    public string DisplayValue => FormatDisplay(InputText);

    /// <summary>Recherche du client en cours</summary>
    public bool IsBusy { get; private set; }

    public bool IsSuccess { get; private set; }

    public string? SuccessMessage { get; private set; }

    public string? ErrorMessage { get; private set; }

    public bool HasError => !string.IsNullOrEmpty(ErrorMessage);

    /// <summary>Texte d'aide affiché avant la saisie</summary>
    public string HintMessage => KioskTranslation.Get("PhoneHint");

    /// <summary>
    /// Splits the digits into pairs from the left; e.g. "0612345" is shown as "06 12 34 5".
    /// </summary>
    private static string FormatDisplay(string digits)
    {
        if (digits.Length == 0) return string.Empty;

        List<string> groups = [];
        for (int i = 0; i < digits.Length; i += 2)
            groups.Add(digits.Substring(i, Math.Min(2, digits.Length - i)));

        return string.Join(" ", groups);
    }

    public void PressKey(char key)
    {
        if (IsBusy || IsSuccess) return;
        // Any key edit clears the previous error message.
        ErrorMessage = null;
        InputText += key;
        NotifyChanged();
    }

    public void Delete()
    {
        if (IsBusy || IsSuccess || InputText.Length == 0) return;
        ErrorMessage = null;
        InputText = InputText[..^1];
        NotifyChanged();
    }

    public void Clear()
    {
        if (IsBusy || IsSuccess) return;
        ErrorMessage = null;
        InputText = string.Empty;
        NotifyChanged();
    }

    /// <summary>
    /// A number starting with 06 or 07 loses its leading 0 and gets +33, e.g. "0612345678" becomes
    /// "+33612345678"; other numbers pass through with spaces removed.
    /// </summary>
    private static string NormalizePhone(string phone)
        => (phone.StartsWith("06") || phone.StartsWith("07") ? "+33" + phone[1..] : phone).Replace(" ", "");

    public async Task ConfirmAsync()
    {
        if (IsBusy || IsSuccess) return;

        if (string.IsNullOrWhiteSpace(InputText))
        {
            ErrorMessage = KioskTranslation.Get("PhoneEmpty");
            NotifyChanged();
            return;
        }

        IsBusy = true;
        ErrorMessage = null;
        NotifyChanged();

        try
        {
            LittleBillCustomerFilter filter = new()
            {
                Phone = NormalizePhone(InputText)
            };

            ApiResult<IEnumerable<Customer>?> result = await _Session.ViewModelService.LittleBillService.SearchCustomers(filter);

            // A failed result and an empty result both end up as "not found".
            Customer? customer = result.IsSuccess ? result.Data?.FirstOrDefault() : null;

            IsBusy = false;

            if (customer is not null)
            {
                string greeting = KioskTranslation.Get("WelcomeBackGreeting");
                // Trim covers a missing first name, leaving the greeting followed by " !".
                SuccessMessage = $"{greeting} {customer.FirstName}".Trim() + " !";
                IsSuccess = true;
                NotifyChanged();

                // The success message stays visible for 1.5 seconds before the customer is
                // returned.
                await Task.Delay(1500);
                Complete(customer);
            }
            else
            {
                ErrorMessage = KioskTranslation.Get("PhoneCustomerNotFound");
                NotifyChanged();
            }
        }
        catch
        {
            // Any exception from the search resets the busy flag so that the keypad works again.
            IsBusy = false;
            ErrorMessage = KioskTranslation.Get("SearchError");
            NotifyChanged();
        }
    }

    public void Cancel() => Complete(null);
}
