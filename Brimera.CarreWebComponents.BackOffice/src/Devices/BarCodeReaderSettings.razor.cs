/*
 * Renders a login-protected settings page for the first barcode reader, built by hand as a Blazor
 * render tree. The page gives a MachineSettingsFrame the BarCodeReader1 configuration item and a
 * factory that wraps a SystemConfigurationState in a BarCodeReaderSystemConfigurationStateManager.
 * The frame renders the child content with a manager as its context, and that manager's Options
 * object is the one model every field reads and writes. Text fields write back through
 * ValueChanged callbacks. Character type and price currency open a choice dialog through
 * ChooseCharTypeAsync and ChooseCurrencyAsync, and each field's displayed value is re-read from
 * Options on the next render.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

/// <summary>
/// The route makes the component reachable at this path, and Authorize limits it to users who pass
/// the app's default authorization policy.
/// </summary>
[Route("/settings/barcode-reader")]
[Authorize]
public class BarCodeReaderSettings : ComponentBase
{
    /// <summary>
    /// Passed to ChoiceDialog.AskAsync by both chooser methods to show their dialogs.
    /// </summary>
    [Inject] IDialogService DialogService { get; set; } = default!;
    /// <summary>
    /// Supplies every label, help text and dialog title on the page from the DevicesText resources.
    /// </summary>
    [Inject] IStringLocalizer<DevicesText> L { get; set; } = default!;
    [Inject] EstablishmentCurrency Currency { get; set; } = default!;
    /// <summary>
    /// Sequence numbers run from 0 to 103 across all nested builders and must stay unique, constant
    /// and in source order, because Blazor's diffing matches frames between renders by them; new
    /// markup needs fresh numbers rather than reused ones.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MachineSettingsFrame<BarCodeReaderSystemConfigurationStateManager>>(0);
        __builder.AddComponentParameter(1, "Title", (string)L["BarCodeReaderTitle"]);
        // Selects which stored configuration item the frame works on.
        __builder.AddComponentParameter(2, "Item", SystemConfigurationItem.BarCodeReader1);
        // Factory the frame can call with a loaded state to get the typed manager whose options
        // this page edits.
        __builder.AddComponentParameter(3, "Create", (Brimera.Objects.SystemConfigurationState state) => new BarCodeReaderSystemConfigurationStateManager(state));
        __builder.AddComponentParameter(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Brimera.Objects.BarCodeReaderSystemConfigurationStateManager>)((context) => __builder2 =>
        {
// Every field and callback below closes over this one local, so edits go straight to the context's
// Options and the next render reads them back.
var options = context.Options;

            __builder2.OpenComponent<Brimera.CarreWebComponents.BackOffice.Products.Form.FormSection>(5);
            __builder2.AddComponentParameter(6, "Title", (string)L["BarCodeReader"]);
            __builder2.AddComponentParameter(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<Brimera.CarreWebComponents.BackOffice.Products.Form.FormTapField>(8);
                __builder3.AddComponentParameter(9, "Label", (string)L["CharType"]);
                __builder3.AddComponentParameter(10, "Description", (string)L["CharTypeHelp"]);
                // Only the value 1 shows Alphanumeric; 0 and any other value, such as 2, show
                // Numeric.
                __builder3.AddComponentParameter(11, "Value", (string)(options.CharTypeValue == 1 ? L["Alphanumeric"] : L["Numeric"]));
            // Creating the callback with this as receiver makes the component re-render once the
            // dialog task finishes, so the chosen type appears without a manual StateHasChanged.
            __builder3.AddComponentParameter(12, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => ChooseCharTypeAsync(options)));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();

            __builder2.AddMarkupContent(13, "\r\n\r\n    ");

            __builder2.OpenComponent<Brimera.CarreWebComponents.BackOffice.Products.Form.FormSection>(14);
            __builder2.AddComponentParameter(15, "Title", (string)L["PriceCode"]);
            __builder2.AddComponentParameter(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<MudBlazor.MudTextField<string>>(17);
                // Value and ValueChanged together form a manual two-way binding; without the
                // ValueChanged handler the typed prefix would never reach the options.
                __builder3.AddComponentParameter(18, "Value", options.CodePrice_Prefixes);
                __builder3.AddComponentParameter(19, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, (string value) => options.CodePrice_Prefixes = value));
                __builder3.AddComponentParameter(20, "Label", (string)L["Prefix"]);
                __builder3.AddComponentParameter(21, "HelperText", (string)L["PrefixHelp2"]);
                __builder3.AddComponentParameter(22, "Variant", MudBlazor.Variant.Outlined);
                __builder3.AddComponentParameter(23, "Margin", MudBlazor.Margin.Dense);
                __builder3.AddComponentParameter(24, "Class", "mb-2");
                __builder3.CloseComponent();

                __builder3.AddMarkupContent(25, "\r\n        ");

                __builder3.OpenComponent<Brimera.CarreWebComponents.BackOffice.Products.Form.FormTapField>(26);
                __builder3.AddComponentParameter(27, "Label", (string)L["Currency"]);
                __builder3.AddComponentParameter(28, "Description", (string)L["CurrencyHelp"]);
                // Shows the stored currency code as is, not a localized name.
                __builder3.AddComponentParameter(29, "Value", options.CodePrice_Currency);
            // Opens the currency chooser, and the re-render afterwards refreshes both this value
            // and the warning below.
            __builder3.AddComponentParameter(30, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => ChooseCurrencyAsync(options)));
                __builder3.CloseComponent();

                // The warning and its switch button exist only while the price currency equals the
                // FRF code; any other code renders nothing here.
                if (options.CodePrice_Currency == BrimeraCurrency.FRF_CurrencyCode)
                {
                    __builder3.OpenComponent<MudBlazor.MudAlert>(31);
                    __builder3.AddComponentParameter(32, "Severity", Severity.Warning);
                    __builder3.AddComponentParameter(33, "Dense", true);
                    __builder3.AddComponentParameter(34, "Class", "mt-2");
                    __builder3.AddComponentParameter(35, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder4 =>
                    {
                        __builder4.AddContent(36, (string)L["ObsoleteCurrency"]);
                        __builder4.AddMarkupContent(37, "\r\n                ");

                        __builder4.OpenComponent<MudBlazor.MudButton>(38);
                        __builder4.AddComponentParameter(39, "Variant", MudBlazor.Variant.Text);
                        __builder4.AddComponentParameter(40, "Size", MudBlazor.Size.Small);
                        __builder4.AddComponentParameter(41, "Class", "ml-2");
                        // Sets the currency straight to EUR without a dialog; the following
                        // re-render makes the condition above false, so the alert disappears.
                        __builder4.AddComponentParameter(42, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => options.CodePrice_Currency = BrimeraCurrency.EUR_CurrencyCode));
                        __builder4.AddComponentParameter(43, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder5 =>
                        {
                            // The EUR code is passed as a format argument, so the localized text
                            // can place it inside the button caption.
                            __builder5.AddContent(44, (string)L["SwitchCurrency", BrimeraCurrency.EUR_CurrencyCode]);
                        }));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }
            }));
            __builder2.CloseComponent();

            __builder2.AddMarkupContent(45, "\r\n\r\n    ");

            __builder2.OpenComponent<Brimera.CarreWebComponents.BackOffice.Products.Form.FormSection>(46);
            __builder2.AddComponentParameter(47, "Title", (string)L["WeightCode"]);
            __builder2.AddComponentParameter(48, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<MudBlazor.MudTextField<string>>(49);
                __builder3.AddComponentParameter(50, "Value", options.CodeWeight_Prefixes);
                __builder3.AddComponentParameter(51, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, (string value) => options.CodeWeight_Prefixes = value));
                __builder3.AddComponentParameter(52, "Label", (string)L["Prefix"]);
                __builder3.AddComponentParameter(53, "HelperText", (string)L["PrefixHelp2"]);
                __builder3.AddComponentParameter(54, "Variant", MudBlazor.Variant.Outlined);
                __builder3.AddComponentParameter(55, "Margin", MudBlazor.Margin.Dense);
                // Unlike the price prefix field, this one has no bottom margin class because
                // nothing follows it in its section.
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();

            __builder2.AddMarkupContent(56, "\r\n\r\n    ");

            __builder2.OpenComponent<Brimera.CarreWebComponents.BackOffice.Products.Form.FormSection>(57);
            __builder2.AddComponentParameter(58, "Title", (string)L["PressCode"]);
            __builder2.AddComponentParameter(59, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<MudBlazor.MudTextField<string>>(60);
                __builder3.AddComponentParameter(61, "Value", options.CodePresse_Prefixes);
                __builder3.AddComponentParameter(62, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, (string value) => options.CodePresse_Prefixes = value));
                __builder3.AddComponentParameter(63, "Label", (string)L["Prefix"]);
                // Uses the PrefixHelp3 help key, while the price and weight prefixes share
                // PrefixHelp2.
                __builder3.AddComponentParameter(64, "HelperText", (string)L["PrefixHelp3"]);
                __builder3.AddComponentParameter(65, "Variant", MudBlazor.Variant.Outlined);
                __builder3.AddComponentParameter(66, "Margin", MudBlazor.Margin.Dense);
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();

            __builder2.AddMarkupContent(67, "\r\n\r\n    ");

            __builder2.OpenComponent<Brimera.CarreWebComponents.BackOffice.Products.Form.FormSection>(68);
            __builder2.AddComponentParameter(69, "Title", (string)L["CustomerCode"]);
            __builder2.AddComponentParameter(70, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<MudBlazor.MudTextField<string>>(71);
                __builder3.AddComponentParameter(72, "Value", options.Customer_Prefixes);
                __builder3.AddComponentParameter(73, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, (string value) => options.Customer_Prefixes = value));
                __builder3.AddComponentParameter(74, "Label", (string)L["Prefix"]);
                // Customer codes get their own help key, PrefixHelpCustomer.
                __builder3.AddComponentParameter(75, "HelperText", (string)L["PrefixHelpCustomer"]);
                __builder3.AddComponentParameter(76, "Variant", MudBlazor.Variant.Outlined);
                __builder3.AddComponentParameter(77, "Margin", MudBlazor.Margin.Dense);
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();

            __builder2.AddMarkupContent(78, "\r\n\r\n    ");

            __builder2.OpenComponent<Brimera.CarreWebComponents.BackOffice.Products.Form.FormSection>(79);
            __builder2.AddComponentParameter(80, "Title", (string)L["DataCollectCode"]);
            __builder2.AddComponentParameter(81, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                // The data collection section has three separate text fields, prefix, import and
                // export, each bound to its own option and none with helper text.
                __builder3.OpenComponent<MudBlazor.MudTextField<string>>(82);
                __builder3.AddComponentParameter(83, "Value", options.DC_Prefixes);
                __builder3.AddComponentParameter(84, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, (string value) => options.DC_Prefixes = value));
                __builder3.AddComponentParameter(85, "Label", (string)L["Prefix"]);
                __builder3.AddComponentParameter(86, "Variant", MudBlazor.Variant.Outlined);
                __builder3.AddComponentParameter(87, "Margin", MudBlazor.Margin.Dense);
                __builder3.AddComponentParameter(88, "Class", "mb-2");
                __builder3.CloseComponent();

                __builder3.AddMarkupContent(89, "\r\n        ");

                // Bound to DC_In the same way as the prefix field, but labelled Import.
                __builder3.OpenComponent<MudBlazor.MudTextField<string>>(90);
                __builder3.AddComponentParameter(91, "Value", options.DC_In);
                __builder3.AddComponentParameter(92, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, (string value) => options.DC_In = value));
                __builder3.AddComponentParameter(93, "Label", (string)L["Import"]);
                __builder3.AddComponentParameter(94, "Variant", MudBlazor.Variant.Outlined);
                __builder3.AddComponentParameter(95, "Margin", MudBlazor.Margin.Dense);
                __builder3.AddComponentParameter(96, "Class", "mb-2");
                __builder3.CloseComponent();

                __builder3.AddMarkupContent(97, "\r\n        ");

                // Bound to DC_Out and labelled Export; as the last field it has no margin class.
                __builder3.OpenComponent<MudBlazor.MudTextField<string>>(98);
                __builder3.AddComponentParameter(99, "Value", options.DC_Out);
                __builder3.AddComponentParameter(100, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, (string value) => options.DC_Out = value));
                __builder3.AddComponentParameter(101, "Label", (string)L["Export"]);
                __builder3.AddComponentParameter(102, "Variant", MudBlazor.Variant.Outlined);
                __builder3.AddComponentParameter(103, "Margin", MudBlazor.Margin.Dense);
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();

        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Lets the user pick the character type of scanned codes and stores it as the integer
    /// CharTypeValue.
    /// </summary>
    private async Task ChooseCharTypeAsync(BarCodeReaderOptions options)
    {
        // The choice values "0" and "1" are the string forms of the two CharTypeValue numbers that
        // the display test at the top of the page tells apart.
        var choices = new List<ChoiceDialog.Choice>
        {
            new ChoiceDialog.Choice(L["Numeric"], "0", null, null, null),
            new ChoiceDialog.Choice(L["Alphanumeric"], "1", null, null, null),
        };
        // The current value is preselected by its string form, so 1 preselects "1"; a stored value
        // such as 2 matches neither choice.
        var choice = await ChoiceDialog.AskAsync(DialogService, L["CharType"], choices, 1, null, options.CharTypeValue.ToString());
        // A null result or a non-string Value leaves the option unchanged, so cancelling the
        // dialog keeps the old type.
        if (choice?.Value is string value)
        {
            // For the two offered values, Parse yields 0 or 1.
            options.CharTypeValue = int.Parse(value);
        }
    }

    /// <summary>
    /// Offers every code in BrimeraCurrency.CurrencyCodes, each used as both label and value. The
    /// current price currency is preselected.
    /// </summary>
    private async Task ChooseCurrencyAsync(BarCodeReaderOptions options)
    {
        // The collection expression turns the Select query into the argument's collection, and the
        // stored currency code is passed as the value to preselect.
        var choice = await ChoiceDialog.AskAsync(DialogService, L["ChooseBarCodeCurrency"],
            [.. BrimeraCurrency.CurrencyCodes.Select(code => new ChoiceDialog.Choice(code, code, null, null, null))],
            1, null, options.CodePrice_Currency);
        // As with the character type, a null choice or a non-string value leaves the currency as
        // it was.
        if (choice?.Value is string value)
        {
            // The new code is stored as is; choosing the FRF code again brings back the
            // obsolete-currency warning on the next render.
            options.CodePrice_Currency = value;
        }
    }
}
