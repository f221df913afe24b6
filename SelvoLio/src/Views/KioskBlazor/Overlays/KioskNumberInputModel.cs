/*
 * Collects a short numeric entry, optionally masked, and returns it as text through the overlay
 * result. Keys append characters up to a maximum length, and ConfirmAsync checks the optional
 * bounds before completing; an empty entry or Cancel completes with null.
 */
using Brimera.Objects.Kiosk;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.State;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de la saisie numérique (code privé, numéro de table).
/// </summary>
public sealed class KioskNumberInputModel : KioskOverlayModel<string>, ICancellableOverlay
{
    private readonly KioskBlazorSession _Session;
    private readonly int? _MinValue;
    private readonly int? _MaxValue;
    private readonly int _MaxLength;

    public KioskNumberInputModel(KioskBlazorSession session, KioskNumberInputConfig config,
        int? minValue = null, int? maxValue = null, string? title = null, bool isPassword = false, string? initialValue = null, int maxLength = 6)
    {
        _Session = session;
        _MinValue = minValue;
        _MaxValue = maxValue;
        _MaxLength = maxLength;
        Config = config;
        Title = title;
        IsPassword = isPassword;
        InputText = initialValue ?? string.Empty;
    }

    public KioskNumberInputConfig Config { get; }
    public string? Title { get; }
    public bool IsPassword { get; }
    public string InputText { get; private set; }

    /// <summary>Valeur affichée : les chiffres saisis, masqués pour un mot de passe. Valeur par défaut si vide.</summary>
    public string DisplayValue
        => InputText.Length == 0 ? IsPassword ? string.Empty : "0"
            : IsPassword ? new string('•', InputText.Length) : InputText;

    /// <summary>
    /// Keys pressed once the maximum length (6 by default) is reached are ignored.
    /// </summary>
    public void PressKey(char key)
    {
        if (InputText.Length >= _MaxLength) return;
        InputText += key;
        NotifyChanged();
    }

    public void Delete()
    {
        if (InputText.Length == 0) return;
        InputText = InputText[..^1];
        NotifyChanged();
    }

    public void Clear()
    {
        InputText = string.Empty;
        NotifyChanged();
    }

    public async Task ConfirmAsync()
    {
        if (InputText.Length == 0)
        {
            Complete(null); // valeur par défaut
            return;
        }
        // Bounds are checked only when the text parses as an int; e.g. with bounds 1 to 50, "75"
        // shows an info dialog and the overlay stays open for correction.
        if (int.TryParse(InputText, out int value)
            && ((_MinValue.HasValue && value < _MinValue.Value) || (_MaxValue.HasValue && value > _MaxValue.Value)))
        {
            await _Session.ConfirmAsync(EConfirmationScenario.Info,
                KioskTranslation.Get("InvalidTableMarkerMessage"),
                KioskTranslation.Get("InvalidTableMarkerTitle"));
            return;
        }
        Complete(InputText);
    }

    public void Cancel() => Complete(null);
}
