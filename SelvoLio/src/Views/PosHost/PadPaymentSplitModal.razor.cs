/*
 * Renders the split-bill payment sheet as a Blazor component whose markup is built by hand from a
 * view model. On initialization it subscribes to the view model's PropertyChanged and hands
 * Vm.Parts, together with Invalidate, to a PadCollectionWatcher, so both kinds of change lead to a
 * scheduled re-render. BuildRenderTree hosts RenderSheet as the child content of a PadModal sheet
 * and then appends a style block. Every button forwards to a command on the view model, and the
 * component holds no payment state of its own. Dispose undoes both subscriptions.
 */
using SelvoLio.ViewModels;
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace SelvoLio.Views.PosHost;

/// <summary>
/// Modale fractionner l'addition ("paiement divisé").
///
/// Rendue en feuille (ZIndex 8950) : titre et fermeture, avis éventuel,
/// montants à payer / reçu / reste, modes (NB PARTS, CONVIVES, MONTANT
/// LIBRE, PAR ARTICLES), liste des parts et actions tout sélectionner /
/// payer la sélection.
/// </summary>
public class PadPaymentSplitModal : ComponentBase, IDisposable {
    /// <summary>
    /// Stays null until OnInitialized runs, which is why Dispose uses the null-conditional call.
    /// </summary>
    PadCollectionWatcher<PosPaymentSplitLineModel>? _PartsWatcher;

    /// <summary>
    /// Must be set before OnInitialized, which dereferences it. The handlers are attached only to
    /// the instance present at that moment, and a later replacement is not re-subscribed.
    /// </summary>
    [Parameter][EditorRequired]
    public PosPaymentSplitOverlayViewModel Vm { get; set; } = default!;

    /// <summary>
    /// Evaluated at each use, so every render reads BusinessContext.Current afresh. Any language
    /// other than French gives the English labels.
    /// </summary>
    private bool IsFrench =>
        BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

    /// <summary>
    /// Both hooks route to Invalidate, so a property change and a change to the parts collection
    /// both lead to a re-render.
    /// </summary>
    protected override void OnInitialized() {
        Vm.PropertyChanged += OnChanged;
        _PartsWatcher = new PadCollectionWatcher<PosPaymentSplitLineModel>(Vm.Parts, Invalidate);
    }

    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        => Invalidate();

    /// <summary>
    /// InvokeAsync runs StateHasChanged on the renderer's synchronization context, so notifications
    /// raised off that context can still trigger a render. The returned task is discarded, so
    /// nothing here waits for the render or observes its failure.
    /// </summary>
    private void Invalidate() {
        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Detaches the handler so the view model no longer references this component or asks it to
    /// render after it has left the page.
    /// </summary>
    public void Dispose() {
        Vm.PropertyChanged -= OnChanged;
        _PartsWatcher?.Dispose();
    }

    /// <summary>
    /// Sequence numbers are literals. Numbers 5 to 105 are used inside RenderSheet, and the style
    /// markup continues with 106 and 107.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<PadModal>(0);
        builder.AddComponentParameter(1, "Form", PadModal.EForm.Sheet);
        builder.AddComponentParameter(2, "ZIndex", 8950);
        builder.AddComponentParameter(3, "PanelClass", "psp-panel");
        // The method group becomes the sheet's child content, so PadModal calls RenderSheet
        // whenever it renders that content.
        builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderSheet);
        builder.CloseComponent();
        // The style block is added as raw markup, a sibling of the modal rather than inside its
        // panel, and is emitted on every render.
        builder.AddMarkupContent(106, "\r\n\r\n");
        builder.AddMarkupContent(107, StyleMarkup);
    }

    /// <summary>
    /// Passing this as the receiver makes Blazor re-render this component after the action runs, in
    /// addition to any Invalidate raised by the view model.
    /// </summary>
    private EventCallback<MouseEventArgs> OnClick(Action action)
        => EventCallback.Factory.Create<MouseEventArgs>(this, action);

    /// <summary>
    /// Builds, in order, the header, the optional notice, the amounts, the mode buttons, the list
    /// of parts and the footer actions.
    /// </summary>
    private void RenderSheet(RenderTreeBuilder builder) {
        // En-tête : titre et fermeture
        builder.OpenElement(5, "header");
        builder.AddAttribute(6, "class", "psp-head");
        builder.OpenElement(7, "span");
        builder.AddContent(8, Vm.Title);
        builder.CloseElement();
        builder.AddMarkupContent(9, "\r\n        ");
        builder.OpenElement(10, "button");
        builder.AddAttribute(11, "type", "button");
        builder.AddAttribute(12, "aria-label", IsFrench ? "Fermer" : "Close");
        // A boolean attribute value is omitted by Blazor when false, so the close button is
        // disabled only while IsPaymentExecuting is true.
        builder.AddAttribute(13, "disabled", Vm.IsPaymentExecuting);
        builder.AddAttribute(14, "onclick", OnClick(() => Vm.CloseCommand.Execute(null)));
        builder.AddMarkupContent(15, "✕");
        builder.CloseElement();
        builder.CloseElement();

        // Read once, so the emptiness test and the displayed text use the same value.
        string? notice = Vm.Notice;
        if (!string.IsNullOrEmpty(notice)) {
            builder.OpenElement(16, "p");
            builder.AddAttribute(17, "class", "psp-notice");
            builder.AddContent(18, notice);
            builder.CloseElement();
        }

        // Montants
        builder.OpenElement(19, "section");
        builder.AddAttribute(20, "class", "psp-info");
        builder.OpenElement(21, "b");
        // If the context, the order or its sales order is missing, the chain passes null to
        // OrderName.
        builder.AddContent(22, PadSalesTypeLabel.OrderName(Vm.PosContext?.OpSalesOrder?.SalesOrder?.DisplayName));
        builder.CloseElement();
        builder.AddMarkupContent(23, "\r\n        ");
        builder.OpenElement(24, "div");
        builder.OpenElement(25, "small");
        builder.AddContent(26, IsFrench ? "À PAYER" : "DUE");
        builder.CloseElement();
        builder.OpenElement(27, "b");
        builder.AddContent(28, SystemConfig.FormatAmount(Vm.TotalAmount));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(29, "\r\n        ");
        builder.OpenElement(30, "div");
        builder.OpenElement(31, "small");
        builder.AddContent(32, IsFrench ? "REÇU" : "RECEIVED");
        builder.CloseElement();
        builder.OpenElement(33, "b");
        builder.AddContent(34, SystemConfig.FormatAmount(Vm.TotalReceived));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(35, "\r\n        ");
        builder.OpenElement(36, "div");
        builder.OpenElement(37, "small");
        builder.AddContent(38, IsFrench ? "RESTE À PAYER" : "REMAINING");
        builder.CloseElement();
        builder.OpenElement(39, "b");
        builder.AddAttribute(40, "class", "psp-due");
        builder.AddContent(41, SystemConfig.FormatAmount(Vm.RemainingDue));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(42, "\r\n\r\n    ");

        // Modes de fractionnement
        builder.OpenElement(43, "nav");
        builder.AddAttribute(44, "class", "psp-modes");
        builder.OpenElement(45, "button");
        builder.AddAttribute(46, "type", "button");
        builder.AddAttribute(47, "disabled", Vm.IsPaymentExecuting);
        builder.AddAttribute(48, "onclick", OnClick(() => Vm.EditNumberOfPartsCommand.Execute(null)));
        builder.AddContent(49, IsFrench ? "NB PARTS" : "PARTS");
        builder.CloseElement();
        // The guests button and its sequence numbers 50 to 57 exist only when CanSplitByGuests is
        // true, and the label then ends with the guest count in parentheses.
        if (Vm.CanSplitByGuests) {
            builder.OpenElement(50, "button");
            builder.AddAttribute(51, "type", "button");
            builder.AddAttribute(52, "disabled", Vm.IsPaymentExecuting);
            builder.AddAttribute(53, "onclick", OnClick(() => Vm.SplitByGuestsCommand.Execute(null)));
            builder.AddContent(54, IsFrench ? "CONVIVES" : "GUESTS");
            builder.AddContent(55, " (");
            builder.AddContent(56, Vm.GuestCount);
            builder.AddContent(57, ")");
            builder.CloseElement();
        }
        builder.OpenElement(58, "button");
        builder.AddAttribute(59, "type", "button");
        builder.AddAttribute(60, "disabled", Vm.IsPaymentExecuting);
        builder.AddAttribute(61, "onclick", OnClick(() => Vm.AddFreeAmountCommand.Execute(null)));
        builder.AddContent(62, IsFrench ? "MONTANT LIBRE" : "CUSTOM AMOUNT");
        builder.CloseElement();
        builder.AddMarkupContent(63, "\r\n        ");
        builder.OpenElement(64, "button");
        builder.AddAttribute(65, "type", "button");
        builder.AddAttribute(66, "disabled", Vm.IsPaymentExecuting);
        builder.AddAttribute(67, "onclick", OnClick(() => Vm.SelectByArticlesModeCommand.Execute(null)));
        builder.AddContent(68, IsFrench ? "PAR ARTICLES" : "BY ITEMS");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(69, "\r\n\r\n    ");

        // Liste des parts
        builder.OpenElement(70, "div");
        builder.AddAttribute(71, "class", "psp-list");
        // Each row is keyed by its part instance, so when parts are added, removed or reordered,
        // Blazor matches rows by object identity rather than by position.
        foreach (var part in Vm.Parts) {
            builder.OpenElement(72, "div");
            // A null interpolation renders as empty text. For example, a selected unpaid part gets
            // "psp-part psp-on " with trailing spaces.
            builder.AddAttribute(73, "class", $"psp-part {(part.IsSelected ? "psp-on" : null)} {(part.IsPaid ? "psp-paid" : null)}");
            // The foreach variable is fresh on each iteration, so every row's click passes its own
            // part to SelectPartCommand.
            builder.AddAttribute(74, "onclick", OnClick(() => Vm.SelectPartCommand.Execute(part)));
            builder.SetKey(part);
            builder.OpenElement(75, "span");
            builder.AddAttribute(76, "class", "psp-check");
            // A check mark appears for a selected part or a paid one. Null content renders
            // nothing.
            builder.AddContent(77, part.IsSelected || part.IsPaid ? "✓" : null);
            builder.CloseElement();
            builder.AddMarkupContent(78, "\r\n                ");
            builder.OpenElement(79, "span");
            builder.AddAttribute(80, "class", "psp-label");
            builder.OpenElement(81, "b");
            builder.AddContent(82, part.DisplayLabel);
            builder.CloseElement();
            builder.OpenElement(83, "small");
            builder.AddContent(84, PartStatus(part));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(85, "\r\n                ");
            builder.OpenElement(86, "b");
            // A paid part, or one with a negative Amount (labelled as already received by
            // PartStatus), shows its Amount. Every other part shows its RemainingDue.
            builder.AddContent(87, part.IsPaid || part.Amount < 0m
                ? SystemConfig.FormatAmount(part.Amount)
                : SystemConfig.FormatAmount(part.RemainingDue));
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(88, "\r\n\r\n    ");

        // Actions
        builder.OpenElement(89, "footer");
        builder.AddAttribute(90, "class", "psp-foot");
        builder.OpenElement(91, "button");
        builder.AddAttribute(92, "type", "button");
        builder.AddAttribute(93, "class", "psp-all");
        builder.AddAttribute(94, "disabled", Vm.IsPaymentExecuting);
        builder.AddAttribute(95, "onclick", OnClick(() => Vm.SelectAllCommand.Execute(null)));
        builder.AddContent(96, IsFrench ? "TOUT SÉLECTIONNER" : "SELECT ALL");
        builder.CloseElement();
        builder.AddMarkupContent(97, "\r\n        ");
        builder.OpenElement(98, "button");
        builder.AddAttribute(99, "type", "button");
        builder.AddAttribute(100, "class", "psp-pay");
        // Unlike the other buttons, this one is gated by CanPaySelectedPart rather than by
        // IsPaymentExecuting, and its label appends the formatted SelectedAmount.
        builder.AddAttribute(101, "disabled", !Vm.CanPaySelectedPart);
        builder.AddAttribute(102, "onclick", OnClick(() => Vm.PaySelectedPartCommand.Execute(null)));
        builder.AddContent(103, IsFrench ? "PAYER" : "PAY");
        builder.AddContent(104, " ");
        builder.AddContent(105, SystemConfig.FormatAmount(Vm.SelectedAmount));
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The tests run in order of precedence: IsPaid wins even when Amount is negative, then a
    /// negative Amount, then a positive TotalReceived. For example, an unpaid part of 20 with 5
    /// received shows the formatted 5 followed by "received". A part with nothing received reads
    /// "Unpaid", including one whose Amount is zero.
    /// </summary>
    private string PartStatus(PosPaymentSplitLineModel part) {
        if (part.IsPaid)
            return IsFrench ? "Payé" : "Paid";
        if (part.Amount < 0m)
            return IsFrench ? "Déjà encaissé" : "Already received";
        if (part.TotalReceived > 0m)
            return SystemConfig.FormatAmount(part.TotalReceived) + " " + (IsFrench ? "reçu" : "received");
        return IsFrench ? "Non payé" : "Unpaid";
    }

    /// <summary>
    /// The class names match those set in RenderSheet, and psp-panel reaches the modal through
    /// PanelClass. Each colour reads a CSS variable and falls back to the literal after the comma
    /// when that variable is undefined.
    /// </summary>
    private const string StyleMarkup = @"<style>
.psp-panel {
    border-radius: 16px;
    background: var(--p-background, #fafafa);
}

.psp-head {
    flex-shrink: 0;
    display: flex;
    align-items: center;
    height: 56px;
    background: var(--p-primary, #dddddd);
    color: var(--p-on-primary, #111111);
}

.psp-head span {
    flex: 1;
    padding-left: 56px;
    font-size: 18px;
    font-weight: 700;
    text-align: center;
}

.psp-head button {
    width: 56px;
    height: 56px;
    border: none;
    background: transparent;
    color: inherit;
    font-size: 24px;
}

.psp-notice {
    flex-shrink: 0;
    margin: 6px 8px 0;
    padding: 6px 10px;
    border-radius: 6px;
    background: var(--p-control, #eeeeee);
    color: var(--p-on-surface, #1e1e2e);
    font-size: 12px;
}

.psp-info {
    flex-shrink: 0;
    display: flex;
    flex-wrap: wrap;
    align-items: center;
    padding: 8px 10px 0;
    color: var(--p-on-surface, #1e1e2e);
}

.psp-info > b {
    width: 100%;
    margin-bottom: 4px;
    font-size: 15px;
}

.psp-info div {
    flex: 1;
    display: flex;
    flex-direction: column;
    align-items: center;
    font-size: 18px;
}

.psp-info small {
    color: var(--p-muted, #808080);
    font-size: 11px;
}

.psp-info .psp-due {
    color: var(--p-accent, #1e1e2e);
}

.psp-modes {
    flex-shrink: 0;
    display: flex;
    margin: 8px 8px 0;
}

/* Le libellé entier, sur deux lignes au besoin (« MONTANT LIBRE », « CONVIVES (4) ») : hauteur minimale, pas de hauteur de ligne fixe. */
.psp-modes button {
    flex: 1 1 0;
    min-width: 0;
    min-height: 44px;
    margin-right: 6px;
    padding: 2px 4px;
    border: none;
    border-radius: 8px;
    background: var(--p-control, #eeeeee);
    color: var(--p-on-surface, #1e1e2e);
    font-family: inherit;
    font-size: 12px;
    font-weight: 700;
    line-height: 1.2;
}

.psp-modes :last-child {
    margin-right: 0;
}

.psp-list {
    flex: 1;
    min-height: 0;
    overflow-y: auto;
    padding: 8px;
}

.psp-part {
    display: flex;
    align-items: center;
    min-height: 56px;
    margin-bottom: 8px;
    padding: 0 12px;
    box-sizing: border-box;
    border: 1px solid var(--p-divider, #e0e0e0);
    border-radius: 8px;
    background: var(--p-surface, #ffffff);
    color: var(--p-on-surface, #1e1e2e);
    font-size: 16px;
}

.psp-on {
    border-color: var(--p-accent, #1e1e2e);
    background: var(--p-selection, #dddddd);
}

.psp-paid {
    opacity: .5;
}

.psp-check {
    width: 24px;
    font-weight: 700;
}

.psp-label {
    flex: 1;
    display: flex;
    flex-direction: column;
}

.psp-label small {
    color: var(--p-muted, #808080);
    font-size: 11px;
}

.psp-foot {
    flex-shrink: 0;
    display: flex;
    padding: 0 8px 8px;
}

.psp-foot button {
    height: 52px;
    border: none;
    border-radius: 8px;
    font-family: inherit;
    font-size: 15px;
    font-weight: 700;
}

.psp-all {
    flex: 1 1 0;
    margin-right: 8px;
    background: var(--p-control, #eeeeee);
    color: var(--p-on-surface, #1e1e2e);
}

.psp-pay {
    flex: 1 1 0;
    background: var(--p-accent, #1e1e2e);
    color: var(--p-on-accent, #ffffff);
}

.psp-pay:disabled {
    opacity: .4;
}
</style>";
}
