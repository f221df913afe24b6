/*
 * Blazor component that hosts the point-of-sale sale screen. It picks the main surface from the
 * session and the layout, then stacks menus, modals, an order picker, a completed-sale screen and
 * a sale-done banner on top of it, driven by private flags. It listens to the order view model,
 * its collections, the watched PosContext, the product tiles, the theme and the session, and sends
 * most of those changes into Invalidate, which merges them into one queued StateHasChanged. When a
 * PosContext reports an end of order or a payment refusal, TryShowCompleted freezes the sale into
 * a CompletedSale and shows either the full screen or the banner. HandleBack closes the topmost
 * overlay first, and Dispose detaches the event handlers and the messenger registration.
 */
using System.ComponentModel;
using System.Diagnostics;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Pad;
using Brimera.Objects.Pos;
using Brimera.TechnicalServices;
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Brimera.Objects.Services;
using SelvoLio.Views.BlazorShared;
using SelvoLio.Views.PosHost.Components.CartRequests;
using SelvoLio.Views.PosHost.Components.Closed;
using SelvoLio.Views.PosHost.Components.Completed;
using SelvoLio.Views.PosHost.Components.Orders;
using SelvoLio.Views.PosHost.Components.Pending;
using SelvoLio.Views.PosHost.Components.Picker;
using SelvoLio.Views.PosHost.Theming;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Implements IDisposable so Blazor calls Dispose when the component leaves the tree, which is
/// where the handlers added here are removed.
/// </summary>
public class PosSaleApp : ComponentBase, IDisposable
{
    /// <summary>
    /// Cart line whose long-press menu is open; while it is non-null the barcode reader is blocked
    /// and Back closes this menu first.
    /// </summary>
    private PosSalesOrderItemModel? _MenuItem;
    private bool _IsCartFull;
    /// <summary>
    /// CSS custom properties built by LayoutVariables and handed to PadSaisie; it is compared as a
    /// string so an unchanged config causes no re-render.
    /// </summary>
    private string _LayoutVariables = string.Empty;
    private EPadKeyboardStyle _ProductGridStyle = EPadKeyboardStyle.Pad;
    private bool _HideKeyboardImages;
    /// <summary>
    /// Seconds for the completed screen's countdown, read from the appearance config in
    /// RefreshLayoutAsync; replaced by 0 when the screen was opened from the banner.
    /// </summary>
    private int? _CompletedCountdown;
    /// <summary>
    /// Sale shown on the full completed screen; while it is set, Back is swallowed, the functions
    /// menu and the banner are not rendered, and the reader ignores scans.
    /// </summary>
    private CompletedSale? _Completed;
    /// <summary>
    /// PosContext whose PropertyChanged is currently subscribed, kept so the handler can be removed
    /// when the view model switches to another context.
    /// </summary>
    private PosContext? _WatchedContext;
    /// <summary>
    /// Stopwatch timestamp taken when the completed screen is requested; 0 means no latency log is
    /// pending for OnAfterRender.
    /// </summary>
    private long _CompletedAt;
    private const int BannerSeconds = 5;
    private DoneBanner? _Banner;
    /// <summary>
    /// True while the completed screen shows a sale opened from its banner; CloseCompleted then
    /// closes screen and banner instead of ending the completed phase.
    /// </summary>
    private bool _CompletedFromBanner;
    /// <summary>
    /// Holds 0 or 1 and is swapped atomically by Invalidate, so only one render is queued at a
    /// time.
    /// </summary>
    private int _RenderQueued;
    /// <summary>
    /// Timestamp set just before a queued StateHasChanged; OnAfterRender logs the elapsed time and
    /// resets it to 0.
    /// </summary>
    private long _RenderStartedAt;
    /// <summary>
    /// True when OnPageAppearing opened the pending list as the entry screen; closing the list in
    /// that state drops the open order.
    /// </summary>
    private bool _IsPendingEntry;
    private PadPendingModal? _PendingModal;
    private bool _IsSearchOpen;
    private bool _IsPendingOpen;
    /// <summary>
    /// True when the pending list is used to pick an order to claim; ClosePending and the modal's
    /// OnPick depend on it.
    /// </summary>
    private bool _IsClaimPick;
    private bool _IsPendingMine;
    private bool _IsClosedOpen;
    private bool _IsOrdersOpen;
    private bool _IsCartRequestsOpen;
    /// <summary>
    /// Purpose of the order picker overlay; None means the picker is hidden.
    /// </summary>
    private EPickFor _PickFor = EPickFor.None;

    private void OpenLineMenu(PosSalesOrderItemModel item)
    {
        _MenuItem = item;
    }

    private void CloseLineMenu()
    {
        _MenuItem = null;
    }

    /// <summary>
    /// Tablet variant: besides opening the menu, it selects the line in the view model and queues a
    /// render.
    /// </summary>
    private void OpenLineMenuFromTablet(PosSalesOrderItemModel item)
    {
        _MenuItem = item;
        Vm.SelectCartItemCommand.Execute(item);
        Invalidate();
    }

    /// <summary>
    /// Theme changes can be raised outside the renderer, so the re-render goes through InvokeAsync;
    /// it does not use Invalidate's merging.
    /// </summary>
    private void OnThemeRedraw()
    {
        _ = InvokeAsync(StateHasChanged);
    }

    [Inject] private ILogger<PosSaleApp> Logger { get; set; } = default!;
    [Inject] private ConfigChangeTracker ConfigTracker { get; set; } = default!;
    [Inject] private PadConfigBlobService PadConfig { get; set; } = default!;
    [Inject] private PadDialogHost Dialogs { get; set; } = default!;
    [Inject] private BlazorHostSession Session { get; set; } = default!;
    [Inject] private PendingSalesOrdersViewModel PendingVm { get; set; } = default!;
    [Inject] private PosOrderViewModel Vm { get; set; } = default!;

    /// <summary>
    /// Subscriptions made here are removed one by one in Dispose. The context is watched and
    /// checked for a completed sale before anything renders, so a sale that finished before this
    /// component existed still shows its screen or banner.
    /// </summary>
    protected override void OnInitialized()
    {
        StartupTrace.Mark("PosSaleApp OnInitialized");
        PadTheme.Changed += OnThemeRedraw;
        Vm.PropertyChanged += OnChanged;
        Vm.CartDisplayItems.CollectionChanged += OnCollectionChanged;
        Vm.ProductPageModels.CollectionChanged += OnCollectionChanged;
        Vm.ProductItemModels.CollectionChanged += OnTilesChanged;
        WatchPosContext(Vm.PosContext);
        TryShowCompleted(Vm.PosContext);
        if (_Completed is null)
        {
            // No completed screen came up, so the session is told the completed phase is over,
            // with continueSale true, the same value the completed screen's OnDone passes.
            Session.EndPadCompleted(true);
        }
        // The weak-reference messenger does not keep this component alive. The static lambda
        // captures nothing and calls back through the recipient it receives. The registration is
        // removed in Dispose.
        WeakReferenceMessenger.Default.Register<PosSaleApp, BarcodeScannedMessage>(
            this,
            static (page, message) => page.OnReaderScan(message));
        // Hands the session the callbacks for opening an order, appearing and Back; HandleBack's
        // return value tells the session whether the gesture was consumed.
        Session.AttachPadPos(OpenPosOrder, OnPageAppearing, HandleBack);
        Session.PendingSalesOrdersRequested += OpenPending;
        Session.ActionsRequested += ShowActions;
        Session.PosHostAppearing += OnPageAppearing;
        Session.HostStateChanged += Invalidate;
        // When the sale is already on screen at creation, a queued pending-list request wins and
        // replaces the usual appearing setup, hence the early return.
        if (Session.IsSaleShown)
        {
            if (Session.TakePendingSalesOrdersRequest())
            {
                OpenPending();
                return;
            }
            OnPageAppearing();
        }
    }

    /// <summary>
    /// A scan is used only once: a message already handled is skipped, and this handler marks it
    /// handled before starting the add, whose task is not awaited.
    /// </summary>
    private void OnReaderScan(BarcodeScannedMessage message)
    {
        if (!message.IsHandled && IsSaleReadyForReader)
        {
            message.IsHandled = true;
            _ = Vm.AddReaderCodeAsync(message.Value);
        }
    }

    /// <summary>
    /// The reader feeds the cart only when the sale screen is shown, an order is open, the view
    /// model is idle, and no menu, modal, picker, completed screen or other dialog covers the sale.
    /// On the tablet layout the CarreTabLayout must also report IsFree.
    /// </summary>
    private bool IsSaleReadyForReader =>
        Session.IsSaleShown
        && (PadLayout.UsesPadEntry || _CarreTab is { IsFree: true })
        && Vm.PosContext?.OpSalesOrder is not null
        && !Vm.IsBusy
        && _MenuItem is null
        && _Menu == EPadMenu.None
        && !_IsSearchOpen
        && !_IsPendingOpen
        && !_IsClosedOpen
        && !_IsCartRequestsOpen
        && !_IsOrdersOpen
        && _PickFor == EPickFor.None
        && _Completed is null
        && Dialogs.IsSaleAlone;

    /// <summary>
    /// Reference captured at render time on the tablet layout; it stays null until that layout has
    /// rendered and is not used on the pad entry layout.
    /// </summary>
    private CarreTabLayout? _CarreTab;

    /// <summary>
    /// Only the pad entry layout uses these settings. The config is read without forcing a reload,
    /// and a render is queued only when the grid style, the image flag or the CSS variable string
    /// actually changed.
    /// </summary>
    private async Task RefreshLayoutAsync()
    {
        if (!PadLayout.UsesPadEntry)
        {
            return;
        }

        var config = await PadConfig.GetCurrentPadAppearanceConfigAsync(false);
        _CompletedCountdown = config.CompletedCountdownInS;
        var variables = LayoutVariables(config);
        // With AppHost.IsPeltarix the configured keyboard style is ignored and the enum's default
        // value is used.
        var style = AppHost.IsPeltarix ? default(EPadKeyboardStyle) : config.EffectiveProductKeyboardStyle;
        var refresh = _ProductGridStyle != style || _HideKeyboardImages != config.HideKeyboardImages;
        _ProductGridStyle = style;
        _HideKeyboardImages = config.HideKeyboardImages;
        if (variables != _LayoutVariables)
        {
            _LayoutVariables = variables;
            refresh = true;
        }
        if (refresh)
        {
            Invalidate();
        }
    }

    /// <summary>
    /// Column count from the system product page options, falling back to 5 when the configuration,
    /// its options or the value is missing.
    /// </summary>
    private int _KeyboardColumns => Vm.ViewModelService.SystemConfigurationStateService
        .GetProductPageSystemConfiguration()?.ProductPageOptions?.ProductPageColumns ?? 5;

    /// <summary>
    /// Builds a semicolon-separated list of CSS custom properties, skipping any setting left null.
    /// Example: CartHeightPercent 40 gives --pad-cart-fr:40fr;--pad-grid-fr:60fr; and 130 is
    /// clamped to 100, giving 100fr and 0fr.
    /// </summary>
    private static string LayoutVariables(PadAppearanceConfig config)
    {
        var builder = new System.Text.StringBuilder();
        if (config.CartHeightPercent is { } percent)
        {
            var cart = Math.Clamp(percent, 0, 100);
            Append(builder, "--pad-cart-fr", cart, "fr");
            Append(builder, "--pad-grid-fr", 100 - cart, "fr");
        }
        Append(builder, "--pad-cart-row-h", config.CartRowHeight, "px");
        Append(builder, "--pad-cart-font", config.CartFontSize, "px");
        Append(builder, "--pad-page-h", config.ProductPageRowHeight, "px");
        Append(builder, "--pad-page-w", config.ProductPageButtonWidth, "px");
        Append(builder, "--pad-tile-h", config.ProductItemRowHeight, "px");
        if (config.ProductItemFontSize is { } tileFont)
        {
            // The tile font is clamped to 8–28 px and the price font is 85 % of it, rounded. The
            // number of text lines is what fits in the row height (56 when unset) after 1.4 price
            // heights, at 1.05 font heights per line, with a minimum of one. Example: font 16
            // gives price round(13.6)=14 and lines floor((56−19.6)/16.8)=floor(2.17)=2.
            var font = Math.Clamp(tileFont, 8.0, 28.0);
            var price = Math.Round(font * 0.85);
            var lines = Math.Max(1, (int)Math.Floor(((config.ProductItemRowHeight ?? 56) - price * 1.4) / (font * 1.05)));
            Append(builder, "--pad-tile-font", font, "px");
            Append(builder, "--pad-tile-price-font", price, "px");
            // Written directly because the line count is a unitless integer, unlike the other
            // values.
            builder.Append("--pad-tile-lines:").Append(lines).Append(';');
        }
        return builder.ToString();
    }

    /// <summary>
    /// Null values add nothing. The invariant culture keeps a dot as the decimal separator whatever
    /// the device language, so 12.5 is written 12.5px and not 12,5px.
    /// </summary>
    private static void Append(System.Text.StringBuilder builder, string name, double? value, string unit)
    {
        if (value is null)
        {
            return;
        }
        builder.Append(name).Append(':')
            .Append(value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture))
            .Append(unit).Append(';');
    }

    /// <summary>
    /// Shared handler for the view model and for every watched product tile. A change of PosContext
    /// moves the context subscription first. Clock properties return before Invalidate, so they do
    /// not trigger a render here.
    /// </summary>
    private void OnChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(PosOrderViewModel.PosContext))
        {
            WatchPosContext(Vm.PosContext);
        }
        if (PadDisplayClock.IsClockProperty(e.PropertyName))
        {
            return;
        }
        Invalidate();
    }

    /// <summary>
    /// The reference comparison keeps a repeated PosContext notification from subscribing twice;
    /// passing null only removes the current subscription, as Dispose does.
    /// </summary>
    private void WatchPosContext(PosContext? context)
    {
        if (ReferenceEquals(_WatchedContext, context))
        {
            return;
        }
        _WatchedContext?.PropertyChanged -= OnPosContextChanged;
        _WatchedContext = context;
        context?.PropertyChanged += OnPosContextChanged;
    }

    private void OnPosContextChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only the end-of-order scenario and a payment refusal can bring up the completed screen;
        // other context properties are ignored.
        if (e.PropertyName is not (nameof(PosContext.OrderCompletedScenario) or nameof(PosContext.PaymentRefusal)))
        {
            return;
        }
        TryShowCompleted(sender as PosContext);
    }

    /// <summary>
    /// A payment refusal wins over everything: it shows the completed screen with zero amounts, an
    /// empty id and StaysInPos true. Otherwise only the EndOfOrder scenario goes on; any other
    /// value, or a null context, leaves the display as it is.
    /// </summary>
    private void TryShowCompleted(PosContext? context)
    {
        if (context?.PaymentRefusal is not null)
        {
            _Completed = new CompletedSale(context, 0, null, 0, 0, Guid.Empty, null, true);
            Invalidate();
            return;
        }
        if (context?.OrderCompletedScenario != EOrderCompletedScenario.EndOfOrder)
        {
            return;
        }
        var staysInPosAfterCashIn = Vm.StaysInPosAfterCashIn;
        // Outside the tablet layout the sale always stays in the POS and ends with the banner. On
        // a tablet the full screen is used unless the view model keeps the POS after cash-in.
        var staysInPos = staysInPosAfterCashIn || !PadLayout.IsTablet;
        var sales = context.OpSalesOrder?.SalesOrder;
        // Amounts are summed over non-cancelled payments. Example: a payment of 50 and a
        // money-back payment of −7.5 give Received 50 and, with the sign flipped, 7.5 passed as
        // Change. The issued credit note and tip totals are also negated sums.
        var payments = (context.OpSalesOrder?.SalesOrderPayments ?? []).Where(p => !p.IsCancelled).ToList();
        var received = payments.Where(p => !p.IsMoneyBack).Sum(p => p.TotalValue);
        var creditNote = -payments.Where(p => p.IsMoneyBack).Sum(p => p.TotalValue);
        var issuedCreditNote = -payments.Where(p => p.OperationType == SalesOrderPayment.OperationTypeEmitCreditNote).Sum(p => p.TotalValue);
        var tip = -payments.Where(p => p.TipValue.HasValue).Sum(p => p.TipValue!.Value);
        // The receipt number is preferred as the displayed number, falling back to the order name
        // when it is blank; a credit note code is computed only when the issued credit note is
        // positive.
        var sale = new CompletedSale(context, sales?.TotalDue ?? 0,
            !string.IsNullOrWhiteSpace(sales?.ReceiptNumber) ? sales.ReceiptNumber : sales?.Name,
            received, creditNote, sales?.SalesOrderId ?? Guid.Empty, context.OpSalesOrder, staysInPosAfterCashIn,
            issuedCreditNote, issuedCreditNote > 0 ? CreditNoteCodeOf(sales?.ReceiptNumber) : null, tip);
        // The customer display, when present, gets the paid amounts right away, whether the banner
        // or the full screen follows.
        if (PaxCustomerDisplay.IsAvailable)
        {
            PaxCustomerDisplay.ShowPaid(sale.SalesOrderId, sale.Change, SystemConfig.FormatAmount(sale.Amount),
                SystemConfig.FormatAmount(sale.Received), SystemConfig.FormatAmount(sale.Change));
        }
        if (staysInPos)
        {
            ShowBanner(sale);
            Invalidate();
            return;
        }
        // The full-screen path also marks the session as being in the completed phase and stamps
        // the time for the latency log written after the next render.
        _Completed = sale;
        Session.BeginPadCompleted();
        _CompletedAt = Stopwatch.GetTimestamp();
        Invalidate();
    }

    /// <summary>
    /// Any earlier banner is cleared first, so its context subscription is removed and its scenario
    /// reset. English text with number A12: Receipt no. A12, change plus the formatted amount;
    /// without a number: Sale completed, change plus the amount. Credit note and tip extras are
    /// joined with a middle dot into the detail line.
    /// </summary>
    private void ShowBanner(CompletedSale sale)
    {
        ClearBanner();
        var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        var number = string.IsNullOrWhiteSpace(sale.Number) ? null : french ? $"Ticket n° {sale.Number}" : $"Receipt no. {sale.Number}";
        var change = $"{(french ? "rendu " : "change ")}{SystemConfig.FormatAmount(sale.Change)}";
        var text = number is null ? (french ? $"Vente encaissée, {change}" : $"Sale completed, {change}") : $"{number}, {change}";
        var extras = new List<string>();
        if (sale.CreditNote > 0)
            extras.Add($"{(french ? "Avoir émis : " : "Credit note issued: ")}{SystemConfig.FormatAmount(sale.CreditNote)}{(string.IsNullOrEmpty(sale.CreditNoteCode) ? string.Empty : $", code {sale.CreditNoteCode}")}");
        if (sale.Tip > 0)
            extras.Add($"{(french ? "Pourboire : " : "Tip: ")}{SystemConfig.FormatAmount(sale.Tip)}");
        _Banner = new DoneBanner(sale, text, extras.Count == 0 ? null : string.Join(" · ", extras));
        // The banner's context is watched so that a later print or sync failure updates its alert;
        // ClearBanner removes this handler.
        sale.Context.PropertyChanged += OnBannerContextChanged;
    }

    /// <summary>
    /// Only the two failure flags matter, since they are what BannerAlert reads.
    /// </summary>
    private void OnBannerContextChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(PosContext.IsPrintingFailed) or nameof(PosContext.IsSynchronisationFailed))
        {
            Invalidate();
        }
    }

    private static string? BannerAlert(DoneBanner banner)
    {
        var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        // A sync failure takes priority over a print failure, and it is not shown when
        // AppHost.IsPeltarix is set.
        if (banner.Sale.Context.IsSynchronisationFailed == true && !AppHost.IsPeltarix)
        {
            return french ? "⚠ CAISSE INJOIGNABLE : VENTE EN ATTENTE D'ENVOI" : "⚠ POS UNREACHABLE: SALE WAITING TO BE SENT";
        }
        return banner.Sale.Context.IsPrintingFailed == true ? (french ? "⚠ IMPRESSION ÉCHOUÉE" : "⚠ PRINTING FAILED") : null;
    }

    /// <summary>
    /// Resetting OrderCompletedScenario to null keeps the same end of order from bringing the
    /// screen or banner back. The failure watcher added by ShowBanner is detached here too.
    /// </summary>
    private void ClearBanner()
    {
        if (_Banner is null)
        {
            return;
        }
        _Banner.Sale.Context.PropertyChanged -= OnBannerContextChanged;
        _Banner.Sale.Context.OrderCompletedScenario = null;
        _Banner = null;
    }

    private void CloseBanner()
    {
        ClearBanner();
        Invalidate();
    }

    /// <summary>
    /// Shows the banner's sale on the full completed screen without a countdown; the banner stays
    /// set until that screen closes.
    /// </summary>
    private void OpenBannerDetails(DoneBanner banner)
    {
        _CompletedFromBanner = true;
        _Completed = banner.Sale;
        Invalidate();
    }

    /// <summary>
    /// Any ArgumentException from the barcode computation yields no code, so the banner and screen
    /// simply leave it out; a null receipt number is passed as an empty string.
    /// </summary>
    private static string? CreditNoteCodeOf(string? receiptNumber)
    {
        try
        {
            return SalesOrderPayment.ComputeCreditNoteBarCode(receiptNumber ?? string.Empty,
                BusinessContext.Current.BusinessEntityBrimeraCode);
        }
        catch (ArgumentException)
        {
            return null;
        }
    }

    /// <summary>
    /// There are three ways out. A refused payment only clears the refusal. A sale opened from its
    /// banner closes screen and banner without touching the session. Otherwise the scenario is
    /// cleared and the session ends the completed phase, continuing the sale when continueSale is
    /// true (OnDone) and leaving it when false (OnClose).
    /// </summary>
    private void CloseCompleted(bool continueSale)
    {
        // Paiement refusé : on ferme juste l'écran.
        if (_Completed?.Context is { PaymentRefusal: not null } refused)
        {
            refused.PaymentRefusal = null;
            _Completed = null;
            Invalidate();
            return;
        }
        // Vente close vue depuis sa bannière : l'écran se ferme, la bannière aussi,
        // rien n'est relancé.
        if (_CompletedFromBanner)
        {
            _CompletedFromBanner = false;
            _Completed = null;
            ClearBanner();
            Invalidate();
            return;
        }
        // Le scénario de fin de vente est effacé pour ne pas être réappliqué.
        if (_Completed is not null)
        {
            _Completed.Context.OrderCompletedScenario = null;
        }
        _Completed = null;
        Session.EndPadCompleted(continueSale);
        Invalidate();
    }

    private void CloseCompletedAndLeave() => CloseCompleted(false);

    private void OnCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        Invalidate();
    }

    /// <summary>
    /// Tiles whose PropertyChanged is hooked to OnChanged, kept so their handlers can be removed
    /// when the tile collection changes or the component is disposed.
    /// </summary>
    private readonly List<PosProductItemModel> _WatchedTiles = [];

    /// <summary>
    /// Instead of following the change's added and removed items, every handler is removed and the
    /// current tiles are hooked again. This avoids double subscriptions whatever kind of change
    /// occurred.
    /// </summary>
    private void OnTilesChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        foreach (var watched in _WatchedTiles)
        {
            watched.PropertyChanged -= OnChanged;
        }
        _WatchedTiles.Clear();
        foreach (var tile in Vm.ProductItemModels)
        {
            tile.PropertyChanged += OnChanged;
            _WatchedTiles.Add(tile);
        }
        Invalidate();
    }

    /// <summary>
    /// Merges render requests. The first caller sets the flag and queues one StateHasChanged on the
    /// dispatcher; later callers return until that render starts. Task.Yield lets the other changes
    /// of the same turn land first, and the flag is reset before rendering so that a change made
    /// during the render queues another one.
    /// </summary>
    private void Invalidate()
    {
        if (Interlocked.Exchange(ref _RenderQueued, 1) == 1)
        {
            return;
        }

        _ = InvokeAsync(async () =>
        {
            await Task.Yield();
            Interlocked.Exchange(ref _RenderQueued, 0);
            _RenderStartedAt = Stopwatch.GetTimestamp();
            StateHasChanged();
        });
    }

    /// <summary>
    /// Runs after every render, including those not queued by Invalidate; only renders started by
    /// Invalidate have their time logged.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        if (PaxCustomerDisplay.IsAvailable)
        {
            // Mirrors the sale on the customer display with its last top-level, non-cancelled line
            // by creation date. A quantity of 1 shows only the name; 2.5 shows 2.5 × name and 3
            // shows 3 × name, as the 0.## format drops trailing zeros.
            var lastLine = Vm.OpSalesOrder?.SalesOrderDetails?.Values
                .Where(detail => !detail.IsCancelled && detail.ParentSalesOrderDetailId is null)
                .MaxBy(detail => detail.CreateDate);
            PaxCustomerDisplay.ShowSale(Vm.OpSalesOrder?.SalesOrder?.SalesOrderId, Vm.TotalDue,
                SystemConfig.FormatAmount(Vm.TotalDue),
                lastLine is null ? null : (lastLine.Qty == 1 ? lastLine.Name : $"{lastLine.Qty:0.##} × {lastLine.Name}"),
                lastLine is null ? null : SystemConfig.FormatAmount(lastLine.TotalDue));
        }

        if (firstRender)
        {
            StartupTrace.Mark("PosSaleApp premier rendu");
            // On the first render the collected startup milestones are written to the log one per
            // line, with blank lines skipped.
            foreach (var step in StartupTrace.Dump().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries))
            {
                Logger.LogInformation("[hote Pad] {Jalon}", step);
            }
        }

        // Logged once per completed screen, because the stamp is reset to 0 after writing.
        if (_CompletedAt != 0 && _Completed is { } completed)
        {
            Logger.LogInformation("[hote Pad] ecran de fin {Elapsed} ms apres reglement - ticket {Number}",
                Stopwatch.GetElapsedTime(_CompletedAt).TotalMilliseconds.ToString("F1"), completed.Number);
            _CompletedAt = 0;
        }

        if (_RenderStartedAt == 0)
        {
            return;
        }

        var elapsed = Stopwatch.GetElapsedTime(_RenderStartedAt);
        _RenderStartedAt = 0;
        Logger.LogDebug("[hote Pad] rendu {Elapsed} ms - {Lines} lignes de panier, {Tiles} tuiles",
            elapsed.TotalMilliseconds.ToString("F1"), Vm.CartDisplayItems.Count, Vm.ProductItemModels.Count);
    }

    /// <summary>
    /// Which menu overlay is open; the functions menu is only drawn while the sale is shown and no
    /// completed screen is up.
    /// </summary>
    private EPadMenu _Menu = EPadMenu.None;

    private void CloseMenu() => _Menu = EPadMenu.None;
    /// <summary>
    /// Captured so that Back can close the functions menu's options first.
    /// </summary>
    private PadFunctionsMenu? _FunctionsMenu;
    /// <summary>
    /// Incremented when the pad config is reloaded; it is the functions menu's render key, so that
    /// component is rebuilt with the new settings.
    /// </summary>
    private int _PadConfigVersion;

    /// <summary>
    /// Each appearance closes the line menu, the modals and the picker. Layouts that open on the
    /// pending list show it as the entry screen; other layouts open on the functions menu. The
    /// config refresh is started without being awaited.
    /// </summary>
    private void OnPageAppearing()
    {
        _MenuItem = null;
        _IsPendingOpen = false;
        _IsClaimPick = false;
        _IsClosedOpen = false;
        _IsCartRequestsOpen = false;
        _IsOrdersOpen = false;
        _PickFor = EPickFor.None;
        if (PadLayout.OpensOnPending)
        {
            _Menu = EPadMenu.None;
            OpenPending();
            // Set after OpenPending because ShowPending resets it to false; swapping the two lines
            // would lose the entry mode.
            _IsPendingEntry = true;
            _ = RefreshConfigAsync();
            return;
        }

        _Menu = EPadMenu.Functions;
        Invalidate();
        _ = RefreshConfigAsync();
    }

    /// <summary>
    /// The change flag is cleared before the reload is awaited, so a change flagged during loading
    /// is kept for the next appearance. The layout refresh runs whether or not a reload happened.
    /// </summary>
    private async Task RefreshConfigAsync()
    {
        if (ConfigTracker.IsPadConfigChanged)
        {
            ConfigTracker.IsPadConfigChanged = false;
            await PadConfig.LoadAllConfigsAsync(true);
            if (PadLayout.UsesPadEntry)
            {
                PosLaunchContext.Instance.AppearanceMode = PadConfig.GetCurrentAppearanceMode().ToKioskMode();
            }
            _PadConfigVersion++;
            Invalidate();
        }
        await RefreshLayoutAsync();
    }

    /// <summary>
    /// Tapping the order button while its menu is open closes it.
    /// </summary>
    private void ToggleOrderMenu() => _Menu = _Menu == EPadMenu.Order ? EPadMenu.None : EPadMenu.Order;

    private void ShowFunctionsMenu() => _Menu = EPadMenu.Functions;

    private void ShowActions()
    {
        ShowFunctionsMenu();
        Invalidate();
    }

    private void OpenPending() => ShowPending(isClaim: false);

    private async Task TapPending()
    {
        if (await IsOrderingDeniedAsync())
        {
            return;
        }
        OpenPending();
    }

    /// <summary>
    /// Shows the access-denied dialog and returns true when the user may not order; the callers
    /// then stop.
    /// </summary>
    private async Task<bool> IsOrderingDeniedAsync()
    {
        if (SecurityCheckWorkflow.CanOrder(Vm.ViewModelService))
        {
            return false;
        }
        await SecurityCheckWorkflow.ShowAccessDeniedAsync(Vm.ViewModelService, Vm.PosAppearanceConfig?.General?.Palette);
        return true;
    }

    private async Task OpenClaimPending()
    {
        if (await IsOrderingDeniedAsync())
        {
            return;
        }
        ShowPending(isClaim: true);
    }

    /// <summary>
    /// Every route into the pending list goes through here, so it resets the entry flag and sets
    /// the claim and mine flags. In claim mode, creating a new order is disabled and the list is
    /// filtered to orders with a next level to claim; the map is enabled only when sales locations
    /// exist.
    /// </summary>
    private void ShowPending(bool isClaim, bool onlyMine = false)
    {
        // The session's queued request, if any, is taken and its result ignored, since the list is
        // being opened anyway.
        Session.TakePendingSalesOrdersRequest();
        _IsPendingMine = onlyMine;
        _IsPendingEntry = false;
        _IsClaimPick = isClaim;
        StartupTrace.Mark("Commandes : OpenPending");
        PendingVm.Config = new PendingSalesOrdersDialogConfig
        {
            IsNewEnabled = !isClaim && PosSaleSettings.IsAddNewSalesOrderVisible(PendingVm.ViewModelService),
            Filter = isClaim ? HasNextLevelToClaim : null,
            IsMapEnabled = PendingVm.ViewModelService.SalesLocationItemService.GetSalesLocationItems().Count > 0,
            SalesType = PendingVm.ViewModelService.SalesTypeService.GetDefaultSalesType()
        };
        _IsPendingOpen = true;
        Invalidate();
    }

    private async Task OpenMyPending()
    {
        if (await IsOrderingDeniedAsync())
        {
            return;
        }
        ShowPending(isClaim: false, onlyMine: true);
    }

    /// <summary>
    /// A claim pick returns to the functions menu. On layouts that open on the pending list,
    /// leaving the entry list drops the open order and shows the functions menu, while leaving a
    /// list opened another way keeps the menu as it was. All other layouts return to the functions
    /// menu.
    /// </summary>
    private void ClosePending()
    {
        _IsPendingOpen = false;
        if (_IsClaimPick)
        {
            _IsClaimPick = false;
            _Menu = EPadMenu.Functions;
        }
        else if (PadLayout.OpensOnPending)
        {
            if (_IsPendingEntry)
            {
                // Quitter la liste d'entrée abandonne la commande ouverte.
                Vm.OpSalesOrder = null;
                _Menu = EPadMenu.Functions;
            }
        }
        else
        {
            _Menu = EPadMenu.Functions;
        }
        Invalidate();
    }

    private void OpenOrders()
    {
        _IsOrdersOpen = true;
        Invalidate();
    }

    private void CloseOrders()
    {
        _IsOrdersOpen = false;
        _Menu = EPadMenu.Functions;
        Invalidate();
    }

    private void OpenClosed()
    {
        _IsClosedOpen = true;
        Invalidate();
    }

    private void CloseClosed()
    {
        _IsClosedOpen = false;
        _Menu = EPadMenu.Functions;
        Invalidate();
    }

    private async Task OpenCartRequests()
    {
        if (await IsOrderingDeniedAsync())
        {
            return;
        }
        _IsCartRequestsOpen = true;
        Invalidate();
    }

    private void CloseCartRequests()
    {
        _IsCartRequestsOpen = false;
        _Menu = EPadMenu.Functions;
        Invalidate();
    }

    /// <summary>
    /// The modal is hidden before the order is opened; the returned task lets the event callback
    /// re-render once the order is open.
    /// </summary>
    private Task OpenAcceptedCartRequest((SalesOrderMobileObject Order, CartRequestOrigin Origin) accepted)
    {
        _IsCartRequestsOpen = false;
        return PendingVm.OpenCartOrderAsync(accepted.Order, accepted.Origin);
    }

    /// <summary>
    /// A null or zero NextLevelToSend excludes the order, and so does a non-level sale.
    /// </summary>
    private static bool HasNextLevelToClaim(SalesOrder order) =>
        order.IsLevelSales && order.NextLevelToSend is > 0;

    /// <summary>
    /// Cibles valables pour une fusion : autre commande ouverte du même type de vente,
    /// non éditée par une autre caisse.
    /// </summary>
    private bool CanPickMergeTarget(SalesOrder order) =>
        Vm.SalesOrder is { } current
        && order.SalesOrderId != current.SalesOrderId
        && order.Status < ESalesStatus.Closed
        && order.SalesTypeName == current.SalesTypeName
        && string.IsNullOrEmpty(order.EditPosMachineName);

    /// <summary>
    /// The permission check depends on the purpose: cash-in, or print note. Print note is checked
    /// without an order at this point and again for each picked order. A refusal goes straight back
    /// to the functions menu.
    /// </summary>
    private async Task OpenPickerAsync(EPickFor pickFor)
    {
        var permitted = await (pickFor == EPickFor.CashIn
            ? SecurityCheckWorkflow.ForCashIn(Vm, null)
            : SecurityCheckWorkflow.ForPrintNote(Vm, null, Vm.IsAdmin)).RunAsync();
        if (!permitted)
        {
            BackToFunctions(null);
            return;
        }
        _PickFor = pickFor;
        Invalidate();
    }

    /// <summary>
    /// After a merge pick no menu reopens; cash-in and print note return to the functions menu.
    /// </summary>
    private void ClosePicker()
    {
        var reopenMenu = _PickFor == EPickFor.Merge ? EPadMenu.None : EPadMenu.Functions;
        _PickFor = EPickFor.None;
        _Menu = reopenMenu;
        Invalidate();
    }

    private async Task OnOrderPickedAsync(SalesOrder order)
    {
        // The purpose is read before ClosePicker resets _PickFor.
        var pickFor = _PickFor;
        if (pickFor == EPickFor.Merge)
        {
            // For a merge the picker closes first, so the sale is visible while the merge command
            // is awaited.
            ClosePicker();
            await Vm.MergeSalesOrderCommand.ExecuteAsync(order);
            return;
        }
        // For the other purposes the picker and menus are hidden before the workflow starts, and
        // the workflow's completion callback brings back the functions menu.
        _PickFor = EPickFor.None;
        _Menu = EPadMenu.None;
        Invalidate();
        // Après l'action, retour au menu des fonctions.
        Action<bool?> backToFunctions = BackToFunctions;
        if (pickFor == EPickFor.CashIn)
        {
            new CashInSalesOrderWorkflow(order, Vm.PosAppearanceConfig, Vm).Run(backToFunctions);
        }
        else if (pickFor == EPickFor.PrintNote)
        {
            // Print note is checked again with the chosen order; a refusal still returns to the
            // functions menu.
            var permitted = await SecurityCheckWorkflow.ForPrintNote(Vm, order, Vm.IsAdmin).RunAsync();
            if (permitted)
            {
                new PrintNoteSalesOrderWorkflow(order, Vm).Run(backToFunctions);
            }
            else
            {
                backToFunctions(null);
            }
        }
    }

    /// <summary>
    /// The pending list closes, and the claim workflow runs for the chosen order, returning to the
    /// functions menu when it is done.
    /// </summary>
    private void OnClaimPicked(SalesOrder order)
    {
        _IsPendingOpen = false;
        _IsClaimPick = false;
        _Menu = EPadMenu.None;
        Invalidate();
        new ClaimNextLevelSalesOrderWorkflow(order, Vm).Run(BackToFunctions);
    }

    /// <summary>
    /// Workflow completion callback; its result is ignored. The change goes through InvokeAsync so
    /// it runs on the component's dispatcher, whatever thread calls back.
    /// </summary>
    private void BackToFunctions(bool? result)
    {
        _ = InvokeAsync(() =>
        {
            _Menu = EPadMenu.Functions;
            Invalidate();
        });
    }

    /// <summary>
    /// Gère le Retour ; true seulement si l'écran de vente est affiché, sinon le geste
    /// passe au système.
    /// </summary>
    private bool HandleBack()
    {
        if (!Session.IsSaleShown)
        {
            return false;
        }
        // L'écran de fin de règlement capte le Retour : seul son propre bouton le ferme.
        if (_Completed is not null)
        {
            return true;
        }
        // Pickers open inside the rail or the tablet layout close before any overlay of this
        // component.
        if (PadRail.TryClosePicker() || (_CarreTab?.TryClosePicker() ?? false))
        {
            return true;
        }
        if (_MenuItem is not null)
        {
            CloseLineMenu();
            Invalidate();
            return true;
        }
        // Le retour ferme la modale avant de quitter un écran, le menu de commande en premier.
        if (_Menu == EPadMenu.Order)
        {
            CloseMenu();
            Invalidate();
            return true;
        }
        if (_IsSearchOpen)
        {
            _IsSearchOpen = false;
            Invalidate();
            return true;
        }
        if (_PickFor != EPickFor.None)
        {
            ClosePicker();
            return true;
        }
        if (_IsOrdersOpen)
        {
            CloseOrders();
            return true;
        }
        if (_IsClosedOpen)
        {
            CloseClosed();
            return true;
        }
        if (_IsCartRequestsOpen)
        {
            CloseCartRequests();
            return true;
        }
        if (_IsPendingOpen)
        {
            // The pending modal may answer its own idle warning first; only when it does not does
            // Back close the list.
            if (_PendingModal?.TryAnswerIdleWarning() != true)
            {
                ClosePending();
            }
            return true;
        }
        // With the functions menu open, its options panel closes before the menu itself.
        if (_Menu == EPadMenu.Functions && _FunctionsMenu?.TryCloseOptions() == true)
        {
            return true;
        }
        // Nothing else was open: the menu is closed and the view model navigates back.
        var fromFunctions = _Menu == EPadMenu.Functions;
        CloseMenu();
        // Depuis les actions, le retour revient en arrière ; sinon il ramène aux actions.
        if (fromFunctions)
        {
            Vm.GoBackwardCommand.Execute(null);
        }
        else
        {
            Vm.GoBackwardToActionsCommand.Execute(null);
        }
        return true;
    }

    /// <summary>
    /// Ouvre la vente transmise par l'hôte.
    /// </summary>
    private bool OpenPosOrder(PosContext posContext)
    {
        // The cart-full mode, pending list, orders modal and menu are reset for the new sale; true
        // tells the session the request was handled.
        Vm.PosContext = posContext;
        _IsPendingOpen = false;
        _IsCartFull = false;
        _IsOrdersOpen = false;
        _Menu = EPadMenu.None;
        Invalidate();
        return true;
    }

    /// <summary>
    /// Removes the event handlers added by OnInitialized, OnTilesChanged, WatchPosContext and
    /// ShowBanner, as well as the messenger registration. ClearBanner also resets the banner sale's
    /// scenario.
    /// </summary>
    public void Dispose()
    {
        PadTheme.Changed -= OnThemeRedraw;
        Vm.PropertyChanged -= OnChanged;
        Vm.CartDisplayItems.CollectionChanged -= OnCollectionChanged;
        Vm.ProductPageModels.CollectionChanged -= OnCollectionChanged;
        Vm.ProductItemModels.CollectionChanged -= OnTilesChanged;
        foreach (var watched in _WatchedTiles)
        {
            watched.PropertyChanged -= OnChanged;
        }
        _WatchedTiles.Clear();
        WatchPosContext(null);
        ClearBanner();
        Session.PendingSalesOrdersRequested -= OpenPending;
        Session.ActionsRequested -= ShowActions;
        Session.PosHostAppearing -= OnPageAppearing;
        Session.HostStateChanged -= Invalidate;
        WeakReferenceMessenger.Default.Unregister<BarcodeScannedMessage>(this);
    }

    /// <summary>
    /// Sequence numbers are fixed literals for each element, as Blazor's diffing needs numbers that
    /// stay the same across renders. After the two menus and search, the overlays are emitted after
    /// the main surface in a fixed order: pending, closed, cart requests, orders, picker, completed
    /// screen, banner.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // display:contents keeps the wrapper out of layout while it carries the palette CSS
        // variables for everything inside it.
        builder.AddAttribute(1, "style", "display:contents;" + PadStyle.PaletteVariables(Vm.PosAppearanceConfig?.General?.Palette));

        if (_MenuItem is { } menuItem)
        {
            builder.OpenComponent<PadLineMenu>(2);
            builder.AddComponentParameter(3, "Vm", Vm);
            builder.AddComponentParameter(4, "Item", menuItem);
            builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, CloseLineMenu));
            builder.CloseComponent();
        }

        if (_Menu == EPadMenu.Order)
        {
            builder.OpenComponent<PadOrderMenu>(6);
            builder.AddComponentParameter(7, "Vm", Vm);
            builder.AddComponentParameter(8, "ShowPriceType", PadLayout.UsesPadEntry);
            builder.AddComponentParameter(9, "OnDone", EventCallback.Factory.Create(this, ShowFunctionsMenu));
            builder.AddComponentParameter(10, "OnClose", EventCallback.Factory.Create(this, CloseMenu));
            builder.CloseComponent();
        }
        else if (_Menu == EPadMenu.Functions && Session.IsSaleShown && _Completed is null)
        {
            builder.OpenComponent<PadFunctionsMenu>(11);
            builder.AddComponentParameter(12, "Vm", Vm);
            builder.AddComponentParameter(13, "OnShowPending", EventCallback.Factory.Create(this, TapPending));
            builder.AddComponentParameter(14, "OnShowClosed", EventCallback.Factory.Create(this, OpenClosed));
            builder.AddComponentParameter(15, "OnCashIn", EventCallback.Factory.Create(this, () => OpenPickerAsync(EPickFor.CashIn)));
            builder.AddComponentParameter(16, "OnPrintNote", EventCallback.Factory.Create(this, () => OpenPickerAsync(EPickFor.PrintNote)));
            builder.AddComponentParameter(17, "OnClaimNextLevel", EventCallback.Factory.Create(this, OpenClaimPending));
            builder.AddComponentParameter(18, "OnShowCartRequests", EventCallback.Factory.Create(this, OpenCartRequests));
            builder.AddComponentParameter(19, "OnClose", EventCallback.Factory.Create(this, CloseMenu));
            // Keying on the config version makes Blazor drop and recreate the menu after a reload
            // instead of reusing it.
            builder.SetKey(_PadConfigVersion);
            builder.AddComponentReferenceCapture(20, value => _FunctionsMenu = (PadFunctionsMenu)value);
            builder.CloseComponent();
        }

        if (_IsSearchOpen)
        {
            builder.OpenComponent<PadSearchModal>(21);
            builder.AddComponentParameter(22, "Vm", Vm);
            builder.AddComponentParameter(23, "OnClose", EventCallback.Factory.Create(this, () => { _IsSearchOpen = false; }));
            builder.CloseComponent();
        }

        // Main surface: the home surface when no sale is shown, a read-only cart for a read-only
        // cart request on the pad layout, the pad entry surface, or otherwise the tablet layout.
        if (!Session.IsSaleShown)
        {
            builder.OpenComponent<PadHomeSurface>(24);
            builder.CloseComponent();
        }
        else if (PadLayout.UsesPadEntry && Vm.IsCartRequestReadOnly)
        {
            builder.OpenComponent<PadCartRequestReadOnly>(25);
            builder.AddComponentParameter(26, "Vm", Vm);
            builder.CloseComponent();
        }
        else if (PadLayout.UsesPadEntry)
        {
            builder.OpenComponent<PadSaisie>(27);
            builder.AddComponentParameter(28, "Vm", Vm);
            builder.AddComponentParameter(29, "OnMenu", EventCallback.Factory.Create(this, ToggleOrderMenu));
            builder.AddComponentParameter(30, "OnSearch", EventCallback.Factory.Create(this, () => { _IsSearchOpen = true; }));
            builder.AddComponentParameter(31, "OnLongPress", EventCallback.Factory.Create<PosSalesOrderItemModel>(this, OpenLineMenu));
            builder.AddComponentParameter(32, "IsCartFull", _IsCartFull);
            builder.AddComponentParameter(33, "OnToggleFull", EventCallback.Factory.Create(this, () => { _IsCartFull = !_IsCartFull; }));
            builder.AddComponentParameter(34, "KeyboardColumns", _KeyboardColumns);
            builder.AddComponentParameter(35, "GridStyle", _ProductGridStyle);
            builder.AddComponentParameter(36, "HideKeyboardImages", _HideKeyboardImages);
            builder.AddComponentParameter(37, "LayoutVariables", _LayoutVariables);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<CarreTabLayout>(38);
            builder.AddComponentParameter(39, "Vm", Vm);
            builder.AddComponentParameter(40, "KeyboardColumns", _KeyboardColumns);
            builder.AddComponentParameter(41, "OnOpenLineMenu", EventCallback.Factory.Create<PosSalesOrderItemModel>(this, OpenLineMenuFromTablet));
            builder.AddComponentParameter(42, "OnFunctions", EventCallback.Factory.Create(this, ShowFunctionsMenu));
            builder.AddComponentParameter(43, "OnOrderMenu", EventCallback.Factory.Create(this, ToggleOrderMenu));
            builder.AddComponentParameter(44, "OnSearch", EventCallback.Factory.Create(this, () => { _IsSearchOpen = true; }));
            builder.AddComponentParameter(45, "OnPending", EventCallback.Factory.Create(this, TapPending));
            builder.AddComponentParameter(46, "OnMyPending", EventCallback.Factory.Create(this, OpenMyPending));
            builder.AddComponentParameter(47, "OnClosed", EventCallback.Factory.Create(this, OpenClosed));
            builder.AddComponentParameter(48, "OnOrders", EventCallback.Factory.Create(this, OpenOrders));
            builder.AddComponentReferenceCapture(49, value => _CarreTab = (CarreTabLayout)value);
            builder.CloseComponent();
        }

        if (_IsPendingOpen)
        {
            builder.OpenComponent<PadPendingModal>(50);
            builder.AddComponentParameter(51, "Vm", PendingVm);
            builder.AddComponentParameter(52, "OnBack", EventCallback.Factory.Create(this, ClosePending));
            builder.AddComponentParameter(53, "IsResting", _IsPendingEntry);
            builder.AddComponentParameter(54, "TabletStyle", PadLayout.IsTablet);
            builder.AddComponentParameter(55, "OnlyMine", _IsPendingMine);
            // The pick callback is only wired in claim mode; otherwise an empty callback is
            // passed.
            builder.AddComponentParameter(56, "OnPick", _IsClaimPick
                ? EventCallback.Factory.Create<SalesOrder>(this, OnClaimPicked)
                : default(EventCallback<SalesOrder>));
            builder.AddComponentReferenceCapture(57, value => _PendingModal = (PadPendingModal)value);
            builder.CloseComponent();
        }

        if (_IsClosedOpen)
        {
            builder.OpenComponent<PadClosedModal>(58);
            builder.AddComponentParameter(59, "Vm", Vm);
            builder.AddComponentParameter(60, "OnBack", EventCallback.Factory.Create(this, CloseClosed));
            builder.CloseComponent();
        }

        if (_IsCartRequestsOpen)
        {
            builder.OpenComponent<PadCartRequestsModal>(61);
            builder.AddComponentParameter(62, "Vm", Vm);
            builder.AddComponentParameter(63, "OnBack", EventCallback.Factory.Create(this, CloseCartRequests));
            builder.AddComponentParameter(64, "OnAccepted",
                EventCallback.Factory.Create<(SalesOrderMobileObject Order, CartRequestOrigin Origin)>(this, OpenAcceptedCartRequest));
            builder.CloseComponent();
        }

        if (_IsOrdersOpen)
        {
            builder.OpenComponent<PadOrdersModal>(65);
            builder.AddComponentParameter(66, "Vm", Vm);
            builder.AddComponentParameter(67, "OnBack", EventCallback.Factory.Create(this, CloseOrders));
            builder.CloseComponent();
        }

        if (_PickFor != EPickFor.None)
        {
            // Merge has a localized title and uses CanPickMergeTarget as its filter; the other
            // titles are fixed and have no filter.
            var pickTitle = _PickFor == EPickFor.Merge
                ? (BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "FUSIONNER DANS CE TICKET" : "MERGE INTO THIS ORDER")
                : _PickFor == EPickFor.CashIn ? "ENCAISSER" : "IMPRIMER NOTE";
            Func<SalesOrder, bool>? pickFilter = _PickFor == EPickFor.Merge ? CanPickMergeTarget : null;
            builder.OpenComponent<PadOrderPicker>(68);
            builder.AddComponentParameter(69, "Vm", Vm);
            builder.AddComponentParameter(70, "Title", pickTitle);
            builder.AddComponentParameter(71, "Filter", pickFilter);
            builder.AddComponentParameter(72, "OnPick", EventCallback.Factory.Create<SalesOrder>(this, OnOrderPickedAsync));
            builder.AddComponentParameter(73, "OnBack", EventCallback.Factory.Create(this, ClosePicker));
            builder.CloseComponent();
        }

        if (_Completed is { } completed)
        {
            builder.OpenComponent<PadCompletedScreen>(74);
            builder.AddComponentParameter(75, "Context", completed.Context);
            builder.AddComponentParameter(76, "Vm", Vm);
            builder.AddComponentParameter(77, "Amount", completed.Amount);
            builder.AddComponentParameter(78, "Received", completed.Received);
            builder.AddComponentParameter(79, "Change", completed.Change);
            builder.AddComponentParameter(80, "Number", completed.Number);
            builder.AddComponentParameter(81, "SalesOrderId", completed.SalesOrderId);
            builder.AddComponentParameter(82, "OpSalesOrder", completed.OpSalesOrder);
            builder.AddComponentParameter(83, "StaysInPos", completed.StaysInPos);
            builder.AddComponentParameter(84, "CreditNote", completed.CreditNote);
            builder.AddComponentParameter(85, "CreditNoteCode", completed.CreditNoteCode);
            builder.AddComponentParameter(86, "Tip", completed.Tip);
            // Opened from the banner, the screen gets a countdown of 0; otherwise it gets the
            // configured seconds, which may be null.
            builder.AddComponentParameter(87, "CountdownSeconds", _CompletedFromBanner ? 0 : _CompletedCountdown);
            builder.AddComponentParameter(88, "OnDone", EventCallback.Factory.Create(this, () => CloseCompleted(true)));
            builder.AddComponentParameter(89, "OnClose", EventCallback.Factory.Create(this, CloseCompletedAndLeave));
            builder.CloseComponent();
        }

        // The banner is hidden while the completed screen is up and comes back when that screen
        // closes, unless the close cleared it. OverMenu is true when the sale does not stay in the
        // POS after cash-in, which for a banner means the non-tablet layout case.
        if (_Banner is { } banner && _Completed is null)
        {
            builder.OpenComponent<PadSaleDoneBanner>(90);
            builder.AddComponentParameter(91, "Text", banner.Text);
            builder.AddComponentParameter(92, "Detail", banner.Detail);
            builder.AddComponentParameter(93, "Alert", BannerAlert(banner));
            builder.AddComponentParameter(94, "AutoHideSeconds", BannerSeconds);
            builder.AddComponentParameter(95, "OverMenu", !banner.Sale.StaysInPos);
            builder.AddComponentParameter(96, "OnClose", EventCallback.Factory.Create(this, CloseBanner));
            builder.AddComponentParameter(97, "OnDetails", EventCallback.Factory.Create(this, () => OpenBannerDetails(banner)));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Menu overlay in use; None shows neither menu.
    /// </summary>
    private enum EPadMenu { None, Order, Functions }

    /// <summary>
    /// Why the order picker is open; None hides it.
    /// </summary>
    private enum EPickFor { None, CashIn, PrintNote, Merge }

    /// <summary>
    /// Image figée d'une vente terminée, affichée par l'écran de fin ou la bannière.
    /// </summary>
    private record CompletedSale(
        PosContext Context,
        decimal Amount,
        string? Number,
        decimal Received,
        decimal Change,
        Guid SalesOrderId,
        OpSalesOrder? OpSalesOrder,
        bool StaysInPos,
        decimal CreditNote = 0,
        string? CreditNoteCode = null,
        decimal Tip = 0);

    /// <summary>
    /// Bannière compacte de fin de vente : la vente se clôture sans l'écran de fin, son
    /// résultat reste affiché jusqu'à sa fermeture ou son expiration.
    /// </summary>
    private record DoneBanner(CompletedSale Sale, string Text, string? Detail);
}
