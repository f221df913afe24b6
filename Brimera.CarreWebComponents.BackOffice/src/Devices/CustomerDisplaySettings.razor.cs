/*
 * Renders the customer display settings page and edits the CustomerDisplay1 system configuration
 * item through a MachineSettingsFrame, which builds a
 * CustomerDisplaySystemConfigurationStateManager from the loaded state and passes it to the form
 * content. The form is rebuilt from that manager's IsActive flag and Options object on each
 * render, so the visible sections follow the current values: only the activation switch when
 * inactive, text display fields when IsEXTSCREEN is false, and screen layout, header and main zone
 * fields otherwise. Tap fields open the Choose*Async helpers, which show a ChoiceDialog and write
 * back into Options only when a non-null choice with a non-null value comes back.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Devices
{
    /// <summary>
    /// Reachable only by authorized users at /settings/customer-display; the component has no
    /// template and builds its whole tree in BuildRenderTree.
    /// </summary>
    [Authorize]
    [Route("/settings/customer-display")]
    public class CustomerDisplaySettings : ComponentBase
    {
        /// <summary>
        /// Values stored in Options.PrintMethod by ChooseKindAsync, one for each of the two display
        /// kinds offered there.
        /// </summary>
        private const string TextDisplayMethod = "COM";
        private const string ExtScreenMethod = "EXTSCREEN";
        /// <summary>
        /// Sentinel choice value appended to every message list; when it is picked,
        /// ChooseMessageAsync asks for free text instead of applying the sentinel itself.
        /// </summary>
        private const string OtherValue = "*";

        /// <summary>
        /// Each hue is followed by its Light variant, giving 16 entries in the order Blue, Blue
        /// Light, Teal, Teal Light and so on; the same string serves as label and stored
        /// PaletteName.
        /// </summary>
        private static readonly string[] S_Palettes = new[]
        {
            "Blue",
            "Teal",
            "Ocean",
            "Major",
            "Minor",
            "Charted",
            "Sepia",
            "Electric"
        }.SelectMany(hue => new[] { hue, hue + " Light" }).ToArray();

        /// <summary>
        /// Content types offered for both the header and the main zone; labels are the enum names,
        /// unlocalized, and values are their integer codes as strings.
        /// </summary>
        private static readonly EScreenContentType[] S_ContentTypes =
        {
            EScreenContentType.Blank,
            EScreenContentType.Picture,
            EScreenContentType.Video,
            EScreenContentType.CarouselFolder,
            EScreenContentType.Url
        };

        /// <summary>
        /// Animation codes offered for the header zone, listed in this display order; each code is
        /// stored as-is and labelled through the Animation{code} resource key.
        /// </summary>
        private static readonly int[] S_HeaderAnimations =
        {
            0, 13, 14, 15, 16, 17, 18, 19, 3, 4, 5, 6, 7, 8, 12, 11, 2
        };

        /// <summary>
        /// Animation codes offered for the main zone, stored into AnimationIndex and labelled like
        /// the header codes.
        /// </summary>
        private static readonly int[] S_BodyAnimations =
        {
            0, 20, 21, 9, 10, 1
        };

        [Inject]
        private IDialogService DialogService { get; set; } = null!;
        [Inject]
        private IStringLocalizer<DevicesText> L { get; set; } = null!;
        [Inject]
        private EstablishmentCurrency Currency { get; set; } = null!;

        /// <summary>
        /// Builds the resource key from the format number, e.g. format 2 looks up ScreenFormat2;
        /// the same labels are used for the choices and for the current value shown.
        /// </summary>
        private string FormatName(int format) => L[$"ScreenFormat{format}"];

        private string AnimationName(int animation) => L[$"Animation{animation}"];

        /// <summary>
        /// Null gives an empty label so an unset zone shows nothing; any other value is cast to the
        /// enum, and a code with no enum member prints as its number.
        /// </summary>
        private static string ContentTypeName(int? type) =>
            type is int value ? ((EScreenContentType)value).ToString() : string.Empty;

        /// <summary>
        /// Preselects the current kind from IsEXTSCREEN and stores the chosen method string in
        /// PrintMethod; the form reads IsEXTSCREEN again on the next render to switch sections.
        /// </summary>
        private async Task ChooseKindAsync(CustomerDisplayOptions options)
        {
            var choices = new List<ChoiceDialog.Choice>
            {
                new(L["TextDisplay"], TextDisplayMethod),
                new(L["ExtScreen"], ExtScreenMethod)
            };
            var selected = await ChoiceDialog.AskAsync(DialogService, L["DisplayKind"], choices,
                selectedValue: options.IsEXTSCREEN ? ExtScreenMethod : TextDisplayMethod);
            // A cancelled dialog leaves PrintMethod untouched.
            if (selected is not null && selected.Value is not null)
            {
                options.PrintMethod = selected.Value;
            }
        }

        /// <summary>
        /// Offers the preset messages plus an Other entry and hands the result to apply, so the
        /// same flow serves both the welcome and exit messages; current is used as the preselected
        /// value and as the prompt's starting text.
        /// </summary>
        private async Task ChooseMessageAsync(string title, string[] messages, string? current, Action<string> apply)
        {
            var choices = new List<ChoiceDialog.Choice>();
            choices.AddRange(messages.Select(m => new ChoiceDialog.Choice(m, m)));
            choices.Add(new ChoiceDialog.Choice(L["OtherValue"], OtherValue));
            var selected = await ChoiceDialog.AskAsync(DialogService, title, choices, selectedValue: current);
            // Cancelling the choice dialog ends here without calling apply.
            if (selected is null || selected.Value is null)
            {
                return;
            }
            // Any preset is applied directly; only the sentinel falls through to the free text
            // prompt.
            if (selected.Value != OtherValue)
            {
                apply(selected.Value);
                return;
            }
            // Null current is replaced by an empty string so the prompt always starts with text; a
            // null result means the prompt was cancelled and nothing is applied.
            var other = await TextPromptDialog.AskAsync(DialogService, title, L["EnterValue"], current ?? string.Empty);
            if (other is not null)
            {
                apply(other);
            }
        }

        /// <summary>
        /// Offers layouts 0 to 4 and stores the chosen number in ExtScreenFormat; for example
        /// picking the entry with value "1" stores 1, which makes the header zone section appear on
        /// the next render.
        /// </summary>
        private async Task ChooseFormatAsync(CustomerDisplayOptions options)
        {
            var choices = Enumerable.Range(0, 5)
                .Select(format => new ChoiceDialog.Choice(FormatName(format), format.ToString())).ToList();
            var selected = await ChoiceDialog.AskAsync(DialogService, L["ChooseLayout"], choices,
                selectedValue: options.ExtScreenFormat.ToString());
            if (selected is not null && selected.Value is not null)
            {
                // Parsing succeeds as long as the dialog returns one of the values built above,
                // all of which are integer strings.
                options.ExtScreenFormat = int.Parse(selected.Value);
            }
        }

        /// <summary>
        /// Lists the 16 palette names in a two-column dialog with the current PaletteName
        /// preselected, then stores the chosen name.
        /// </summary>
        private async Task ChoosePaletteAsync(CustomerDisplayOptions options)
        {
            var choices = new List<ChoiceDialog.Choice>();
            choices.AddRange(S_Palettes.Select(p => new ChoiceDialog.Choice(p, p)));
            var selected = await ChoiceDialog.AskAsync(DialogService, L["ChoosePalette"], choices, columns: 2,
                selectedValue: options.PaletteName);
            if (selected is not null && selected.Value is not null)
            {
                options.PaletteName = selected.Value;
            }
        }

        /// <summary>
        /// Shared by the header and main zones: current preselects the stored code, a null current
        /// preselects nothing, and apply receives the chosen enum code as an int.
        /// </summary>
        private async Task ChooseContentTypeAsync(int? current, Action<int?> apply)
        {
            var choices = S_ContentTypes.Select(t => new ChoiceDialog.Choice(t.ToString(), ((int)t).ToString())).ToList();
            var selected = await ChoiceDialog.AskAsync(DialogService, L["ChooseContentType"], choices,
                selectedValue: current?.ToString());
            if (selected is not null && selected.Value is not null)
            {
                apply(int.Parse(selected.Value));
            }
        }

        /// <summary>
        /// Shared by both zones, with the zone's own code list; the chosen code is parsed back to
        /// int and passed to apply.
        /// </summary>
        private async Task ChooseAnimationAsync(int[] animations, int current, Action<int> apply)
        {
            var choices = animations.Select(a => new ChoiceDialog.Choice(AnimationName(a), a.ToString())).ToList();
            var selected = await ChoiceDialog.AskAsync(DialogService, L["Animation"], choices,
                selectedValue: current.ToString());
            if (selected is not null && selected.Value is not null)
            {
                apply(int.Parse(selected.Value));
            }
        }

        /// <summary>
        /// The integers passed to each Open/Add call are Blazor sequence numbers used to match
        /// elements between renders; each must stay unique and fixed for its place in the code, and
        /// gaps between them are harmless.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MachineSettingsFrame<CustomerDisplaySystemConfigurationStateManager>>(0);
            builder.AddComponentParameter(1, "Title", L["CustomerDisplayTitle"].Value);
            builder.AddComponentParameter(2, "Item", SystemConfigurationItem.CustomerDisplay1);
            // The frame calls this factory with the loaded SystemConfigurationState to get the
            // manager that ChildContent receives.
            builder.AddComponentParameter(3, "Create",
                new Func<SystemConfigurationState, CustomerDisplaySystemConfigurationStateManager>(
                    state => new CustomerDisplaySystemConfigurationStateManager(state)));
            // Content is a fragment of the manager, so every section below reads and writes the
            // manager the frame currently holds.
            builder.AddAttribute(4, "ChildContent",
                new RenderFragment<CustomerDisplaySystemConfigurationStateManager>(manager => content =>
                {
                    content.OpenComponent<FormSection>(5);
                    content.AddComponentParameter(6, "Title", L["Activation"].Value);
                    content.AddAttribute(7, "ChildContent", new RenderFragment(section =>
                    {
                        section.OpenComponent<FormSwitch>(8);
                        section.AddComponentParameter(9, "Title", L["Activation"].Value);
                        section.AddComponentParameter(10, "Description", L["CustomerDisplayActivationHelp"].Value);
                        section.AddComponentParameter(11, "Value", manager.IsActive);
                        // Creating callbacks with this as receiver makes the component re-render
                        // after the handler runs, which is what shows or hides the sections below
                        // when a switch or choice changes.
                        section.AddComponentParameter(12, "ValueChanged",
                            EventCallback.Factory.Create<bool>(this, value => manager.IsActive = value));
                        section.CloseComponent();
                    }));
                    content.CloseComponent();

                    // An inactive display shows only the activation switch; the options stay on
                    // the manager but are not offered for editing.
                    if (!manager.IsActive)
                    {
                        return;
                    }

                    // Captured once per render; every callback below writes into this same object.
                    var options = manager.Options;

                    content.OpenComponent<FormSection>(13);
                    content.AddComponentParameter(14, "Title", L["DisplayKind"].Value);
                    content.AddAttribute(15, "ChildContent", new RenderFragment(section =>
                    {
                        section.OpenComponent<FormTapField>(16);
                        section.AddComponentParameter(17, "Label", L["DisplayKind"].Value);
                        section.AddComponentParameter(18, "Value",
                            options.IsEXTSCREEN ? L["ExtScreen"].Value : L["TextDisplay"].Value);
                        // The label shown comes from IsEXTSCREEN, while the dialog writes
                        // PrintMethod.
                        section.AddComponentParameter(19, "OnClick",
                            EventCallback.Factory.Create(this, () => ChooseKindAsync(options)));
                        section.CloseComponent();
                    }));
                    content.CloseComponent();

                    // Text display branch: its fields are the only ones rendered when the external
                    // screen is not selected.
                    if (!options.IsEXTSCREEN)
                    {
                        content.OpenComponent<FormSection>(20);
                        content.AddComponentParameter(21, "Title", L["TextDisplayConfig"].Value);
                        content.AddAttribute(22, "ChildContent", new RenderFragment(section =>
                        {
                            section.OpenComponent<FormTapField>(23);
                            section.AddComponentParameter(24, "Label", L["WelcomeMessage"].Value);
                            section.AddComponentParameter(25, "Description", L["WelcomeMessageHelp"].Value);
                            section.AddComponentParameter(26, "Value", options.WelcomeMsg);
                            // Offers the fixed welcome presets plus free text; the chosen string
                            // is written to WelcomeMsg.
                            section.AddComponentParameter(27, "OnClick",
                                EventCallback.Factory.Create(this, () => ChooseMessageAsync(L["ChooseWelcomeMessage"],
                                    new[] { "BIENVENUE", "BONJOUR", string.Empty }, options.WelcomeMsg,
                                    value => options.WelcomeMsg = value)));
                            section.CloseComponent();

                            section.OpenComponent<FormTapField>(29);
                            section.AddComponentParameter(30, "Label", L["ExitMessage"].Value);
                            section.AddComponentParameter(31, "Value", options.ExitMsg);
                            // Same flow as the welcome message, with its own presets and target
                            // ExitMsg.
                            section.AddComponentParameter(32, "OnClick",
                                EventCallback.Factory.Create(this, () => ChooseMessageAsync(L["ChooseExitMessage"],
                                    new[] { "A BIENTOT", "AU REVOIR" }, options.ExitMsg,
                                    value => options.ExitMsg = value)));
                            section.CloseComponent();

                            section.OpenComponent<FormSwitch>(34);
                            section.AddComponentParameter(35, "Title", L["ShowTime"].Value);
                            section.AddComponentParameter(36, "Description", L["ShowTimeHelp"].Value);
                            section.AddComponentParameter(37, "Value", options.DisplayCurrentDateTime);
                            section.AddComponentParameter(38, "ValueChanged",
                                EventCallback.Factory.Create<bool>(this, value => options.DisplayCurrentDateTime = value));
                            section.CloseComponent();

                            // Edited directly as free text, with no list of choices.
                            section.OpenComponent<MudTextField<string>>(40);
                            section.AddComponentParameter(41, "Value", options.CurrencySymbol);
                            section.AddComponentParameter(42, "ValueChanged",
                                EventCallback.Factory.Create<string>(this, value => options.CurrencySymbol = value));
                            section.AddComponentParameter(43, "Label", L["CurrencySymbol"].Value);
                            section.AddComponentParameter(44, "HelperText", L["CurrencySymbolHelp"].Value);
                            section.AddComponentParameter(45, "Variant", Variant.Outlined);
                            section.AddComponentParameter(46, "Margin", Margin.Dense);
                            section.CloseComponent();
                        }));
                        content.CloseComponent();
                        // Stops here so none of the external screen sections are added for a text
                        // display.
                        return;
                    }

                    content.OpenComponent<FormSection>(47);
                    content.AddComponentParameter(48, "Title", L["ExtScreenConfig"].Value);
                    content.AddAttribute(49, "ChildContent", new RenderFragment(section =>
                    {
                        section.OpenComponent<FormTapField>(50);
                        section.AddComponentParameter(51, "Label", L["ScreenFormat"].Value);
                        section.AddComponentParameter(52, "Description", L["ScreenFormatHelp"].Value);
                        // Shows the localized name of the stored layout number, e.g. ScreenFormat3
                        // for layout 3.
                        section.AddComponentParameter(53, "Value", FormatName(options.ExtScreenFormat));
                        section.AddComponentParameter(54, "OnClick",
                            EventCallback.Factory.Create(this, () => ChooseFormatAsync(options)));
                        section.CloseComponent();

                        section.OpenComponent<FormTapField>(56);
                        section.AddComponentParameter(57, "Label", L["Theme"].Value);
                        section.AddComponentParameter(58, "Description", L["ThemeHelp"].Value);
                        section.AddComponentParameter(59, "Value", options.PaletteName);
                        section.AddComponentParameter(60, "OnClick",
                            EventCallback.Factory.Create(this, () => ChoosePaletteAsync(options)));
                        section.CloseComponent();

                        section.OpenComponent<FormSwitch>(62);
                        section.AddComponentParameter(63, "Title", L["PlusQrCode"].Value);
                        section.AddComponentParameter(64, "Description", L["PlusQrCodeHelp"].Value);
                        // Toggles ShowRenriLiaPlusQrCode directly from the switch.
                        section.AddComponentParameter(65, "Value", options.ShowRenriLiaPlusQrCode);
                        section.AddComponentParameter(66, "ValueChanged",
                            EventCallback.Factory.Create<bool>(this, value => options.ShowRenriLiaPlusQrCode = value));
                        section.CloseComponent();
                    }));
                    content.CloseComponent();

                    // The header zone section exists only for layout 1; other layouts skip
                    // straight to the main zone.
                    if (options.ExtScreenFormat == 1)
                    {
                        content.OpenComponent<FormSection>(67);
                        content.AddComponentParameter(68, "Title", L["HeaderZone"].Value);
                        content.AddAttribute(69, "ChildContent", new RenderFragment(section =>
                        {
                            section.OpenComponent<FormTapField>(70);
                            section.AddComponentParameter(71, "Label", L["ContentType"].Value);
                            // An unset header type shows an empty value; picking a type writes
                            // ExtScreenHeaderContentType and re-renders.
                            section.AddComponentParameter(72, "Value", ContentTypeName(options.ExtScreenHeaderContentType));
                            section.AddComponentParameter(73, "OnClick",
                                EventCallback.Factory.Create(this, () => ChooseContentTypeAsync(
                                    options.ExtScreenHeaderContentType,
                                    value => options.ExtScreenHeaderContentType = value)));
                            section.CloseComponent();

                            section.OpenComponent<MudTextField<string>>(75);
                            section.AddComponentParameter(76, "Value", options.HeaderUrl);
                            section.AddComponentParameter(77, "ValueChanged",
                                EventCallback.Factory.Create<string>(this, value => options.HeaderUrl = value));
                            section.AddComponentParameter(78, "Label", L["HeaderContent"].Value);
                            section.AddComponentParameter(79, "HelperText", L["ContentHelp"].Value);
                            section.AddComponentParameter(80, "Variant", Variant.Outlined);
                            section.AddComponentParameter(81, "Margin", Margin.Dense);
                            section.AddComponentParameter(82, "Class", "mb-2");
                            section.CloseComponent();

                            // Period and animation fields appear only when the stored header
                            // content type code equals 3.
                            if (options.ExtScreenHeaderContentType == 3)
                            {
                                section.OpenComponent<NumberField<int>>(83);
                                // NumberField binds the period as an int; the InvalidText below is
                                // what it shows for input it cannot accept.
                                section.AddComponentParameter(84, "Value", options.ExtScreenHeaderCarrouselPeriodicity);
                                section.AddComponentParameter(85, "ValueChanged",
                                    EventCallback.Factory.Create<int>(this, value => options.ExtScreenHeaderCarrouselPeriodicity = value));
                                section.AddComponentParameter(86, "Label", L["PeriodSeconds"].Value);
                                section.AddComponentParameter(87, "HelperText", L["CarrouselHelp"].Value);
                                section.AddComponentParameter(88, "InvalidText", L["InvalidNumber"].Value);
                                section.AddComponentParameter(89, "Variant", Variant.Outlined);
                                section.AddComponentParameter(90, "Margin", Margin.Dense);
                                section.AddComponentParameter(91, "Class", "mb-2");
                                section.CloseComponent();

                                section.OpenComponent<FormTapField>(93);
                                section.AddComponentParameter(94, "Label", L["Animation"].Value);
                                // Shows the localized name of the current header animation code;
                                // the dialog offers only the codes in S_HeaderAnimations.
                                section.AddComponentParameter(95, "Value", AnimationName(options.HeaderAnimationIndex));
                                section.AddComponentParameter(96, "OnClick",
                                    EventCallback.Factory.Create(this, () => ChooseAnimationAsync(S_HeaderAnimations,
                                        options.HeaderAnimationIndex, value => options.HeaderAnimationIndex = value)));
                                section.CloseComponent();
                            }
                        }));
                        content.CloseComponent();
                    }

                    // The main zone section is rendered for every layout once the external screen
                    // is selected.
                    content.OpenComponent<FormSection>(97);
                    content.AddComponentParameter(98, "Title", L["MainZone"].Value);
                    content.AddAttribute(99, "ChildContent", new RenderFragment(section =>
                    {
                        section.OpenComponent<FormTapField>(100);
                        section.AddComponentParameter(101, "Label", L["ContentType"].Value);
                        section.AddComponentParameter(102, "Value", ContentTypeName(options.ExtScreenBodyContentType));
                        section.AddComponentParameter(103, "OnClick",
                            EventCallback.Factory.Create(this, () => ChooseContentTypeAsync(
                                options.ExtScreenBodyContentType,
                                value => options.ExtScreenBodyContentType = value)));
                        section.CloseComponent();

                        section.OpenComponent<MudTextField<string>>(105);
                        // The main zone content is bound to WelcomeUrl.
                        section.AddComponentParameter(106, "Value", options.WelcomeUrl);
                        section.AddComponentParameter(107, "ValueChanged",
                            EventCallback.Factory.Create<string>(this, value => options.WelcomeUrl = value));
                        section.AddComponentParameter(108, "Label", L["MainContent"].Value);
                        section.AddComponentParameter(109, "HelperText", L["ContentHelp"].Value);
                        section.AddComponentParameter(110, "Variant", Variant.Outlined);
                        section.AddComponentParameter(111, "Margin", Margin.Dense);
                        section.AddComponentParameter(112, "Class", "mb-2");
                        section.CloseComponent();

                        // As in the header zone, the period and animation fields depend on the
                        // stored main zone type code equalling 3.
                        if (options.ExtScreenBodyContentType == 3)
                        {
                            section.OpenComponent<NumberField<int>>(113);
                            section.AddComponentParameter(114, "Value", options.ExtScreenBodyCarrouselPeriodicity);
                            section.AddComponentParameter(115, "ValueChanged",
                                EventCallback.Factory.Create<int>(this, value => options.ExtScreenBodyCarrouselPeriodicity = value));
                            section.AddComponentParameter(116, "Label", L["PeriodSeconds"].Value);
                            section.AddComponentParameter(117, "HelperText", L["CarrouselHelp"].Value);
                            section.AddComponentParameter(118, "InvalidText", L["InvalidNumber"].Value);
                            section.AddComponentParameter(119, "Variant", Variant.Outlined);
                            section.AddComponentParameter(120, "Margin", Margin.Dense);
                            section.AddComponentParameter(121, "Class", "mb-2");
                            section.CloseComponent();

                            section.OpenComponent<FormTapField>(123);
                            section.AddComponentParameter(124, "Label", L["Animation"].Value);
                            // Uses AnimationIndex and the shorter S_BodyAnimations list, separate
                            // from the header's code and list.
                            section.AddComponentParameter(125, "Value", AnimationName(options.AnimationIndex));
                            section.AddComponentParameter(126, "OnClick",
                                EventCallback.Factory.Create(this, () => ChooseAnimationAsync(S_BodyAnimations,
                                    options.AnimationIndex, value => options.AnimationIndex = value)));
                            section.CloseComponent();
                        }
                    }));
                    content.CloseComponent();
                }));
            // Closes the MachineSettingsFrame opened first; every nested section was closed inside
            // its own fragment.
            builder.CloseComponent();
        }
    }
}
