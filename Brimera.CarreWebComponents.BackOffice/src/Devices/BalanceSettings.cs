/*
 * Renders the authorized balance settings page at /settings/balance, building its UI by hand in
 * BuildRenderTree. MachineSettingsFrame is given the Balance1 item and a factory that wraps a
 * SystemConfigurationState in a BalanceSystemConfigurationStateManager. The frame hands that
 * manager back as the child-content context, and the page reads and edits context.Options. Tapping
 * a field opens a ChoiceDialog through one of the Choose methods. The method writes the parsed
 * choice straight into the options object, and the next render shows it. BalanceType decides the
 * layout: either a PC-balance section, or serial and protocol sections.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

[Authorize]
[Route("/settings/balance")]
public class BalanceSettings : ComponentBase
{
    /// <summary>
    /// ExternalBalance and PcBalance are the values stored in BalanceType, while ExaModel is a
    /// BalancePCOptions.Model value; the Precia model is the literal "0" in ChooseModelAsync.
    /// </summary>
    const int ExternalBalance = 0;
    const int PcBalance = 1;
    const int ExaModel = 1;

    /// <summary>
    /// Any type other than 1 displays as the external balance, so 0, or an unexpected 2, both show
    /// L["ExternalBalance"]; "BalancePC" is shown unlocalized.
    /// </summary>
    string TypeName(int type) => type == PcBalance ? "BalancePC" : L["ExternalBalance"];

    /// <summary>
    /// Each choice's key is its constant formatted as text, so int.Parse only ever sees "0" or "1";
    /// when the dialog result has no Value, BalanceType keeps its old value.
    /// </summary>
    async Task ChooseTypeAsync(BalanceOptions options)
    {
        List<ChoiceDialog.Choice> choices =
        [
            new(L["ExternalBalance"], $"{ExternalBalance}"),
            new("BalancePC", $"{PcBalance}")
        ];
        if (await ChoiceDialog.AskAsync(
            DialogService,
            L["ChooseBalanceType"],
            choices,
            1,
            selectedValue: $"{options.BalanceType}") is { Value: { } key })
        {
            options.BalanceType = int.Parse(key);
        }
    }

    /// <summary>
    /// Edits only the PC sub-options, and follows the same key and parse round trip as
    /// ChooseTypeAsync, with "0" for Precia and "1" for Exa.
    /// </summary>
    async Task ChooseModelAsync(BalancePCOptions options)
    {
        List<ChoiceDialog.Choice> choices =
        [
            new("Precia", "0"),
            new("Exa", $"{ExaModel}")
        ];
        if (await ChoiceDialog.AskAsync(
            DialogService,
            L[nameof(options.Model)],
            choices,
            1,
            selectedValue: $"{options.Model}") is { Value: { } key })
        {
            options.Model = int.Parse(key);
            // The print field is not rendered for Exa, so PrintReceipt is forced to false here
            // rather than left true where it can no longer be changed.
            if (options.Model == ExaModel)
            {
                options.PrintReceipt = false;
            }
        }
    }

    /// <summary>
    /// $"{bool}" produces "True" or "False", the same text as bool.TrueString and bool.FalseString,
    /// so the current setting is preselected and bool.Parse reads the key back; True means printing
    /// via the balance.
    /// </summary>
    async Task ChoosePrintAsync(BalancePCOptions options)
    {
        List<ChoiceDialog.Choice> choices =
        [
            new(L["ViaBalance"], bool.TrueString),
            new(L["ViaReceiptPrinter"], bool.FalseString),
        ];
        if (await ChoiceDialog.AskAsync(
            DialogService,
            L[nameof(options.PrintReceipt)],
            choices,
            1,
            selectedValue: $"{options.PrintReceipt}") is { Value: { } key })
        {
            options.PrintReceipt = bool.Parse(key);
        }
    }

    /// <summary>
    /// The null! initializers only quiet nullable warnings; injection sets these before the first
    /// render.
    /// </summary>
    [Inject] IDialogService DialogService { get; set; } = null!;
    [Inject] IStringLocalizer<DevicesText> L { get; set; } = null!;
    [Inject] EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Sequence numbers are fixed literals per call site because Blazor diffs render trees by them,
    /// so renumbering or reusing them changes how updates are matched.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MachineSettingsFrame<BalanceSystemConfigurationStateManager>>(0);
        __builder.AddComponentParameter(1, "Title", (string)L["BalanceTitle"]);
        __builder.AddComponentParameter(2, "Item", SystemConfigurationItem.Balance1);
        // The factory receives a SystemConfigurationState and returns a new manager around it,
        // which later arrives as the context below.
        __builder.AddComponentParameter(3, "Create",
            new Func<SystemConfigurationState, BalanceSystemConfigurationStateManager>(
                state => new BalanceSystemConfigurationStateManager(state)));
        __builder.AddAttribute(4, "ChildContent", (RenderFragment<BalanceSystemConfigurationStateManager>)(context => frame =>
        {
            // Every callback closes over this same options instance, so edits made by dialogs and
            // fields land directly in the manager's options.
            var options = context.Options;

            frame.OpenComponent<FormSection>(5);
            frame.AddComponentParameter(6, "Title", (string)L["BalanceType"]);
            frame.AddAttribute(7, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenComponent<FormTapField>(8);
                section.AddComponentParameter(9, "Label", (string)L["BalanceType"]);
                section.AddComponentParameter(10, "Description", (string)L["BalanceTypeHelp"]);
                section.AddComponentParameter(11, "Value", TypeName(options.BalanceType));
                // Creating the callback with this as receiver makes the component re-render after
                // the async choice finishes, which refreshes the displayed value.
                section.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create(this, () => ChooseTypeAsync(options)));
                section.CloseComponent();
            }));
            frame.CloseComponent();

            // Only BalanceType 1 gets the PC section; 0 or any other value falls to the serial and
            // protocol sections.
            if (options.BalanceType == PcBalance)
            {
                frame.OpenComponent<FormSection>(13);
                frame.AddComponentParameter(14, "Title", (string)L["PcBalance"]);
                frame.AddAttribute(15, "ChildContent", (RenderFragment)(section =>
                {
                    section.OpenComponent<FormTapField>(16);
                    section.AddComponentParameter(17, "Label", (string)L["Model"]);
                    // Any model other than 1 is shown as Precia.
                    section.AddComponentParameter(18, "Value", options.BalancePCOptions.Model == ExaModel ? "Exa" : "Precia");
                    section.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create(this, () => ChooseModelAsync(options.BalancePCOptions)));
                    section.CloseComponent();

                    // Value and ValueChanged form a two-way binding: each change writes
                    // ScaleDisplayHeight, and the next render passes the new value back in.
                    section.OpenComponent<NumberField<double>>(21);
                    section.AddComponentParameter(22, "Value", options.BalancePCOptions.ScaleDisplayHeight);
                    section.AddComponentParameter(23, "ValueChanged",
                        EventCallback.Factory.Create<double>(this, value => options.BalancePCOptions.ScaleDisplayHeight = value));
                    section.AddComponentParameter(24, "Label", (string)L["MetrologyBand"]);
                    section.AddComponentParameter(25, "HelperText", (string)L["MetrologyBandHelp"]);
                    section.AddComponentParameter(26, "InvalidText", (string)L["InvalidNumber"]);
                    section.AddComponentParameter(27, "Variant", Variant.Outlined);
                    section.AddComponentParameter(28, "Margin", Margin.Dense);
                    section.AddComponentParameter(29, "Class", "mb-2");
                    section.CloseComponent();

                    // Mirrors ChooseModelAsync: the receipt option exists only for non-Exa models.
                    if (options.BalancePCOptions.Model != ExaModel)
                    {
                        section.OpenComponent<FormTapField>(30);
                        section.AddComponentParameter(31, "Label", (string)L["PrintReceipt"]);
                        section.AddComponentParameter(32, "Value",
                            (string)(options.BalancePCOptions.PrintReceipt ? L["ViaBalance"] : L["ViaReceiptPrinter"]));
                        section.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create(this, () => ChoosePrintAsync(options.BalancePCOptions)));
                        section.CloseComponent();
                    }
                }));
                frame.CloseComponent();
            }
            else
            {
                frame.OpenComponent<FormSection>(34);
                frame.AddComponentParameter(35, "Title", (string)L["SerialSettings"]);
                frame.AddAttribute(36, "ChildContent", (RenderFragment)(section =>
                {
                    section.OpenComponent<SerialFields>(37);
                    // The serial fields edit context.Peripheric rather than the options object.
                    section.AddComponentParameter(38, "Peripheric", context.Peripheric);
                    section.CloseComponent();
                }));
                frame.CloseComponent();

                frame.OpenComponent<FormSection>(40);
                frame.AddComponentParameter(41, "Title", (string)L["Protocol"]);
                frame.AddAttribute(42, "ChildContent", (RenderFragment)(section =>
                {
                    section.OpenComponent<MudText>(43);
                    section.AddComponentParameter(44, "Typo", Typo.body2);
                    section.AddComponentParameter(45, "Class", "mb-2");
                    // "Dialog06" is shown as literal text and does not go through the localizer.
                    section.AddAttribute(46, "ChildContent", (RenderFragment)(text => text.AddContent(47, "Dialog06")));
                    section.CloseComponent();

                    section.OpenComponent<FormSwitch>(49);
                    section.AddComponentParameter(50, "Title", (string)L["SoftwareTare"]);
                    // UseSoftwareTare sits on the top-level options, not on BalancePCOptions, so
                    // it keeps its value while the PC type is selected.
                    section.AddComponentParameter(51, "Value", options.UseSoftwareTare);
                    section.AddComponentParameter(52, "ValueChanged",
                        EventCallback.Factory.Create<bool>(this, value => options.UseSoftwareTare = value));
                    section.CloseComponent();
                }));
                frame.CloseComponent();
            }
        }));
        __builder.CloseComponent();
    }
}
