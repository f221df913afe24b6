using System.Collections.Generic;
using System.Diagnostics;
using Brimera.Blazor.Core.Controls;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using SelvoLio.Views.Dialogs;
using SelvoLio.Views.PosHost.Components.Inactivity;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.PosHost;

/// <summary>Rend les boîtes de dialogue de l'hôte au-dessus de la page, centrées comme sur la tablette tactile.</summary>
public partial class PadDialogs : IDisposable
{
    /// <summary>Durée affichée d'une notification de l'hôte.</summary>
    private static readonly TimeSpan S_ToastDuration = TimeSpan.FromMilliseconds(2500);

    /// <summary>Hôte de dialogues de l'hôte ouvert côté serveur, observé pour redessiner.</summary>
    [Inject] private PadDialogHost Host { get; set; } = null!;

    /// <summary>Journalise la preuve de mesure « dialogue ouvert → rendu », une fois par ouverture.</summary>
    [Inject] private ILogger<PadDialogs> Logger { get; set; } = null!;

    /// <summary>Services de la requête, pour y trouver le suivi d'inactivité de l'hôte.</summary>
    [Inject] private IServiceProvider Services { get; set; } = null!;

    /// <summary>Accès en lecture à la configuration POS, utilisé pour relire l'Options du lecteur de codes-barres des Fiches Client.</summary>
    [Inject] private Brimera.Objects.Services.BusinessServices.ConfigDataStore ConfigDataStore { get; set; } = null!;

    /// <summary>Notification affichée en ce moment, ou null.</summary>
    private string? _Toast;

    /// <summary>Délai de la notification en cours, annulé quand une autre la remplace.</summary>
    private CancellationTokenSource? _ToastTimer;

    /// <summary>Réveille ce rendu quand le fond change de teinte.</summary>
    private void OnThemeRedraw() => InvokeAsync(StateHasChanged);

    /// <inheritdoc />
    protected override void OnInitialized()
    {
        // Sans se désinscrire, chaque ouverture ajouterait une copie du rendu et les dialogues s'empileraient les uns sur les autres.
        PadTheme.Changed += OnThemeRedraw;
        Host.Changed += OnHostChanged;
        Host.ToastRequested += OnToastRequested;
        // Set only after the handlers are attached, so the host never sees this view as mounted
        // while it still misses Changed or toast events.
        Host.IsMounted = true;

        // La boucle d'inactivité de l'hôte sert aussi aux vues de navigation (menu, panneau produit…) : on lui confie le rendu du compte à
        // rebours, que seul ce rendu peut dessiner.
        if (Services.GetService(typeof(IInactivityTimeoutService)) is IInactivityTimeoutService idle)
        {
            // The same lambda goes into _IdleWarning, so Dispose can compare references against
            // exactly what was handed to the service.
            idle.WarningOverlayFactory = _IdleWarning = seconds => Host.ShowInactivityWarningAsync(idle, seconds);
            _Idle = idle;
        }
    }

    /// <summary>Suivi d'inactivité enregistré, pour le reprendre à la main quand il n'est plus à cet hôte.</summary>
    private IInactivityTimeoutService? _Idle;

    /// <summary>Émetteur passé à <see cref="IInactivityTimeoutService.WarningOverlayFactory"/>, conservé pour le reconnaître au démontage.</summary>
    private Func<int, Task<InactivityTimeoutDialogResult>>? _IdleWarning;

    /// <summary>Redessine quand un dialogue s'ouvre ou se ferme sur l'hôte, qu'il ait le même type qu'avant ou non.</summary>
    private void OnHostChanged() => InvokeAsync(StateHasChanged);

    /// <summary>Affiche un rappel de service court.</summary>
    private void OnToastRequested(string message)
    {
        // Sur une borne, le rappel se montre dans le panneau du client : cet hôte ne le dessine pas en même temps.
        if (Host.IsKioskAttached) return;

        // Cancel the previous notice's delay first; otherwise its pending clear would erase the
        // new message early.
        _ToastTimer?.Cancel();
        // Capture the new source in a local so this delayed task waits on its own token, not on
        // whichever source _ToastTimer holds later.
        CancellationTokenSource timer = _ToastTimer = new();
        // The host may raise the event off the renderer's thread, so the state change and rerender
        // run through InvokeAsync.
        InvokeAsync(async () =>
        {
            _Toast = message;
            StateHasChanged();
            // A cancelled delay returns without clearing the text, so a newer notice that replaced
            // this one stays on screen for its own full 2.5 s.
            try { await Task.Delay(S_ToastDuration, timer.Token); }
            catch (TaskCanceledException) { return; }
            // Reached only when the delay ran to its end, so only the latest notice removes
            // itself.
            _Toast = null;
            StateHasChanged();
        });
    }

    /// <inheritdoc />
    protected override void OnAfterRender(bool firstRender)
    {
        // Les dialogues marquent l'instant de leur ouverture; on mesure ici l'instant où le rendu est terminé,
        // pour porter la preuve « ouvert → rendu ». Sans marqueur, on n'écrit rien.
        if (Host.Message is null && Host.Choice is null && !Host.CustomerSearchVisible && Host.Hosted is null && Host.Comment is null
            && Host.Guest is null && Host.Keyboard is null && Host.Modifier is null && Host.Adjective is null && Host.Set is null
            && Host.Payment is null && Host.OrderName is null && Host.UserSelect is null && Host.OtherPayment is null
            && Host.Calculator is null && Host.CardTransaction is null && Host.CardPayment is null && Host.CashAutomate is null
            && Host.BarCode is null && Host.BoLogin is null && Host.MultiText is null && Host.TimeInput is null
            && Host.InactivityWarning is null && Host.PartialPayment is null && Host.OrderSplit is null && Host.PaymentSplit is null)
        { _TracedWatch = null; return; }

        Stopwatch? watch = Host.OpenWatch;
        // Later renders of the same opening reuse the same stopwatch and are skipped. The marker
        // is reset to null when no dialog is open, so a reopened dialog is logged again.
        if (watch is null || watch == _TracedWatch) return;
        _TracedWatch = watch;
        // The chain's order decides which name is logged when several dialogs are open at once.
        // The keyboard is checked first because it can open over another dialog.
        Logger.LogInformation("[Overlay] {View} (blazor) : {Rendered} ms rendu", Host.Keyboard is not null ? "VirtualKeyboardDialog" : Host.CustomerSearchVisible ? "CustomerSearch" : Host.Adjective is not null ? "PadAdjectiveModal" : Host.Modifier is not null ? "PadModifierModal" : Host.Set is not null ? "PadSetModal" : Host.Hosted is not null ? Host.Hosted.Component.Name : Host.Calculator is not null ? "PadCalculatorModal" : Host.CardTransaction is not null ? "PadCardTransactionModal" : Host.CardPayment is not null ? "PadCardPaymentModal" : Host.CashAutomate is not null ? "PadCashAutomateModal" : Host.BarCode is not null ? "PadBarCodeModal" : Host.BoLogin is not null ? "PadBoLoginModal" : Host.MultiText is not null ? "PadMultiTextItemsModal" : Host.TimeInput is not null ? "PadTimeInputModal" : Host.InactivityWarning is not null ? "PadInactivityCountdown" : Host.PartialPayment is not null ? "PadPartialPaymentModal" : Host.OrderSplit is not null ? "PadOrderSplitModal" : Host.PaymentSplit is not null ? "PadPaymentSplitModal" : Host.OtherPayment is not null ? "PadOtherPaymentModal" : Host.Payment is not null ? "PadPaymentModal" : Host.Comment is not null ? "PadCommentModal" : Host.Guest is not null ? "PadGuestModal" : Host.UserSelect is not null ? "PadUserSelectModal" : Host.OrderName is not null ? "PadOrderNameModal" : Host.Message is not null ? "TouchMessageDialog" : "TouchChoiceDialog", watch.ElapsedMilliseconds);
    }

    /// <summary>Chrono déjà journalisé pour l'ouverture en cours, pour éviter l'écho des rendus suivants.</summary>
    private Stopwatch? _TracedWatch;

    /// <summary>Fermeture d'un message, avec la confirmation capturée par son bouton.</summary>
    private void CloseMessage(PadDialogHost.MessageRequest message)
    {
        // La confirmation précède la fermeture : on la lit puis on la remet à zéro pour le message suivant.
        bool confirmed = _MessageConfirmed;
        // Reset before closing so the next message shown starts unconfirmed, even one opened from
        // the close handler.
        _MessageConfirmed = false;
        Host.CloseMessage(message, confirmed);
    }

    /// <summary>Confirmation capturée avant que le dialogue ne se ferme.</summary>
    private bool _MessageConfirmed;

    /// <summary>Affiche le délai restant sur le bouton qui sera choisi automatiquement.</summary>
    private string WithCountdown(string text, bool isAutoAnswer) =>
        isAutoAnswer && Host.MessageSecondsLeft > 0 ? $"{text} ({Host.MessageSecondsLeft}s)" : text;

    /// <summary>Retourne le choix validé avant que la grille ne disparaisse.</summary>
    private void SubmitChoice(IReadOnlyList<ChoiceOption> selection) =>
        Host.CloseChoice(true, selection.FirstOrDefault()?.Value as ChoiceItem);

    /// <summary>Présente les sélections de l'hôte dans le style actif.</summary>
    private static IReadOnlyList<ChoiceOption> ToOptions(IReadOnlyList<ChoiceItem> items) =>
        new List<ChoiceOption>(items.Select(it => new ChoiceOption(it.Name ?? string.Empty, it.Description, it.ImageSource, it)));

    /// <inheritdoc />
    public void Dispose()
    {
        PadTheme.Changed -= OnThemeRedraw;
        // Mark the view unmounted before detaching, so the host stops routing dialogs here while
        // the handlers are removed.
        Host.IsMounted = false;
        // Clear the idle service's factory only if it still holds the delegate this instance
        // installed, so a newer host that took over the countdown keeps its own.
        if (_Idle is not null && ReferenceEquals(_Idle.WarningOverlayFactory, _IdleWarning)) _Idle.WarningOverlayFactory = null;
        Host.Changed -= OnHostChanged;
        Host.ToastRequested -= OnToastRequested;
        // Stops a pending notice delay so its callback does not rerender a disposed component.
        _ToastTimer?.Cancel();
    }
}
