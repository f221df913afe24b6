/*
 * Renders the till's settings screens inside the WebView from whichever settings view model the
 * host passes in as Vm. OnParametersSet subscribes to that view model's PropertyChanged and
 * Dispose unsubscribes, so any property change queues a re-render through the component's
 * dispatcher. BuildRenderTree draws a shared header with a back button and title, then switches on
 * the view model's runtime type to pick the body. The body is built from a few private fragment
 * builders (Card, Field, Toggle, Input, Segment, Actions) that read the view model's values and
 * write user input back through its setters or commands.
 */
using System.ComponentModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// The till's settings screens in the WebView: the settings home, the settings menu and each
/// settings page, picked by the type of <see cref="Vm"/>. The terminal page is <see cref="PadTpeSettings"/>.
/// </summary>
/// <remarks>
/// Used by the pad home surface and by the back office's device tools page. The page's
/// header runs the view model's own exit (Valid, or GoBackward where it has no Valid).
/// </remarks>
public class PadSettings : ComponentBase, IDisposable
{
    /// <summary>
    /// Emitted as raw markup at the end of the section on every render; every class is prefixed
    /// "ps", so these rules only reach elements this component produces.
    /// </summary>
    private const string Styles = """
        <style>
            .ps { position: fixed; top: 0; right: 0; bottom: 0; left: 0; display: flex; flex-direction: column; background: var(--p-background, #fafafa); color: var(--p-on-surface, #1e1e2e); }
            .ps main { flex: 1; min-height: 0; overflow-y: auto; padding: 8px 12px; }
            .ps-title { margin: 14px 0 6px; font-size: 15px; }
            .ps-card { margin: 0 0 10px; border: 1px solid var(--p-divider, #c9c9d0); border-radius: 8px; background: var(--p-surface, #ffffff); overflow: hidden; }
            .ps-row { display: flex; align-items: center; min-height: 52px; padding: 6px 12px; border-top: 1px solid var(--ps-line, #e0e0e0); }
            .ps-card > .ps-row:first-child { border-top: 0; }
            .ps-row > span { flex: 1; }
            .ps-row > em { font-style: normal; color: var(--p-muted, #808080); text-align: right; overflow-wrap: anywhere; }
            .ps-stack { display: block; }
            .ps-stack > em { display: block; text-align: left; }
            .ps-tap { cursor: pointer; touch-action: manipulation; }
            .ps-tap:active, .ps-sel { background: var(--ps-accent-soft, #fdecef); }
            .ps-na { opacity: .6; }
            .ps-chev { width: 20px; height: 20px; margin-left: 6px; fill: none; stroke: currentColor; stroke-width: 2; }
            .ps-row input:not([type=checkbox]) { flex: 1; min-width: 0; margin-left: 12px; padding: 6px; border: 1px solid var(--p-divider, #c9c9d0); border-radius: 6px; background: var(--p-control, #ffffff); color: inherit; font: inherit; }
            .ps-switch { width: 44px; height: 24px; }
            .ps-seg { display: flex; margin: 0 0 10px; }
            .ps-seg button { flex: 1; min-height: 44px; margin: 0 2px; border: 1px solid var(--p-primary, #ccc); border-radius: 8px; background: var(--p-surface, #ffffff); color: inherit; font: inherit; }
            .ps-seg button[aria-checked=true] { background: var(--p-primary, #1565c0); color: var(--p-on-primary, #ffffff); }
            .ps-actions { display: flex; flex-wrap: wrap; margin: 0 0 10px; }
            .ps-btn { flex: 1; min-height: 48px; margin: 2px; border: 1px solid var(--p-primary, #ccc); border-radius: 8px; background: var(--p-surface, #ffffff); color: inherit; font: inherit; }
            .ps-primary { border-color: transparent; background: var(--p-brand, #1565c0); color: #ffffff; }
            .ps-log { padding: 6px 12px; border-top: 1px solid var(--ps-line, #e0e0e0); font-size: 13px; }
            .ps-log small { display: block; color: var(--p-muted, #808080); }
            .ps-busy { position: fixed; top: 0; right: 0; bottom: 0; left: 0; display: flex; align-items: center; justify-content: center; background: rgba(0,0,0,.5); color: white; }
        </style>
        """;

    /// <summary>The settings page's view model; its type picks the screen.</summary>
    [Parameter, EditorRequired]
    public BasePageViewModel Vm { get; set; }

    /// <summary>
    /// The view model currently subscribed to, kept apart from Vm so a new Vm can be detected and
    /// the old one unhooked.
    /// </summary>
    private BasePageViewModel _Observed;

    /// <summary>
    /// Blazor calls this on every parent render, not only when Vm changes.
    /// </summary>
    protected override void OnParametersSet()
    {
        // The same instance comes back on most parent renders; returning here keeps the handler
        // from being added a second time, which would render twice per change.
        if (ReferenceEquals(_Observed, Vm))
            return;

        // Unhooking the previous view model stops it from triggering renders of this component and
        // from keeping the component reachable through its event.
        if (_Observed != null)
            _Observed.PropertyChanged -= Changed;
        _Observed = Vm;
        _Observed.PropertyChanged += Changed;
    }

    /// <summary>PropertyChanged may come from another thread: the render goes through the dispatcher.</summary>
    private void Changed(object sender, PropertyChangedEventArgs args) => _ = InvokeAsync(StateHasChanged);

    /// <summary>
    /// Without this unsubscribe, the view model would keep a reference to the disposed component
    /// and keep asking it to render.
    /// </summary>
    public void Dispose()
    {
        if (_Observed != null)
            _Observed.PropertyChanged -= Changed;
    }

    /// <summary>The page's exit: the view model's Valid, or GoBackward on the pages that have no Valid.</summary>
    private ICommand BackCommand => Vm switch
    {
        SettingsHomeViewModel home => home.GoBackwardCommand,
        SettingsViewModel settings => settings.ValidCommand,
        AccountSettingsViewModel account => account.ValidCommand,
        SecuritySettingsViewModel security => security.ValidCommand,
        AboutSettingsViewModel about => about.ValidCommand,
        SysAdminSettingsViewModel sysAdmin => sysAdmin.ValidCommand,
        TechnicalLogsViewModel logs => logs.GoBackwardCommand,
        PrintersSettingsViewModel printers => printers.ValidCommand,
        TpeTechAdminViewModel tpe => tpe.GoBackwardCommand,
        TimeTrackerConfigSettingsViewModel timeTracker => timeTracker.ValidCommand,
        TimeTrackerConfigHomeViewModel timeTrackerHome => timeTrackerHome.ValidCommand,
        PadTypeCodesSettingsViewModel typeCodes => typeCodes.ValidCommand,
        PaxDisplaySettingsViewModel pax => pax.ValidCommand,
        _ => null
    };

    /// <summary>
    /// A view model with no arm here gets the generic Settings title; PaxDisplaySettingsViewModel
    /// is one such case. The logs page shows its own Heading when it has one.
    /// </summary>
    private string Title => Vm switch
    {
        SettingsHomeViewModel => PadRes.HomeTitle,
        SettingsViewModel => PadRes.SettingsTitle,
        AccountSettingsViewModel => PadRes.AccountAndApp,
        SecuritySettingsViewModel => PadRes.Biometrics,
        AboutSettingsViewModel => PadRes.About,
        SysAdminSettingsViewModel => PadRes.SystemAdministration,
        TechnicalLogsViewModel logs => logs.Heading ?? PadRes.TechnicalLogs,
        PrintersSettingsViewModel => PadRes.SectionReceiptPrinting,
        TpeTechAdminViewModel => PadRes.TpeTitle,
        TimeTrackerConfigSettingsViewModel or TimeTrackerConfigHomeViewModel => PadRes.TimeClockTitle,
        PadTypeCodesSettingsViewModel typeCodes => typeCodes.Title,
        _ => PadRes.Settings
    };

    /// <summary>
    /// Sequence numbers are fixed per source location so the renderer can diff frames between
    /// renders; each switch case below uses its own numbers, so a change of view model type
    /// replaces the body instead of patching it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "ps");

        builder.OpenElement(2, "header");
        builder.AddAttribute(3, "class", "phd");
        builder.OpenComponent<PadHeaderButton>(4);
        // The back button is disabled while the view model is busy, so a running operation cannot
        // be left halfway.
        builder.AddComponentParameter(5, "Disabled", Vm.IsBusy);
        // BackCommand is resolved at click time; when the view model type has no exit listed, the
        // null-conditional makes the click do nothing.
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create(this, () => BackCommand?.Execute(null)));
        builder.AddComponentParameter(7, "AriaLabel", PadRes.Back);
        builder.CloseComponent();
        builder.OpenElement(8, "b");
        builder.AddContent(9, Title);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(10, "main");
        // At most one case matches; an unlisted view model type leaves the main area empty, with
        // only the header shown.
        switch (Vm)
        {
            case SettingsHomeViewModel home:
                builder.AddContent(11, Home(home));
                break;
            case SettingsViewModel settings:
                builder.AddContent(12, Menu(settings));
                break;
            case AccountSettingsViewModel account:
                builder.AddContent(13, Account(account));
                break;
            case SecuritySettingsViewModel security:
                // The switch writes straight to the view model's UseBiometry; there is no separate
                // save step on this screen.
                builder.AddContent(14, Card(Toggle(PadRes.UseBiometrics, security.UseBiometry, value => security.UseBiometry = value)));
                break;
            case AboutSettingsViewModel about:
                // The device id row is stacked, putting the value on its own line under the label
                // so a long id can wrap.
                builder.AddContent(15, Card(Field(new Row(PadRes.DeviceId, about.DeviceId, Stacked: true)),
                    Field(new Row(PadRes.Build, about.Version)), Field(new Row(PadRes.FormFactor, about.DeviceIdiom))));
                break;
            case SysAdminSettingsViewModel sysAdmin:
                builder.AddContent(16, Card(Toggle(PadRes.DeveloperMode, sysAdmin.IsDevMode, value => sysAdmin.IsDevMode = value)));
                break;
            case TechnicalLogsViewModel logs:
                builder.AddContent(17, Logs(logs));
                break;
            case PrintersSettingsViewModel printers:
                builder.AddContent(18, Printers(printers));
                break;
            case TpeTechAdminViewModel tpe:
                // The terminal screen is its own component and gets the same view model as its Vm
                // parameter.
                builder.OpenComponent<PadTpeSettings>(19);
                builder.AddComponentParameter(20, "Vm", tpe);
                builder.CloseComponent();
                break;
            case TimeTrackerConfigSettingsViewModel timeTracker:
                // The theme value is read through null-conditionals, so a missing manager or
                // general config gives a null value and Field shows no value text.
                builder.AddContent(21, Card(Field(new Row(PadRes.Theme, timeTracker.Manager?.ConfigGeneral?.TimeTrackerTheme, timeTracker.SelectThemeCommand)),
                    Field(new Row(PadRes.HomeTitle, null, timeTracker.GoToTimeTrackerHomeConfigCommand))));
                break;
            case TimeTrackerConfigHomeViewModel timeTrackerHome:
                // Both image rows run the same SelectImgCommand; the parameter "logo" or
                // "wallpaper" tells the command which image to pick.
                builder.AddContent(22, Card(Field(new Row("Logo", timeTrackerHome.SelectedLogoPath, timeTrackerHome.SelectImgCommand, Parameter: "logo")),
                    Field(new Row("Fond", timeTrackerHome.SelectedWallpaperPath, timeTrackerHome.SelectImgCommand, Parameter: "wallpaper")),
                    Field(new Row(PadRes.Build, timeTrackerHome.AppVersion))));
                break;
            case PadTypeCodesSettingsViewModel typeCodes:
                builder.AddContent(23, TypeCodes(typeCodes));
                break;
            case PaxDisplaySettingsViewModel pax:
                // A new AsyncRelayCommand wrapping the edit methods is built on each render,
                // because this view model is used through its async methods here rather than
                // through command properties.
                builder.AddContent(24, Card(Toggle("Dernier article", pax.ShowLastItem, value => pax.ShowLastItem = value),
                    Toggle("Nom de la boutique", pax.ShowShopName, value => pax.ShowShopName = value),
                    Field(new Row("Message d'accueil", pax.WelcomeMsg, new AsyncRelayCommand(pax.EditWelcomeMsgAsync), Stacked: true)),
                    Field(new Row("Message de fin", pax.ExitMsg, new AsyncRelayCommand(pax.EditExitMsgAsync), Stacked: true))));
                break;
        }
        builder.CloseElement();

        // Drawn after main, the fixed full-screen overlay covers every row and toggle while busy,
        // not just the buttons that disable themselves.
        if (Vm.IsBusy)
        {
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "ps-busy");
            builder.AddContent(27, Vm.BusyMessage);
            builder.CloseElement();
        }

        builder.AddMarkupContent(28, Styles);
        builder.CloseElement();
    }

    /// <summary>The settings home: the applications of the settings group, then the settings menu.</summary>
    private RenderFragment Home(SettingsHomeViewModel home) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "ps-card");
        // Each application row passes the application object itself as the command parameter, so
        // GotoAppCommand knows which one was tapped.
        foreach (var application in home.ApplicationObjects)
        {
            builder.AddContent(2, Field(new Row(application.Name, application.Description, home.GotoAppCommand, Parameter: application)));
        }
        // The settings menu row always comes after all the applications.
        builder.AddContent(3, Field(new Row(PadRes.Settings, null, home.GotoSettingsCommand)));
        builder.CloseElement();
    };

    private RenderFragment Menu(SettingsViewModel settings) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "ps-card");
        builder.AddContent(2, Field(new Row(PadRes.AccountAndApp, null, settings.GotoAccountSettingsCommand)));
        // The biometrics entry appears only when the view model says security settings are
        // visible.
        if (settings.IsSecuritySettingsVisible)
        {
            builder.AddContent(3, Field(new Row(PadRes.Biometrics, null, settings.GotoSecuritySettingsCommand)));
        }
        builder.AddContent(4, Field(new Row(PadRes.About, null, settings.GotoAboutSettingsCommand)));
        builder.AddContent(5, Field(new Row(PadRes.TechnicalLogs, null, settings.GotoTechnicalLogsCommand)));
        builder.AddContent(6, Field(new Row(PadRes.SystemAdministration, null, settings.GotoSysAdminCommand)));
        builder.CloseElement();
    };

    private RenderFragment Account(AccountSettingsViewModel account) => builder =>
    {
        builder.OpenElement(0, "h3");
        builder.AddAttribute(1, "class", "ps-title");
        builder.AddContent(2, PadRes.SectionConnection);
        builder.CloseElement();
        // Each entry writes back through its setter only when the browser raises change, which
        // happens when the field is committed (blur or Enter), not on each keystroke.
        builder.AddContent(3, Card(Input(PadRes.Server, account.RenriLiaIp, value => account.RenriLiaIp = value),
            Input(PadRes.Username, account.WebApiUser, value => account.WebApiUser = value),
            Input(PadRes.Password, account.WebApiPassword, value => account.WebApiPassword = value, "password"),
            Input(PadRes.PosId, account.WebApiPosId, value => account.WebApiPosId = value)));

        builder.OpenElement(4, "h3");
        builder.AddAttribute(5, "class", "ps-title");
        builder.AddContent(6, PadRes.App);
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "ps-card");
        builder.AddContent(9, Field(new Row(PadRes.Theme, account.SelectedTheme, account.SelectThemeCommand)));
        builder.AddContent(10, Field(new Row(PadRes.Language, account.SelectedCulture, account.SelectCultureCommand)));
        builder.AddContent(11, Field(new Row(PadRes.Palette, account.ColorPaletteName, account.OpenColorPaletteConfigurationCommand)));
        // The kiosk reload delay row is shown only in kiosk mode.
        if (account.IsKioskMode)
        {
            builder.AddContent(12, Field(new Row(PadRes.Reload, account.TimeToReloadKiosk, account.SelectTimeToReloadKioskCommand)));
        }
        builder.AddContent(13, Toggle(PadRes.TraceMode, account.IsTraceMode, value => account.IsTraceMode = value));
        builder.AddContent(14, Toggle(PadRes.FullScreen, account.IsFullScreen, value => account.IsFullScreen = value));
        builder.AddContent(15, Toggle(PadRes.Animations, account.EnableAnimations, value => account.EnableAnimations = value));
        builder.CloseElement();

        builder.OpenElement(16, "h3");
        builder.AddAttribute(17, "class", "ps-title");
        builder.AddContent(18, PadRes.SectionAdvanced);
        builder.CloseElement();
        // All three actions pass a null parameter, and each button is disabled while the view
        // model is busy.
        builder.AddContent(19, Actions((PadRes.Reconnect, account.ReconnectCommand, null), (PadRes.ResetTerminal, account.ResetPosMachineCommand, null),
            (PadRes.LogOut, account.LogoutCommand, null)));
    };

    private RenderFragment Logs(TechnicalLogsViewModel logs) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "ps-seg");
        builder.AddAttribute(2, "role", "radiogroup");
        // Every filter becomes a radio-style button; the selected one is drawn from its own
        // IsSelected, and tapping runs SelectFilterCommand with that filter.
        foreach (var filter in logs.Filters)
        {
            builder.AddContent(3, Segment(filter.Label, filter.IsSelected, logs.SelectFilterCommand, filter));
        }
        builder.CloseElement();

        // The counts are objects rendered as text through Row.Value, so a numeric TotalCount
        // appears as its ToString result.
        builder.AddContent(4, Card(Input(PadRes.Search, logs.SearchText, value => logs.SearchText = value),
            Field(new Row(PadRes.Entries, logs.TotalCount)), Field(new Row(PadRes.Errors, logs.ErrorCount)),
            Field(new Row(PadRes.Warnings, logs.WarningCount))));

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "ps-card");
        // With no entries, the empty message is the card's only content, because the loop below
        // then adds nothing.
        if (logs.LogEntries.Count == 0)
        {
            builder.OpenElement(7, "p");
            builder.AddAttribute(8, "class", "ps-log");
            builder.AddContent(9, logs.EmptyMessage);
            builder.CloseElement();
        }
        foreach (var entry in logs.LogEntries)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "ps-log");
            builder.OpenElement(12, "small");
            // For an Error entry logged on 5 March at 14:07:09, this line reads "05/03 14:07:09
            // Error"; the year is left out.
            builder.AddContent(13, $"{entry.Timestamp:dd/MM HH:mm:ss} {entry.Level}");
            builder.CloseElement();
            builder.AddContent(14, entry.Message);
            // The exception text gets its own small line only when there is one, so ordinary
            // entries take two lines instead of three.
            if (!string.IsNullOrEmpty(entry.Exception))
            {
                builder.OpenElement(15, "small");
                builder.AddContent(16, entry.Exception);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.AddContent(17, Actions((PadRes.Refresh, logs.RefreshCommand, null), (PadRes.SendByEmail, logs.SendMailCommand, null),
            (PadRes.ShareFile, logs.OpenLogFolderCommand, null)));
    };

    private RenderFragment Printers(PrintersSettingsViewModel printers) => builder =>
    {
        builder.AddContent(0, Card(Field(new Row(PadRes.ReceiptPrinterSelectionMode, printers.ReceiptPrinterSelectionModeName, printers.SelectReceiptPrinterSelectionModeCommand)),
            Field(new Row(PadRes.ReceiptPrinter, printers.DefaultPrinterName, printers.SelectDefaultPrinterCommand)),
            Field(new Row(PadRes.PreparationProfil, printers.PreparationProfilName, printers.SelectPreparationProfilCommand))));

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "ps-seg");
        builder.AddAttribute(3, "role", "radiogroup");
        // The tab parameter is the enum member's name as a string, for example "IpSettings", which
        // SelectTabCommand receives as it is.
        builder.AddContent(4, Segment("IP", printers.IsIpSettingsTabSelected, printers.SelectTabCommand, nameof(PrintersSettingsViewModel.TabSelection.IpSettings)));
        builder.AddContent(5, Segment(PadRes.UsbPrinter, printers.IsUsbSettingsTabSelected, printers.SelectTabCommand, nameof(PrintersSettingsViewModel.TabSelection.UsbSettings)));
        // The Bluetooth tab is offered only when Bluetooth is available on the device.
        if (printers.IsBluetoothAvailable)
        {
            builder.AddContent(6, Segment(PadRes.BluetoothPrinter, printers.IsBluetoothSettingsTabSelected, printers.SelectTabCommand, nameof(PrintersSettingsViewModel.TabSelection.BluetoothSettings)));
        }
        builder.CloseElement();

        // The chain shows the fields of at most one tab; when no tab flag is set, no tab section
        // is drawn.
        if (printers.IsIpSettingsTabSelected)
        {
            builder.AddContent(7, Card(Field(new Row(PadRes.IpV4Address, printers.MainPrinterIp, printers.SelectMainPrinterIPCommand)),
                Field(new Row(PadRes.Port, printers.MainPrinterPort, printers.SelectMainPrinterIPPortCommand))));
            builder.AddContent(8, Actions((PadRes.TestPrinting, printers.TestMainPrinterCommand, null)));
        }
        else if (printers.IsUsbSettingsTabSelected)
        {
            // A null ESC/POS printer gives a null port name, which shows the row with no value.
            builder.AddContent(9, Card(Field(new Row(PadRes.UsbPrinter, printers.EscPosPrinter?.PortName, printers.SelectUSBPrinterNameCommand))));
        }
        else if (printers.IsBluetoothSettingsTabSelected)
        {
            builder.AddContent(10, Card(Field(new Row(PadRes.BluetoothPrinter, printers.BluetoothPrinterName, printers.SelectBluetoothPrinterNameCommand))));
            builder.AddContent(11, Actions((PadRes.TestPrinting, printers.TestBluetoothPrinterCommand, null)));
        }

        builder.OpenElement(12, "h3");
        builder.AddAttribute(13, "class", "ps-title");
        builder.AddContent(14, PadRes.SectionEmbeddedPrinter);
        builder.CloseElement();
        builder.AddContent(15, Card(Toggle(PadRes.UseEmbeddedPrinter, printers.PadUseEmbeddedPrinter, value => printers.PadUseEmbeddedPrinter = value)));
        // The sample ticket button is shown only when the view model makes it visible.
        if (printers.IsSampleTicketVisible)
        {
            builder.AddContent(16, Actions((PadRes.SampleTicket, printers.PrintSampleTicketCommand, null)));
        }
    };

    private RenderFragment TypeCodes(PadTypeCodesSettingsViewModel typeCodes) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "ps-card");
        // Items yields (code, label) pairs; a switch starts checked when Selected already contains
        // its code, and each change calls Toggle with that code and the new state.
        foreach (var (code, label) in typeCodes.Items)
        {
            builder.AddContent(2, Toggle(label, typeCodes.Selected.Contains(code), isChecked => typeCodes.Toggle(code, isChecked)));
        }
        builder.CloseElement();
    };

    /// <summary>Rows grouped in one card.</summary>
    private static RenderFragment Card(params RenderFragment[] rows) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "ps-card");
        foreach (var row in rows)
        {
            builder.AddContent(2, row);
        }
        builder.CloseElement();
    };

    /// <summary>A label/value row; with a command the row is tappable and shows a chevron.</summary>
    private RenderFragment Field(Row row) => builder =>
    {
        builder.OpenElement(0, "div");
        // The class is built by concatenation: a row with a command that is stacked gets "ps-row
        // ps-tap ps-stack", while a plain row gets "ps-row" because appending null adds nothing.
        builder.AddAttribute(1, "class", (row.Command == null ? "ps-row" : "ps-row ps-tap") + (row.Stacked ? " ps-stack" : null));
        // Blazor leaves out an attribute whose value is null, so only tappable rows carry
        // role=button.
        builder.AddAttribute(2, "role", row.Command == null ? null : "button");
        // The handler is attached to every row; on rows without a command the null-conditional
        // makes a click do nothing.
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => row.Command?.Execute(row.Parameter)));
        builder.OpenElement(4, "span");
        builder.AddContent(5, row.Label);
        builder.CloseElement();
        // A null value leaves out the em element entirely, so navigation-only rows show just their
        // label and chevron.
        if (row.Value != null)
        {
            builder.OpenElement(6, "em");
            builder.AddContent(7, row.Value);
            builder.CloseElement();
        }
        if (row.Command != null)
        {
            builder.AddMarkupContent(8, "<svg class=\"ps-chev\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M9 6l6 6-6 6\"></path></svg>");
        }
        builder.CloseElement();
    };

    private RenderFragment Toggle(string label, bool value, Action<bool> set) => builder =>
    {
        // Wrapping the checkbox in a label makes a tap anywhere on the row toggle it.
        builder.OpenElement(0, "label");
        builder.AddAttribute(1, "class", "ps-row ps-tap");
        builder.OpenElement(2, "span");
        builder.AddContent(3, label);
        builder.CloseElement();
        builder.OpenElement(4, "input");
        builder.AddAttribute(5, "type", "checkbox");
        builder.AddAttribute(6, "class", "ps-switch");
        // Blazor sets or clears the checked property from the bool, so the switch follows the view
        // model on each render.
        builder.AddAttribute(7, "checked", value);
        // Anything other than a true bool in the change event is passed to the setter as false.
        builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => set(e.Value is bool on && on)));
        builder.CloseElement();
        builder.CloseElement();
    };

    /// <summary>A text entry written back to the view model when it changes.</summary>
    private RenderFragment Input(string label, string value, Action<string> set, string type = "text") => builder =>
    {
        builder.OpenElement(0, "label");
        builder.AddAttribute(1, "class", "ps-row");
        builder.OpenElement(2, "span");
        builder.AddContent(3, label);
        builder.CloseElement();
        builder.OpenElement(4, "input");
        builder.AddAttribute(5, "type", type);
        builder.AddAttribute(6, "value", value);
        // A value that is not a string reaches the setter as null through the as cast.
        builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => set(e.Value as string)));
        builder.CloseElement();
        builder.CloseElement();
    };

    private RenderFragment Segment(string label, bool selected, ICommand command, object parameter) => builder =>
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "role", "radio");
        // The CSS marks the selected segment by matching aria-checked=true, so this one attribute
        // both styles the segment and exposes it to assistive tools.
        builder.AddAttribute(3, "aria-checked", selected ? "true" : "false");
        // The command is called without a null check, so every caller passes a command.
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => command.Execute(parameter)));
        builder.AddContent(5, label);
        builder.CloseElement();
    };

    private RenderFragment Actions(params (string Label, ICommand Command, object Parameter)[] actions) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "ps-actions");
        // The foreach variable is new on each pass, so each button's lambda runs its own action's
        // command and parameter.
        foreach (var action in actions)
        {
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "type", "button");
            builder.AddAttribute(4, "class", "ps-btn");
            // Blazor leaves out disabled when it is false, so buttons are clickable only while the
            // view model is not busy.
            builder.AddAttribute(5, "disabled", Vm.IsBusy);
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => action.Command.Execute(action.Parameter)));
            builder.AddContent(7, action.Label);
            builder.CloseElement();
        }
        builder.CloseElement();
    };

    /// <summary>
    /// Value is an object so both text and numbers can be shown; Command and Parameter are handed
    /// to Field's click handler, and Stacked switches the row to the stacked layout.
    /// </summary>
    private sealed record Row(string Label, object Value, ICommand Command = null, bool Stacked = false, object Parameter = null);
}
