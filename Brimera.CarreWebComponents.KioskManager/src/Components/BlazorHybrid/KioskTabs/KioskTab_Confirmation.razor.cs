/*
 * Edits one confirmation dialog's configuration at a time, chosen by Scenario, through the shared
 * appearance config. CC resolves that scenario's settings, and the text properties write French
 * text back and save. Resubscribe hooks the PropertyChanged events of the dialog's border, texts
 * and button parts, so edits made elsewhere re-render the tab. Changing Scenario or parameters
 * re-hooks them, and Dispose releases them.
 */
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects.Kiosk;
using Microsoft.AspNetCore.Components;
using System.ComponentModel;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs;

public partial class KioskTab_Confirmation : KioskTabBase
{
    protected bool s0 = true;
    protected bool s1 = true;
    protected bool s2 = true;
    protected bool s3 = true;
    protected bool s4 = true;
    protected bool s5 = true;
    /// <summary>
    /// Holds exactly the sources hooked last, so Unsubscribe can detach them even after CC points
    /// at another scenario.
    /// </summary>
    private readonly List<INotifyPropertyChanged> _Subscribed = new();

    protected EConfirmationScenario Scenario;

    protected static readonly (EConfirmationScenario Value, string Label)[] Scenarios =
    {
        (EConfirmationScenario.CancelOrder,  "Annuler la commande"),
        (EConfirmationScenario.CancelInput,  "Annuler la saisie"),
        (EConfirmationScenario.Print,  "Impression du ticket"),
        (EConfirmationScenario.PaymentError, "Erreur de paiement"),
        (EConfirmationScenario.Info,  "Information")
    };

    private static readonly string S_ConfirmButtonStyle =
        $"border-radius:{ScreenCqw(12)};font-weight:600;flex:1 1 0;max-width:{ScreenCqw(360)};min-height:{ScreenCqw(56)};padding:{ScreenCqw(12)} {ScreenCqw(24)};";

    /// <summary>
    /// Null when the appearance config, its confirmation section or the scenario's entry is
    /// missing; the getters then return empty strings.
    /// </summary>
    protected KioskConfirmationTypeConfig? CC =>
        ConfigService.AppearanceConfig?.Confirmation?.GetConfig(Scenario);

    protected string TitleText
    {
        get => CC?.Title?.TextFR ?? string.Empty;
        // The write is dropped, and nothing is saved, when no Title object exists.
        set { if (CC?.Title != null) { CC.Title.TextFR = value; Save(); } }
    }
    protected string MessageText
    {
        get => CC?.Message?.TextFR ?? string.Empty;
        set { if (CC?.Message != null) { CC.Message.TextFR = value; Save(); } }
    }

    protected void OnScenarioChanged(EConfirmationScenario value)
    {
        Scenario = value;
        // Required because the new scenario's CC is made of different objects, and the old
        // handlers would otherwise keep reacting to the previous scenario.
        Resubscribe();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        Resubscribe();
    }

    private void Resubscribe()
    {
        // Detaching first stops repeated parameter updates from attaching the handler twice to the
        // same source.
        Unsubscribe();
        var cc = CC;
        INotifyPropertyChanged?[] sources =
        {
            cc?.Border,
            cc?.Title, cc?.Message,
            cc?.PrimaryButton?.Border,   cc?.PrimaryButton?.Text,
            cc?.SecondaryButton?.Border, cc?.SecondaryButton?.Text,
        };
        foreach (var s in sources)
        {
            if (s == null) continue;
            s.PropertyChanged += OnConfigPropertyChanged;
            _Subscribed.Add(s);
        }
    }

    private void Unsubscribe()
    {
        foreach (var s in _Subscribed) s.PropertyChanged -= OnConfigPropertyChanged;
        _Subscribed.Clear();
    }

    private void OnConfigPropertyChanged(object? sender, PropertyChangedEventArgs e)
        => _ = InvokeAsync(StateHasChanged);

    public override void Dispose() { Unsubscribe(); base.Dispose(); }
}
