/*
 * Renders the fidelity options settings page by handing MachineSettingsFrame a title, the
 * FidelityOptions configuration item and a factory that wraps a SystemConfigurationState in a
 * FidelityOptionsConfigurationStateManager. The frame's ChildContent template receives that
 * manager as context and draws one form section of three switches. Each switch reads and writes
 * one flag on context.FidelityOptions, and this component keeps no copy of those flags.
 */
using System;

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

namespace Brimera.CarreWebComponents.BackOffice.Devices
{
    [Authorize]
    [Route("/settings/fidelity-options")]
    public class FidelityOptionsSettings : ComponentBase
    {
        [Inject]
        private IStringLocalizer<DevicesText> L { get; set; }

        [Inject]
        private EstablishmentCurrency Currency { get; set; }

        /// <summary>
        /// The render tree is built by hand, so the sequence numbers are fixed literals. Blazor's
        /// diffing compares them between renders, so each position keeps its own number, and any
        /// new element needs a number not already used in this method.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MachineSettingsFrame<FidelityOptionsConfigurationStateManager>>(0);
            builder.AddComponentParameter(1, "Title", (string)L["FidelityOptionsTitle"]);
            builder.AddComponentParameter(2, "Item", SystemConfigurationItem.FidelityOptions);
            // The factory only wraps the state it is given; when it is called is up to the frame.
            builder.AddComponentParameter(3, "Create",
                new Func<SystemConfigurationState, FidelityOptionsConfigurationStateManager>(state => new FidelityOptionsConfigurationStateManager(state)));
            builder.AddAttribute(4, "ChildContent", (RenderFragment<FidelityOptionsConfigurationStateManager>)(context => contentBuilder =>
            {
                contentBuilder.OpenComponent<FormSection>(5);
                contentBuilder.AddComponentParameter(6, "Title", (string)L["FidelityOptionsTitle"]);
                contentBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(sectionBuilder =>
                {
                    sectionBuilder.OpenComponent<FormSwitch>(8);
                    sectionBuilder.AddComponentParameter(9, "Title", (string)L["AlwaysRequestFidelityCard"]);
                    // Value and ValueChanged form a two-way binding. The callback writes the new
                    // flag into context.FidelityOptions, and because the receiver is this
                    // component it re-renders, so the switch shows the stored value.
                    sectionBuilder.AddComponentParameter(10, "Value", context.FidelityOptions.AlwaysRequestFidelityCard);
                    sectionBuilder.AddComponentParameter(11, "ValueChanged",
                        EventCallback.Factory.Create<bool>(this, value => { context.FidelityOptions.AlwaysRequestFidelityCard = value; }));
                    sectionBuilder.CloseComponent();
                    // Whitespace markup separates the switches in the same way literal markup
                    // would.
                    sectionBuilder.AddMarkupContent(12, "\r\n        ");

                    sectionBuilder.OpenComponent<FormSwitch>(13);
                    sectionBuilder.AddComponentParameter(14, "Title", (string)L["UseRewardOnIdentification"]);
                    sectionBuilder.AddComponentParameter(15, "Value", context.FidelityOptions.UseRewardOnIdentification);
                    sectionBuilder.AddComponentParameter(16, "ValueChanged",
                        EventCallback.Factory.Create<bool>(this, value => { context.FidelityOptions.UseRewardOnIdentification = value; }));
                    sectionBuilder.CloseComponent();
                    sectionBuilder.AddMarkupContent(17, "\r\n        ");

                    sectionBuilder.OpenComponent<FormSwitch>(18);
                    sectionBuilder.AddComponentParameter(19, "Title", (string)L["UseRewardOnCashIn"]);
                    sectionBuilder.AddComponentParameter(20, "Value", context.FidelityOptions.UseRewardOnCashIn);
                    sectionBuilder.AddComponentParameter(21, "ValueChanged",
                        EventCallback.Factory.Create<bool>(this, value => { context.FidelityOptions.UseRewardOnCashIn = value; }));
                    sectionBuilder.CloseComponent();
                }));
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
