using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Services;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Net.Mail;


namespace Brimera.CarreWebComponents.BackOffice.Customers
{
    /// <summary>
    /// Applies the back office picture to an edit of the customer.
    /// </summary>
    public sealed class CustomerEditor
    {
        private readonly CustomerApiService customerApi;

        /// <summary>
        /// Builds the editor around the API that saves the customer.
        /// </summary>
        public CustomerEditor(CustomerApiService api)
        {
            // The editor holds no other state, so one instance can serve several saves.
            customerApi = api;
        }

        /// <summary>
        /// Fetches the customer, applies the edit and returns the saved record.
        /// A new first address is added once the customer is saved, then the customer is read again.
        /// </summary>
        public async Task<CustomerSaveResult> SaveAsync(Guid customerId, CustomerEdit edit, CancellationToken cancellationToken = default)
        {
            var result = await customerApi.GetCustomerByIdApiAsync(customerId);
            // A null result, a failed call and a success without data are all treated as a failed
            // fetch, and nothing is saved.
            if (result is not { IsSuccess: true } || result.Data is null)
            {
                // When the API gives no displayable error text, a fixed message is shown instead.
                return new(null, ApiMessages.ForDisplay(result?.ErrorMessage) ?? "La caisse ne répond pas.");
            }
            var customer = result.Data;
            Apply(customer, edit);

            // The whole fetched customer is sent back, so fields the edit does not touch keep
            // their server values.
            var saved = await customerApi.SaveCustomerApiAsync(customer, cancellationToken);
            if (saved is not { IsSuccess: true })
            {
                return new(null, ApiMessages.ForDisplay(saved?.ErrorMessage) ?? "La caisse ne répond pas.");
            }

            string? placeMessage = null;
            // A blank first line means no address is added. Validate already refuses an address
            // whose first line is blank, so this only skips the step when no address edit was
            // sent.
            if (edit.Address is { } address && !string.IsNullOrWhiteSpace(address.Line1))
            {
                // Each save posts a new address with a fresh identifier, and the country is always
                // FRANCE. The address is added only after the customer save succeeded, so a failed
                // customer save never leaves an orphan address.
                var places = await customerApi.AddPrimaryAddressApiAsync(customerId, new Address
                {
                    AddressId = Guid.NewGuid(),
                    AddressLine1 = address.Line1.Trim(),
                    PostalCode = address.PostalCode?.Trim(),
                    City = address.City?.Trim(),
                    Country = "FRANCE",
                }, cancellationToken);
                // A failed address leaves the customer saved. The failure is only reported through
                // the returned message.
                if (places is not { IsSuccess: true })
                {
                    placeMessage = ApiMessages.ForDisplay(places?.ErrorMessage) ?? "La caisse ne répond pas.";
                }
            }

            // The customer is read again so the result shows what the server actually kept,
            // including the address just added, rather than what was sent.
            var refreshed = await customerApi.GetCustomerByIdApiAsync(customerId);
            if (refreshed is { IsSuccess: true, Data: not null })
            {
                // Mismatches are only reported when the address went through. If the address
                // failed, its message takes priority and the field check is skipped.
                if (placeMessage is null)
                {
                    var missing = Mismatches(edit, refreshed.Data);
                    return missing.Count > 0 ? new(refreshed.Data, null, missing) : new(refreshed.Data, null);
                }
                return new(refreshed.Data, placeMessage);
            }
            // When the re-read fails, the saved record is returned, or the edited local copy if
            // the save returned no data. If the address also failed, the result carries no
            // customer even though the customer save succeeded.
            return placeMessage is null ? new(saved.Data ?? customer) : new(null, placeMessage);
        }

        /// <summary>
        /// Why the address cannot be saved as entered. Null when there is no address or it may be saved.
        /// </summary>
        public static string? AddressRefusal(AddressEdit? address) => address is null || !string.IsNullOrWhiteSpace(address.Line1)
            ? null
            : "AddressRequired";

        /// <summary>
        /// Why the company block cannot be saved as entered, a company asks for a VAT number and a VAT number for a
        /// valid SIRET.
        /// </summary>
        public static string? CompanyRefusal(bool isSociety, string? vatNumber, string? siret) =>
            isSociety && string.IsNullOrWhiteSpace(vatNumber) ? "VatRequired"
            : !string.IsNullOrWhiteSpace(vatNumber) && !SirenHelper.IsValid(siret ?? string.Empty) ? "SiretInvalid"
            : null;

        /// <summary>
        /// Why the sheet cannot be saved as it stands, in the order the back office stops the cashier. Null when it
        /// can.
        /// </summary>
        public static string? Validate(CustomerEdit edit) =>
            !CustomerSheet.IsValidEmail(edit.Email) || !CustomerSheet.IsValidEmail(edit.Email2) ? "InvalidEmail"
            : edit.Company is { } company && CompanyRefusal(company.IsSociety, company.VatNumber, company.Siret) is { } anomaly ? anomaly
            : AddressRefusal(edit.Address);

        /// <summary>
        /// What to send for the company block, null when nothing of it changed.
        /// </summary>
        public static CompanyEdit? CompanyChange(Customer current, string? siret, string? ape, string? vatNumber, bool isSociety) =>
            isSociety != current.IsSociety || !Same(siret, current.AltId1) || !Same(ape, current.AltId2) || !Same(vatNumber, current.AltId3)
                ? new CompanyEdit(siret, ape, vatNumber, isSociety)
                : null;

        /// <summary>
        /// What to send for the first address, null when nothing of it changed.
        /// </summary>
        public static AddressEdit? AddressChange(string? line1, string? postalCode, string? city, CustomerLine current) =>
            !Same(line1, current.PrimaryAddressLine1) || !Same(postalCode, current.PrimaryAddressPostalCode) || !Same(city, current.PrimaryAddressCity)
                ? new AddressEdit(line1, postalCode, city)
                : null;

        /// <summary>
        /// Null, empty and whitespace count as equal, and surrounding spaces are ignored, so "
        /// 75001" matches "75001". Otherwise the comparison is case-sensitive.
        /// </summary>
        private static bool Same(string? left, string? right) => string.Equals(left?.Trim() ?? string.Empty, right?.Trim() ?? string.Empty, StringComparison.Ordinal);

        /// <summary>
        /// Moves an edit into the back office picture of the customer.
        /// </summary>
        public static void Apply(Customer customer, CustomerEdit edit)
        {
            customer.Description = edit.Description;
            customer.ContactName = edit.ContactName;
            customer.Email = edit.Email;
            customer.Email2 = edit.Email2;
            customer.AdditionnalInformation = edit.Information;
            if (edit.Status is { } status)
            {
                customer.Status = status;
            }
            if (edit.Advertising is { } advertising)
            {
                customer.ExtraI1 = advertising;
            }
            if (edit.Options is { } options)
            {
                customer.Options = options;
            }
            if (edit.Company is { } company)
            {
                customer.AltId1 = company.Siret?.Trim();
                // Dots are removed from the APE code, so "47.11F" is stored as "4711F". Mismatches
                // strips dots from the sent value the same way, so this change is not reported as
                // a loss.
                customer.AltId2 = company.Ape?.Trim().Replace(".", string.Empty);
                customer.AltId3 = company.VatNumber?.Trim();
                // A VAT number makes the customer a company.
                customer.IsSociety = company.IsSociety || !string.IsNullOrWhiteSpace(customer.AltId3);
            }
        }

        /// <summary>
        /// The fields sent whose new value the API did not keep, by name.
        /// </summary>
        public static List<string> Mismatches(CustomerEdit edit, Customer kept)
        {
            var missing = new List<string>();
            Compare("Description", edit.Description, kept.Description);
            Compare("ContactName", edit.ContactName, kept.ContactName);
            Compare("Email", edit.Email, kept.Email);
            Compare("Email2", edit.Email2, kept.Email2);
            Compare("AdditionnalInformation", edit.Information, kept.AdditionnalInformation);
            // Status and Advertising are checked only when the edit set them, mirroring Apply,
            // which leaves them untouched when null.
            if (edit.Status is { } status && kept.Status != status)
            {
                missing.Add("Status");
            }
            if (edit.Advertising is { } advertising && kept.ExtraI1 != advertising)
            {
                missing.Add("Advertising");
            }
            // Options are compared exactly, without trimming, and a null stored value counts as
            // empty.
            if (edit.Options is { } options && !string.Equals(kept.Options ?? string.Empty, options, StringComparison.Ordinal))
            {
                missing.Add("Options");
            }
            if (edit.Company is { } company)
            {
                // Company identifiers are compared only when a company block was sent. Otherwise
                // Apply did not touch them.
                Compare("Siret", company.Siret, kept.AltId1);
                Compare("Ape", company.Ape?.Replace(".", string.Empty), kept.AltId2);
                Compare("VatNumber", company.VatNumber, kept.AltId3);
            }
            return missing;

            void Compare(string name, string? sent, string? stored)
            {
                // Values are trimmed and null counts as empty, matching how Apply trims the
                // company fields. A server that blanks a field the cashier left empty is therefore
                // not reported.
                if (!string.Equals(sent?.Trim() ?? string.Empty, stored?.Trim() ?? string.Empty, StringComparison.Ordinal))
                {
                    missing.Add(name);
                }
            }
        }
    }

    /// <summary>
    /// One section of the card, in the order of the visual.
    /// </summary>
    /// <param name="Title">The heading of the section.</param>
    /// <param name="Fields">The fields of the section.</param>
    /// <param name="Expanded">True when the section opens on its own with a sheet.</param>
    /// <param name="CarriesProActions">True when the section holds the professional's contextual actions.</param>
    public sealed record CustomerSection(
        string Title,
        IReadOnlyList<CustomerField> Fields,
        bool Expanded = true,
        bool CarriesProActions = false)
    {
        /// <summary>
        /// The fields that have a value, plus the editable ones when editing.
        /// </summary>
        public IEnumerable<CustomerField> Visible(bool editing) => Fields.Where(field => field.HasValue || editing && field.IsEditable);

        /// <summary>
        /// The labels of the fields that have nothing to show.
        /// </summary>
        public IEnumerable<string> EmptyLabels() => Fields.Where(field => !field.HasValue).Select(field => field.Label);

        /// <summary>
        /// True when there is something to show for this mode.
        /// </summary>
        public bool IsVisible(bool editing) => Visible(editing).Any();
    }

    /// <summary>
    /// One value of the card and the way it is read and edited.
    /// </summary>
    public sealed class CustomerField
    {
        /// <summary>
        /// Builds a field.
        /// </summary>
        public CustomerField(string label, Func<string?> read, Action<string?>? write = null, CustomerFieldKind kind = CustomerFieldKind.Text, string colorClass = "")
        {
            // Read is called again each time HasValue or IsValid is asked, so the field always
            // reflects the current value rather than a copy.
            Label = label;
            Read = read;
            // A null writer makes the field read-only. Visible then shows it only when it has a
            // value, even while editing.
            Write = write;
            Kind = kind;
            ColorClass = colorClass;
        }

        /// <summary>
        /// The label shown next to the value.
        /// </summary>
        public string Label { get; }
        /// <summary>
        /// Reads the current value.
        /// </summary>
        public Func<string?> Read { get; }
        /// <summary>
        /// Writes the typed value, null when the field is not editable.
        /// </summary>
        public Action<string?>? Write { get; }
        /// <summary>
        /// How the value is shown and edited.
        /// </summary>
        public CustomerFieldKind Kind { get; }
        /// <summary>
        /// The scale class of a balance.
        /// </summary>
        public string ColorClass { get; }

        /// <summary>
        /// True when the cashier can type this field.
        /// </summary>
        public bool IsEditable => Write is not null;
        /// <summary>
        /// True when there is something to show.
        /// </summary>
        public bool HasValue => !string.IsNullOrWhiteSpace(Read());

        /// <summary>
        /// True when the value can be saved, an email field must hold an address.
        /// </summary>
        public bool IsValid()
        {
            return Kind != CustomerFieldKind.Email || CustomerSheet.IsValidEmail(Read());
        }
    }

    /// <summary>
    /// The parts of the customer sheet that can be checked outside the page.
    /// </summary>
    public static class CustomerSheet
    {
        /// <summary>
        /// A blank value or a well formed address.
        /// </summary>
        public static bool IsValidEmail(string? value) => string.IsNullOrWhiteSpace(value) || MailAddress.TryCreate(value.Trim(), out var address) && address.Address == value.Trim();

        /// <summary>
        /// True when the account has a professional invoice left to settle.
        /// </summary>
        public static bool CanSettleInvoice(CustomerAccountResult? account) => account?.ProOpenInvoices is { Length: > 0 };

        /// <summary>
        /// True when the account has a professional amount overdue.
        /// </summary>
        public static bool CanRemind(CustomerAccountResult? account) => account is not null && account.ProOverdue > 0;
    }
}
