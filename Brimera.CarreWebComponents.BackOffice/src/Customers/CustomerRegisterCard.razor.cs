/*
 * Shows and edits one customer of a back-office list, reading the full customer, a pro's account
 * balance and a report when it first loads. The bound CustomerLine supplies the name, gender,
 * birth date, phones and address, and is updated in place after saves so the caller's list
 * reflects them. The loaded Customer supplies emails, notes, company ids, status, advertising and
 * discount options. Editing copies both into private fields, single fields are typed through
 * _Typing, and BackAsync saves only when IsDirty finds a difference. Status, advertising and
 * discount changes save at once through the same CustomerEditor, each setting _Saving and
 * reporting it through SavingChanged.
 */
using System.Globalization;
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// One customer in the shop catalogue.
/// </summary>
[Authorize]
public partial class CustomerRegisterCard : ComponentBase
{
    private static readonly string[] S_Genders = ["Mrs", "Miss", "Mr"];

    /// <summary>
    /// Maps the field keys a save reports as not kept to the localizer keys of their labels;
    /// NotKeptLabel shows any key missing here as it is.
    /// </summary>
    private static readonly Dictionary<string, string> S_NotKept = new()
    {
        ["Description"] = "DescriptionCard",
        ["ContactName"] = "ContactName",
        ["Email"] = "EmailOne",
        ["Email2"] = "EmailTwo",
        ["AdditionnalInformation"] = "Notes",
        ["Siret"] = "Siret",
        ["Ape"] = "Ape",
        ["VatNumber"] = "VatNumber",
        ["Status"] = "Status",
        ["Advertising"] = "Advertising",
        ["Options"] = "DiscountButton",
    };

    /// <summary>
    /// Created on first use by the Editor property and reused for every later save.
    /// </summary>
    private CustomerEditor? _Editor;
    /// <summary>
    /// Null until the first read succeeds, then replaced by the customer each save returns; most
    /// actions do nothing while it is null.
    /// </summary>
    private Customer? _Customer;

    /// <summary>
    /// The account of the open pro customer.
    /// </summary>
    private CustomerAccountResult? _ProAccount;

    /// <summary>
    /// Stays null when the report request fails, and the card still loads.
    /// </summary>
    private CustomerReportResult? _Report;
    private string? _Error;
    private string? _Message;
    /// <summary>
    /// Set when a typed value is refused; _Typing stays set, so the same field stays open.
    /// </summary>
    private string? _TypingError;
    private bool _Loading = true;
    private bool _Editing;
    private bool _Saving;
    private bool _Params;
    private bool _StatusConfirm;
    private bool _AdvertisingVisible;
    /// <summary>
    /// The field being typed, or null when none is open; OpenField sets it, and a valid
    /// SubmitFieldAsync or CloseTyping clears it.
    /// </summary>
    private CardField? _Typing;
    /// <summary>
    /// Edit copy of the society flag; it switches the last-name label to a company name and decides
    /// whether the VAT number is sent.
    /// </summary>
    private bool _IsSociety;
    /// <summary>
    /// StartEdit fills the fields from here to _City and IsDirty compares them. SubmitFieldAsync
    /// changes all of them except _Gender.
    /// </summary>
    private string _Gender = string.Empty;
    private string? _LastName;
    private string? _FirstName;
    private string? _BirthDate;
    private string? _Siret;
    private string? _Ape;
    private string? _Vat;
    private string? _Description;
    private string? _Notes;
    private string? _Phone;
    private string? _Mobile;
    private string? _Email;
    private string? _Email2;
    private string? _AddressLine1;
    private string? _PostalCode;
    private string? _City;
    private IReadOnlyList<ChoiceOption> _AdvertisingOptions = Array.Empty<ChoiceOption>();
    private IReadOnlyList<ChoiceOption> _AdvertisingSelection = Array.Empty<ChoiceOption>();
    /// <summary>
    /// None means no discount dialog is open; any other value selects the dialog's options and
    /// title.
    /// </summary>
    private DiscountStep _DiscountStep;
    /// <summary>
    /// Holds "VIP" or "AUT" between choosing a personal level and typing its percent, and prefixes
    /// the saved option.
    /// </summary>
    private string _DiscountPercentCode = string.Empty;
    private IReadOnlyList<ChoiceOption> _DiscountOptions = Array.Empty<ChoiceOption>();
    private IReadOnlyList<ChoiceOption> _DiscountSelection = Array.Empty<ChoiceOption>();

    [Inject]
    private IServiceProvider Services { get; set; } = default!;

    [Inject]
    private CustomerAccountApiService CustomerAccountApi { get; set; } = default!;

    [Inject]
    private CustomerApiService CustomerApi { get; set; } = default!;

    [Inject]
    private IStringLocalizer<CustomersText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// The customer shown by the card.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public CustomerLine Line { get; set; } = new CustomerLine();

    /// <summary>
    /// Whether the card may read the customer.
    /// </summary>
    [Parameter]
    public bool Allowed { get; set; } = true;

    /// <summary>
    /// Whether the customer may be changed from the card.
    /// </summary>
    [Parameter]
    public bool CanManage { get; set; } = true;

    /// <summary>
    /// Closes the catalogue.
    /// </summary>
    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>
    /// Opens the pro's account card from the catalogue.
    /// </summary>
    [Parameter]
    public EventCallback<CustomerLine> OnAccount { get; set; }

    /// <summary>
    /// Opens the customer's tickets from the catalogue.
    /// </summary>
    [Parameter]
    public EventCallback<CustomerLine> OnTickets { get; set; }

    /// <summary>
    /// Opens the customer's loyalty card from the catalogue.
    /// </summary>
    [Parameter]
    public EventCallback<CustomerLine> OnFidelity { get; set; }

    /// <summary>
    /// Whether the discounts button is offered.
    /// </summary>
    [Parameter]
    public bool ShowDiscount { get; set; }

    /// <summary>
    /// Reports whether a save runs, so the catalogue locks while a card is saving.
    /// </summary>
    [Parameter]
    public EventCallback<bool> SavingChanged { get; set; }

    /// <summary>
    /// Opens the open invoices of the pro from the catalogue.
    /// </summary>
    [Parameter]
    public EventCallback<CustomerLine> OnPayInvoice { get; set; }

    /// <summary>
    /// Raises the catalogue's bill dialog.
    /// </summary>
    [Parameter]
    public EventCallback<CustomerLine> OnBill { get; set; }

    /// <summary>
    /// Raises the catalogue's settlement cancelling dialog.
    /// </summary>
    [Parameter]
    public EventCallback<CustomerLine> OnCancelSettlement { get; set; }

    /// <summary>
    /// Opens the card directly in edit mode.
    /// </summary>
    [Parameter]
    public bool StartEditing { get; set; }

    private CustomerEditor Editor => _Editor ??= new CustomerEditor(CustomerApi);

    /// <summary>
    /// False until the customer is loaded, because it reads _Customer.
    /// </summary>
    private bool IsPro => _Customer is { } customer && CustomerKind.IsProfessional(customer.IsSociety);

    /// <summary>
    /// How many invoices of the open pro still have something left to pay.
    /// </summary>
    private int OpenInvoiceCount => _ProAccount?.ProOpenInvoices?.Count(invoice => invoice.Remaining > 0) ?? 0;

    /// <summary>
    /// Kind, Percent and None fall back to the general discount title.
    /// </summary>
    private string DiscountTitle => _DiscountStep switch
    {
        DiscountStep.VipLevel => L["DiscountVipTitle"],
        DiscountStep.AutLevel => L["DiscountAutTitle"],
        DiscountStep.Offers => L["DiscountOffersTitle"],
        _ => L["DiscountTitle"],
    };

    private static string Show(string? value)
    {
        // Blank or whitespace values read as "N/A" on the card.
        return string.IsNullOrWhiteSpace(value) ? "N/A" : value;
    }

    private string Money(decimal? value)
    {
        // A null amount is formatted as zero.
        return Currency.Format(value.GetValueOrDefault());
    }

    private static string SirenOf(string? siret)
    {
        // Keeps only ASCII digits and returns the first nine, or an empty string when fewer than
        // nine exist; "123 456 789 00012" gives "123456789" and "1234" gives "".
        var digits = new string((siret ?? string.Empty).Where(char.IsAsciiDigit).ToArray());
        return digits.Length < 9 ? string.Empty : digits.Substring(0, 9);
    }

    // The stored birth date as the card shows it: empty for a year before 1900 (unset).
    private string StoredBirthDate => Line.BirdthDate.Year < 1900 ? string.Empty : Line.BirdthDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

    private static string Clean(string? value)
    {
        // Trims and turns null into an empty string, so the comparisons below treat null, empty
        // and whitespace-only values as equal.
        return value?.Trim() ?? string.Empty;
    }

    protected override async Task OnInitializedAsync()
    {
        // A card that may not read the customer sends no request and ends loading at once.
        if (!Allowed)
        {
            _Loading = false;
            return;
        }

        Services.ObservePermission(UserPermission.Customers, true, "CustomerRegisterCard.Access");
        var result = await CustomerApi.GetCustomerByIdApiAsync(Line.CustomerId);
        if (result is { IsSuccess: true, Data: { } customer })
        {
            _Customer = customer;
            // The account balance is requested only for professional customers; on failure
            // _ProAccount stays null and OpenInvoiceCount is zero.
            if (IsPro && await CustomerAccountApi.GetAccountBalanceApiAsync(customer.CustomerId) is { IsSuccess: true, Data: { } account })
            {
                _ProAccount = account;
            }

            var report = await CustomerApi.GetCustomerReportApiAsync(customer.CustomerId);
            if (report is { IsSuccess: true, Data: { } data })
            {
                _Report = data;
            }
        }
        else
        {
            // Uses the API's message when ForDisplay returns one, otherwise the localized
            // read-failure text.
            _Error = ApiMessages.ForDisplay(result?.ErrorMessage) ?? L["CustomerReadFailed"];
        }

        _Loading = false;
        // Editing starts only after a successful read, since StartEdit dereferences _Customer.
        if (StartEditing && _Customer != null)
        {
            StartEdit();
        }
    }

    private void StartEdit()
    {
        // Gender, names, phones, birth date and address come from Line, while company ids,
        // description, notes and emails come from the loaded customer; AltId1, AltId2 and AltId3
        // fill the Siret, Ape and VAT fields.
        var customer = _Customer!;
        _IsSociety = customer.IsSociety;
        (_Gender, _LastName, _FirstName) = (Clean(Line.Gender), Line.LastName, Line.FirstName);
        _BirthDate = StoredBirthDate;
        (_Siret, _Ape, _Vat) = (customer.AltId1, customer.AltId2, customer.AltId3);
        (_Description, _Notes) = (customer.Description, customer.AdditionnalInformation);
        (_Phone, _Mobile, _Email, _Email2) = (Line.Phone, Line.Mobile, customer.Email, customer.Email2);
        (_AddressLine1, _PostalCode, _City) = (Line.PrimaryAddressLine1, Line.PrimaryAddressPostalCode, Line.PrimaryAddressCity);
        _Message = null;
        // Resets the flag that Params toggles each time edit mode starts.
        _Params = false;
        _Editing = true;
    }

    /// <summary>
    /// Builds one clickable row per field with its label and its value; the row is disabled while
    /// saving. Fixed sequence numbers let Blazor's diffing match the same elements between renders.
    /// </summary>
    private RenderFragment FieldRow(CardField field) => builder =>
    {
        var value = FieldValue(field);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "cf-row");
        builder.AddAttribute(3, "disabled", _Saving);
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create(this, () => OpenField(field)));
        builder.OpenElement(5, "span");
        builder.AddContent(6, FieldLabel(field));
        builder.CloseElement();
        builder.OpenElement(7, "strong");
        builder.AddContent(8, Show(value));
        builder.CloseElement();
        builder.CloseElement();
    };

    private void OpenField(CardField field)
    {
        // No field opens while a save runs, matching the disabled row.
        if (_Saving)
        {
            return;
        }

        _TypingError = null;
        _Typing = field;
    }

    private string FieldLabel(CardField field)
    {
        // LastName reads as a company name for a society; a field without its own case uses its
        // enum name as the key, so PostalCode looks up "PostalCode".
        LocalizedString label = field switch
        {
            CardField.AddressLine1 => L["AddressLine1"],
            CardField.LastName => _IsSociety ? L["CompanyName"] : L["LastName"],
            CardField.Description => L["DescriptionCard"],
            CardField.Notes => L["Notes"],
            CardField.Phone => L["Phone1"],
            CardField.Mobile => L["Phone2"],
            CardField.Email => L["EmailOne"],
            CardField.Email2 => L["EmailTwo"],
            CardField.Ape => L["Ape"],
            _ => L[field.ToString()],
        };
        return label;
    }

    private static int MaxLength(CardField field)
    {
        // Maximum typed length per field; any field not listed gets 80.
        return field switch
        {
            CardField.Description or CardField.Notes => 512,
            CardField.Email or CardField.Email2 => 100,
            CardField.BirthDate => 10,
            CardField.Phone or CardField.Mobile => 30,
            _ => 80,
        };
    }

    private string FieldValue(CardField field)
    {
        // The default branch covers Email2, the only enum value not listed.
        var value = field switch
        {
            CardField.AddressLine1 => _AddressLine1,
            CardField.PostalCode => _PostalCode,
            CardField.City => _City,
            CardField.LastName => _LastName,
            CardField.FirstName => _FirstName,
            CardField.BirthDate => _BirthDate,
            CardField.Siret => _Siret,
            CardField.Ape => _Ape,
            CardField.VatNumber => _Vat,
            CardField.Description => _Description,
            CardField.Notes => _Notes,
            CardField.Phone => _Phone,
            CardField.Mobile => _Mobile,
            CardField.Email => _Email,
            _ => _Email2,
        };
        // Unset values become empty so Show renders them as "N/A".
        return value ?? string.Empty;
    }

    private Task SubmitFieldAsync(string value)
    {
        // A submit with no open field is ignored.
        if (_Typing is not { } field)
        {
            return Task.CompletedTask;
        }

        value = value.Trim();
        // An empty birth date is accepted and clears the date; a non-empty one must parse, or the
        // field stays open with _TypingError set.
        if (field == CardField.BirthDate && value.Length > 0 && !TryParseBirthDate(value, out _))
        {
            _TypingError = L["BirthDateInvalid"];
            return Task.CompletedTask;
        }

        // Both email fields are checked with CustomerSheet.IsValidEmail, also when the value is
        // empty.
        if ((field == CardField.Email || field == CardField.Email2) && !CustomerSheet.IsValidEmail(value))
        {
            _TypingError = L["InvalidEmail"];
            return Task.CompletedTask;
        }

        // Writes the trimmed value to the matching edit field; the default branch covers Email2.
        switch (field)
        {
            case CardField.AddressLine1:
                _AddressLine1 = value;
                break;
            case CardField.PostalCode:
                _PostalCode = value;
                break;
            case CardField.City:
                _City = value;
                break;
            case CardField.LastName:
                _LastName = value;
                break;
            case CardField.FirstName:
                _FirstName = value;
                break;
            case CardField.BirthDate:
                _BirthDate = value;
                break;
            case CardField.Siret:
                _Siret = value;
                break;
            case CardField.Ape:
                _Ape = value;
                break;
            case CardField.VatNumber:
                _Vat = value;
                break;
            case CardField.Description:
                _Description = value;
                break;
            case CardField.Notes:
                _Notes = value;
                break;
            case CardField.Phone:
                _Phone = value;
                break;
            case CardField.Mobile:
                _Mobile = value;
                break;
            case CardField.Email:
                _Email = value;
                break;
            default:
                _Email2 = value;
                break;
        }

        // The field closes only after a valid value, so errors keep the dialog open.
        _Typing = null;
        return Task.CompletedTask;
    }

    private static bool TryParseBirthDate(string text, out DateTime date)
    {
        // Accepts day/month/year with or without leading zeros, so "03/07/1985" and "3/7/1985"
        // both give 3 July 1985. Years before 1900 and dates after today are refused, in line with
        // StoredBirthDate treating earlier years as unset.
        return DateTime.TryParseExact(text, ["dd/MM/yyyy", "d/M/yyyy"], CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
            && date.Year >= 1900
            && date <= DateTime.Today;
    }

    private async Task BackAsync()
    {
        if (_Saving)
        {
            return;
        }

        // Outside edit mode Back closes the card. In edit mode it leaves without saving when
        // nothing changed, and otherwise saves; SaveAsync leaves edit mode only on success.
        if (!_Editing)
        {
            await OnClose.InvokeAsync();
            return;
        }

        if (!IsDirty())
        {
            _Editing = false;
            _Message = null;
            return;
        }

        await SaveAsync();
    }

    private Task DiscardAsync()
    {
        if (_Saving)
        {
            return Task.CompletedTask;
        }

        // The edit fields are not restored here; StartEdit refills them from Line and the customer
        // next time.
        _Editing = false;
        _Message = null;
        return Task.CompletedTask;
    }

    private bool PersonChanged()
    {
        // Compares trimmed edit values with Line, the birth date as dd/MM/yyyy text; a true result
        // makes SaveAsync send the person request.
        return Clean(_Gender) != Clean(Line.Gender)
            || Clean(_LastName) != Clean(Line.LastName)
            || Clean(_FirstName) != Clean(Line.FirstName)
            || Clean(_Phone) != Clean(Line.Phone)
            || Clean(_Mobile) != Clean(Line.Mobile)
            || Clean(_BirthDate) != Clean(StoredBirthDate);
    }

    private AddressEdit AddressChange()
    {
        return CustomerEditor.AddressChange(_AddressLine1, _PostalCode, _City, Line);
    }

    private CompanyEdit CompanyChange(Customer customer)
    {
        // The VAT number is sent as empty when the customer is not a society.
        return CustomerEditor.CompanyChange(customer, _Siret, _Ape, _IsSociety ? _Vat : string.Empty, _IsSociety);
    }

    private bool IsDirty()
    {
        var customer = _Customer;
        // A non-null address or company edit counts as a change; with no customer loaded, nothing
        // is dirty.
        return customer != null
            && (PersonChanged()
                || AddressChange() != null
                || CompanyChange(customer) != null
                || Clean(_Description) != Clean(customer.Description)
                || Clean(_Notes) != Clean(customer.AdditionnalInformation)
                || Clean(_Email) != Clean(customer.Email)
                || Clean(_Email2) != Clean(customer.Email2));
    }

    private async Task SaveAsync()
    {
        if (_Saving || _Customer is not { } customer)
        {
            return;
        }

        // Built before the person save; its contact name is replaced further down with a with
        // expression. Status, advertising and options slots stay null here, and the dedicated
        // methods below fill them.
        var edit = new CustomerEdit(_Description, customer.ContactName, _Email, _Email2, _Notes, null, CompanyChange(customer), AddressChange(), null, null);
        // A non-null result is a localizer key shown as the message, and nothing is sent.
        var invalid = CustomerEditor.Validate(edit);
        if (invalid != null)
        {
            _Message = L[invalid];
            return;
        }

        DateTime? birthDate = null;
        // A blank birth date is sent as null; text that does not parse stops the save.
        if (!string.IsNullOrWhiteSpace(_BirthDate))
        {
            if (!TryParseBirthDate(_BirthDate.Trim(), out var parsed))
            {
                _Message = L["BirthDateInvalid"];
                return;
            }

            birthDate = parsed;
        }

        Services.ObservePermission(UserPermission.Customers, true, "CustomerRegisterCard.Save");
        // Until the finally block, _Saving blocks the card's other saves and edits, and the caller
        // is told a save runs.
        _Saving = true;
        _Message = null;
        await SavingChanged.InvokeAsync(true);
        var contactName = customer.ContactName;
        CustomerSaveResult result;
        try
        {
            // The person request is sent only when a person field changed.
            if (PersonChanged())
            {
                var person = await CustomerApi.SavePersonApiAsync(new CustomerPersonRequest
                {
                    CustomerId = Line.CustomerId,
                    Gender = Clean(_Gender),
                    LastName = Clean(_LastName),
                    FirstName = Clean(_FirstName),
                    BirthDate = birthDate,
                    Phone = Clean(_Phone),
                    Mobile = Clean(_Mobile),
                }, default);
                if (person is not { IsSuccess: true, Data: { } saved })
                {
                    // Returning here still runs the finally block, so _Saving is cleared and
                    // reported false.
                    _Message = (person != null ? ApiMessages.ForDisplay(person.ErrorMessage) : null) ?? L["PersonNotSaved"];
                    return;
                }

                // Line takes the saved person values at once, so they stay even if the customer
                // save below fails. An empty birth date is stored as DateTime.MinValue, which
                // StoredBirthDate shows as empty.
                contactName = saved.ContactName;
                (Line.Gender, Line.LastName, Line.FirstName, Line.Phone, Line.Mobile) = (Clean(_Gender), Clean(_LastName), Clean(_FirstName), Clean(_Phone), Clean(_Mobile));
                Line.BirdthDate = birthDate ?? DateTime.MinValue;
            }

            // Saves the rest with the contact name returned by the person save, or the loaded one
            // when no person field changed.
            result = await Editor.SaveAsync(Line.CustomerId, edit with { ContactName = contactName }, default);
        }
        finally
        {
            // Clears the flag and notifies the caller even when a request throws.
            _Saving = false;
            await SavingChanged.InvokeAsync(false);
        }

        // A returned customer is applied to Line even when the result is not a success.
        if (result.Customer is { } updated)
        {
            _Customer = updated;
            (Line.Email, Line.Email2) = (updated.Email, updated.Email2);
            // The address goes to Line only when the edit carried one with a non-blank first line.
            if (edit.Address is { } address && !string.IsNullOrWhiteSpace(address.Line1))
            {
                (Line.PrimaryAddressLine1, Line.PrimaryAddressPostalCode, Line.PrimaryAddressCity) = (address.Line1.Trim(), address.PostalCode?.Trim(), address.City?.Trim());
            }

            Line.IsSociety = updated.IsSociety;
        }

        // Only success leaves edit mode. Otherwise the message lists the not-kept fields by their
        // localized labels, joined with ", ", or falls back to the result's error.
        if (result.IsSuccess)
        {
            _Editing = false;
        }
        else if (result.NotKept is { Count: > 0 } notKept)
        {
            _Message = L["NotKept", string.Join(", ", notKept.Select(NotKeptLabel))];
        }
        else
        {
            _Message = result.Error;
        }
    }

    private async Task ChangeStatusAsync()
    {
        // The confirmation closes first, so it disappears even when no change is made.
        _StatusConfirm = false;
        if (_Saving || _Customer is not { } customer)
        {
            return;
        }

        // Toggles the status: a status at or above Disabled becomes Active, and any lower one
        // becomes Disabled.
        var target = customer.Status >= ECustomerStatus.Disabled ? ECustomerStatus.Active : ECustomerStatus.Disabled;
        _Saving = true;
        await SavingChanged.InvokeAsync(true);
        CustomerSaveResult result;
        try
        {
            // Resends the stored description, contact name, emails and notes unchanged, with only
            // the status slot set.
            result = await Editor.SaveAsync(Line.CustomerId, new CustomerEdit(customer.Description, customer.ContactName, customer.Email, customer.Email2, customer.AdditionnalInformation, target, null, null, null, null), default);
        }
        finally
        {
            _Saving = false;
            await SavingChanged.InvokeAsync(false);
        }

        if (result.Customer is { } updated)
        {
            _Customer = updated;
            // Line takes back only the status.
            Line.Status = updated.Status;
        }

        // On failure, the message is the result's error, or the not-kept text naming the status
        // label.
        _Message = result.IsSuccess ? null : result.Error ?? L["NotKept", L["Status"].Value];
    }

    private Task ChooseAdvertisingAsync()
    {
        if (_Customer is not { } customer)
        {
            return Task.CompletedTask;
        }

        // Rebuilt on each open; SaveAdvertisingAsync reads the values "Mail" and "Sms" back.
        _AdvertisingOptions = [new ChoiceOption("Mail", null, null, "Mail"), new ChoiceOption("SMS", null, null, "Sms")];
        var selection = new List<ChoiceOption>();
        // The customer's current flags preselect the matching options.
        if (customer.HasAdvertisingOptionMail)
        {
            selection.Add(_AdvertisingOptions[0]);
        }

        if (customer.HasAdvertisingOptionSms)
        {
            selection.Add(_AdvertisingOptions[1]);
        }

        _AdvertisingSelection = selection;
        _AdvertisingVisible = true;
        return Task.CompletedTask;
    }

    private async Task SaveAdvertisingAsync(IReadOnlyList<ChoiceOption> chosen)
    {
        // The dialog closes before the checks, so it also closes when nothing is saved.
        _AdvertisingVisible = false;
        if (_Saving || _Customer is not { } customer)
        {
            return;
        }

        var option = ECustomerAdvertisingOption.None;
        foreach (var choice in chosen)
        {
            // Values are combined with bitwise or: "Mail" adds Mail and any other value adds Sms.
            // Both chosen gives Mail|Sms, and none chosen sends None.
            option |= choice.Value as string == "Mail" ? ECustomerAdvertisingOption.Mail : ECustomerAdvertisingOption.Sms;
        }

        _Saving = true;
        await SavingChanged.InvokeAsync(true);
        CustomerSaveResult result;
        try
        {
            // Only the advertising slot is set, as the option's integer value.
            result = await Editor.SaveAsync(Line.CustomerId, new CustomerEdit(customer.Description, customer.ContactName, customer.Email, customer.Email2, customer.AdditionnalInformation, null, null, null, (int)option, null), default);
        }
        finally
        {
            _Saving = false;
            await SavingChanged.InvokeAsync(false);
        }

        if (result.Customer is { } updated)
        {
            _Customer = updated;
        }

        _Message = result.IsSuccess ? null : result.Error ?? L["NotKept", L["Advertising"].Value];
    }

    private void OpenDiscountAsync()
    {
        // First discount step: NONE clears the discount options, VIP and AUT lead to a level list,
        // and REM leads to the special offers.
        _DiscountOptions =
        [
            new ChoiceOption(L["DiscountNone"], L["DiscountNoneNote"], null, "NONE"),
            new ChoiceOption("VIP", L["DiscountVipNote"], null, "VIP"),
            new ChoiceOption(L["DiscountAuto"], L["DiscountAutoNote"], null, "AUT"),
            new ChoiceOption(L["DiscountParam"], L["DiscountAutoNote"], null, "REM"),
        ];
        _DiscountSelection = Array.Empty<ChoiceOption>();
        _Message = null;
        _DiscountStep = DiscountStep.Kind;
    }

    private static ChoiceOption[] Levels(string prefix, string perso)
    {
        return
        [
            .. new[] { 5, 10, 20, 30, 50 }.Select(level => new ChoiceOption(prefix + level.ToString(), $"-{level}%", null, prefix + level.ToString())),
            new ChoiceOption(perso, "xx%", null, prefix),
        ];
    }

    private async Task DiscountChosenAsync(IReadOnlyList<ChoiceOption> chosen)
    {
        // The step is read and then reset, so the dialog closes unless a branch below sets the
        // next step.
        var step = _DiscountStep;
        _DiscountStep = DiscountStep.None;
        // An empty choice ends the dialog without saving, except in the Offers step, where it
        // clears every discount option.
        if (_Customer is not { } customer || (chosen.Count == 0 && step != DiscountStep.Offers))
        {
            return;
        }

        var manager = new CustomerOptionsManager(customer.Options);
        // Outside the Offers step, only the first chosen value is used.
        var code = chosen.Count > 0 ? chosen[0].Value as string ?? string.Empty : string.Empty;
        switch (step)
        {
            case DiscountStep.Kind:
                if (code == "VIP")
                {
                    _DiscountOptions = Levels("VIP", "VIP PERSO");
                    _DiscountStep = DiscountStep.VipLevel;
                    return;
                }

                if (code == "AUT")
                {
                    _DiscountOptions = Levels("AUT", "AUT PERSO");
                    _DiscountStep = DiscountStep.AutLevel;
                    return;
                }

                if (code == "REM")
                {
                    await OpenOffersAsync(manager);
                    return;
                }

                // Any other kind, such as NONE, removes all discount options and saves.
                manager.RemoveAllDiscountOptions();
                break;
            case DiscountStep.VipLevel:
            case DiscountStep.AutLevel:
                // The bare prefix from the personal entry leads to typing a percent instead of
                // saving.
                if (code == "VIP" || code == "AUT")
                {
                    _DiscountPercentCode = code;
                    _TypingError = null;
                    _DiscountStep = DiscountStep.Percent;
                    return;
                }

                // A level code such as "AUT20" is added to the customer's current options before
                // saving.
                manager.Add(code);
                break;
            case DiscountStep.Offers:
                // Replaces all discount options with the chosen offers.
                manager.RemoveAllDiscountOptions();
                foreach (var offer in chosen)
                {
                    manager.Add(offer.Value as string ?? string.Empty);
                }

                break;
        }

        // Saves the manager's text form as the customer's options.
        await SaveOptionsAsync(manager.ToString());
    }

    private async Task DiscountPercentAsync(string text)
    {
        if (_Customer is not { } customer)
        {
            return;
        }

        // A comma is accepted as the decimal separator, and the percent must be above 0 and at
        // most 100. "12,5" gives 12.5, and with "VIP" chosen the option "VIP12.5" is added; a
        // refusal keeps this step open with _TypingError set.
        if (!double.TryParse(text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var percent) || percent <= 0 || percent > 100)
        {
            _TypingError = L["DiscountPercentInvalid"];
            return;
        }

        _DiscountStep = DiscountStep.None;
        var manager = new CustomerOptionsManager(customer.Options);
        manager.Add(_DiscountPercentCode + percent.ToString(CultureInfo.InvariantCulture));
        await SaveOptionsAsync(manager.ToString());
    }

    private async Task OpenOffersAsync(CustomerOptionsManager manager)
    {
        // The config service is resolved only if registered; without it, or when its request
        // fails, no offers are found and the message says so.
        var config = Services.GetService(typeof(ConfigApiService)) as ConfigApiService;
        var result = config == null
            ? null
            : await config.GetConfigObjectAsync(new ConfigObjectFilter { Flags = ETransferConfigDataFlag.SpecialOffers });
        // Keeps only active discount offers aimed at customers.
        var offers = result is { IsSuccess: true, Data: { } data }
            ? (data.SpecialOffers ?? Array.Empty<SpecialOffer>())
                .Where(offer => offer.Target == ESpecialOfferTarget.Customer && offer.IsActive && offer.Type == ESpecialOfferType.Discount)
                .ToArray()
            : Array.Empty<SpecialOffer>();
        if (offers.Length == 0)
        {
            _Message = L["DiscountNoOffer"];
            return;
        }

        // Each value is the REM option code followed by the offer code, and the note lists the
        // offer's products; a missing name falls back to the code.
        _DiscountOptions = [.. offers.Select(offer => new ChoiceOption(offer.Name ?? offer.Code, offer.Products, null, CustomerOptionCodes.Option_REM + offer.Code))];
        // Offers already among the customer's discount options start selected.
        var existing = manager.GetAllDiscountOptions().Select(option => option.Option).ToHashSet();
        _DiscountSelection = [.. _DiscountOptions.Where(option => existing.Contains(option.Value as string ?? string.Empty))];
        _DiscountStep = DiscountStep.Offers;
    }

    /// <summary>
    /// Shared save for discount options: only the options slot is set, and the returned customer's
    /// options are copied to Line.
    /// </summary>
    private async Task SaveOptionsAsync(string options)
    {
        if (_Saving || _Customer is not { } customer)
        {
            return;
        }

        _Saving = true;
        await SavingChanged.InvokeAsync(true);
        CustomerSaveResult result;
        try
        {
            result = await Editor.SaveAsync(Line.CustomerId, new CustomerEdit(customer.Description, customer.ContactName, customer.Email, customer.Email2, customer.AdditionnalInformation, null, null, null, null, options), default);
        }
        finally
        {
            _Saving = false;
            await SavingChanged.InvokeAsync(false);
        }

        if (result.Customer is { } updated)
        {
            _Customer = updated;
            Line.Options = updated.Options;
        }

        // On failure, the message is the result's error, or the not-kept text naming the discount
        // label.
        _Message = result.IsSuccess ? null : result.Error ?? L["NotKept", L["DiscountButton"].Value];
    }

    private string NotKeptLabel(string key)
    {
        // Keys without an entry in S_NotKept appear as they are.
        return S_NotKept.TryGetValue(key, out var label) ? L[label].Value : key;
    }

    private void Params()
    {
        // StartEdit resets this flag to false.
        _Params = !_Params;
    }

    /// <summary>
    /// This and Individual set the edit's society flag, which changes the last-name label and
    /// whether the VAT number is sent.
    /// </summary>
    private void Provide()
    {
        _IsSociety = true;
    }

    private void Individual()
    {
        _IsSociety = false;
    }

    /// <summary>
    /// This and the following callbacks pass the bound Line to the matching catalogue callback.
    /// </summary>
    private Task PayInvoice()
    {
        return OnPayInvoice.InvokeAsync(Line);
    }

    private Task BillAsync()
    {
        return OnBill.InvokeAsync(Line);
    }

    private Task CancelSettlement()
    {
        return OnCancelSettlement.InvokeAsync(Line);
    }

    private Task Account()
    {
        return OnAccount.InvokeAsync(Line);
    }

    private Task Tickets()
    {
        return OnTickets.InvokeAsync(Line);
    }

    private Task Fidelity()
    {
        return OnFidelity.InvokeAsync(Line);
    }

    /// <summary>
    /// Only opens the confirmation; ChangeStatusAsync makes the change.
    /// </summary>
    private void AskStatus()
    {
        _StatusConfirm = true;
    }

    private void CloseTyping()
    {
        _Typing = null;
    }

    private void CancelStatus()
    {
        _StatusConfirm = false;
    }

    private void CancelAdvertising()
    {
        _AdvertisingVisible = false;
    }

    /// <summary>
    /// This and CancelDiscount close the discount dialog without saving.
    /// </summary>
    private void CloseDiscount()
    {
        _DiscountStep = DiscountStep.None;
    }

    private void CancelDiscount()
    {
        _DiscountStep = DiscountStep.None;
    }

    /// <summary>
    /// Names each editable card field; FieldValue and SubmitFieldAsync map it to its edit variable,
    /// MaxLength to its length, and FieldLabel to its label.
    /// </summary>
    private enum CardField
    {
        AddressLine1 = 0,
        PostalCode = 1,
        City = 2,
        LastName = 3,
        FirstName = 4,
        BirthDate = 5,
        Siret = 6,
        Ape = 7,
        VatNumber = 8,
        Description = 9,
        Notes = 10,
        Phone = 11,
        Mobile = 12,
        Email = 13,
        Email2 = 14,
    }

    /// <summary>
    /// Kind leads to VipLevel or AutLevel, which can lead to Percent, or leads to Offers; None
    /// means the dialog is closed.
    /// </summary>
    private enum DiscountStep
    {
        None = 0,
        Kind = 1,
        VipLevel = 2,
        AutLevel = 3,
        Percent = 4,
        Offers = 5,
    }
}
