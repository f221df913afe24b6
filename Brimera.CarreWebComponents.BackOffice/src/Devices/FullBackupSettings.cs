/*
 * Renders the full backup settings page inside MachineSettingsFrame for the FullBackup1
 * configuration item, with a BackupSystemConfigurationStateManager built from the frame's state as
 * context. The section edits context.Peripheric.LocalPath through a text field, and
 * context.Options through two tap fields and a number field. Tapping a field opens ChoiceDialog
 * through ChooseFrequencyAsync or ChooseMethodAsync, which write the picked integer back into the
 * same options object. The page then re-renders: FrequencyName and MethodName refresh the shown
 * labels, and the backup count field appears or disappears depending on whether the method is
 * differential.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Brimera.Objects;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Brimera.CarreWebComponents.BackOffice.Products.Form;

using MudBlazor;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;

namespace Brimera.CarreWebComponents.BackOffice.Devices
{
    [Authorize]
    [Route("/settings/full-backup")]
    public class FullBackupSettings : ComponentBase
    {
        [Inject]
        private IDialogService DialogService { get; set; }
        [Inject]
        private IStringLocalizer<DevicesText> L { get; set; }

        [Inject]
        private EstablishmentCurrency Currency { get; set; }

        /// <summary>
        /// Method code 2 is differential; it picks the Differential label and, when selected, hides
        /// the backup count field.
        /// </summary>
        private const int DifferentialMethod = 2;

        /// <summary>
        /// Maps a recurrence code to its localized label. Every code other than 1 or 2, including 0
        /// and out-of-range values such as 7, falls through to NoFrequency.
        /// </summary>
        private string FrequencyName(int value) => value switch
        {
            1 => L["EndOfService"],
            2 => L["External"],
            _ => L["NoFrequency"],
        };

        /// <summary>
        /// The same mapping for backup methods: 1 and 2 have their own labels, and any other code,
        /// such as 0, gets DefaultMethod.
        /// </summary>
        private string MethodName(int value) => value switch
        {
            1 => L["Fast"],
            DifferentialMethod => L["Differential"],
            _ => L["DefaultMethod"],
        };

        /// <summary>
        /// Offers codes 0, 1 and 2 as choices, with the codes as string values, and preselects the
        /// current code. Each value came from v.ToString(), so int.Parse turns it back into the
        /// code. With no picked value the recurrence code stays as it was.
        /// </summary>
        private async Task ChooseFrequencyAsync(Brimera.Objects.RecurrenceOptions options)
        {
            var choices = new[] { 0, 1, 2 }
                .Select(v => new ChoiceDialog.Choice(FrequencyName(v), v.ToString()))
                .ToList();
            var picked = await ChoiceDialog.AskAsync(DialogService, L["ChooseOption"], choices, selectedValue: options.RecurrenceValue.ToString());
            if (picked?.Value is not null) options.RecurrenceValue = int.Parse(picked.Value);
        }

        private async Task ChooseMethodAsync(Brimera.Objects.RecurrenceOptions options)
        {
            // Fast (1) is listed only when it is already the current method, so it can be kept but
            // not newly chosen. Code 1 gives the choices Default, Differential and Fast; code 0 or
            // 2 gives Default and Differential.
            var candidates = options.BackUpMethodValue == 1 ? new[] { 0, 2, 1 } : new[] { 0, 2 };
            var choices = candidates.Select(v => new ChoiceDialog.Choice(MethodName(v), v.ToString())).ToList();
            var picked = await ChoiceDialog.AskAsync(DialogService, L["ChooseMethod"], choices, selectedValue: options.BackUpMethodValue.ToString());
            if (picked?.Value is not null) options.BackUpMethodValue = int.Parse(picked.Value);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed literals so Blazor's diff can match each element
            // between renders. This includes the conditional block numbered from 28 up, which
            // keeps its numbers whether or not it is present.
            builder.OpenComponent<MachineSettingsFrame<BackupSystemConfigurationStateManager>>(0);
            builder.AddComponentParameter(1, "Title", (string)L["FullBackupTitle"]);
            builder.AddComponentParameter(2, "Item", SystemConfigurationItem.FullBackup1);
            builder.AddComponentParameter(3, "Create",
                new Func<SystemConfigurationState, BackupSystemConfigurationStateManager>(state => new BackupSystemConfigurationStateManager(state)));
            builder.AddAttribute(4, "ChildContent", (RenderFragment<BackupSystemConfigurationStateManager>)(context => contentBuilder =>
            {
                // Captured by the tap-field and number-field callbacks below, which all change
                // this one object.
                var options = context.Options;
                contentBuilder.OpenComponent<FormSection>(5);
                contentBuilder.AddComponentParameter(6, "Title", (string)L["BaseConfiguration"]);
                contentBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(sectionBuilder =>
                {
                    sectionBuilder.OpenComponent<MudTextField<string>>(8);
                    sectionBuilder.AddComponentParameter(9, "Value", context.Peripheric.LocalPath);
                    sectionBuilder.AddComponentParameter(10, "ValueChanged",
                        EventCallback.Factory.Create<string>(this, value => { context.Peripheric.LocalPath = value; }));
                    sectionBuilder.AddComponentParameter(11, "Label", (string)L["BackupDirectory"]);
                    sectionBuilder.AddComponentParameter(12, "HelperText", (string)L["BackupDirectoryHelp"]);
                    sectionBuilder.AddComponentParameter(13, "Variant", MudBlazor.Variant.Outlined);
                    sectionBuilder.AddComponentParameter(14, "Margin", MudBlazor.Margin.Dense);
                    sectionBuilder.AddComponentParameter(15, "Class", "mb-2");
                    sectionBuilder.CloseComponent();
                    sectionBuilder.AddMarkupContent(16, "\r\n        ");

                    sectionBuilder.OpenComponent<FormTapField>(17);
                    sectionBuilder.AddComponentParameter(18, "Label", (string)L["Frequency"]);
                    sectionBuilder.AddComponentParameter(19, "Description", (string)L["FrequencyHelp"]);
                    sectionBuilder.AddComponentParameter(20, "Value", FrequencyName(options.RecurrenceValue));
                    // With this component as the receiver, the page re-renders once the dialog
                    // task completes, so the new label appears.
                    sectionBuilder.AddComponentParameter(21, "OnClick",
                        EventCallback.Factory.Create(this, () => ChooseFrequencyAsync(options)));
                    sectionBuilder.CloseComponent();
                    sectionBuilder.AddMarkupContent(22, "\r\n        ");

                    sectionBuilder.OpenComponent<FormTapField>(23);
                    sectionBuilder.AddComponentParameter(24, "Label", (string)L["BackupType"]);
                    sectionBuilder.AddComponentParameter(25, "Description", (string)L["BackupTypeHelp"]);
                    sectionBuilder.AddComponentParameter(26, "Value", MethodName(options.BackUpMethodValue));
                    sectionBuilder.AddComponentParameter(27, "OnClick",
                        EventCallback.Factory.Create(this, () => ChooseMethodAsync(options)));
                    sectionBuilder.CloseComponent();

                    // Shown for any method except differential. Switching to 2 removes the field
                    // on the next render, and MaxBackUpCount keeps its last value.
                    if (options.BackUpMethodValue != DifferentialMethod)
                    {
                        sectionBuilder.OpenComponent<NumberField<int>>(28);
                        sectionBuilder.AddComponentParameter(29, "Value", options.MaxBackUpCount);
                        sectionBuilder.AddComponentParameter(30, "ValueChanged",
                            EventCallback.Factory.Create<int>(this, value => { options.MaxBackUpCount = value; }));
                        sectionBuilder.AddComponentParameter(31, "Label", (string)L["BackupCount"]);
                        sectionBuilder.AddComponentParameter(32, "HelperText", (string)L["BackupCountHelp"]);
                        // The bounds 1 to 5 are boxed as decimal? values rather than int.
                        sectionBuilder.AddComponentParameter(33, "Min", (decimal?)1);
                        sectionBuilder.AddComponentParameter(34, "Max", (decimal?)5);
                        sectionBuilder.AddComponentParameter(35, "InvalidText", (string)L["BackupCountRange"]);
                        sectionBuilder.AddComponentParameter(36, "Variant", MudBlazor.Variant.Outlined);
                        sectionBuilder.AddComponentParameter(37, "Margin", MudBlazor.Margin.Dense);
                        sectionBuilder.AddComponentParameter(38, "Class", "mt-2");
                        sectionBuilder.CloseComponent();
                    }
                }));
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
