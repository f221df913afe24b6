using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// Création d'un client depuis le back-office : par son identifiant (ou le code de sa carte), ou
/// comme entreprise tirée de l'annuaire.
/// </summary>
public sealed class CustomerCreation(CustomerApiService customerApi)
{
    /// <summary>
    /// Le texte est-il le code d'une carte client ? Comme à la caisse : des chiffres, dont les deux
    /// premiers sont un des préfixes client du lecteur de codes-barres ; le numéro de compte est alors
    /// le code lui-même.
    /// </summary>
    public static bool TryGetAccountNumber(string text, BarCodeReaderOptions? options, out string accountNumber)
    {
        accountNumber = string.Empty;
        string code = text?.Trim() ?? string.Empty;
        if (code.Length < 2 || !code.All(char.IsAsciiDigit) || options?.Customer_Prefixes is not { Length: > 0 } prefixes
            || !prefixes.Contains(code[..2], StringComparison.Ordinal))
            return false;
        accountNumber = code;
        return true;
    }

    /// <summary>Crée le client de cet identifiant ; un code de carte client devient aussi son numéro de compte.</summary>
    public Task<ApiResult<Customer>> CreateAsync(string login, BarCodeReaderOptions? options)
    {
        var customer = new Customer { CustomerId = Guid.NewGuid(), Login = login };
        if (TryGetAccountNumber(login, options, out string accountNumber))
            customer.AccountNumber = accountNumber;
        return customerApi.SaveCustomerApiAsync(customer);
    }

    /// <summary>
    /// Crée (ou complète) le client d'une entreprise ; ses identifiants sont incomplets quand le
    /// SIRET, le code APE ou, pour une société, le numéro de TVA manquent.
    /// </summary>
    public async Task<CompanyCreationResult> CreateCompanyAsync(CompanyCustomerDraft draft, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();
        string siret = new(draft.Siret.Where(char.IsAsciiDigit).ToArray());
        ApiResult<Customer> result = await customerApi.UpsertFromSireneApiAsync(new CustomerUpsertPayload
        {
            IsSociety = draft.IsSociety,
            Siren = siret.Length >= 9 ? siret[..9] : siret,
            CompanyName = draft.CompanyName.Trim(),
            AddressLine1 = draft.AddressLine1.Trim(),
            PostalCode = draft.PostalCode.Trim(),
            City = draft.City.Trim(),
            NafCode = draft.Ape.Trim(),
            LegalCategory = draft.LegalCategory.Trim(),
            VatNumber = draft.VatNumber.Trim(),
        });
        if (result is not { IsSuccess: true, Data: { } customer })
            return new CompanyCreationResult(null, result?.ErrorMessage.ForDisplay() ?? string.Empty, false);
        bool incomplete = siret.Length != 14 || string.IsNullOrWhiteSpace(draft.Ape)
                          || draft.IsSociety && string.IsNullOrWhiteSpace(draft.VatNumber);
        return new CompanyCreationResult(customer, null, incomplete);
    }
}
