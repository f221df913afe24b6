/*
 * Renders the local security settings page inside MachineSettingsFrame for the
 * LocalFunctionSecurityManager configuration item, with a
 * FunctionSecuritySystemConfigurationStateManager wrapping the frame's state as context. Its one
 * section shows the logout return mode as a tap field, labelled Quit or ChangeUser according to
 * the QuitPrimaryApp flag, followed by a localized note on cash register inactivity. Tapping the
 * field runs ChooseModeAsync, which asks through ChoiceDialog and writes the answer back into
 * context.Options. The page then re-renders with the new label.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Brimera.Objects;
using Brimera.ApplicationObjects;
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
    [Route("/settings/local-security")]
    public class LocalSecuritySettings : ComponentBase
    {
        /// <summary>
        /// The two choices carry bool.TrueString and bool.FalseString as values, and the
        /// preselection is QuitPrimaryApp.ToString(), which yields those same strings. So the
        /// current mode is matched, and bool.Parse turns the pick back into the flag: choosing
        /// ChangeUser stores false.
        /// </summary>
        private async Task ChooseModeAsync(Brimera.Objects.FunctionSecurityOptions options)
        {
            var choices = new List<ChoiceDialog.Choice>
            {
                new ChoiceDialog.Choice(L["Quit"], bool.TrueString),
                new ChoiceDialog.Choice(L["ChangeUser"], bool.FalseString),
            };
            var picked = await ChoiceDialog.AskAsync(DialogService, L["ReturnMode"], choices, selectedValue: options.QuitPrimaryApp.ToString());
            // If no value comes back, the flag is left unchanged.
            if (picked?.Value is not null) options.QuitPrimaryApp = bool.Parse(picked.Value);
        }

        [Inject]
        private IDialogService DialogService { get; set; }
        [Inject]
        private IStringLocalizer<DevicesText> L { get; set; }

        [Inject]
        private EstablishmentCurrency Currency { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MachineSettingsFrame<FunctionSecuritySystemConfigurationStateManager>>(0);
            builder.AddComponentParameter(1, "Title", (string)L["LocalSecurityTitle"]);
            builder.AddComponentParameter(2, "Item", SystemConfigurationItem.LocalFunctionSecurityManager);
            builder.AddComponentParameter(3, "Create",
                new Func<SystemConfigurationState, FunctionSecuritySystemConfigurationStateManager>(state => new FunctionSecuritySystemConfigurationStateManager(state)));
            builder.AddAttribute(4, "ChildContent", (RenderFragment<FunctionSecuritySystemConfigurationStateManager>)(context => contentBuilder =>
            {
                contentBuilder.OpenComponent<FormSection>(5);
                contentBuilder.AddComponentParameter(6, "Title", (string)L["LogoutSettings"]);
                contentBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(sectionBuilder =>
                {
                    sectionBuilder.OpenComponent<FormTapField>(8);
                    sectionBuilder.AddComponentParameter(9, "Label", (string)L["ReturnMode"]);
                    sectionBuilder.AddComponentParameter(10, "Description", (string)L["ReturnModeHelp"]);
                    // true shows Quit and false shows ChangeUser, the same mapping the dialog
                    // choices use.
                    sectionBuilder.AddComponentParameter(11, "Value",
                        (string)(context.Options.QuitPrimaryApp ? L["Quit"] : L["ChangeUser"]));
                    sectionBuilder.AddComponentParameter(12, "OnClick",
                        EventCallback.Factory.Create(this, () => ChooseModeAsync(context.Options)));
                    sectionBuilder.CloseComponent();
                    sectionBuilder.AddMarkupContent(13, "\r\n        ");

                    sectionBuilder.OpenComponent<MudText>(14);
                    sectionBuilder.AddComponentParameter(15, "Typo", MudBlazor.Typo.body2);
                    sectionBuilder.AddComponentParameter(16, "Class", "px-1 mt-2");
                    // The note is plain localized text with no binding to the options.
                    sectionBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        textBuilder.AddContent(18, (string)L["InactivityInCashRegister"]);
                    }));
                    sectionBuilder.CloseComponent();
                }));
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
