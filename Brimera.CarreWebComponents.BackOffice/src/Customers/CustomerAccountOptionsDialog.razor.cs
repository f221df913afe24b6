/*
 * A Blazor dialog for editing a customer's advertising consent, debit and credit charge modes, and
 * discount. ShowAsync opens it with the customer line, the customer and the licence flag. It
 * returns true only when the dialog closes with Ok(true). OnInitializedAsync fills the editing
 * fields from the customer's current options and loads the active table discount offers.
 * BuildRenderTree binds controls to those fields, and each change triggers a re-render. SaveAsync
 * rebuilds an options manager from Customer.Options, merges any changed charge modes and the
 * chosen discount, then sends a single CustomerEdit; on success it closes the dialog, otherwise it
 * shows the error inside it.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// Dialog editing a customer's account options: advertising consent, charge modes and discount.
/// </summary>
[Authorize]
public class CustomerAccountOptionsDialog : ComponentBase
{
    /// <summary>
    /// Preset discount percentages for the level picker. Each one becomes an item value made of the
    /// discount kind plus the number, e.g. "AUT" and 30 give "AUT30".
    /// </summary>
    private static readonly int[] S_Levels = { 5, 10, 20, 30, 50 };

    /// <summary>
    /// Discount option codes as a set, so adding a code twice or removing an absent one has no
    /// effect. It is seeded with every discount option the customer already has, then edited by the
    /// REM offer checkboxes.
    /// </summary>
    private readonly HashSet<string> _OfferCodes = new();
    private SpecialOffer[] _Offers = Array.Empty<SpecialOffer>();
    /// <summary>
    /// _Loading starts true, which keeps Save disabled until OnInitializedAsync has finished
    /// loading the offers.
    /// </summary>
    private bool _Mail, _Sms, _Loading = true;

    /// <summary>
    /// The initial copies let SaveAsync write a charge mode only when the user actually changed it.
    /// </summary>
    private string? _Debit, _Credit, _InitialDebit, _InitialCredit;
    /// <summary>
    /// A null _DiscountKind means no discount choice was made, so SaveAsync leaves the discount
    /// options as loaded. _Level holds either a preset value such as "VIP20" or the bare kind,
    /// which means a custom percent. _Percent is the raw text typed for that custom percent.
    /// </summary>
    private string? _DiscountKind, _Level, _Percent;
    private string? _Error;
    private bool _Saving;

    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private ConfigApiService ConfigApi { get; set; } = null!;
    [Inject] private CustomerApiService CustomerApi { get; set; } = null!;
    [Inject] private IStringLocalizer<CustomersText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    [Parameter, EditorRequired] public CustomerLine Line { get; set; } = null!;
    [Parameter, EditorRequired] public Customer Customer { get; set; } = null!;
    /// <summary>Whether the establishment runs an account (licence): the charge modes belong to it.</summary>
    [Parameter] public bool AccountLicence { get; set; }

    /// <summary>Opens the dialog on a customer's account options. True when the file was updated.</summary>
    public static async Task<bool> ShowAsync(IDialogService dialogService, CustomerLine line, Customer customer, bool accountLicence, string title)
    {
        // The lambda selectors bind each value to the matching [Parameter] property of the dialog.
        var parameters = new DialogParameters<CustomerAccountOptionsDialog>
        {
            { x => x.Line, line },
            { x => x.Customer, customer },
            { x => x.AccountLicence, accountLicence }
        };

        var dialog = await dialogService.ShowAsync<CustomerAccountOptionsDialog>(title, parameters, new DialogOptions
        {
            MaxWidth = MaxWidth.Large,
            FullWidth = true,
            CloseOnEscapeKey = true
        });
        var result = await dialog.Result;
        // Cancelling, or closing with any value other than true, counts as no update.
        return result is { Canceled: false, Data: true };
    }

    protected override async Task OnInitializedAsync()
    {
        // The options string is parsed once here only to read the current credit mode and discount
        // codes; SaveAsync parses it again from Customer.Options.
        var options = new CustomerOptionsManager(Customer.Options);
        _Mail = Customer.HasAdvertisingOptionMail;
        _Sms = Customer.HasAdvertisingOptionSms;

        // The debit mode is taken from the IsDiffPayment flag rather than the options: deferred
        // when set, immediate otherwise.
        _Debit = Customer.IsDiffPayment ? CustomerOptionCodes.Option_DIFF : CustomerOptionCodes.Option_DIRC;
        _Credit = options.GetCreditOption();
        (_InitialDebit, _InitialCredit) = (_Debit, _Credit);

        foreach (var one in options.GetAllDiscountOptions())
            _OfferCodes.Add(one.Option);

        var config = await ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter { Flags = ETransferConfigDataFlag.SpecialOffers });
        // Only active discount offers aimed at tables are kept. A failed call, missing data or a
        // null offer list all leave the list empty, and the REM section then shows a "no offer"
        // note.
        _Offers = config is { IsSuccess: true, Data: { } data }
            ? (data.SpecialOffers ?? Array.Empty<SpecialOffer>()).Where(offer => offer.Target == ESpecialOfferTarget.Table && offer.IsActive && offer.Type == ESpecialOfferType.Discount).ToArray()
            : Array.Empty<SpecialOffer>();
        _Loading = false;
    }

    /// <summary>Picks a kind of discount (or none) and forgets the level chosen before.</summary>
    private void ChooseDiscountKind(string? kind)
    {
        // Clearing _Level stops a level chosen under one kind, e.g. "VIP20", from being saved
        // under another kind.
        _DiscountKind = kind;
        _Level = null;
    }

    /// <summary>
    /// Called by each REM offer checkbox with that offer's full option code.
    /// </summary>
    private void ToggleOffer(string code, bool on)
    {
        if (on)
            _OfferCodes.Add(code);
        else
            _OfferCodes.Remove(code);
    }

    /// <summary>Checks the discount, merges into the customer's options and sends everything through a single save.</summary>
    private async Task SaveAsync()
    {
        // A fresh manager is built from the customer's stored options, so changes from an earlier
        // failed attempt are not carried over.
        var options = new CustomerOptionsManager(Customer.Options);

        // Charge modes are merged only under a licence, matching the form, which shows their
        // radios only in that case.
        if (AccountLicence)
        {
            // The charge modes travel in the options: add the chosen mode only when it was changed, leaving an untouched option as it was.
            if (_Debit is not null && _Debit != _InitialDebit)
                options.Add(_Debit);
            if (_Credit is not null && _Credit != _InitialCredit)
                options.Add(_Credit);
        }

        // Combines the two consent flags, e.g. both ticked gives Mail | Sms and neither gives
        // None. The result is sent as an int.
        var advertising = (_Mail ? ECustomerAdvertisingOption.Mail : ECustomerAdvertisingOption.None) | (_Sms ? ECustomerAdvertisingOption.Sms : ECustomerAdvertisingOption.None);

        // A null kind matches no case, so the discount options keep their loaded values.
        switch (_DiscountKind)
        {
            case "NONE":
                options.RemoveAllDiscountOptions();
                break;

            case "VIP" or "AUT":
            {
                var option = _Level;
                // The level equals the bare kind only when the custom item is picked. For example,
                // kind "VIP" with text " 12,5 " is trimmed, the comma becomes a dot, "12.5" parses
                // to 12.5, and the option becomes "VIP12.5".
                if (_Level == _DiscountKind)
                {
                    // A percent that does not parse, or that falls outside the range above 0 and
                    // up to 100, stops the save with an error and makes no API call.
                    if (!double.TryParse((_Percent ?? string.Empty).Trim().Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var percent) || percent <= 0 || percent > 100)
                    {
                        _Error = L["DiscountPercentInvalid"];
                        return;
                    }
                    option = _DiscountKind + percent.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                // No level picked yet: the level picker's own title is shown as the prompt, and
                // nothing is sent.
                if (string.IsNullOrEmpty(option))
                {
                    _Error = L["DiscountVipTitle"];
                    return;
                }
                options.Add(option);
                break;
            }

            // All discount options are removed first. Then only the codes with the REM prefix are
            // added back, so VIP or AUT codes seeded into _OfferCodes are left out.
            case "REM":
                options.RemoveAllDiscountOptions();
                foreach (var code in _OfferCodes.Where(c => c.StartsWith(CustomerOptionCodes.Option_REM, StringComparison.Ordinal)))
                    options.Add(code);
                break;
        }

        // Validation errors have already returned above, so the busy flag and the cleared error
        // apply only to a real save.
        _Saving = true;
        _Error = null;
        var editor = new CustomerEditor(CustomerApi);
        // The customer's own description, contact name, emails and additional information are
        // passed back as they are, alongside the new advertising flags and the merged options
        // string.
        var result = await editor.SaveAsync(Line.CustomerId, new CustomerEdit(
            Customer.Description, Customer.ContactName, Customer.Email, Customer.Email2, Customer.AdditionnalInformation, null, null, null,
            (int)advertising, options.ToString()));

        _Saving = false;
        // The line's options are refreshed whenever the server returns the customer, even when the
        // save reports a failure.
        if (result.Customer is not null)
            Line.Options = result.Customer.Options;  // refresh the customer's marks on the line
        if (result.IsSuccess)
        {
            Snackbar.Add(L["Saved"], Severity.Success);
            MudDialog.Close(DialogResult.Ok(true));
        }
        else
        {
            // Without an error message, the codes listed as not kept are joined with commas into
            // the localized text; a null list yields an empty join.
            _Error = result.Error ?? L["NotKept", string.Join(", ", result.NotKept ?? Array.Empty<string>())];
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The dialog's title, body and buttons are supplied as the TitleContent, DialogContent and
        // DialogActions render fragments.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-2");

        builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(3);
            title.AddComponentParameter(4, "Typo", Typo.h6);
            title.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, L["AccountOptions"].Value)));
            title.CloseComponent();
        }));

        builder.AddAttribute(7, "DialogContent", (RenderFragment)(content =>
        {
            // The last validation or save error is shown above the form and stays there until the
            // next save attempt clears it.
            if (_Error != null)
            {
                content.OpenComponent<MudAlert>(8);
                content.AddComponentParameter(9, "Severity", Severity.Error);
                content.AddComponentParameter(10, "Dense", true);
                content.AddComponentParameter(11, "Class", "mb-2");
                content.AddAttribute(12, "ChildContent", (RenderFragment)(alert => alert.AddContent(13, _Error)));
                content.CloseComponent();
            }

            // Advertising consent
            content.OpenComponent<MudText>(14);
            content.AddComponentParameter(15, "Typo", Typo.subtitle2);
            content.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, L["Advertising"].Value)));
            content.CloseComponent();

            // The checkboxes are bound by hand through Value and ValueChanged to _Mail and _Sms.
            content.OpenComponent<MudCheckBox<bool>>(19);
            content.AddComponentParameter(20, "Label", "Mail");
            content.AddComponentParameter(21, "Value", _Mail);
            content.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _Mail = value));
            content.CloseComponent();

            content.OpenComponent<MudCheckBox<bool>>(24);
            content.AddComponentParameter(25, "Label", "SMS");
            content.AddComponentParameter(26, "Value", _Sms);
            content.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _Sms = value));
            content.CloseComponent();

            // The debit and credit radios only appear under a licence; without one the loaded
            // modes are never changed.
            if (AccountLicence)
            {
                // Debit mode
                content.OpenComponent<MudText>(28);
                content.AddComponentParameter(29, "Typo", Typo.subtitle2);
                content.AddComponentParameter(30, "Class", "mt-2");
                content.AddAttribute(31, "ChildContent", (RenderFragment)(text => text.AddContent(32, L["DebitMode"].Value)));
                content.CloseComponent();

                content.OpenComponent<MudRadioGroup<string>>(34);
                content.AddComponentParameter(35, "Value", _Debit);
                content.AddComponentParameter(36, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Debit = value));
                content.AddAttribute(37, "ChildContent", (RenderFragment)(group =>
                {
                    group.OpenComponent<MudRadio<string>>(38);
                    // The radio values are the option codes themselves, so _Debit and _Credit can
                    // be added straight to the options.
                    group.AddComponentParameter(39, "Value", CustomerOptionCodes.Option_DIRC);
                    group.AddAttribute(40, "ChildContent", (RenderFragment)(text => text.AddContent(41, L["DebitImmediate"].Value)));
                    group.CloseComponent();

                    group.OpenComponent<MudRadio<string>>(43);
                    group.AddComponentParameter(44, "Value", CustomerOptionCodes.Option_DIFF);
                    group.AddAttribute(45, "ChildContent", (RenderFragment)(text => text.AddContent(46, L["DebitDeferred"].Value)));
                    group.CloseComponent();
                }));
                content.CloseComponent();

                // Credit mode
                content.OpenComponent<MudText>(47);
                content.AddComponentParameter(48, "Typo", Typo.subtitle2);
                content.AddComponentParameter(49, "Class", "mt-2");
                content.AddAttribute(50, "ChildContent", (RenderFragment)(text => text.AddContent(51, L["CreditMode"].Value)));
                content.CloseComponent();

                content.OpenComponent<MudRadioGroup<string>>(53);
                content.AddComponentParameter(54, "Value", _Credit);
                content.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Credit = value));
                content.AddAttribute(56, "ChildContent", (RenderFragment)(group =>
                {
                    group.OpenComponent<MudRadio<string>>(57);
                    group.AddComponentParameter(58, "Value", CustomerOptionCodes.Option_CLBR);
                    group.AddAttribute(59, "ChildContent", (RenderFragment)(text => text.AddContent(60, L["CreditFree"].Value)));
                    group.CloseComponent();

                    group.OpenComponent<MudRadio<string>>(62);
                    group.AddComponentParameter(63, "Value", CustomerOptionCodes.Option_CTIC);
                    group.AddAttribute(64, "ChildContent", (RenderFragment)(text => text.AddContent(65, L["CreditTickets"].Value)));
                    group.CloseComponent();
                }));
                content.CloseComponent();
            }

            // Discount
            content.OpenComponent<MudText>(66);
            content.AddComponentParameter(67, "Typo", Typo.subtitle2);
            content.AddComponentParameter(68, "Class", "mt-2");
            content.AddAttribute(69, "ChildContent", (RenderFragment)(text => text.AddContent(70, L["DiscountButton"].Value)));
            content.CloseComponent();

            // Clearing the picker sends null through ChooseDiscountKind, which means the discounts
            // are left untouched on save.
            content.OpenComponent<MudSelect<string>>(72);
            content.AddComponentParameter(73, "Value", _DiscountKind);
            content.AddComponentParameter(74, "ValueChanged", EventCallback.Factory.Create<string>(this, ChooseDiscountKind));
            content.AddComponentParameter(75, "Label", L["DiscountKeep"].Value);
            content.AddComponentParameter(76, "Clearable", true);
            content.AddComponentParameter(77, "Variant", Variant.Outlined);
            content.AddComponentParameter(78, "Margin", Margin.Dense);
            content.AddAttribute(79, "ChildContent", (RenderFragment)(select =>
            {
                select.OpenComponent<MudSelectItem<string>>(80);
                select.AddComponentParameter(81, "Value", "NONE");
                select.AddAttribute(82, "ChildContent", (RenderFragment)(text => text.AddContent(83, L["DiscountNone"].Value)));
                select.CloseComponent();

                select.OpenComponent<MudSelectItem<string>>(85);
                select.AddComponentParameter(86, "Value", "VIP");
                select.AddAttribute(87, "ChildContent", (RenderFragment)(text => text.AddContent(88, "VIP")));
                select.CloseComponent();

                select.OpenComponent<MudSelectItem<string>>(90);
                select.AddComponentParameter(91, "Value", "AUT");
                select.AddAttribute(92, "ChildContent", (RenderFragment)(text => text.AddContent(93, L["DiscountAuto"].Value)));
                select.CloseComponent();

                select.OpenComponent<MudSelectItem<string>>(95);
                select.AddComponentParameter(96, "Value", "REM");
                select.AddAttribute(97, "ChildContent", (RenderFragment)(text => text.AddContent(98, L["DiscountParam"].Value)));
                select.CloseComponent();
            }));
            content.CloseComponent();

            // The level picker exists only for VIP and AUT, the two kinds that SaveAsync turns
            // into a single code.
            if (_DiscountKind is "VIP" or "AUT")
            {
                content.OpenComponent<MudSelect<string>>(99);
                content.AddComponentParameter(100, "Label", L["DiscountVipTitle"].Value);
                content.AddComponentParameter(101, "Variant", Variant.Outlined);
                content.AddComponentParameter(102, "Margin", Margin.Dense);
                content.AddComponentParameter(103, "Class", "mt-2");
                content.AddComponentParameter(104, "Value", _Level);
                content.AddComponentParameter(105, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Level = value));
                content.AddAttribute(106, "ChildContent", (RenderFragment)(select =>
                {
                    foreach (var level in S_Levels)
                    {
                        // Inside the loop each item reuses the same sequence numbers, as the
                        // render tree builder expects for repeated content.
                        select.OpenComponent<MudSelectItem<string>>(107);
                        // The item value is the kind plus the preset, e.g. "AUT" and 50 give
                        // "AUT50"; SaveAsync adds this value as it is.
                        select.AddComponentParameter(108, "Value", _DiscountKind + level.ToString());
                        select.AddAttribute(109, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddContent(110, "-");
                            text.AddContent(111, level);
                            text.AddContent(112, "%");
                        }));
                        select.CloseComponent();
                    }

                    select.OpenComponent<MudSelectItem<string>>(113);
                    // The bare kind as a value marks the custom choice, which is the same equality
                    // test SaveAsync uses.
                    select.AddComponentParameter(114, "Value", _DiscountKind);
                    select.AddAttribute(115, "ChildContent", (RenderFragment)(text => text.AddContent(116, L["DiscountCustom"].Value)));
                    select.CloseComponent();
                }));
                content.CloseComponent();

                // The numeric keyboard input appears only for a custom level, and its text is
                // parsed only at save time.
                if (_Level == _DiscountKind)
                {
                    content.OpenComponent<KeyboardInput>(117);
                    content.AddComponentParameter(118, "Value", _Percent ?? string.Empty);
                    content.AddComponentParameter(119, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Percent = value));
                    content.AddComponentParameter(120, "Label", L["DiscountPercentTitle"].Value);
                    content.AddComponentParameter(121, "Layout", EVirtualKeyboardLayout.Numeric);
                    content.AddComponentParameter(122, "ToggleOpensDialog", true);
                    content.AddComponentParameter(123, "Class", "mt-2");
                    content.CloseComponent();
                }
            }
            else if (_DiscountKind == "REM")
            {
                if (_Offers.Length == 0)
                {
                    content.OpenComponent<MudText>(124);
                    content.AddComponentParameter(125, "Typo", Typo.caption);
                    content.AddComponentParameter(126, "Class", "mud-text-disabled");
                    content.AddAttribute(127, "ChildContent", (RenderFragment)(text => text.AddContent(128, L["DiscountNoOffer"].Value)));
                    content.CloseComponent();
                }

                // The checkboxes are built from the loaded offers only, so REM codes the customer
                // holds for offers not in that list get no checkbox. The REM save case then adds
                // them back from _OfferCodes.
                foreach (var offer in _Offers)
                {
                    // The option code is the REM prefix plus the offer code; checkbox state is
                    // read from, and written to, _OfferCodes.
                    var code = CustomerOptionCodes.Option_REM + offer.Code;
                    content.OpenComponent<MudCheckBox<bool>>(129);
                    content.AddComponentParameter(130, "Value", _OfferCodes.Contains(code));
                    // Each loop pass has its own code variable, so every callback toggles its own
                    // offer.
                    content.AddComponentParameter(131, "ValueChanged", EventCallback.Factory.Create<bool>(this, on => ToggleOffer(code, on)));
                    content.AddComponentParameter(132, "Label", offer.Name ?? offer.Code);
                    content.CloseComponent();
                }
            }
        }));

        builder.AddAttribute(133, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<EditDialogActions>(134);
            // Saving stays disabled while the offers are loading, and Busy reflects a save that is
            // in progress.
            actions.AddComponentParameter(135, "CanSave", !_Loading);
            actions.AddComponentParameter(136, "Busy", _Saving);
            actions.AddComponentParameter(137, "OnSave", EventCallback.Factory.Create(this, SaveAsync));
            // Cancelling closes the dialog with a canceled result, so ShowAsync returns false.
            actions.AddComponentParameter(138, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
            actions.AddComponentParameter(139, "SaveLabel", L["Save"].Value);
            actions.AddComponentParameter(140, "CancelLabel", L["Cancel"].Value);
            actions.CloseComponent();
        }));

        builder.CloseComponent();
    }
}
