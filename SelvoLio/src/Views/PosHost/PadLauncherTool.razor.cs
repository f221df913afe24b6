/*
 * Renders a full-screen pad tool whose content depends on the runtime type of Vm: a cash counter
 * for CashCounterWithoutScanViewModel, a clock-in screen for TimeTrackingUserLoginViewModel, and a
 * clock-in home for TimeTrackingUserHomeViewModel. BuildRenderTree writes the markup by hand and
 * wires every button to a command on the view model, so the component keeps little state of its
 * own. OnInitialized subscribes to Vm, and for the cash counter also to the item collection and to
 * each item. Each notification queues a re-render, and Dispose removes the same handlers. After a
 * render, a newly selected cash line is scrolled into view through JavaScript.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Brimera.ApplicationObjects;
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared;
using SelvoLio.Views.KioskBlazor.Components.Shared;

namespace SelvoLio.Views.PosHost;

public class PadLauncherTool : ComponentBase, IDisposable
{
    /// <summary>
    /// SVG path data for the header options button, passed to PadHeaderButton through its Path
    /// parameter rather than as full markup.
    /// </summary>
    private const string OptionsIconPath =
        "M12 8c1.1 0 2-.9 2-2s-.9-2-2-2-2 .9-2 2 .9 2 2 2zm0 2c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0 6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z";

    /// <summary>
    /// Inserted as raw markup in each line's delete button. The fill uses currentColor so the
    /// :active rule in StyleMarkup can tint it, and it is hidden from assistive tools because the
    /// button carries its own aria-label.
    /// </summary>
    private const string DeleteIconMarkup =
        "<svg viewBox=\"0 0 24 24\" width=\"20\" height=\"20\" fill=\"currentColor\" aria-hidden=\"true\"><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"></path></svg>";

    /// <summary>
    /// Written after the section on every render, so the rules travel with the component; all
    /// selectors hang off .plt or its plt- children. Key and cash-button heights come from the
    /// --plt-key-h and --plt-cash-h custom properties, which the min-height query raises from 52/46
    /// px to 64/58 px. The .plt-keypad rule forwards them to PadKeypad through its --kp-*
    /// variables. In landscape the list and the pad sit side by side, with the pad taking 52 % of
    /// the width.
    /// </summary>
    private const string StyleMarkup =
        "<style>\r\n" +
        "    .plt { --plt-key-h: 52px; --plt-cash-h: 46px; position: fixed; top: 0; right: 0; bottom: 0; left: 0; display: flex; flex-direction: column; background: var(--p-background, #fafafa); color: var(--p-on-surface, #1e1e2e); }\r\n" +
        "    /* Écran haut (Pixel) : le vide du milieu est rendu aux touches, environ 25 % de plus. Sur PAX (≈ 640 dp) les hauteurs d'origine laissent sa place à la liste. */\r\n" +
        "    @media (min-height: 760px) { .plt { --plt-key-h: 64px; --plt-cash-h: 58px; } }\r\n" +
        "    .plt button { min-height: 44px; border: 1px solid var(--p-primary, #ccc); border-radius: 8px; background: var(--p-surface, white); color: inherit; font: inherit; padding: 6px; margin: 2px; }\r\n" +
        "    /* Compteur d'espèces : le total et ⋮ Options sont dans l'en-tête ; la saisie a une taille FIXE (hauteur de touche constante), ancrée en bas ;\r\n" +
        "       la liste des coupures prend tout le reste et défile (la ligne sélectionnée est ramenée dans la vue). Pas de gap flexbox (Chromium 80). */\r\n" +
        "    .plt-total { flex: 0 0 auto; padding: 0 16px 0 8px; font-size: 22px; }\r\n" +
        "    .plt-counter { flex: 1; min-height: 0; display: flex; flex-direction: column; padding: 4px; }\r\n" +
        "    .plt-lines { flex: 1 1 auto; min-height: 0; overflow-y: auto; }\r\n" +
        "    .plt-none { margin: 8px 0; text-align: center; color: var(--p-muted, #808080); }\r\n" +
        "    .plt-lines > div { display: flex; align-items: center; min-height: 52px; }\r\n" +
        "    .plt-lines > div button { min-height: 44px; min-width: 44px; margin: 1px; padding: 0; }\r\n" +
        "    /* Suppression d'une ligne : la poubelle (la croix se lirait comme la multiplication), discrète, rouge au toucher. */\r\n" +
        "    .plt-lines > div button svg { display: block; margin: 0 auto; opacity: .55; }\r\n" +
        "    .plt-lines > div button:active svg { color: var(--p-danger, #c62828); opacity: 1; }\r\n" +
        "    .plt-columns { color: var(--p-muted, #808080); font-size: 12px; min-height: 24px !important; border-bottom: 1px solid var(--p-divider, #e0e0e0); }\r\n" +
        "    .plt-pad { flex: 0 0 auto; display: flex; flex-direction: column; justify-content: flex-end; }\r\n" +
        "    .plt-lines span:first-child, .plt-lines b { flex: 1; text-align: right; padding: 4px; }\r\n" +
        "    /* Les colonnes de l'en-tête suivent celles des lignes : valeur | − | quantité | + | total | ×, 36 px par bouton. */\r\n" +
        "    .plt-lines span:nth-child(3) { flex: 0 0 40px; text-align: center; }\r\n" +
        "    .plt-columns i { flex: 0 0 46px; }\r\n" +
        "    .plt-selected { background: var(--p-primary, #eee); box-shadow: inset 3px 0 0 var(--p-accent, #1e1e2e); }\r\n" +
        "    .plt-menu-veil { position: absolute; top: 0; right: 0; bottom: 0; left: 0; background: rgba(0, 0, 0, 0.5); }\r\n" +
        "    .plt-menu { position: absolute; top: 56px; right: 8px; min-width: 220px; padding: 4px 0; border-radius: 12px; background: var(--p-surface, #ffffff); box-shadow: 0 4px 16px rgba(0, 0, 0, 0.25); overflow: hidden; }\r\n" +
        "    .plt .plt-menu button { display: block; width: 100%; min-height: 50px; margin: 0; padding: 0 16px; border: none; border-radius: 0; background: transparent; text-align: left; font-weight: 500; }\r\n" +
        "    .plt output { display: block; text-align: center; font-size: 24px; padding: 4px 8px; }\r\n" +
        "    /* ENTRÉE (↵) valide la saisie : l'action principale, en couleur d'accent (le sélecteur \".plt button\" des touches ordinaires l'emportait sinon). */\r\n" +
        "    .plt .plt-keypad .kp-validate { border-color: transparent; background: var(--p-brand, #1565c0); color: #ffffff; }\r\n" +
        "    .plt-keypad { flex: 0 0 auto; --kp-cols: repeat(4, minmax(0, 1fr)); --kp-rows: repeat(4, var(--plt-key-h)); --kp-gap: 4px; --kp-font: 22px; }\r\n" +
        "    .plt-digits, .plt-cash { display: grid; grid-template-columns: repeat(3, 1fr); }\r\n" +
        "    .plt-cash { flex: 0 0 auto; grid-template-rows: repeat(5, var(--plt-cash-h)); }\r\n" +
        "    /* Chiffres sur DEUX rangées (1-5 / 6-0) et C haut à droite, plutôt que onze touches étroites : des touches hautes et larges. */\r\n" +
        "    .plt-digits { grid-template-columns: repeat(6, 1fr); grid-auto-rows: var(--plt-key-h); }\r\n" +
        "    .plt-digits button { min-width: 0; padding: 0; }\r\n" +
        "    .plt-digits button:last-child { grid-column: 6; grid-row: 1 / span 2; }\r\n" +
        "    .plt-clock { flex: 1; overflow-y: auto; display: flex; flex-direction: column; align-items: stretch; text-align: center; padding: 12px; }\r\n" +
        "    .plt-clock > * { margin-bottom: 12px; }\r\n" +
        "    /* Tablette : le contenu de la pointeuse se centre en largeur de bouton et en hauteur, au lieu de se coller en haut d'une page vide. */\r\n" +
        "    @media (min-width: 900px) { .plt-clock { align-items: center; } .plt-clock > * { width: 100%; max-width: 560px; } .plt-clock > :first-child { margin-top: auto; } .plt-clock > :last-child { margin-bottom: auto; } }\r\n" +
        "    .plt-clock strong { font-size: 28px; }\r\n" +
        "    .plt-busy { position: fixed; top: 0; right: 0; bottom: 0; left: 0; display: flex; align-items: center; justify-content: center; background: rgba(0,0,0,.5); color: white; }\r\n" +
        "    @media (orientation: landscape) { .plt-counter { flex-direction: row; } .plt-lines { flex: 1 1 0; } .plt-pad { flex: 0 0 52%; } }\r\n" +
        "</style>";

    /// <summary>
    /// Used only by OnAfterRenderAsync, which calls a global padReveal function that the hosting
    /// page has to provide.
    /// </summary>
    [Inject]
    private IJSRuntime JS { get; set; } = null!;

    /// <summary>
    /// Used only by Back, to close the tool when Vm is neither of the time-clock view models.
    /// </summary>
    [Inject]
    private BlazorHostSession Session { get; set; } = null!;

    /// <summary>
    /// Order matters for the layout: the .plt-digits rules pin the C button to column 6 across two
    /// rows, so auto-placement puts 1–5 on the first row and 6–9, 0 on the second.
    /// </summary>
    private readonly string[] _Digits = ["1", "2", "3", "4", "5", "6", "7", "8", "9", "0"];

    /// <summary>
    /// Fifteen values, which exactly fill the 3-column by 5-row .plt-cash grid. Each button sends
    /// its decimal to ValueSelectedCommand and shows it through SystemConfig.FormatAmount.
    /// </summary>
    private readonly decimal[] _Denominations =
    [
        0.01m, 0.02m, 0.05m, 0.10m, 0.20m, 0.50m,
        1m, 2m, 5m, 10m, 20m, 50m, 100m, 200m, 500m,
    ];

    /// <summary>
    /// Stays empty unless Vm is the cash counter. It is read only when the pad is not in cash-input
    /// mode and PadKeypad is shown.
    /// </summary>
    private PadKey[] _Keys = [];
    /// <summary>
    /// The cash items that currently have OnChanged attached. This snapshot, rather than a fresh
    /// read of cash.CashItems, is what lets handlers be removed from items that have already left
    /// the collection.
    /// </summary>
    private readonly HashSet<CashItemModel> _CashItems = new();

    /// <summary>
    /// Must be set before initialization, since OnInitialized subscribes to it. Its type decides
    /// which screen, which back action and which idle handling apply.
    /// </summary>
    [Parameter, EditorRequired]
    public BasePageViewModel Vm { get; set; } = null!;

    /// <summary>
    /// Subscribes in the same shape that Dispose unsubscribes. Only the cash counter gets
    /// collection and per-item subscriptions, because only its lines are rendered from a collection
    /// of observable items.
    /// </summary>
    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
        if (Vm is CashCounterWithoutScanViewModel cash)
        {
            cash.CashItems.CollectionChanged += OnCollectionChanged;
            ObserveCashItems(cash);
            // The layout is built with the view model's decimal separator, and Press forwards a
            // decimal key's label to CharCommand. So the key sends the character the view model
            // expects, for example a comma rather than a point.
            _Keys = PadKeypadLayouts.CashCounter(cash.DecimalSeparator);
        }
    }

    /// <summary>
    /// The cash line last scrolled into view. Comparing against it makes the JavaScript call happen
    /// when the selection moves to another line, not after every render.
    /// </summary>
    private CashItemModel? _Revealed;

    /// <summary>
    /// Runs after each render. With line A selected and _Revealed null, A is revealed and stored.
    /// Later renders with A still selected skip the call until line B becomes selected.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // La ligne sélectionnée peut sortir du bloc de saisie : on la ramène dans la vue, une fois, quand une autre ligne est sélectionnée.
        if (Vm is CashCounterWithoutScanViewModel cash &&
            cash.CashItems.FirstOrDefault(item => item.IsSelected) is { } selected &&
            selected != _Revealed)
        {
            // Stored before the await, so a render that completes while the interop call is
            // pending sees the same line and does not issue a second call.
            _Revealed = selected;
            await JS.InvokeVoidAsync("padReveal", ".plt-lines .plt-selected");
        }
    }

    /// <summary>
    /// Sequence numbers are literal and unique per source location so the diff can match frames
    /// between renders; a branch that is skipped keeps its numbers. Loops reuse the same numbers on
    /// every pass, which is why cash lines and tasks are keyed with SetKey. When editing, keep the
    /// numbers distinct and increasing in source order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "plt");
        // Pointer and key events from any child bubble up to the section, so any touch or key
        // press anywhere in the tool reaches ResetIdle.
        builder.AddAttribute(2, "onpointerdown", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.PointerEventArgs>(this, ResetIdle));
        builder.AddAttribute(3, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, ResetIdle));

        builder.OpenElement(4, "header");
        builder.AddAttribute(5, "class", Vm is CashCounterWithoutScanViewModel ? "phd phd-r plt-head-cash" : "phd");
        // The back button is hidden only for the login view model with IsCarreTimeTracking set.
        // Everywhere else it is shown, and it is disabled while the view model is busy.
        if (Vm is not TimeTrackingUserLoginViewModel { IsCarreTimeTracking: true })
        {
            builder.OpenComponent<PadHeaderButton>(6);
            builder.AddComponentParameter(7, "Disabled", Vm.IsBusy);
            builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create(this, Back));
            builder.CloseComponent();
        }
        builder.OpenElement(9, "b");
        builder.AddContent(10, Vm is CashCounterWithoutScanViewModel ? PadRes.CashCounterTitle : PadRes.TimeClockTitle);
        builder.CloseElement();
        // Header extras for the cash counter only: the formatted TotalAmount and the options
        // button. Double-clicking the total executes DisplayViewModelNameCommand; the small name
        // line below is drawn only while IsViewModelNameVisible is true.
        if (Vm is CashCounterWithoutScanViewModel total)
        {
            builder.OpenElement(11, "strong");
            builder.AddAttribute(12, "class", "plt-total");
            builder.AddAttribute(13, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => total.DisplayViewModelNameCommand.Execute(null)));
            builder.AddContent(14, SystemConfig.FormatAmount(total.TotalAmount));
            builder.CloseElement();
            builder.AddMarkupContent(15, "\r\n            ");
            builder.OpenComponent<PadHeaderButton>(16);
            builder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, () => total.ShowOptionsCommand.Execute(null)));
            builder.AddComponentParameter(18, "Path", OptionsIconPath);
            builder.AddComponentParameter(19, "AriaLabel", "Options");
            builder.CloseComponent();
        }
        builder.CloseElement();

        if (Vm is CashCounterWithoutScanViewModel cash)
        {
            if (cash.IsViewModelNameVisible)
            {
                builder.OpenElement(20, "small");
                builder.AddContent(21, cash.ViewModelName);
                builder.CloseElement();
            }
            builder.OpenElement(22, "main");
            builder.AddAttribute(23, "class", "plt-counter");

            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "plt-lines");
            // With no lines, a placeholder replaces the column header. Otherwise the header's
            // empty i spacers stand in for the −, + and delete buttons. The .plt-columns i rule
            // gives each spacer 46 px, a 44 px button plus its two 1 px margins, so the header
            // columns line up with the rows.
            if (cash.CashItems.Count == 0)
            {
                builder.OpenElement(26, "p");
                builder.AddAttribute(27, "class", "plt-none");
                builder.AddContent(28, PadRes.NoCashLines);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "plt-columns");
                builder.OpenElement(31, "span");
                builder.AddContent(32, PadRes.Value);
                builder.CloseElement();
                builder.AddMarkupContent(33, "<i></i>");
                builder.OpenElement(34, "span");
                builder.AddContent(35, PadRes.Quantity);
                builder.CloseElement();
                builder.AddMarkupContent(36, "<i></i>");
                builder.AddMarkupContent(37, "<b>Total</b><i></i>");
                builder.CloseElement();
            }
            // Each row selects its line on click. The −, + and delete buttons stop propagation, so
            // pressing them changes the quantity or removes the line without also selecting it.
            foreach (var item in cash.CashItems)
            {
                builder.OpenElement(38, "div");
                // A null class makes Blazor leave the attribute out, so only the selected row gets
                // plt-selected. That class both highlights the row and is the target of padReveal.
                builder.AddAttribute(39, "class", item.IsSelected ? "plt-selected" : null);
                builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.SelectCashItemCommand.Execute(item)));
                // Keys the row by its item so Blazor keeps each row's DOM attached to the same
                // line when lines are inserted or removed, since sequence numbers repeat on every
                // pass.
                builder.SetKey(item);
                builder.OpenElement(41, "span");
                builder.AddContent(42, SystemConfig.FormatAmount(item.Value));
                builder.CloseElement();
                builder.AddMarkupContent(43, "\r\n                        ");
                builder.OpenElement(44, "button");
                builder.AddAttribute(45, "aria-label", PadRes.RemoveOne);
                builder.AddEventStopPropagationAttribute(46, "onclick", true);
                builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.RemoveOneQuantityCommand.Execute(item)));
                builder.AddMarkupContent(48, "−");
                builder.CloseElement();
                builder.AddMarkupContent(49, "\r\n                        ");
                builder.OpenElement(50, "span");
                // The quantity is the third element child of the row, which the span:nth-child(3)
                // rule fixes at 40 px and centres.
                builder.AddContent(51, item.Quantity);
                builder.CloseElement();
                builder.AddMarkupContent(52, "\r\n                        ");
                builder.OpenElement(53, "button");
                builder.AddAttribute(54, "aria-label", PadRes.AddOne);
                builder.AddEventStopPropagationAttribute(55, "onclick", true);
                builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.AddOneQuantityCommand.Execute(item)));
                builder.AddContent(57, "+");
                builder.CloseElement();
                builder.AddMarkupContent(58, "\r\n                        ");
                builder.OpenElement(59, "b");
                builder.AddContent(60, SystemConfig.FormatAmount(item.Total));
                builder.CloseElement();
                builder.AddMarkupContent(61, "\r\n                        ");
                builder.OpenElement(62, "button");
                builder.AddAttribute(63, "aria-label", PadRes.Delete);
                builder.AddEventStopPropagationAttribute(64, "onclick", true);
                builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.RemoveLineCommand.Execute(item)));
                builder.AddMarkupContent(66, DeleteIconMarkup);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(67, "\r\n            ");

            // The pad area holds an output echoing QuantityPrefix and Value, separated by a space,
            // followed by one of two input modes.
            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "plt-pad");
            builder.OpenElement(70, "output");
            builder.AddContent(71, cash.QuantityPrefix);
            builder.AddContent(72, " ");
            builder.AddContent(73, cash.Value);
            builder.CloseElement();
            // In cash-input mode, digit buttons go to QuantityCharSelectedCommand and denomination
            // buttons go to ValueSelectedCommand. Otherwise PadKeypad takes over and its keys are
            // mapped by Press.
            if (cash.IsCashInput)
            {
                builder.OpenElement(74, "div");
                builder.AddAttribute(75, "class", "plt-digits");
                foreach (var digit in _Digits)
                {
                    builder.OpenElement(76, "button");
                    // Each foreach pass has its own digit variable, so every lambda sends the
                    // digit of its own button; the same holds for amount below.
                    builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.QuantityCharSelectedCommand.Execute(digit)));
                    builder.AddContent(78, digit);
                    builder.CloseElement();
                }
                builder.OpenElement(79, "button");
                builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.ClearValueCommand.Execute(null)));
                builder.AddContent(81, "C");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(82, "\r\n                    ");
                builder.OpenElement(83, "div");
                builder.AddAttribute(84, "class", "plt-cash");
                foreach (var amount in _Denominations)
                {
                    builder.OpenElement(85, "button");
                    builder.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.ValueSelectedCommand.Execute(amount)));
                    builder.AddContent(87, SystemConfig.FormatAmount(amount));
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<PadKeypad>(88);
                builder.AddComponentParameter(89, "Keys", _Keys);
                builder.AddComponentParameter(90, "OnKey", EventCallback.Factory.Create<PadKey>(this, Press));
                builder.AddComponentParameter(91, "Class", "plt-keypad");
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            // Options menu over a dimmed veil. Clicking the veil runs the same ShowOptionsCommand
            // as the header button, and the menu stays drawn until OptionsVisible turns false. The
            // menu itself stops propagation, so its own buttons do not reach the veil.
            if (cash.OptionsVisible)
            {
                builder.OpenElement(92, "div");
                builder.AddAttribute(93, "class", "plt-menu-veil");
                builder.AddAttribute(94, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.ShowOptionsCommand.Execute(null)));
                builder.OpenElement(95, "div");
                builder.AddAttribute(96, "class", "plt-menu");
                builder.AddEventStopPropagationAttribute(97, "onclick", true);
                builder.OpenElement(98, "button");
                builder.AddAttribute(99, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.ShowCalculatorCommand.Execute(null)));
                builder.AddContent(100, PadRes.Calculator);
                builder.CloseElement();
                builder.AddMarkupContent(101, "\r\n                    ");
                builder.OpenElement(102, "button");
                builder.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.ShowSpecialCashCommand.Execute(null)));
                builder.AddContent(104, PadRes.Cash);
                builder.CloseElement();
                builder.AddMarkupContent(105, "\r\n                    ");
                builder.OpenElement(106, "button");
                builder.AddAttribute(107, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.PrintCommand.Execute(null)));
                builder.AddContent(108, PadRes.Print);
                builder.CloseElement();
                // Shown only in dev mode. It navigates to the view named CashCounterView through
                // the view model service.
                if (SystemConfig.IsDevMode)
                {
                    builder.OpenElement(109, "button");
                    builder.AddAttribute(110, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => cash.ViewModelService.GotoAsync("CashCounterView", true)));
                    builder.AddContent(111, PadRes.CounterWithScanner);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        else if (Vm is TimeTrackingUserLoginViewModel login)
        {
            // Clock-in screen shown before a user is chosen: store and machine names, the current
            // time, a user selection button and a status line.
            builder.OpenElement(112, "main");
            builder.AddAttribute(113, "class", "plt-clock");
            builder.OpenElement(114, "b");
            builder.AddContent(115, login.StoreName);
            builder.AddMarkupContent(116, " · ");
            builder.AddContent(117, login.PosMachineName);
            builder.CloseElement();
            builder.AddMarkupContent(118, "\r\n            ");
            builder.OpenElement(119, "strong");
            // Formatted with the current culture, so the month abbreviation follows its language.
            builder.AddContent(120, login.CurrentDateTime.ToString("dd MMM yyyy HH:mm:ss"));
            builder.CloseElement();
            builder.AddMarkupContent(121, "\r\n            ");
            builder.OpenElement(122, "button");
            builder.AddAttribute(123, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => login.SelectUserCommand.Execute(null)));
            builder.AddContent(124, PadRes.SelectUser);
            builder.CloseElement();
            builder.AddMarkupContent(125, "\r\n            ");
            builder.OpenElement(126, "small");
            // P0 multiplies by 100 and rounds, so a BatteryLevel of 0.87 shows as 87 %, with
            // spacing set by the culture. Wi-Fi shows a check mark when connected and a dash
            // otherwise.
            builder.AddContent(127, $"{PadRes.Battery} {login.BatteryLevel:P0} · Wi-Fi {(login.IsWifiConnected ? "✓" : "—")} · v{login.AppVersion}");
            builder.CloseElement();
            builder.CloseElement();
        }
        else if (Vm is TimeTrackingUserHomeViewModel home)
        {
            // Home screen for the selected user: identity line, clock, duty status and the
            // stopwatch. Its set of buttons depends on IsStartService, IsPauseModeEnabled and
            // IsTogglePause.
            builder.OpenElement(128, "main");
            builder.AddAttribute(129, "class", "plt-clock");
            builder.OpenElement(130, "b");
            builder.AddContent(131, home.StoreName);
            builder.AddMarkupContent(132, " · ");
            builder.AddContent(133, home.PosMachineName);
            builder.AddMarkupContent(134, " · ");
            // A null SelectedUser adds null content, which renders nothing and leaves only the
            // separator before it.
            builder.AddContent(135, home.SelectedUser?.Login);
            builder.CloseElement();
            builder.AddMarkupContent(136, "\r\n            ");
            builder.OpenElement(137, "strong");
            builder.AddContent(138, home.CurrentDateTime.ToString("dd MMM yyyy HH:mm:ss"));
            builder.CloseElement();
            builder.AddMarkupContent(139, "\r\n            ");
            builder.OpenElement(140, "span");
            builder.AddContent(141, home.IsStartService ? PadRes.OnDuty : PadRes.NotClockedIn);
            builder.CloseElement();
            builder.AddMarkupContent(142, "\r\n            ");
            builder.OpenElement(143, "span");
            builder.AddContent(144, PadRes.WorkTime);
            builder.CloseElement();
            builder.AddMarkupContent(145, "\r\n            ");
            builder.OpenElement(146, "strong");
            builder.AddContent(147, home.StopwatchDisplay);
            builder.CloseElement();
            if (home.IsTogglePause)
            {
                builder.OpenElement(148, "span");
                builder.AddContent(149, PadRes.Break);
                builder.AddContent(150, " : ");
                builder.AddContent(151, home.CurrentPauseDurationString);
                builder.CloseElement();
            }
            // Before clocking in, only the clock-in button shows. After it, the break button
            // appears if pause mode is enabled, reading Resume while a break is running, followed
            // by clock-out.
            if (!home.IsStartService)
            {
                builder.OpenElement(152, "button");
                builder.AddAttribute(153, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => home.StartServiceCommand.Execute(null)));
                builder.AddContent(154, PadRes.ClockIn);
                builder.CloseElement();
            }
            else
            {
                if (home.IsPauseModeEnabled)
                {
                    builder.OpenElement(155, "button");
                    builder.AddAttribute(156, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => home.TogglePauseCommand.Execute(null)));
                    builder.AddContent(157, home.IsTogglePause ? PadRes.Resume : PadRes.Break);
                    builder.CloseElement();
                }
                builder.OpenElement(158, "button");
                builder.AddAttribute(159, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => home.EndServiceCommand.Execute(null)));
                builder.AddContent(160, PadRes.ClockOut);
                builder.CloseElement();
            }
            builder.OpenElement(161, "button");
            builder.AddAttribute(162, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => home.ToggleTimeEventsCommand.Execute(null)));
            builder.AddContent(163, PadRes.TodaysClockIns);
            builder.CloseElement();
            // Today's clock-ins appear only while IsTimeEventsVisible is set. A null UserTaskModel
            // and an empty task list both fall through to the NoClockIns message.
            if (home.IsTimeEventsVisible)
            {
                var taskModel = home.UserTaskModel;
                if (taskModel != null && taskModel.UserTasks.Any())
                {
                    foreach (var task in taskModel.UserTasks)
                    {
                        builder.OpenElement(164, "div");
                        // Keyed by task, like cash lines, because the loop reuses its sequence
                        // numbers.
                        builder.SetKey(task);
                        builder.AddContent(165, task.TaskStatus);
                        builder.AddMarkupContent(166, " · ");
                        builder.AddContent(167, task.BeginDate.ToString("HH:mm"));
                        builder.AddMarkupContent(168, " → ");
                        // A task with no EndDate is still running, so it shows InProgress in place
                        // of the end time.
                        builder.AddContent(169, task.EndDate?.ToString("HH:mm") ?? PadRes.InProgress);
                        builder.AddMarkupContent(170, "\r\n                            ");
                        builder.OpenElement(171, "button");
                        builder.AddAttribute(172, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => home.PrintCommand.Execute(task)));
                        builder.AddContent(173, PadRes.Print);
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }
                else
                {
                    builder.OpenElement(174, "span");
                    builder.AddContent(175, PadRes.NoClockIns);
                    builder.CloseElement();
                }
            }
            builder.OpenElement(176, "small");
            builder.AddContent(177, $"{PadRes.Battery} {home.BatteryLevel:P0} · Wi-Fi {(home.IsWifiConnected ? "✓" : "—")} · v{home.AppVersion}");
            builder.CloseElement();
            builder.CloseElement();
        }

        // The busy overlay comes last inside the section and is fixed over the whole viewport, so
        // it covers the screen content while IsBusy is true.
        if (Vm.IsBusy)
        {
            builder.OpenComponent<PadBusy>(178);
            builder.AddComponentParameter(179, "Message", Vm.BusyMessage);
            builder.CloseComponent();
        }
        builder.CloseElement();
        // The style block is emitted outside the section, after it, on every render.
        builder.AddMarkupContent(180, "\r\n\r\n");
        builder.AddMarkupContent(181, StyleMarkup);
    }

    /// <summary>
    /// Keypad handler for the cash counter; for any other view model it does nothing. Digit and
    /// decimal keys both send their label text to CharCommand, and kinds not listed here are
    /// ignored.
    /// </summary>
    private void Press(PadKey key)
    {
        if (Vm is not CashCounterWithoutScanViewModel cash)
        {
            return;
        }
        switch (key.Kind)
        {
            case EPadKey.Digit:
            case EPadKey.Decimal:
                cash.CharCommand.Execute(key.Label);
                break;
            case EPadKey.Operator:
                cash.MinusSelectedCommand.Execute(null);
                break;
            case EPadKey.Clear:
                cash.ClearValueCommand.Execute(null);
                break;
            case EPadKey.Backspace:
                cash.BackSpaceCharCommand.Execute(null);
                break;
            case EPadKey.Multiply:
                cash.SymbolXTappedCommand.Execute(null);
                break;
            case EPadKey.Validate:
                cash.NumberSelectedCommand.Execute(null);
                break;
        }
    }

    /// <summary>
    /// Home disconnects the user and login goes back one screen. Any other view model, including
    /// the cash counter, asks the session to close the launcher tool.
    /// </summary>
    private void Back()
    {
        if (Vm is TimeTrackingUserHomeViewModel home)
        {
            home.DisconnectCommand.Execute(null);
        }
        else if (Vm is TimeTrackingUserLoginViewModel login)
        {
            login.GoBackwardCommand.Execute(null);
        }
        else
        {
            Session.TryCloseLauncherTool();
        }
    }

    /// <summary>
    /// Only the home screen's inactivity timer is reset; on the other screens, touches and key
    /// presses are ignored here.
    /// </summary>
    private void ResetIdle()
    {
        if (Vm is TimeTrackingUserHomeViewModel home)
        {
            home.ViewModelService.InactivityTimeoutService.ResetTimer();
        }
    }

    /// <summary>
    /// Any property change, from Vm or from a cash item, queues a full re-render. InvokeAsync moves
    /// StateHasChanged onto the renderer's context so events raised from other threads are handled,
    /// and the returned task is discarded.
    /// </summary>
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Rebuilds the subscription set from scratch. Every previously observed item is detached
    /// first, then each item now in the collection is attached, so removed lines stop triggering
    /// renders and new ones start.
    /// </summary>
    private void ObserveCashItems(CashCounterWithoutScanViewModel cash)
    {
        foreach (var item in _CashItems)
        {
            item.PropertyChanged -= OnChanged;
        }
        _CashItems.Clear();
        foreach (var item in cash.CashItems)
        {
            _CashItems.Add(item);
            item.PropertyChanged += OnChanged;
        }
    }

    /// <summary>
    /// Runs for every kind of collection change. It resubscribes before queuing the render, so new
    /// lines are already observed by the time they are drawn.
    /// </summary>
    private void OnCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        if (Vm is CashCounterWithoutScanViewModel cash)
        {
            ObserveCashItems(cash);
        }
        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Mirrors OnInitialized and detaches the handlers of every item in the snapshot. Blazor calls
    /// it when the component is removed, because the class implements IDisposable.
    /// </summary>
    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
        if (Vm is CashCounterWithoutScanViewModel cash)
        {
            cash.CashItems.CollectionChanged -= OnCollectionChanged;
        }
        foreach (var item in _CashItems)
        {
            item.PropertyChanged -= OnChanged;
        }
        _CashItems.Clear();
    }
}
