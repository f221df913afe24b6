/*
 * Renders the payment terminal settings for a view model: an on/off switch, then a row of
 * connection-type tabs, then a card of fields for the selected type with its test or action
 * buttons. Values are read from the manager's Peripheric, Options and BelorderOptions objects,
 * which are captured once in OnInitialized. Every edit except the two switches goes through an
 * ICommand on Vm. The component subscribes to PropertyChanged on Vm and those three objects and
 * re-renders on any change, and Dispose removes the same handlers. Vm must be set before
 * initialization, and the captured objects are not read again if the manager later replaces them.
 */
namespace SelvoLio.Views.PosHost;
using SelvoLio.ViewModels;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Windows.Input;

public class PadTpeSettings : ComponentBase, IDisposable
{
    private PosComPeripheric _Peripheric;
    private TpeOptions _Options;
    private BelorderOptions _Belorder;
    /// <summary>
    /// Builds one label/value row. A row with a Command is tappable and gets the ps-tap class, a
    /// button role and a chevron. Without a Command, the click handler still exists but does
    /// nothing through the null check, and the role attribute is left out because Blazor drops
    /// null-valued attributes. A null Value shows N/A styled ps-na. Example: Stacked with a command
    /// gives class "ps-row ps-tap ps-stack", and neither gives "ps-row " with a trailing space.
    /// </summary>
    private RenderFragment<Row> Field => (row) => __builder2 =>
    {
        __builder2.OpenElement(66, "div");
        __builder2.AddAttribute(67, "class", (row.Command == null ? "ps-row" : "ps-row ps-tap") + " " + (row.Stacked ? "ps-stack" : null));
        __builder2.AddAttribute(68, "role", row.Command == null ? null : "button");
        __builder2.AddAttribute(69, "onclick",
    Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { row.Command?.Execute(null); })
    );
        __builder2.OpenElement(70, "span");
        __builder2.AddContent(71, row.Label);
        __builder2.CloseElement();
        __builder2.AddMarkupContent(72, "\r\n        ");
        __builder2.OpenElement(73, "em");
        __builder2.AddAttribute(74, "class", row.Value == null ? "ps-na" : null);
        __builder2.AddContent(75, row.Value ?? "N/A");
        __builder2.CloseElement();
        if (row.Command != null)
        {
            __builder2.AddMarkupContent(76, "<svg class=\"ps-chev\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M9 6l6 6-6 6\"></path></svg>");
        }

        __builder2.CloseElement();
    };

    /// <summary>
    /// Required before OnInitialized, which dereferences it and its Manager.
    /// </summary>
    [Parameter, EditorRequired]
    public TpeTechAdminViewModel Vm { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "ps-card");
        // Writes IsActive straight onto the options object instead of going through a command.
        // When it is false, nothing below except the style block is rendered.
        __builder.AddContent(2, Toggle(PadRes.UseTpe, _Options.IsActive, false, value => _Options.IsActive = value));
        __builder.CloseElement();

        if (_Options.IsActive)
        {
            __builder.OpenElement(3, "h3");
            __builder.AddAttribute(4, "class", "ps-title");
            __builder.AddContent(5, PadRes.ConnectionType);
            __builder.CloseElement();
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "ps-seg ptpe-types"); // La disposition des onglets
            __builder.AddAttribute(8, "role", "radiogroup");

            // Tab visibility depends on the host. The IP tab appears only when IsCarreTab, COM and
            // Belorder only when IsWindows, the terminal tab always, and App To App unless
            // IsCarreKiosk, so at most five tabs show.
            if (Vm.IsCarreTab)
            {
                __builder.AddContent(9, Type("IP CONCERT", Vm.IsTcpIpPeripheric, Vm.TcpIpPeriphericCommand));
            }

            if (Vm.IsWindows)
            {
                __builder.AddContent(10, Type("COM", Vm.IsComPeripheric, Vm.ComPeriphericCommand));
                __builder.AddContent(11, Type("Belorder", Vm.IsBelorderPeripheric, Vm.BelorderPeriphericCommand));
            }

            __builder.AddContent(12, Type("NEPTING - TPE", Vm.IsNeptingPeripheric, Vm.NeptingPeriphericCommand));

            if (Vm.IsCarreKiosk == false)
            {
                __builder.AddContent(13, Type("NEPTING - App To App", Vm.IsNeptingAppToApp, Vm.NeptingAppToAppCommand));
            }

            __builder.CloseElement();

            // Only the first true flag in this chain renders, in the order COM, TCP/IP, Yavin,
            // Belorder, IsNeptingPeripheric, IsNeptingAppToApp; if none is set, only the tabs
            // appear. IsYavinPeripheric has no tab in the row above, so its card shows only when
            // the view model sets that flag itself.
            if (Vm.IsComPeripheric)
            {
                __builder.OpenElement(14, "div");
                __builder.AddAttribute(15, "class", "ps-card");
                __builder.AddContent(16, Field(
    new Row(PadRes.ComPort, _Peripheric.PortName, Vm.SelectPortNameCommand)
)
);
                __builder.AddMarkupContent(17, "\r\n            ");
                __builder.AddContent(18, Field(
    new Row(PadRes.BaudRate, _Peripheric.Baudrate, Vm.SelectBaudrateCommand)
)
);
                __builder.AddMarkupContent(19, "\r\n            ");
                __builder.AddContent(20, Field(
    new Row(PadRes.Parity, _Peripheric.Parity, Vm.SelectParityCommand)
)
);
                __builder.AddMarkupContent(21, "\r\n            ");
                // Data bits has no command, so this row is display-only.
                __builder.AddContent(22, Field(
    new Row(PadRes.DataBits, _Peripheric.DataBits)
)
);
                __builder.AddMarkupContent(23, "\r\n            ");
                __builder.AddContent(24, Field(
    new Row(PadRes.StopBits, _Peripheric.StopBits, Vm.SelectStopBitsCommand)
)
);
                __builder.AddMarkupContent(25, "\r\n            ");
                __builder.AddContent(26, Field(
    new Row(PadRes.ConcertProtocol, _Options.ConcertVersion, Vm.SelectConcertProtocolCommand)
)
);
                __builder.AddMarkupContent(27, "\r\n            ");
                // In the COM card the length-bytes switch shows IsV3 and is disabled with no
                // setter. The TCP/IP card below shows V3WithLenChars under the same label and lets
                // the user change it.
                __builder.AddContent(28, Toggle(PadRes.WithLengthBytes, _Options.IsV3, true, null));
                __builder.CloseElement();
                __builder.AddContent(29, TestButton);
            }
            else if (Vm.IsTcpIpPeripheric)
            {
                __builder.OpenElement(30, "div");
                __builder.AddAttribute(31, "class", "ps-card");
                __builder.AddContent(32, Field(
    new Row(PadRes.IpV4Address, _Peripheric.Ip, Vm.SelectIpCommand)
)
);
                __builder.AddMarkupContent(33, "\r\n            ");
                __builder.AddContent(34, Field(
    new Row(PadRes.Port, _Peripheric.TcpIpPort, Vm.SelectTcpIpPortCommand)
)
);
                __builder.AddMarkupContent(35, "\r\n            ");
                __builder.AddContent(36, Field(
    new Row(PadRes.ConcertProtocol, _Options.ConcertVersion, Vm.SelectConcertProtocolCommand)
)
);
                __builder.AddMarkupContent(37, "\r\n            ");
                __builder.AddContent(38, Toggle(PadRes.WithLengthBytes, _Options.V3WithLenChars, false, value => _Options.V3WithLenChars = value));
                __builder.CloseElement();
                __builder.AddContent(39, TestButton);
            }
            else if (Vm.IsYavinPeripheric)
            {
                __builder.OpenElement(40, "div");
                __builder.AddAttribute(41, "class", "ps-card");
                __builder.AddContent(42, Field(
    new Row(PadRes.ComPort, _Peripheric.PortName)
)
);
                __builder.CloseElement();
                __builder.AddContent(43, TestButton);
            }
            else if (Vm.IsBelorderPeripheric)
            {
                __builder.OpenElement(44, "div");
                __builder.AddAttribute(45, "class", "ps-card");
                __builder.AddContent(46, Field(
    new Row(PadRes.TpeLocalIp, _Belorder.TpeUrl, Vm.SelectBelorderLocalIpCommand)
)
);
                __builder.AddMarkupContent(47, "\r\n            ");
                __builder.AddContent(48, Field(
    new Row(PadRes.MerchantAccount, _Belorder.MerchantAccount, Vm.SelectBelorderMerchantAccountCommand)
)
);
                __builder.AddMarkupContent(49, "\r\n            ");
                __builder.AddContent(50, Field(
    new Row(PadRes.TpeId, _Belorder.POOID, Vm.SelectBelorderPOOIDCommand)
)
);
                __builder.AddMarkupContent(51, "\r\n            ");
                __builder.AddContent(52, Field(
    new Row(PadRes.AdyenId, _Belorder.KeyIdentifier, Vm.SelectBelorderIdentifierCommand)
)
);
                __builder.AddMarkupContent(53, "\r\n            ");
                // The stored password never reaches the markup: a set password shows six dots and
                // an empty one shows N/A.
                __builder.AddContent(54, Field(
    new Row(PadRes.AdyenPassword, string.IsNullOrEmpty(_Belorder.Password) ? null : "••••••", Vm.SelectBelorderPasswordCommand)
)
);
                __builder.CloseElement();
                __builder.AddContent(55, TestButton);
            }
            else if (Vm.IsNeptingPeripheric)
            {
                __builder.OpenElement(56, "div");
                __builder.AddAttribute(57, "class", "ps-card");
                // These reuse the Ip and TcpIpPort fields and commands of the TCP/IP card, so both
                // connection types edit the same values on the peripheral object.
                __builder.AddContent(58, Field(
    new Row(PadRes.TpeAddressRequired, _Peripheric.Ip, Vm.SelectIpCommand)
)
);
                __builder.AddMarkupContent(59, "\r\n            ");
                __builder.AddContent(60, Field(
    new Row(PadRes.TpePortRequired, _Peripheric.TcpIpPort, Vm.SelectTcpIpPortCommand)
)
);
                __builder.CloseElement();
                __builder.AddContent(61, NeptingServer);
                __builder.AddContent(62, NeptingButtons);
            }
            else if (Vm.IsNeptingAppToApp)
            {
                // App To App has no terminal address card, only the read-only server details and
                // the action buttons.
                __builder.AddContent(63, NeptingServer);
                __builder.AddContent(64, NeptingButtons);
            }
        }

        __builder.AddMarkupContent(65, "<style>\r\n    /* Type de connexion : jusqu'à cinq onglets ; sur un écran étroit, le libellé passe à la ligne plutôt que de déborder. */\r\n    .ptpe-types button { font-size: 14px; line-height: 1.2; }\r\n</style>");
    }

    /// <summary>
    /// Builds a switch row. The checkbox is not two-way bound. onchange passes true only when the
    /// event value is a bool true and hands it to set if one was given. The checked state then
    /// follows value on the re-render that the component-bound callback triggers. readOnly sets
    /// disabled, which Blazor omits when false.
    /// </summary>
    private RenderFragment Toggle(string label, bool value, bool readOnly, Action<bool> set) => (RenderTreeBuilder __builder2) =>
    {
        __builder2.OpenElement(77, "label");
        __builder2.AddAttribute(78, "class", "ps-row ps-tap");
        __builder2.OpenElement(79, "span");
        __builder2.AddContent(80, label);
        __builder2.CloseElement();
        __builder2.AddMarkupContent(81, "\r\n        ");
        __builder2.OpenElement(82, "input");
        __builder2.AddAttribute(83, "type", "checkbox");
        __builder2.AddAttribute(84, "class", "ps-switch");
        __builder2.AddAttribute(85, "checked", value);
        __builder2.AddAttribute(86, "disabled", readOnly);
        __builder2.AddAttribute(87, "onchange",
    Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, (Microsoft.AspNetCore.Components.ChangeEventArgs e) => set?.Invoke(e.Value is bool on && on))
    );
        __builder2.CloseElement();
        __builder2.CloseElement();
    };

    /// <summary>
    /// Draws one tab as a radio button. Clicking runs the command, and the on class and
    /// aria-checked follow the selected flag on the next render rather than changing locally.
    /// </summary>
    private RenderFragment Type(string label, bool selected, ICommand command) => (RenderTreeBuilder __builder2) =>
    {
        __builder2.OpenElement(88, "button");
        __builder2.AddAttribute(89, "class", selected ? "on" : null);
        __builder2.AddAttribute(90, "role", "radio");
        __builder2.AddAttribute(91, "aria-checked", selected ? "true" : "false");
        __builder2.AddAttribute(92, "onclick",
    Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { command.Execute(null); })
    );
        __builder2.AddContent(93, label);
        __builder2.CloseElement();
    };

    /// <summary>
    /// Shared by the COM, TCP/IP, Yavin and Belorder cards; each runs the same Vm.TestCommand.
    /// </summary>
    private RenderFragment TestButton => (RenderTreeBuilder __builder2) =>
    {
        __builder2.OpenElement(94, "button");
        __builder2.AddAttribute(95, "class", "ps-btn ps-primary");
        __builder2.AddAttribute(96, "onclick",
    Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { Vm.TestCommand.Execute(null); })
    );
        __builder2.AddContent(97, PadRes.Test);
        __builder2.CloseElement();
    };

    /// <summary>
    /// Read-only stacked rows from Vm.NeptingConfig; no command is passed, so tapping them does
    /// nothing.
    /// </summary>
    private RenderFragment NeptingServer => (RenderTreeBuilder __builder2) =>
    {
        __builder2.AddMarkupContent(98, "\r\n        ");
        __builder2.OpenElement(99, "div");
        __builder2.AddAttribute(100, "class", "ps-card");
        __builder2.AddContent(101, Field(
    new Row(PadRes.NeptingServerUrl, Vm.NeptingConfig.WebServiceUrl, null, true)
)
);
        __builder2.AddMarkupContent(102, "\r\n            ");
        __builder2.AddContent(103, Field(
    new Row(PadRes.MerchantCode, Vm.NeptingConfig.MerchantCode, null, true)
)
);
        __builder2.CloseElement();
        __builder2.AddMarkupContent(104, "\r\n    ");
    };

    /// <summary>
    /// Three actions in order: ping, the init command under the login label, and a test payment as
    /// the primary button.
    /// </summary>
    private RenderFragment NeptingButtons => (RenderTreeBuilder __builder2) =>
    {
        __builder2.OpenElement(105, "div");
        __builder2.AddAttribute(106, "class", "ps-actions");
        __builder2.OpenElement(107, "button");
        __builder2.AddAttribute(108, "class", "ps-btn");
        __builder2.AddAttribute(109, "onclick",
    Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { Vm.NeptingPingCommand.Execute(null); })
    );
        __builder2.AddContent(110, PadRes.NeptingPing);
        __builder2.CloseElement();
        __builder2.AddMarkupContent(111, "\r\n        ");
        __builder2.OpenElement(112, "button");
        __builder2.AddAttribute(113, "class", "ps-btn");
        __builder2.AddAttribute(114, "onclick",
    Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { Vm.NeptingInitCommand.Execute(null); })
    );
        __builder2.AddContent(115, PadRes.NeptingLogin);
        __builder2.CloseElement();
        __builder2.AddMarkupContent(116, "\r\n        ");
        __builder2.OpenElement(117, "button");
        __builder2.AddAttribute(118, "class", "ps-btn ps-primary");
        __builder2.AddAttribute(119, "onclick",
    Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { Vm.NeptingPayTestCommand.Execute(null); })
    );
        __builder2.AddContent(120, PadRes.NeptingPayment);
        __builder2.CloseElement();
        __builder2.CloseElement();
    };

    /// <summary>
    /// Captures the three objects once and subscribes to all four sources; Dispose must unsubscribe
    /// from these same instances.
    /// </summary>
    protected override void OnInitialized()
    {
        _Peripheric = Vm.Manager.Peripheric;
        _Options = Vm.Manager.Options;
        _Belorder = _Options.BelorderOptions;
        Vm.PropertyChanged += Changed;
        _Peripheric.PropertyChanged += Changed;
        _Options.PropertyChanged += Changed;
        _Belorder.PropertyChanged += Changed;
    }

    /// <summary>
    /// PropertyChanged may be raised off the renderer's thread, so the re-render is marshalled
    /// through InvokeAsync and the returned task is discarded. Every property change re-renders the
    /// whole component.
    /// </summary>
    private void Changed(object sender, System.ComponentModel.PropertyChangedEventArgs args) => _ = InvokeAsync(StateHasChanged);

    /// <summary>
    /// Without these removals the view model and option objects would keep the disposed component
    /// reachable through their event handler lists.
    /// </summary>
    public void Dispose()
    {
        Vm.PropertyChanged -= Changed;
        _Peripheric.PropertyChanged -= Changed;
        _Options.PropertyChanged -= Changed;
        _Belorder.PropertyChanged -= Changed;
    }

    /// <summary>
    /// Value is object so any property type can be shown in a row; Stacked adds the ps-stack class.
    /// </summary>
    private sealed record Row(string Label, object Value, ICommand Command = null, bool Stacked = false);
}
