/*
 * Renders the cash tracer settings page for this route. It passes MachineSettingsFrame the
 * CashTracer configuration item and a factory that wraps a SystemConfigurationState in a
 * CashTracerSystemConfigurationStateManager. The frame hands that manager back as the child
 * content's context. The child content binds a switch to the manager's IsActive flag, and IP
 * address and TCP port fields to its Options object, so every edit changes that one shared manager
 * in place.
 */
using System.Net.Http.Json;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Devices
{
    /// <summary>
    /// The page can only be opened by an authorized user, so the route alone is not enough.
    /// </summary>
    [Authorize]
    [Route("/settings/cash-tracer")]
    public class CashTracerSettings : ComponentBase
    {
        /// <summary>
        /// Looks up display text by resource key; some keys, such as ActiveAt, also take format
        /// arguments.
        /// </summary>
        [Inject] private IStringLocalizer<DevicesText> L { get; set; }
        [Inject] private EstablishmentCurrency Currency { get; set; }

        /// <summary>
        /// The integer passed with each builder call identifies that call site when renders are
        /// diffed, so keep each number fixed and in increasing source order when adding or moving
        /// elements.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
            __builder.OpenComponent<MachineSettingsFrame<CashTracerSystemConfigurationStateManager>>(0);
            __builder.AddComponentParameter(1, "Title", (string)L["CashTracerTitle"]);
            __builder.AddComponentParameter(2, "Item", Brimera.Objects.SystemConfigurationItem.CashTracer);
            // The frame supplies the state; each call of this lambda builds a new manager around
            // it.
            __builder.AddComponentParameter(3, "Create", (System.Func<Brimera.Objects.SystemConfigurationState, Brimera.Objects.CashTracerSystemConfigurationStateManager>)((Brimera.Objects.SystemConfigurationState state) => new Brimera.Objects.CashTracerSystemConfigurationStateManager(state)));
            __builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Brimera.Objects.CashTracerSystemConfigurationStateManager>)((context) => (__builder2) => {
                // Cached once per render, so the Ip and IpPort handlers below write into this same
                // Options instance that belongs to the manager.
                var options = context.Options;
                __builder2.OpenComponent<Products.Form.FormSection>(5);
                __builder2.AddComponentParameter(6, "Title", (string)L["TracerActivation"]);
                __builder2.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 => {
                    __builder3.OpenComponent<Products.Form.FormSwitch>(8);
                    __builder3.AddComponentParameter(9, "Title", (string)L["EnableTrace"]);
                    __builder3.AddComponentParameter(10, "Description", (string)L["EnableTraceHelp"]);
                    __builder3.AddComponentParameter(11, "Value", context.IsActive);
                    // Creating the callback with this as receiver re-renders the component after
                    // the flag changes, which is what shows or hides the status line below.
                    __builder3.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => context.IsActive = value));
                    __builder3.CloseComponent();
                    // The status line appears only while tracing is enabled.
                    if (context.IsActive)
                    {
                        __builder3.OpenComponent<MudBlazor.MudText>(13);
                        __builder3.AddComponentParameter(14, "Typo", MudBlazor.Typo.body2);
                        __builder3.AddComponentParameter(15, "Class", "px-1");
                        __builder3.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder4 => { __builder4.AddContent(17, (string)L["ActiveAt", options.Ip ?? string.Empty, options.IpPort]); }));
                        __builder3.CloseComponent();
                    }
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(18, "\r\n\r\n    ");
                __builder2.OpenComponent<Products.Form.FormSection>(19);
                __builder2.AddComponentParameter(20, "Title", (string)L["TracerCommunication"]);
                __builder2.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 => {
                    __builder3.OpenComponent<MudBlazor.MudTextField<string>>(22);
                    __builder3.AddComponentParameter(23, "Value", options.Ip);
                    // Writes the typed text straight into options.Ip; no format check is done
                    // here.
                    __builder3.AddComponentParameter(24, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => options.Ip = value));
                    __builder3.AddComponentParameter(25, "Label", (string)L["IpAddress"]);
                    __builder3.AddComponentParameter(26, "HelperText", (string)L["TracerIpHelp"]);
                    __builder3.AddComponentParameter(27, "Variant", MudBlazor.Variant.Outlined);
                    __builder3.AddComponentParameter(28, "Margin", MudBlazor.Margin.Dense);
                    __builder3.AddComponentParameter(29, "Class", "mb-2");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(30, "\r\n        ");
                    // The port is bound as a plain int with no range limit here; InvalidText
                    // supplies the message the field shows for input it rejects.
                    __builder3.OpenComponent<Blazor.Core.Controls.NumberField<int>>(31);
                    __builder3.AddComponentParameter(32, "Value", options.IpPort);
                    // Stores the parsed value directly in options.IpPort, which the status line
                    // above also reads.
                    __builder3.AddComponentParameter(33, "ValueChanged", EventCallback.Factory.Create<int>(this, (int value) => options.IpPort = value));
                    __builder3.AddComponentParameter(34, "Label", (string)L["TcpPort"]);
                    __builder3.AddComponentParameter(35, "HelperText", (string)L["TracerPortHelp"]);
                    __builder3.AddComponentParameter(36, "InvalidText", (string)L["InvalidNumber"]);
                    __builder3.AddComponentParameter(37, "Variant", MudBlazor.Variant.Outlined);
                    __builder3.AddComponentParameter(38, "Margin", MudBlazor.Margin.Dense);
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
