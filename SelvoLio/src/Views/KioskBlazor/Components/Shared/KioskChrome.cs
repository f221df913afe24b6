/*
 * Renders the kiosk's shared chrome: a language picker, a toast banner, the order-completed
 * countdown, the overlay stack, an accessibility toggle, a busy veil, and a bridge to the POS
 * dialog host. Each KioskComponentBase subclass declares a Mask of EKioskChange flags and builds
 * its markup from state read off the shared Session and the General config. KioskDialogBridge
 * subscribes to PadDialogHost events and turns a pending message or choice request into a kiosk
 * overlay. It awaits that overlay through Session.ShowOverlayAsync and returns the answer through
 * CloseMessage or CloseChoice. It also relays toasts to the session and renders the virtual
 * keyboard itself; Dispose removes the subscriptions made in OnInitialized.
 */
using SelvoLio.Views.KioskBlazor.Components.Overlays;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Overlays;
using SelvoLio.Views.KioskBlazor.Overlays.Flows;
using SelvoLio.Views.KioskBlazor.State;
using SelvoLio.ViewModels;
using Brimera.ApplicationObjects;
using SelvoLio.Views.PosHost;
using SelvoLio.Views.PosHost.Theming;
using Brimera.Blazor.Core.Controls;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.KioskBlazor.Components.Shared;

/// <summary>
/// Picker de langue kiosque : français, anglais, espagnol et allemand.
/// </summary>
public class KioskLanguagePicker : KioskComponentBase
{
    /// <summary>
    /// True while the menu of other languages is expanded; it is flipped by the current-language
    /// button and cleared when a language is picked.
    /// </summary>
    private bool _MenuOpen;

    /// <summary>
    /// Theme is included because flag URLs go through Theme.ImageUrl, and Language because the
    /// displayed flag and the menu contents follow the current language.
    /// </summary>
    protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Language;

    /// <summary>
    /// First throws InvalidOperationException for a language missing from S_Languages, so a current
    /// language outside the four listed would fail during render.
    /// </summary>
    private string FlagUrl(EAppLanguage language)
        => Theme.ImageUrl(S_Languages.First(l => l.Language == language).Flag);

    private void ToggleMenu()
    {
        // _MenuOpen is local state rather than session state, so Refresh is requested explicitly
        // after flipping it.
        _MenuOpen = !_MenuOpen;
        Refresh();
    }

    private async Task SelectAsync(EAppLanguage language)
    {
        // The menu is closed before the await, so whatever render follows the language switch
        // already shows it folded.
        _MenuOpen = false;
        await Session.SelectLanguageAsync(language);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Selecteur de langue : masque si la traduction n'est pas activee. La langue courante vient
        // de la session.
        if (Session.IsTranslationEnabled)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "k-lang-picker");

            if (_MenuOpen)
            {
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "k-lang-menu");
                foreach (var language in S_Languages)
                {
                    // The current language is left out, so with four entries the menu holds three
                    // flags.
                    if (language.Language == Session.CurrentLanguage) continue;
                    var captured = language;
                    __builder.OpenComponent<KioskButton>(4);
                    __builder.AddComponentParameter(5, "Config", General?.LanguageButton);
                    __builder.AddComponentParameter(6, "ImageUrl", FlagUrl(captured.Language));
                    __builder.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create(this, () => SelectAsync(captured.Language)));
                    // Keying by language ties each button to its language when the skipped entry
                    // changes and the remaining buttons shift position.
                    __builder.SetKey(captured.Language);
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
            }

            // The always-visible button shows the current language's flag and opens or closes the
            // menu.
            __builder.OpenComponent<KioskButton>(8);
            __builder.AddComponentParameter(9, "Config", General?.LanguageButton);
            __builder.AddComponentParameter(10, "ImageUrl", FlagUrl(Session.CurrentLanguage));
            __builder.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create(this, ToggleMenu));
            __builder.CloseComponent();

            __builder.CloseElement();
        }
    }

    /// <summary>
    /// Table order is the order of the flags in the menu.
    /// </summary>
    private static readonly (EAppLanguage Language, string Flag)[] S_Languages =
    {
        (EAppLanguage.French, "drapeau_france.png"),
        (EAppLanguage.English, "drapeau_angleterre.png"),
        (EAppLanguage.Spanish, "drapeau_espagne.png"),
        (EAppLanguage.German, "drapeau_allemand.png"),
    };
}

/// <summary>
/// Bandeau d'information transitoire.
/// </summary>
public class KioskToast : KioskComponentBase
{
    protected override EKioskChange Mask => EKioskChange.Toast;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        var message = Session.ToastMessage;
        // A null message renders nothing; an empty string still produces an empty banner.
        if (message is null) return;
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "k-toast");
        __builder.AddAttribute(2, "style", Session.ToastStyle);
        __builder.AddContent(3, message);
        __builder.CloseElement();
    }
}

public class KioskCountdownButton : KioskComponentBase
{
    // Le compte à rebours dépend du thème et de la langue (message).
    protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Language | EKioskChange.Countdown;

    /// <summary>
    /// Null when the appearance config or its OrderCompleted section is absent; the text then falls
    /// back to the bare number.
    /// </summary>
    private KioskOrderCompletedConfig? Config => Session.KioskAppearanceConfig?.OrderCompleted;

    private string CountdownText
    {
        get
        {
            // The configured text is a format string with {0} as the seconds: "Back in {0}s" with
            // 12 gives "Back in 12s", while a null or empty text gives "12".
            var message = Config?.CountdownMessage?.Text;
            return !string.IsNullOrEmpty(message)
                ? string.Format(message, Session.CompletedCountdownSeconds)
                : Session.CompletedCountdownSeconds.ToString();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<KioskText>(0);
        __builder.AddComponentParameter(1, "Config", Config?.CountdownMessage);
        __builder.AddComponentParameter(2, "Text", CountdownText);
        __builder.AddComponentParameter(3, "Class", "k-completed-countdown");
        __builder.CloseComponent();
    }
}

public class KioskOverlayHost : KioskComponentBase
{
    protected override EKioskChange Mask => EKioskChange.Overlay;

    /// <summary>
    /// Maps an overlay model's runtime type to the component that renders it; the lookup is by
    /// exact type, so a subclass is not matched.
    /// </summary>
    private static readonly Dictionary<Type, Type> S_Components = new()
    {
        [typeof(KioskAdjectiveFlow)] = typeof(KioskAdjectiveOverlay),
        [typeof(KioskCgvModel)] = typeof(KioskCgvOverlay),
        [typeof(KioskChoiceModel)] = typeof(KioskChoiceOverlay),
        [typeof(KioskConfirmationModel)] = typeof(KioskConfirmationOverlay),
        [typeof(KioskDiagnosticsModel)] = typeof(KioskDiagnosticsOverlay),
        [typeof(KioskInactivityModel)] = typeof(KioskInactivityOverlay),
        [typeof(KioskLoyaltyOffersModel)] = typeof(KioskLoyaltyOffersOverlay),
        [typeof(KioskMessagePopupModel)] = typeof(KioskMessagePopupOverlay),
        [typeof(KioskModifierFlow)] = typeof(KioskModifierOverlay),
        [typeof(KioskNameInputModel)] = typeof(KioskNameInputOverlay),
        [typeof(KioskNumberInputModel)] = typeof(KioskNumberInputOverlay),
        [typeof(KioskPhoneIdentificationModel)] = typeof(KioskPhoneIdentificationOverlay),
        [typeof(KioskPrintChoiceModel)] = typeof(KioskPrintChoiceOverlay),
        [typeof(KioskProductDescriptionModel)] = typeof(KioskProductDescriptionOverlay),
        [typeof(KioskReceiptModel)] = typeof(KioskReceiptOverlay),
        [typeof(KioskSelectionModel)] = typeof(KioskSelectionOverlay),
        [typeof(KioskSetFlow)] = typeof(KioskSetOverlay),
        [typeof(KioskUpSellFlow)] = typeof(KioskUpSellOverlay),
    };

    /// <summary>
    /// Each overlay component receives its model as the "Model" parameter, and DynamicComponent
    /// throws if the target type declares no such parameter.
    /// </summary>
    private static Dictionary<string, object?> Parameters(KioskOverlayModel overlay)
        => new() { ["Model"] = overlay };

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "k-overlays");
        // Any click inside the overlay layer resets the inactivity timer.
        __builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Session.ResetInactivityTimer));
        foreach (var overlay in Session.Overlays)
        {
            __builder.OpenComponent<DynamicComponent>(3);
            // An overlay whose type is missing from S_Components throws KeyNotFoundException here.
            __builder.AddComponentParameter(4, "Type", S_Components[overlay.GetType()]);
            __builder.AddComponentParameter(5, "Parameters", Parameters(overlay));
            // Keying by overlay Id keeps each overlay's component instance and state when others
            // are pushed onto or removed from the stack.
            __builder.SetKey(overlay.Id);
            __builder.CloseComponent();
        }
        __builder.CloseElement();
    }
}

/// <summary>
/// Bouton d'activation des adaptations de la borne pour les personnes à mobilité réduite.
/// N'apparaît que si IsAccessibilityEnabled est actif dans la config borne.
/// </summary>
public class KioskAccessibilityButton : KioskComponentBase
{
    protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Language | EKioskChange.Accessibility;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // `!= true` skips rendering both when General is null and when accessibility is disabled,
        // and it guarantees General is non-null below.
        if (General?.IsAccessibilityEnabled != true) return;

        __builder.OpenComponent<KioskButton>(0);
        __builder.AddComponentParameter(1, "Config", General.PMRButton);
        __builder.AddComponentParameter(2, "Icon", General.PMRGlyph);
        __builder.AddComponentParameter(3, "Class", "k-btn k-pmr-toggle");
        __builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create(this, Session.ToggleAccessibilityMode));
        __builder.CloseComponent();
    }
}

/// <summary>
/// Voile d'attente. Visible uniquement quand Session.IsBusy est vrai.
/// </summary>
public class KioskBusyMask : KioskComponentBase
{
    protected override EKioskChange Mask => EKioskChange.Busy;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (!Session.IsBusy) return;
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "k-busy");
        // The spinner is static markup; the paragraph below appears only when a busy message is
        // set.
        __builder.AddMarkupContent(2, "<div class=\"k-spinner\"></div>");
        if (!string.IsNullOrEmpty(Session.BusyMessage))
        {
            __builder.OpenElement(3, "p");
            __builder.AddContent(4, Session.BusyMessage);
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}

/// <summary>
/// Pont entre l'hôte de dialogues POS (PadDialogHost) et le kiosque.
///   - Message / Choix : overlays confirmation/choix thémés.
///   - Toasts : relayés vers le bandeau k-toast (ShowToast).
///   - Clavier : dialogue de saisie avec clavier virtuel.
/// CloseMessage / CloseChoice rendent chaque résultat à la requête d'origine.
/// </summary>
public class KioskDialogBridge : ComponentBase, IDisposable
{
    [Inject] private KioskBlazorSession Session { get; set; } = null!;
    [Inject] private PadDialogHost Host { get; set; } = null!;

    // Requête déjà montée.
    private object? _Shown;
    // Overlay monté pour la requête courante : annulé explicitement si la requête disparaît sans résultat.
    private ICancellableOverlay? _ShownOverlay;

    protected override void OnInitialized()
    {
        // Subscribing before the direct call below means a request already pending when the
        // component starts is shown at once.
        Host.Changed += OnHostChanged;
        // Les toasts sont relayés vers la session kiosque.
        Host.ToastRequested += OnToastRequested;
        OnHostChanged();
    }

    /// <summary>
    /// InvokeAsync runs the work on the renderer's dispatcher. StateHasChanged comes first so the
    /// keyboard markup updates, then pending message or choice requests are shown.
    /// </summary>
    private void OnHostChanged() => _ = InvokeAsync(async () => { StateHasChanged(); await ShowPendingAsync(); });

    private void OnToastRequested(string message)
    {
        // Toasts raised while no kiosk is attached are dropped.
        if (Host.IsKioskAttached)
            _ = InvokeAsync(() => Session.ShowToast(EKioskToastType.Message, message));
    }

    private async Task ShowPendingAsync()
    {
        // Toute requête partie pendant qu'un overlay est monté annule celui-ci.
        if (_ShownOverlay is not null && !ReferenceEquals(_Shown, Host.Message) && !ReferenceEquals(_Shown, Host.Choice))
            _ShownOverlay.Cancel();

        // Les dialogues ne s'ouvrent que si le kiosque est attaché.
        if (!Host.IsKioskAttached)
            return;

        // The same Info confirmation config styles both the message and the choice overlay.
        var confirmation = Session.KioskAppearanceConfig?.Confirmation?.GetConfig(EConfirmationScenario.Info);
        // A message takes priority; a choice is shown only when there is no message or the message
        // is already on screen.
        if (Host.Message is { } message && !ReferenceEquals(_Shown, message))
        {
            // Message et détail distincts sont rendus sur deux lignes visuelles : séparé par un retour ligne.
            _Shown = message;
            // "Payment declined" with detail "Card expired" becomes "Payment declined\nCard
            // expired"; without a detail only the message is used.
            var text = string.IsNullOrEmpty(message.Detail) ? message.Message : $"{message.Message}\n{message.Detail}";
            var overlay = new KioskConfirmationModel(confirmation, text ?? string.Empty, message.Title ?? string.Empty, 0,
                primaryText: message.ConfirmText, secondaryText: message.ShowCancel ? message.CancelText : null);
            _ShownOverlay = overlay;
            // The answer is handed to CloseMessage unchanged once the overlay completes.
            var result = await Session.ShowOverlayAsync<bool?>(overlay);
            Host.CloseMessage(message, result);
        }
        else if (Host.Choice is { } choice && !ReferenceEquals(_Shown, choice))
        {
            _Shown = choice;
            var overlay = new KioskChoiceModel(confirmation, choice.Title ?? string.Empty, choice.Message ?? string.Empty, choice.Items);
            _ShownOverlay = overlay;
            var selected = await Session.ShowOverlayAsync<ChoiceItem>(overlay);
            // A null selection is reported to the requester as not chosen, with a null item.
            Host.CloseChoice(choice, selected is not null, selected);
        }
    }

    public void Dispose()
    {
        // Detaching both handlers prevents the host from calling into this component after
        // disposal.
        Host.Changed -= OnHostChanged;
        Host.ToastRequested -= OnToastRequested;
    }

    // Saisie : dialogue clavier virtuel rendu quand le kiosque est attaché.
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The keyboard is rendered inline by this component, not as a session overlay, and only
        // while attached with a keyboard request pending.
        if (Host.IsKioskAttached) {
            var m = Host.Keyboard;
            if (m is not null) {
                __builder.OpenElement(0, "div");
                // The wrapper exposes the POS palette as CSS variables so the keyboard dialog uses
                // its colours.
                __builder.AddAttribute(1, "style", PadStyle.PaletteVariables(Host.Palette));
                __builder.OpenComponent<VirtualKeyboardDialog>(2);
                __builder.AddComponentParameter(3, "Visible", true);
                __builder.AddComponentParameter(4, "Title", m.Title ?? string.Empty);
                __builder.AddComponentParameter(5, "Message", m.Message);
                __builder.AddComponentParameter(6, "InitialValue", m.InitialValue);
                __builder.AddComponentParameter(7, "IsPassword", m.IsPassword);
                __builder.AddComponentParameter(8, "AllowNewLine", m.AllowNewLine);
                __builder.AddComponentParameter(9, "Layout", m.Layout);
                // The `is` pattern binds tighter than &&, so "0" is shown only for non-password
                // Decimal or Numeric layouts.
                __builder.AddComponentParameter(10, "Placeholder", !m.IsPassword && m.Layout is EVirtualKeyboardLayout.Decimal or EVirtualKeyboardLayout.Numeric ? "0" : string.Empty);
                // Button labels follow the business context's language, not the kiosk session's:
                // French for French, English for every other language.
                __builder.AddComponentParameter(11, "ConfirmText", BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "Valider" : "Confirm");
                __builder.AddComponentParameter(12, "CancelText", BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "Annuler" : "Cancel");
                // An empty value can be submitted.
                __builder.AddComponentParameter(13, "RequireValue", false);
                // Submit closes the request as confirmed with the typed value; cancel closes it
                // unconfirmed with null.
                __builder.AddComponentParameter(14, "OnSubmit", EventCallback.Factory.Create<string>(this, value => Host.CloseKeyboard(true, value)));
                __builder.AddComponentParameter(15, "OnCancel", EventCallback.Factory.Create(this, () => Host.CloseKeyboard(false, null)));
                __builder.CloseComponent();
                __builder.CloseElement();
                // Couleur du placeholder du pave numerique.
                __builder.AddMarkupContent(16, "<style>\r\n        .vkd-num .ki-input::placeholder { color: var(--p-muted, #808080); }\r\n    </style>");
            }
        }
    }
}
