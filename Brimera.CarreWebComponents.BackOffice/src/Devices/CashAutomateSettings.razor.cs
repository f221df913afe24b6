/*
 * Renders an authorized settings page at /settings/cash-automate for configuring a cash automate.
 * The page is wrapped in a MachineSettingsFrame bound to SystemConfigurationItem.CashAutomate1.
 * The frame builds a CashAutomateSystemConfigurationStateManager through the Create factory and
 * passes it to the child content, which reads that manager's Options and Peripheric objects. A tap
 * field opens a ChoiceDialog to pick the system, and a switch on the picked system renders that
 * system's own form section. Each input writes straight into Options or Peripheric through its
 * ValueChanged or OnClick callback, and the component re-renders after each callback completes, so
 * choosing a new system swaps the visible section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using static Brimera.CarreWebComponents.BackOffice.Products.Dialogs.ChoiceDialog;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

#pragma warning disable S1075

/// <summary>
/// Cette page gère les paramètres pour les automates d'encaissement.
/// </summary>
[Authorize]
[Route("/settings/cash-automate")]
public class CashAutomateSettings : ComponentBase
{
    /// <summary>
    /// Passed to ChoiceDialog.AskAsync by the system, payment and collect pickers. The null!
    /// initializer only silences nullability, because injection assigns the property before the
    /// first render.
    /// </summary>
    [Inject]
    private IDialogService DialogService
    {
        get; set;
    } = null!;

    /// <summary>
    /// Source of every label, title and helper text on the page, and of the "None", "Cassette" and
    /// "Output" display values. Keys are looked up on each render through the indexer.
    /// </summary>
    [Inject]
    private IStringLocalizer<DevicesText> L
    {
        get; set;
    } = null!;

    [Inject]
    private EstablishmentCurrency Currency
    {
        get; set;
    } = null!;

    /// <summary>
    /// Sets which systems the picker offers and in what order, with Unknown first, displayed as
    /// "None". A system outside this array cannot be chosen from the dialog. If Options already
    /// holds one, the tap field still shows its name through SystemName. SilcoManete4x is listed
    /// but has no case in the render switch, so picking it leaves only the system picker on screen.
    /// </summary>
    private static readonly ECashAutomateSystem[] S_Systems =
    {
        ECashAutomateSystem.Unknown,
        ECashAutomateSystem.SilcoManete4x,
        ECashAutomateSystem.SaimaPayCS,
        ECashAutomateSystem.CashDro,
        ECashAutomateSystem.Gallanex,
        ECashAutomateSystem.CashProtect,
        ECashAutomateSystem.GloryCashInOut,
        ECashAutomateSystem.VneManete,
        ECashAutomateSystem.Cashlogy,
        ECashAutomateSystem.CashDev
    };

    /// <summary>
    /// Turns a system value into its display text. Unknown becomes the localized "None" and
    /// SaimaPayCS gets fixed spaced text. Every other value falls through to the enum identifier,
    /// for example CashDro displays as "CashDro" in every language.
    /// </summary>
    private string SystemName(ECashAutomateSystem system)
    {
        return system switch
        {
            ECashAutomateSystem.Unknown => L["None"],
            ECashAutomateSystem.SaimaPayCS => "SAIMA PAY CS",
            _ => system.ToString()
        };
    }

    /// <summary>
    /// Maps CashPayment and CardPayment to localized names. Unknown and any other value, including
    /// one outside the enum, fall to the discard arm and show the "None" text.
    /// </summary>
    private string PaymentName(ECashAutomateSystemPaymentType type)
    {
        return type switch
        {
            ECashAutomateSystemPaymentType.CashPayment => L["PaymentCash"],
            ECashAutomateSystemPaymentType.CardPayment => L["PaymentCard"],
            _ => L["None"],
        };
    }

    /// <summary>
    /// Lets the user pick the automate system and stores it in options.CashAutomateSystem. Each
    /// choice carries the enum's underlying integer as a string, so a member whose value is 3 is
    /// offered as "3". The result is parsed back with int.Parse, which keeps the display text and
    /// the stored value independent.
    /// </summary>
    private async Task ChooseSystemAsync(CashAutomateOptions options)
    {
        List<Choice> choices = S_Systems
            .Select(s => new Choice(SystemName(s), ((int)s).ToString()))
            .ToList();

        // selectedValue uses the same int-to-string encoding as the choices, so the system
        // currently in options is pre-selected. If that system is absent from S_Systems, no choice
        // matches that value.
        Choice? chosen = await ChoiceDialog.AskAsync(
            DialogService,
            L["ChooseAutomateSystem"],
            choices,
            selectedValue: ((int)options.CashAutomateSystem).ToString());

        // A null result, or a choice with a null Value, leaves the option as it was. Only a
        // returned choice changes the setting.
        if (chosen?.Value is not null)
        {
            // Reverses the encoding used to build the choices. For example, "3" becomes the member
            // with value 3. The options object is mutated in place. Because the OnClick callback
            // was created with this component as receiver, the page re-renders once this task
            // finishes, and the switch in BuildRenderTree then shows the section of the new
            // system.
            options.CashAutomateSystem = (ECashAutomateSystem)int.Parse(chosen.Value);
        }
    }

    /// <summary>
    /// Same dialog round trip as ChooseSystemAsync, but over a fixed list of three payment types,
    /// and the result is written to options.DefaultPaymentType. The dialog title reuses the
    /// "DefaultPaymentMethod" label key.
    /// </summary>
    private async Task ChoosePaymentAsync(CashAutomateOptions options)
    {
        ECashAutomateSystemPaymentType[] types =
        [
            ECashAutomateSystemPaymentType.Unknown,
            ECashAutomateSystemPaymentType.CashPayment,
            ECashAutomateSystemPaymentType.CardPayment
        ];

        List<Choice> choices = types
            .Select(t => new Choice(PaymentName(t), ((int)t).ToString()))
            .ToList();

        Choice? chosen = await ChoiceDialog.AskAsync(
            DialogService,
            L["DefaultPaymentMethod"],
            choices,
            selectedValue: ((int)options.DefaultPaymentType).ToString());

        if (chosen?.Value is not null)
        {
            options.DefaultPaymentType = (ECashAutomateSystemPaymentType)int.Parse(chosen.Value);
        }
    }

    /// <summary>
    /// One picker shared by the two Glory collect settings. The caller passes the current flag and
    /// a setter lambda, so this method never knows which property it changes. The choices encode
    /// true and false through bool.ToString as "True" and "False", matching inCassette.ToString()
    /// for pre-selection.
    /// </summary>
    private async Task ChooseCollectAsync(string title, bool inCassette, Action<bool> apply)
    {
        var choices = new List<Choice>
        {
            new(L["Cassette"], true.ToString()),
            new(L["Output"], false.ToString())
        };

        // Example: with inCassette true, selectedValue is "True" and "Cassette" is pre-selected.
        // Picking "Output" returns "False".
        Choice? chosen = await ChoiceDialog.AskAsync(DialogService, title, choices, selectedValue: inCassette.ToString());

        if (chosen?.Value is not null)
        {
            // bool.Parse turns "False" back into false, and apply then stores it, for example into
            // GloryCollectCoinsInCassette. A null result skips apply, so the flag keeps its value.
            apply(bool.Parse(chosen.Value));
        }
    }

    /// <summary>
    /// Builds the page with RenderTreeBuilder calls. The integer passed to each Open, Add and Close
    /// call is a sequence number that Blazor's diffing uses to match frames between renders. Each
    /// number is used once in this method, and each switch case has its own range. A new field
    /// needs numbers not already used here, and existing numbers should not be moved to other
    /// elements.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // The frame is generic over the state manager type. The same type is used by Create and as
        // the context of ChildContent, so the child content receives exactly the object the
        // factory built.
        __builder.OpenComponent<MachineSettingsFrame<CashAutomateSystemConfigurationStateManager>>(0);
        __builder.AddComponentParameter(1, "Title", L["CashAutomateTitle"].Value);
        __builder.AddComponentParameter(2, "Item", SystemConfigurationItem.CashAutomate1);
        // Factory the frame calls with a SystemConfigurationState to wrap it in a
        // CashAutomateSystemConfigurationStateManager. The page does not build or hold that state
        // itself.
        __builder.AddComponentParameter(3, "Create", (SystemConfigurationState state) => (new CashAutomateSystemConfigurationStateManager(state)));
        __builder.AddAttribute(4, "ChildContent", new RenderFragment<CashAutomateSystemConfigurationStateManager>((context) => (__builder2) => {
            // options and peripheric are captured by every callback lambda below. Edits therefore
            // write into the same objects the frame supplied for this render, not into copies held
            // by the page.
            CashAutomateOptions options = context.Options;
            PosComPeripheric peripheric = context.Peripheric;

            // The system picker section is rendered for every system, Unknown included, and always
            // sits above the system-specific section.
            __builder2.OpenComponent<FormSection>(5);
            __builder2.AddComponentParameter(6, "Title", L["AutomateSystem"].Value);
            __builder2.AddAttribute(7, "ChildContent", new RenderFragment((__builder3) => {
                __builder3.OpenComponent<FormTapField>(8);
                __builder3.AddComponentParameter(9, "Label", L["AutomateSystem"].Value);
                __builder3.AddComponentParameter(10, "Value", SystemName(options.CashAutomateSystem));
                // Passing options, not a field of this class, ties the dialog result to the
                // Options object of the current context.
                __builder3.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create(this, () => ChooseSystemAsync(options)));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();

            // Only one system-specific section is rendered, chosen by the current system. Unknown
            // and SilcoManete4x have no case, so nothing follows the picker for them. Switching
            // systems changes only what is rendered. Properties set for another system stay in
            // options untouched.
            switch (options.CashAutomateSystem)
            {
                // SaimaPayCS is the only system whose address and port are stored on the
                // Peripheric object rather than in Options.
                case ECashAutomateSystem.SaimaPayCS:
                {
                    __builder2.OpenComponent<FormSection>(12);
                    __builder2.AddComponentParameter(13, "Title", L["Device"].Value);
                    __builder2.AddAttribute(14, "ChildContent", new RenderFragment((__builder3) => {
                        __builder3.OpenComponent<MudTextField<string>>(15);
                        __builder3.AddComponentParameter(16, "Value", peripheric.Ip);
                        // Writes the typed address straight into peripheric.Ip. No format check is
                        // made here.
                        __builder3.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                        {
                            peripheric.Ip = value;
                        }));
                        __builder3.AddComponentParameter(18, "Label", L["IpAddress"].Value);
                        __builder3.AddComponentParameter(19, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(20, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(21, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(22, "\r\n                ");
                        // Port is edited as an int through NumberField. InvalidText supplies the
                        // message shown for input that is not a number, and the value is written
                        // to peripheric.TcpIpPort.
                        __builder3.OpenComponent<NumberField<int>>(23);
                        __builder3.AddComponentParameter(24, "Value", peripheric.TcpIpPort);
                        __builder3.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<int>(this, value => peripheric.TcpIpPort = value));
                        __builder3.AddComponentParameter(26, "Label", L["Port"].Value);
                        __builder3.AddComponentParameter(27, "InvalidText", L["InvalidNumber"].Value);
                        __builder3.AddComponentParameter(28, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(29, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(30, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(31, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(32);
                        // The certificate path is kept as a plain string in options. The field
                        // does not check that the file exists.
                        __builder3.AddComponentParameter(33, "Value", options.SaimaPayCSCertificatePath);
                        __builder3.AddComponentParameter(34, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.SaimaPayCSCertificatePath = value));
                        __builder3.AddComponentParameter(35, "Label", L["PfxCertificate"].Value);
                        __builder3.AddComponentParameter(36, "HelperText", L["PfxCertificateHelp"].Value);
                        __builder3.AddComponentParameter(37, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(38, "Margin", Margin.Dense);
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();

                    __builder2.AddMarkupContent(39, "\r\n            ");
                    // Second SaimaPayCS section, holding the default payment type, the card switch
                    // and the ignored-messages text.
                    __builder2.OpenComponent<FormSection>(40);
                    __builder2.AddComponentParameter(41, "Title", L["Advanced"].Value);
                    __builder2.AddAttribute(42, "ChildContent", new RenderFragment((__builder3) => {
                        __builder3.OpenComponent<FormTapField>(43);
                        __builder3.AddComponentParameter(44, "Label", L["DefaultPaymentMethod"].Value);
                        // Shows the stored payment type through PaymentName, so Unknown and
                        // unlisted values display as "None".
                        __builder3.AddComponentParameter(45, "Value", PaymentName(options.DefaultPaymentType));
                        __builder3.AddComponentParameter(46, "OnClick", EventCallback.Factory.Create(this, () => ChoosePaymentAsync(options)));
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(47, "\r\n                ");
                        __builder3.OpenComponent<FormSwitch>(48);
                        __builder3.AddComponentParameter(49, "Title", L["CardAvailable"].Value);
                        // Bound to options.IsEmvEnabled. Toggling the switch writes the new bool
                        // at once.
                        __builder3.AddComponentParameter(50, "Value", options.IsEmvEnabled);
                        __builder3.AddComponentParameter(51, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => options.IsEmvEnabled = value));
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(52, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(53);
                        // IgnoredMSGs is kept as one free-text string exactly as typed. Nothing
                        // here splits or checks it.
                        __builder3.AddComponentParameter(54, "Value", options.IgnoredMSGs);
                        __builder3.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.IgnoredMSGs = value));
                        __builder3.AddComponentParameter(56, "Label", L["IgnoredMessages"].Value);
                        __builder3.AddComponentParameter(57, "HelperText", L["IgnoredMessagesHelp"].Value);
                        __builder3.AddComponentParameter(58, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(59, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(60, "Class", "mt-2");
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    break;
                }

                // CashDro keeps its address, user and password in its own Options properties. The
                // section title is a fixed, unlocalized "CashDro".
                case ECashAutomateSystem.CashDro:
                {
                    __builder2.OpenComponent<FormSection>(61);
                    __builder2.AddComponentParameter(62, "Title", "CashDro");
                    __builder2.AddAttribute(63, "ChildContent", new RenderFragment((__builder3) => {
                        __builder3.OpenComponent<MudTextField<string>>(64);
                        __builder3.AddComponentParameter(65, "Value", options.CashDroIp);
                        __builder3.AddComponentParameter(66, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.CashDroIp = value));
                        __builder3.AddComponentParameter(67, "Label", L["IpAddress"].Value);
                        __builder3.AddComponentParameter(68, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(69, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(70, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(71, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(72);
                        __builder3.AddComponentParameter(73, "Value", options.CashDroUser);
                        __builder3.AddComponentParameter(74, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.CashDroUser = value));
                        __builder3.AddComponentParameter(75, "Label", L["User"].Value);
                        __builder3.AddComponentParameter(76, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(77, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(78, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(79, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(80);
                        // Value is string.Empty on every render, so the stored CashDroPwd is never
                        // placed into the rendered field.
                        __builder3.AddComponentParameter(81, "Value", string.Empty);
                        __builder3.AddComponentParameter(82, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { if (!string.IsNullOrEmpty(value)) options.CashDroPwd = value; }));
                        __builder3.AddComponentParameter(83, "Label", L["Password"].Value);
                        __builder3.AddComponentParameter(84, "InputType", InputType.Password);
                        __builder3.AddComponentParameter(85, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(86, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(87, "Class", "mb-2");
                        // Because the text depends only on whether CashDroPwd is empty, a password
                        // loaded with the settings shows KeyConfiguredReplace from the first
                        // render.
                        __builder3.AddComponentParameter(88, "HelperText", (string.IsNullOrEmpty(options.CashDroPwd) ? L["KeyMissing"] : L["KeyConfiguredReplace"]).Value);
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(89, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(90);
                        __builder3.AddComponentParameter(91, "Value", options.OverridedPosId);
                        __builder3.AddComponentParameter(92, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.OverridedPosId = value));
                        __builder3.AddComponentParameter(93, "Label", L["OverridedPosId"].Value);
                        __builder3.AddComponentParameter(94, "HelperText", L["OverridedPosIdHelp"].Value);
                        __builder3.AddComponentParameter(95, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(96, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(97, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(98, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(99);
                        __builder3.AddComponentParameter(100, "Value", options.OverridedPosUser);
                        __builder3.AddComponentParameter(101, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.OverridedPosUser = value));
                        __builder3.AddComponentParameter(102, "Label", L["OverridedPosUser"].Value);
                        __builder3.AddComponentParameter(103, "HelperText", L["OverridedPosUserHelp"].Value);
                        __builder3.AddComponentParameter(104, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(105, "Margin", Margin.Dense);
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    break;
                }

                // Same layout as the CashDro section, but bound to the separate GallanexIp,
                // GallanexUser and GallanexPwd properties.
                case ECashAutomateSystem.Gallanex:
                {
                    __builder2.OpenComponent<FormSection>(106);
                    __builder2.AddComponentParameter(107, "Title", "Gallanex");
                    __builder2.AddAttribute(108, "ChildContent", new RenderFragment((__builder3) => {
                        __builder3.OpenComponent<MudTextField<string>>(109);
                        __builder3.AddComponentParameter(110, "Value", options.GallanexIp);
                        __builder3.AddComponentParameter(111, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.GallanexIp = value));
                        __builder3.AddComponentParameter(112, "Label", L["IpAddress"].Value);
                        __builder3.AddComponentParameter(113, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(114, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(115, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(116, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(117);
                        __builder3.AddComponentParameter(118, "Value", options.GallanexUser);
                        __builder3.AddComponentParameter(119, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.GallanexUser = value));
                        __builder3.AddComponentParameter(120, "Label", L["User"].Value);
                        __builder3.AddComponentParameter(121, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(122, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(123, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(124, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(125);
                        __builder3.AddComponentParameter(126, "Value", string.Empty);
                        // Same rule as the CashDro password: the field shows nothing, and only a
                        // non-empty entry overwrites GallanexPwd, so leaving it blank keeps the saved
                        // password.
                        __builder3.AddComponentParameter(127, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { if (!string.IsNullOrEmpty(value)) options.GallanexPwd = value; }));
                        __builder3.AddComponentParameter(128, "Label", L["Password"].Value);
                        __builder3.AddComponentParameter(129, "InputType", InputType.Password);
                        __builder3.AddComponentParameter(130, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(131, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(132, "Class", "mb-2");
                        // Reports whether GallanexPwd is already set without showing it; the text
                        // switches to KeyConfiguredReplace as soon as a non-empty password has
                        // been typed.
                        __builder3.AddComponentParameter(133, "HelperText", (string.IsNullOrEmpty(options.GallanexPwd) ? L["KeyMissing"] : L["KeyConfiguredReplace"]).Value);
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(134, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(135);
                        // OverridedPosId and OverridedPosUser are the same properties edited in
                        // the CashDro section, so a value entered while CashDro was chosen is
                        // still there after switching to Gallanex, and the reverse.
                        __builder3.AddComponentParameter(136, "Value", options.OverridedPosId);
                        __builder3.AddComponentParameter(137, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.OverridedPosId = value));
                        __builder3.AddComponentParameter(138, "Label", L["OverridedPosId"].Value);
                        __builder3.AddComponentParameter(139, "HelperText", L["OverridedPosIdHelp"].Value);
                        __builder3.AddComponentParameter(140, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(141, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(142, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(143, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(144);
                        __builder3.AddComponentParameter(145, "Value", options.OverridedPosUser);
                        __builder3.AddComponentParameter(146, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.OverridedPosUser = value));
                        __builder3.AddComponentParameter(147, "Label", L["OverridedPosUser"].Value);
                        __builder3.AddComponentParameter(148, "HelperText", L["OverridedPosUserHelp"].Value);
                        __builder3.AddComponentParameter(149, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(150, "Margin", Margin.Dense);
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    break;
                }

                // CashProtect stores its address, port and signature in Options. Its port uses the
                // same NumberField pattern as the other systems.
                case ECashAutomateSystem.CashProtect:
                {
                    __builder2.OpenComponent<FormSection>(151);
                    __builder2.AddComponentParameter(152, "Title", "CashProtect");
                    __builder2.AddAttribute(153, "ChildContent", new RenderFragment((__builder3) => {
                        __builder3.OpenComponent<MudTextField<string>>(154);
                        // CashProtectIp is a separate property from every other system's address,
                        // so switching systems does not carry the address over.
                        __builder3.AddComponentParameter(155, "Value", options.CashProtectIp);
                        __builder3.AddComponentParameter(156, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.CashProtectIp = value));
                        __builder3.AddComponentParameter(157, "Label", L["IpAddress"].Value);
                        __builder3.AddComponentParameter(158, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(159, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(160, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(161, "\r\n                ");
                        __builder3.OpenComponent<NumberField<int>>(162);
                        __builder3.AddComponentParameter(163, "Value", options.CashProtectPort);
                        __builder3.AddComponentParameter(164, "ValueChanged", EventCallback.Factory.Create<int>(this, value => options.CashProtectPort = value));
                        __builder3.AddComponentParameter(165, "Label", L["Port"].Value);
                        __builder3.AddComponentParameter(166, "InvalidText", L["InvalidNumber"].Value);
                        __builder3.AddComponentParameter(167, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(168, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(169, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(170, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(171);
                        // The signature is stored as entered, in clear text, unlike the CashDro
                        // and Gallanex passwords which are never shown back.
                        __builder3.AddComponentParameter(172, "Value", options.CashProtectSignature);
                        __builder3.AddComponentParameter(173, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.CashProtectSignature = value));
                        __builder3.AddComponentParameter(174, "Label", L["Signature"].Value);
                        __builder3.AddComponentParameter(175, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(176, "Margin", Margin.Dense);
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    break;
                }

                // Glory has two address settings. GloryIp is labelled as the IP address, while
                // GloryListenIp and GloryListenPort are separate properties labelled ListenIp and
                // ListenPort.
                case ECashAutomateSystem.GloryCashInOut:
                {
                    __builder2.OpenComponent<FormSection>(177);
                    __builder2.AddComponentParameter(178, "Title", "Glory");
                    __builder2.AddAttribute(179, "ChildContent", new RenderFragment((__builder3) => {
                        __builder3.OpenComponent<MudTextField<string>>(180);
                        __builder3.AddComponentParameter(181, "Value", options.GloryIp);
                        __builder3.AddComponentParameter(182, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.GloryIp = value));
                        __builder3.AddComponentParameter(183, "Label", L["IpAddress"].Value);
                        __builder3.AddComponentParameter(184, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(185, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(186, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(187, "\r\n                ");
                        __builder3.OpenComponent<MudTextField<string>>(188);
                        __builder3.AddComponentParameter(189, "Value", options.GloryListenIp);
                        __builder3.AddComponentParameter(190, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.GloryListenIp = value));
                        __builder3.AddComponentParameter(191, "Label", L["ListenIp"].Value);
                        __builder3.AddComponentParameter(192, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(193, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(194, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(195, "\r\n                ");
                        __builder3.OpenComponent<NumberField<int>>(196);
                        __builder3.AddComponentParameter(197, "Value", options.GloryListenPort);
                        __builder3.AddComponentParameter(198, "ValueChanged", EventCallback.Factory.Create<int>(this, value => options.GloryListenPort = value));
                        __builder3.AddComponentParameter(199, "Label", L["ListenPort"].Value);
                        __builder3.AddComponentParameter(200, "InvalidText", L["InvalidNumber"].Value);
                        __builder3.AddComponentParameter(201, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(202, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(203, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(204, "\r\n                ");
                        __builder3.OpenComponent<FormTapField>(205);
                        __builder3.AddComponentParameter(206, "Label", L["CollectCoins"].Value);
                        // A true flag displays "Cassette" and false displays "Output", the same
                        // texts as the two choices offered by ChooseCollectAsync.
                        __builder3.AddComponentParameter(207, "Value", (options.GloryCollectCoinsInCassette ? L["Cassette"] : L["Output"]).Value);
                        // Passes the current coin flag for pre-selection and a setter for
                        // GloryCollectCoinsInCassette. The title string reuses the field label.
                        __builder3.AddComponentParameter(208, "OnClick", EventCallback.Factory.Create(this, () => ChooseCollectAsync(L["CollectCoins"], options.GloryCollectCoinsInCassette, value => options.GloryCollectCoinsInCassette = value)));
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(209, "\r\n                ");
                        __builder3.OpenComponent<FormTapField>(210);
                        __builder3.AddComponentParameter(211, "Label", L["CollectNotes"].Value);
                        __builder3.AddComponentParameter(212, "Value", (options.GloryCollectNotesInCassette ? L["Cassette"] : L["Output"]).Value);
                        // Same picker, with its own independent flag, GloryCollectNotesInCassette.
                        // Changing notes never changes the coin setting.
                        __builder3.AddComponentParameter(213, "OnClick", EventCallback.Factory.Create(this, () => ChooseCollectAsync(L["CollectNotes"], options.GloryCollectNotesInCassette, value => options.GloryCollectNotesInCassette = value)));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    break;
                }

                // The Vne section offers only an address field and no port.
                case ECashAutomateSystem.VneManete:
                {
                    __builder2.OpenComponent<FormSection>(214);
                    __builder2.AddComponentParameter(215, "Title", "Vne");
                    __builder2.AddAttribute(216, "ChildContent", new RenderFragment((__builder3) => {
                        __builder3.OpenComponent<MudTextField<string>>(217);
                        __builder3.AddComponentParameter(218, "Value", options.VneIp);
                        __builder3.AddComponentParameter(219, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.VneIp = value));
                        __builder3.AddComponentParameter(220, "Label", L["IpAddress"].Value);
                        __builder3.AddComponentParameter(221, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(222, "Margin", Margin.Dense);
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    break;
                }

                // Cashlogy stores its address and port in its own Options properties, CashlogyIp
                // and CashlogyPort.
                case ECashAutomateSystem.Cashlogy:
                {
                    __builder2.OpenComponent<FormSection>(223);
                    __builder2.AddComponentParameter(224, "Title", "Cashlogy");
                    __builder2.AddAttribute(225, "ChildContent", new RenderFragment((__builder3) => {
                        __builder3.OpenComponent<MudTextField<string>>(226);
                        __builder3.AddComponentParameter(227, "Value", options.CashlogyIp);
                        __builder3.AddComponentParameter(228, "ValueChanged", EventCallback.Factory.Create<string>(this, value => options.CashlogyIp = value));
                        __builder3.AddComponentParameter(229, "Label", L["IpAddress"].Value);
                        __builder3.AddComponentParameter(230, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(231, "Margin", Margin.Dense);
                        __builder3.AddComponentParameter(232, "Class", "mb-2");
                        __builder3.CloseComponent();

                        __builder3.AddMarkupContent(233, "\r\n                ");
                        __builder3.OpenComponent<NumberField<int>>(234);
                        __builder3.AddComponentParameter(235, "Value", options.CashlogyPort);
                        __builder3.AddComponentParameter(236, "ValueChanged", EventCallback.Factory.Create<int>(this, value => options.CashlogyPort = value));
                        __builder3.AddComponentParameter(237, "Label", L["Port"].Value);
                        __builder3.AddComponentParameter(238, "InvalidText", L["InvalidNumber"].Value);
                        __builder3.AddComponentParameter(239, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(240, "Margin", Margin.Dense);
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    break;
                }

                // The CashDev section offers only a port and no address field.
                case ECashAutomateSystem.CashDev:
                {
                    __builder2.OpenComponent<FormSection>(241);
                    __builder2.AddComponentParameter(242, "Title", "CashDev");
                    __builder2.AddAttribute(243, "ChildContent", new RenderFragment((__builder3) => {
                        __builder3.OpenComponent<NumberField<int>>(244);
                        __builder3.AddComponentParameter(245, "Value", options.CashDevPort);
                        __builder3.AddComponentParameter(246, "ValueChanged", EventCallback.Factory.Create<int>(this, value => options.CashDevPort = value));
                        __builder3.AddComponentParameter(247, "Label", L["Port"].Value);
                        __builder3.AddComponentParameter(248, "InvalidText", L["InvalidNumber"].Value);
                        __builder3.AddComponentParameter(249, "Variant", Variant.Outlined);
                        __builder3.AddComponentParameter(250, "Margin", Margin.Dense);
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    break;
                }
            }
        }));
        // Closes the MachineSettingsFrame opened first. Every OpenComponent in this method is
        // paired with a CloseComponent at the same nesting level, including those inside each
        // case, and the builder requires that pairing.
        __builder.CloseComponent();
    }
}
