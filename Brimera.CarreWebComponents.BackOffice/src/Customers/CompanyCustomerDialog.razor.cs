/*
 * Runs a back-office Blazor dialog that creates a company customer in two stages. First the user
 * types a query and searches companies, then either picks a result or starts manual entry, so the
 * one input switches from the query to one draft field at a time. Picking or manual entry fills
 * the shared draft, and creation sends that draft to the creation service and reports the customer
 * through OnCreated. A cancellation source tied to the component's lifetime is cancelled on
 * dispose, and _Disposed stops late results from being applied. _Saving blocks edits, repeat
 * creation and cancel while a save runs.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.Objects;
using Brimera.Objects.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

[Authorize]
public partial class CompanyCustomerDialog : ComponentBase, IDisposable
{
    readonly CompanyCustomerDraft _Draft = new CompanyCustomerDraft();
    readonly CancellationTokenSource _Lifetime = new CancellationTokenSource();
    IReadOnlyList<CompanyDetails> _Companies = Array.Empty<CompanyDetails>();
    CompanyField _Field = CompanyField.CompanyName;
    /// <summary>
    /// Set once creation returns a customer. After that, the create action only raises OnCreated
    /// again and cancel is ignored, so the draft is never submitted twice.
    /// </summary>
    Customer _Created;
    string _Query = string.Empty;
    string _Error;
    string _Notice;
    bool _Editing;
    bool _Searching;
    bool _Saving;
    bool _Disposed;

    [Parameter]
    public EventCallback<Customer> OnCreated { get; set; }

    [Parameter]
    public EventCallback OnCancel { get; set; }

    [Parameter]
    public EventCallback<bool> SavingChanged { get; set; }

    /// <summary>
    /// In search mode the input shows the query; in editing mode it shows the draft field chosen by
    /// _Field.
    /// </summary>
    string ActiveValue => !_Editing ? _Query : FieldValue(_Field);
    string ActiveLabel => !_Editing ? (string)L["CompanyQuery"] : FieldLabel(_Field);

    string FieldLabel(CompanyField field)
    {
        // AddressLine1 uses the "Address" resource key, and every other field uses its enum name
        // as the key.
        return (string)L[field == CompanyField.AddressLine1 ? "Address" : field.ToString()];
    }

    string FieldValue(CompanyField field)
    {
        switch (field)
        {
            case CompanyField.CompanyName: return _Draft.CompanyName;
            case CompanyField.Siret: return _Draft.Siret;
            case CompanyField.Ape: return _Draft.Ape;
            case CompanyField.VatNumber: return _Draft.VatNumber;
            case CompanyField.AddressLine1: return _Draft.AddressLine1;
            case CompanyField.PostalCode: return _Draft.PostalCode;
            default: return _Draft.City;
        }
    }

    Task SetActiveValueAsync(string value)
    {
        // Typing is ignored while a save is in flight, so the draft being sent does not change
        // under it.
        if (_Saving)
            return Task.CompletedTask;
        if (!_Editing)
        {
            _Query = value;
            return Task.CompletedTask;
        }

        switch (_Field)
        {
            case CompanyField.CompanyName: _Draft.CompanyName = value; break;
            case CompanyField.Siret: _Draft.Siret = value; break;
            case CompanyField.Ape: _Draft.Ape = value; break;
            case CompanyField.VatNumber: _Draft.VatNumber = value; break;
            case CompanyField.AddressLine1: _Draft.AddressLine1 = value; break;
            case CompanyField.PostalCode: _Draft.PostalCode = value; break;
            case CompanyField.City: _Draft.City = value; break;
        }
        return Task.CompletedTask;
    }

    Task OnKeyUpAsync(KeyboardEventArgs args)
    {
        // Enter creates only in editing mode; in search mode this handler does nothing.
        if (args.Key != "Enter" || !_Editing)
            return Task.CompletedTask;
        return CreateAsync();
    }

    async Task SearchAsync()
    {
        if (_Searching)
            return;

        // Old results and notice are cleared before the length check, so a rejected query also
        // leaves an empty list.
        _Companies = Array.Empty<CompanyDetails>();
        _Notice = null;
        // The trimmed query must have at least 3 characters: "  ab " trims to 2, shows the
        // too-short notice and never calls the service.
        if (_Query.Trim().Length < 3)
        {
            _Notice = (string)L["CompanyQueryTooShort"];
            return;
        }

        _Searching = true;
        try
        {
            var result = await CompanySearch.SearchAsync(_Query, _Lifetime.Token);
            if (_Disposed)
                return;
            _Companies = result.Companies;
            // An unavailable service takes precedence over an empty result; a non-empty result
            // clears the notice.
            _Notice = result.Unavailable ? L["CompanySearchUnavailable"].Value
                : _Companies.Count == 0 ? L["NoCompany"].Value : null;
        }
        catch (OperationCanceledException) when (_Lifetime.IsCancellationRequested)
        {
        }
        finally
        {
            _Searching = false;
        }
    }

    void StartManual()
    {
        _Draft.CompanyName = _Query.Trim();
        _Field = CompanyField.CompanyName;
        _Editing = true;
        _Error = null;
    }

    void PickCompany(CompanyDetails company)
    {
        _Draft.CompanyName = company.CompanyName;
        _Draft.Siret = company.Siret;
        _Draft.Ape = company.Ape;
        _Draft.VatNumber = company.VatNumber;
        _Draft.LegalCategory = company.LegalCategory;
        _Draft.AddressLine1 = company.AddressLine1;
        _Draft.PostalCode = company.PostalCode;
        _Draft.City = company.City;
        // Only a picked company is marked IsSociety; manual entry leaves the flag as it was.
        _Draft.IsSociety = true;
        _Field = CompanyField.CompanyName;
        _Editing = true;
        _Error = null;
    }

    async Task CreateAsync()
    {
        if (_Saving)
            return;

        if (_Created != null)
        {
            await OnCreated.InvokeAsync(_Created);
            return;
        }

        if (!_Editing)
            return;

        _Saving = true;
        // The parent gets true here and false in the finally block, so it sees the save end even
        // when creation throws.
        await SavingChanged.InvokeAsync(true);
        try
        {
            var created = await Creation.CreateCompanyAsync(_Draft, _Lifetime.Token);
            if (_Disposed)
                return;
            _Error = created.Error;
            if (created.Customer == null)
                return;
            _Created = created.Customer;
            // With incomplete identifiers the customer is kept and the error is shown. OnCreated
            // then waits until the user confirms again, which goes through the _Created branch.
            if (!created.IdentifiersIncomplete)
                await OnCreated.InvokeAsync(created.Customer);
        }
        finally
        {
            _Saving = false;
            await SavingChanged.InvokeAsync(false);
        }
    }

    Task CancelAsync()
    {
        return _Saving || _Created != null ? Task.CompletedTask : OnCancel.InvokeAsync();
    }

    public void Dispose()
    {
        _Disposed = true;
        // Cancelling before disposing lets pending calls observe the token; SearchAsync swallows
        // only the cancellation caused here.
        _Lifetime.Cancel();
        _Lifetime.Dispose();
    }

    enum CompanyField
    {
        CompanyName,
        Siret,
        Ape,
        VatNumber,
        AddressLine1,
        PostalCode,
        City
    }
}
