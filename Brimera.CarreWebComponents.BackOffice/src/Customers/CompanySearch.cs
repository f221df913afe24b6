using System.Net.Http;
using System.Text.Json;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>Une entreprise trouvée dans l'annuaire des entreprises.</summary>
public sealed record CompanyDetails(
    string CompanyName,
    string Siret,
    string Ape,
    string VatNumber,
    string LegalCategory,
    string AddressLine1,
    string PostalCode,
    string City);

/// <summary>Les entreprises trouvées ; <see cref="Unavailable"/> quand l'annuaire n'a pas répondu.</summary>
public sealed record CompanySearchResult(IReadOnlyList<CompanyDetails> Companies, bool Unavailable);

/// <summary>Fiche d'une entreprise cliente en cours de saisie, avant sa création.</summary>
public sealed class CompanyCustomerDraft
{
    public string CompanyName { get; set; } = string.Empty;
    public string Siret { get; set; } = string.Empty;
    public string Ape { get; set; } = string.Empty;
    public string VatNumber { get; set; } = string.Empty;
    public string LegalCategory { get; set; } = string.Empty;
    public string AddressLine1 { get; set; } = string.Empty;
    public string PostalCode { get; set; } = string.Empty;
    public string City { get; set; } = string.Empty;
    /// <summary>Société assujettie à la TVA.</summary>
    public bool IsSociety { get; set; }
}

/// <summary>
/// Recherche dans l'annuaire des entreprises (API publique officielle, recherche-entreprises.api.gouv.fr),
/// par nom, SIREN ou SIRET ; le client HTTP et son adresse sont posés à l'enregistrement.
/// </summary>
public sealed class CompanySearch(HttpClient client)
{
    private const int PageSize = 10;

    public async Task<CompanySearchResult> SearchAsync(string query, CancellationToken cancellationToken = default)
    {
        try
        {
            using HttpResponseMessage response = await client.GetAsync(
                $"search?q={Uri.EscapeDataString(query.Trim())}&page=1&per_page={PageSize}", cancellationToken);
            if (!response.IsSuccessStatusCode)
                return new CompanySearchResult([], true);
            using JsonDocument document = JsonDocument.Parse(await response.Content.ReadAsStreamAsync(cancellationToken));
            return new CompanySearchResult(Read(document.RootElement), false);
        }
        catch (Exception exception) when (exception is HttpRequestException or JsonException
                                              || exception is OperationCanceledException && !cancellationToken.IsCancellationRequested)
        {
            // No answer (network, timeout) or an unreadable one: the directory is unavailable.
            return new CompanySearchResult([], true);
        }
    }

    /// <summary>Les entreprises d'une réponse de l'annuaire (« results »), avec leur siège.</summary>
    public static IReadOnlyList<CompanyDetails> Read(JsonElement root)
    {
        if (!root.TryGetProperty("results", out JsonElement results) || results.ValueKind != JsonValueKind.Array)
            return [];
        List<CompanyDetails> companies = [];
        foreach (JsonElement result in results.EnumerateArray())
        {
            JsonElement head = result.TryGetProperty("siege", out JsonElement siege) && siege.ValueKind == JsonValueKind.Object ? siege : default;
            string street = string.Join(" ", new[] { Text(head, "numero_voie"), Text(head, "indice_repetition"), Text(head, "type_voie"), Text(head, "libelle_voie") }
                .Where(part => part.Length > 0));
            companies.Add(new CompanyDetails(
                Text(result, "nom_complet") is { Length: > 0 } name ? name : Text(result, "nom_raison_sociale"),
                Text(head, "siret"),
                Text(head, "activite_principale") is { Length: > 0 } ape ? ape : Text(result, "activite_principale"),
                VatNumberOf(Text(result, "siren")),
                Text(result, "nature_juridique"),
                street,
                Text(head, "code_postal"),
                Text(head, "libelle_commune")));
        }
        return companies;
    }

    /// <summary>Numéro de TVA intracommunautaire français d'un SIREN : FR, clé (12 + 3 × (SIREN mod 97)) mod 97, SIREN.</summary>
    public static string VatNumberOf(string siren)
    {
        if (siren.Length != 9 || !long.TryParse(siren, out long number))
            return string.Empty;
        long key = (12 + 3 * (number % 97)) % 97;
        return $"FR{key:00}{siren}";
    }

    private static string Text(JsonElement element, string name) =>
        element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out JsonElement value)
            ? value.ValueKind switch
            {
                JsonValueKind.String => value.GetString()?.Trim() ?? string.Empty,
                JsonValueKind.Number => value.GetRawText(),
                _ => string.Empty,
            }
            : string.Empty;
}
