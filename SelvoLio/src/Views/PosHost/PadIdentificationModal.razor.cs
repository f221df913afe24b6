/*
 * Shows an identification overlay that takes a code from a hidden text field and checks it against
 * the user list. A match confirms that user on the view model; otherwise a refusal message is
 * shown. A background loop started in OnInitialized counts Vm.CloseCounter down once per second
 * while no user is selected, and runs CancelCommand when the count reaches zero. The field is
 * focused after the first render and after every scan round, and its value is cleared before each
 * code is checked. Dispose unhooks PropertyChanged and stops the loop through the shared
 * CancellationTokenSource.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Overlay d'identification : scan ou saisie clavier,
/// vérification de l'autorisation, décompte d'annulation. Le champ
/// caché reçoit les codes chaque round, vidé à chaque saisie : scanner
/// HID-clavier (Enter inclus) ou touche clavier physique en kiosque.
/// </summary>
public class PadIdentificationModal : ComponentBase, IDisposable
{
    // Countdown in danger styling at 10 s and below.
    private const int DangerSeconds = 10;

    private const string Style = """
        <style>
        .idw-panel { width: 94%; max-width: 380px; padding: 18px 16px 16px; border-radius: 16px; background: var(--p-background, #fafafa); color: var(--p-on-surface, #1e1e2e); text-align: center; }
        .idw-in { position: absolute; width: 1px; height: 1px; padding: 0; border: 0; opacity: 0; }
        .idw-title { margin: 0 0 12px; font-size: 20px; font-weight: 700; }
        .idw-check { margin: 0 0 12px; font-size: 16px; }
        .idw-counter { display: inline-block; margin: 0 0 12px; padding: 6px 10px; border-radius: 6px; background: var(--p-surface, #f5f5f5); color: var(--p-accent, #1e1e2e); font-size: 16px; font-weight: 700; }
        .idw-counter.idw-danger { background: var(--p-danger, #c62828); color: #ffffff; }
        .idw-info { min-height: 24px; margin: 0 0 14px; font-size: 18px; font-weight: 700; }
        .idw-cancel { width: 100%; height: 50px; border: 0; border-radius: 8px; background: var(--p-control, #e3e3e8); color: var(--p-on-surface, #1e1e2e); font: inherit; font-size: 17px; font-weight: 700; cursor: pointer; touch-action: manipulation; }
        </style>
        """;

    [Parameter, EditorRequired]
    public IdentificationWindowsOverlayViewModel Vm { get; set; } = null!;

    /// <summary>
    /// Captured on each render and used to refocus the field, so the next scanner or keyboard input
    /// lands in it.
    /// </summary>
    private ElementReference _Input;
    /// <summary>
    /// Holds the entered code for a single round only; OnScannedAsync empties it before checking.
    /// </summary>
    private string _Scan = string.Empty;
    /// <summary>
    /// Its token stops TickAsync when the component is disposed.
    /// </summary>
    private CancellationTokenSource? _Cts;

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
        _Cts = new CancellationTokenSource();
        // Started without awaiting so initialization is not held up; the loop ends on cancellation
        // or after it has run CancelCommand.
        _ = TickAsync(_Cts.Token);
    }

    // Keep the scan field focused while the overlay is up.
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender) await _Input.FocusAsync();
    }

    private void OnChanged(object? sender, PropertyChangedEventArgs args) => InvokeAsync(StateHasChanged);

    // Per-second countdown; at zero the overlay cancels itself.
    private async Task TickAsync(CancellationToken token)
    {
        try
        {
            while (!token.IsCancellationRequested)
            {
                // Cancelling the token during the delay makes Task.Delay throw
                // TaskCanceledException, which is caught below so the loop ends quietly.
                await Task.Delay(1000, token);

                // Once a user is selected the countdown stops.
                if (Vm.SelectedUser == null)
                {
                    // Example: with CloseCounter at 3 and nobody selected, ticks take it to 2, 1
                    // and 0; the fourth tick finds 0 and cancels, so the overlay stays up about
                    // CloseCounter + 1 seconds.
                    if (Vm.CloseCounter > 0) Vm.CloseCounter--;

                    else { await InvokeAsync(() => Vm.CancelCommand.Execute(null)); return; }
                }
            }
        }
        catch (TaskCanceledException) { }
    }

    // Scan/keyboard round: empty rounds are ignored, an authorized code
    // confirms the user, otherwise the refusal reason is shown.
    private async Task OnScannedAsync()
    {
        string code = _Scan;
        // Cleared before any await, so the render that follows writes an empty value back to the
        // field, ready for the next scan, and a rejected code never stays in it.
        _Scan = string.Empty;
        await _Input.FocusAsync();

        // An empty value does nothing beyond the refocus above.
        if (string.IsNullOrEmpty(code)) return;

        EIdentificationOutcome outcome;
        // The outcome comes back through the out parameter, and the returned user is passed on
        // only when that outcome is Authorized.
        var user = IdentificationRules.FindAuthorizer(Vm.UserService.GetUsers(true), code, Vm.SecurityCodeCheck, out outcome);
        // Only an Authorized outcome confirms; UnknownKey and every other outcome show a refusal
        // message.
        if (outcome == EIdentificationOutcome.Authorized) Vm.Confirm(user);

        else Vm.Information = outcome == EIdentificationOutcome.UnknownKey
            ? "CODE INCONNU"
            : "ACCÈS REFUSÉ (DROITS INSUFFISANTS)";
    }

    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;

        // Cancel comes before Dispose so the pending delay in TickAsync is cancelled before the
        // source is released.
        _Cts?.Cancel();
        _Cts?.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PadModal>(0);
        builder.AddComponentParameter(1, "ZIndex", 9300);
        builder.AddComponentParameter(2, "PanelClass", "idw-panel");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(4, "input");
            content.AddAttribute(5, "class", "idw-in");
            content.AddAttribute(6, "type", "text");
            // inputmode none keeps the on-screen keyboard from opening while this field has focus.
            content.AddAttribute(7, "inputmode", "none");
            content.AddAttribute(8, "autocomplete", "off");
            content.AddAttribute(9, "aria-label", Vm.Title);
            content.AddAttribute(10, "value", BindConverter.FormatValue(_Scan));
            // A text input raises change on Enter, or on losing focus with a new value, so a
            // scanner that ends with Enter submits one code per round. The binder stores the
            // value, then runs the check.
            content.AddAttribute(11, "onchange", EventCallback.Factory.CreateBinder(this, (string value) =>
            {
                _Scan = value;
                return OnScannedAsync();
            }, _Scan));
            // Marks value as changed by the browser, so the renderer takes the user's edit into
            // account when it later writes _Scan back.
            content.SetUpdatesAttributeName("value");
            content.AddElementReferenceCapture(12, reference => _Input = reference);
            content.CloseElement();

            content.OpenElement(14, "h3");
            content.AddAttribute(15, "class", "idw-title");
            content.AddContent(16, Vm.Title);
            content.CloseElement();

            content.OpenElement(18, "p");
            content.AddAttribute(19, "class", "idw-check");
            content.AddContent(20, Vm.SecurityCodeCheck);
            content.CloseElement();

            content.OpenElement(22, "p");
            // Example: CloseCounter 10 gives class "idw-counter idw-danger", while 11 gives
            // "idw-counter " because the null part adds nothing.
            content.AddAttribute(23, "class", "idw-counter " + (Vm.CloseCounter <= DangerSeconds ? "idw-danger" : null));
            content.AddContent(24, "TEMPS RESTANT ");
            content.AddContent(25, Vm.CloseCounter);
            content.AddContent(26, " S");
            content.CloseElement();

            content.OpenElement(28, "p");
            content.AddAttribute(29, "class", "idw-info");
            content.AddContent(30, Vm.Information);
            content.CloseElement();

            content.OpenElement(32, "button");
            content.AddAttribute(33, "type", "button");
            content.AddAttribute(34, "class", "idw-cancel");
            content.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CancelCommand.Execute(null)));
            content.AddContent(36, "ANNULER");
            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(38, Style);
    }
}
