/*
 * Shows a customer card that loads a customer by id and, for professional customers, also loads
 * the account balance; a failed customer read only sets an error text. Edit mode copies the
 * customer's fields and the primary address of Line into string buffers, and SetFieldValueAsync
 * writes typed input into the buffer selected by _Field. SaveAsync builds a CustomerEdit from the
 * buffers, validates it, then saves through the lazily created editor while signalling start and
 * end through SavingChanged. A returned customer replaces the card's copy and may update the
 * address on the caller's Line; a partial save lists the fields the server did not keep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>Fiche client : lecture du compte, puis édition des coordonnées usuelles.</summary>
[Authorize]
public partial class CustomerCard : ComponentBase
{
    /// <summary>Champs éditables de la fiche, affichés dans l'ordre du formulaire.</summary>
    private enum CardField
    {
        Description,
        ContactName,
        Email,
        Email2,
        Siret,
        Ape,
        VatNumber,
        /// <summary>
        /// The three address fields have no entry in S_NotKept, so a not-kept key for them is shown
        /// as the raw key.
        /// </summary>
        AddressLine1,
        PostalCode,
        City
    }

    /// <summary>Champ de la fiche pour chaque clé renvoyée comme non conservée par le serveur.</summary>
    private static readonly Dictionary<string, CardField> S_NotKept = new()
    {
        ["Description"] = CardField.Description,
        ["ContactName"] = CardField.ContactName,
        ["Email"] = CardField.Email,
        ["Email2"] = CardField.Email2,
        ["Siret"] = CardField.Siret,
        ["Ape"] = CardField.Ape,
        ["VatNumber"] = CardField.VatNumber
    };

    /// <summary>Éditeur créé à la première utilisation.</summary>
    private CustomerEditor _Editor;

    /// <summary>
    /// Built on first access, after injection has set CustomerApi, and reused for every later save.
    /// </summary>
    private CustomerEditor Editor => _Editor ??= new CustomerEditor(CustomerApi);

    private Customer _Customer;
    private CustomerAccountResult _ProAccount;
    /// <summary>
    /// Buffer that SetFieldValueAsync writes to; StartEdit resets it to Description.
    /// </summary>
    private CardField _Field;
    private string _Error;
    private string _Message;
    /// <summary>
    /// _Loading is cleared once the customer read finishes, whether it succeeded or not.
    /// </summary>
    private bool _Editing, _Saving, _Loading = true;
    /// <summary>
    /// The address buffers are filled from Line at initialization; the others are filled only by
    /// StartEdit.
    /// </summary>
    private string _Description, _ContactName, _Email, _Email2, _Siret, _Ape, _Vat, _AddressLine1, _PostalCode, _City;

    [Parameter, EditorRequired]
    public CustomerLine Line { get; set; } = new();

    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>Signale le début et la fin de l'enregistrement, pour figer les autres actions de la page.</summary>
    [Parameter]
    public EventCallback<bool> SavingChanged { get; set; }

    [Inject]
    private IServiceProvider Services { get; set; }

    [Inject]
    private CustomerAccountApiService CustomerAccountApi { get; set; }

    [Inject]
    private CustomerApiService CustomerApi { get; set; }

    [Inject]
    private IStringLocalizer<CustomersText> L { get; set; }

    [Inject]
    private EstablishmentCurrency Currency { get; set; }

    /// <summary>
    /// False while no customer is loaded; otherwise decided by CustomerKind from IsSociety.
    /// </summary>
    private bool IsPro => _Customer is { } c && CustomerKind.IsProfessional(c.IsSociety);

    /// <summary>
    /// Null, empty or whitespace-only values all display as "N/A".
    /// </summary>
    private static string Text(string value) =>
        string.IsNullOrWhiteSpace(value) ? "N/A" : value;

    /// <summary>Montant dans la devise de l'établissement, zéro s'il est absent.</summary>
    private string Money(decimal? value) => Currency.Format(value ?? 0);

    protected override async Task OnInitializedAsync()
    {
        // Observed before any customer data is requested.
        Services.ObservePermission(
            UserPermission.CRM_Customer,
            true,
            "CustomerCard.Access");

        _AddressLine1 = Line.PrimaryAddressLine1;
        _PostalCode = Line.PrimaryAddressPostalCode;
        _City = Line.PrimaryAddressCity;

        ApiResult<Customer> result = await CustomerApi.GetCustomerByIdApiAsync(Line.CustomerId);

        // A null result, a failure flag or missing data all count as a failed read.
        if (result is not null && result.IsSuccess && result.Data is { } customer)
        {
            _Customer = customer;

            // The balance is fetched only for professional customers; a failed balance read leaves
            // _ProAccount null and sets no error.
            if (IsPro)
            {
                ApiResult<CustomerAccountResult> balance = await CustomerAccountApi
                    .GetAccountBalanceApiAsync(customer.CustomerId);

                if (balance is not null && balance.IsSuccess && balance.Data is { } account)
                {
                    _ProAccount = account;
                }
            }
        }
        else
        {
            // The displayable server message wins; the localized fallback is used when ForDisplay
            // returns null.
            _Error = ApiMessages.ForDisplay(result?.ErrorMessage) ?? L["CustomerReadFailed"];
        }

        _Loading = false;
    }

    /// <summary>
    /// AddressLine1 uses the "Address" key; other fields use the enum name, so PostalCode looks up
    /// "PostalCode".
    /// </summary>
    private string FieldLabel(CardField field) => (field switch
    {
        CardField.Description => L["Description"],
        CardField.AddressLine1 => L["Address"],
        _ => L[field.ToString()]
    });

    /// <summary>
    /// A null buffer is returned as an empty string; City is the default arm.
    /// </summary>
    private string FieldValue(CardField field) => field switch
    {
        CardField.Description => _Description,
        CardField.ContactName => _ContactName,
        CardField.Email => _Email,
        CardField.Email2 => _Email2,
        CardField.Siret => _Siret,
        CardField.Ape => _Ape,
        CardField.VatNumber => _Vat,
        CardField.AddressLine1 => _AddressLine1,
        CardField.PostalCode => _PostalCode,
        _ => _City
    } ?? string.Empty;

    private Task SetFieldValueAsync(string value)
    {
        // Input is dropped during a save so the buffers keep matching the edit being sent.
        if (_Saving)
        {
            return Task.CompletedTask;
        }

        // Only the buffer selected by _Field changes; any value not listed falls to City.
        switch (_Field)
        {
            case CardField.Description:
                _Description = value;
                break;
            case CardField.ContactName:
                _ContactName = value;
                break;
            case CardField.Email:
                _Email = value;
                break;
            case CardField.Email2:
                _Email2 = value;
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
            case CardField.AddressLine1:
                _AddressLine1 = value;
                break;
            case CardField.PostalCode:
                _PostalCode = value;
                break;
            default:
                _City = value;
                break;
        }

        return Task.CompletedTask;
    }

    /// <summary>Touche entrée dans la saisie : enregistre comme le bouton de confirmation.</summary>
    private Task OnKeyUpAsync(KeyboardEventArgs args) =>
        args.Key == "Enter" ? SaveAsync() : Task.CompletedTask;

    private void StartEdit()
    {
        // Expects _Customer to be loaded, since its members are read directly.
        var customer = _Customer;
        _Description = customer.Description;
        _ContactName = customer.ContactName;
        _Email = customer.Email;
        _Email2 = customer.Email2;
        // Siret, APE and VAT come from AltId1, AltId2 and AltId3.
        _Siret = customer.AltId1;
        _Ape = customer.AltId2;
        _Vat = customer.AltId3;
        // The address comes from Line, which SaveAsync updates after a save, not from the
        // customer.
        _AddressLine1 = Line.PrimaryAddressLine1;
        _PostalCode = Line.PrimaryAddressPostalCode;
        _City = Line.PrimaryAddressCity;
        _Field = CardField.Description;
        // Clears any message left by a previous save attempt.
        _Message = null;
        _Editing = true;
    }

    /// <summary>Confirme la fiche : l'enregistre en mode édition, la ferme en mode lecture.</summary>
    private Task ConfirmAsync() => _Editing ? SaveAsync() : OnClose.InvokeAsync();

    /// <summary>Abandonne l'édition (sans rien enregistrer, la modale reste ouverte) ou, en lecture, ferme la fiche.</summary>
    private Task CancelAsync()
    {
        // Cancel does nothing while a save is running.
        if (_Saving)
        {
            return Task.CompletedTask;
        }

        if (!_Editing)
        {
            return OnClose.InvokeAsync();
        }

        // Buffers are left as typed; the next StartEdit reloads them.
        _Editing = false;
        _Message = null;
        return Task.CompletedTask;
    }

    private async Task SaveAsync()
    {
        // Stops a second save, for example Enter followed by the confirm button, and any save
        // before a customer is loaded.
        if (_Saving || _Customer is not { } snapshot)
        {
            return;
        }

        // Additional information and IsSociety are passed on unchanged from the loaded snapshot.
        var edit = new CustomerEdit(
            _Description,
            _ContactName,
            _Email,
            _Email2,
            snapshot.AdditionnalInformation,
            null,
            CustomerEditor.CompanyChange(snapshot, _Siret, _Ape, _Vat, snapshot.IsSociety),
            CustomerEditor.AddressChange(
                _AddressLine1,
                _PostalCode,
                _City,
                Line),
            null,
            null);

        // Validate returns a resource key on failure or null when the edit is acceptable.
        string invalid = CustomerEditor.Validate(edit);

        if (invalid is not null)
        {
            _Message = L[invalid];
            return;
        }

        // Observed again right before the write, separately from the access check.
        Services.ObservePermission(
            UserPermission.CRM_Customer,
            true,
            "CustomerCard.Save");

        _Saving = true;
        _Message = null;
        await SavingChanged.InvokeAsync(true);

        CustomerSaveResult result;

        // The finally block clears _Saving and sends SavingChanged(false) even if the save throws;
        // the exception then skips the steps below.
        try
        {
            result = await Editor.SaveAsync(Line.CustomerId, edit);
        }
        finally
        {
            _Saving = false;
            await SavingChanged.InvokeAsync(false);
        }

        // A customer can come back even when the save is not a full success, so the card is
        // refreshed first.
        if (result.Customer is { } saved)
        {
            _Customer = saved;

            // Line changes only when a non-blank first line was sent, and the sent values are
            // stored trimmed.
            if (edit.Address is { } sent && !string.IsNullOrWhiteSpace(sent.Line1))
            {
                Line.PrimaryAddressLine1 = sent.Line1.Trim();
                Line.PrimaryAddressPostalCode = sent.PostalCode?.Trim();
                Line.PrimaryAddressCity = sent.City?.Trim();
            }

            // Buffers are resynchronised from Line whether or not it changed.
            _AddressLine1 = Line.PrimaryAddressLine1;
            _PostalCode = Line.PrimaryAddressPostalCode;
            _City = Line.PrimaryAddressCity;
        }

        // Only a full success leaves edit mode; otherwise the form stays open with a message.
        if (result.IsSuccess)
        {
            _Editing = false;
        }
        else if (result.NotKept is { Count: > 0 } notKept)
        {
            // For not-kept keys ["Email", "Other"], the text joins the localized Email label and
            // the raw "Other" as "label, Other".
            _Message = L["NotKept", string.Join(", ", notKept.Select(key =>
                S_NotKept.TryGetValue(key, out CardField field) ? FieldLabel(field) : key))];
        }
        else
        {
            // Without a not-kept list, the editor's error text is shown as is.
            _Message = result.Error;
        }
    }
}
