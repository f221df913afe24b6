/*
 * Extracts POS fiscal configuration events from parsed archives and keeps them as a JSON history
 * sorted by timestamp. FromArchive filters both journal sections for event code 907 and hands each
 * row's date and text to Parse, which drops malformed rows. Merge reads the stored JSON, appends
 * records with unseen timestamps, and AsOf picks the one in force at a given moment.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// Fiscal configuration in force on a POS (Caisse Enregistreuse), as recorded in the fiscal archives.
/// </summary>
public sealed record CaisseFiscalConfiguration(
  DateTime At,
  bool VatOnDebits,
  int TaxRegime,
  [property: JsonPropertyName("TransactionCategory")] int DefaultOperationCategory,
  string Currency)
{
  public const string PreferenceKey = "CaisseFiscalConfiguration";
  public const string EventCode = "907";
  private const string Version = "CONFIG v1";

  public static readonly string[] JournalSections = ["Piste_audit", "Journal_technique"];

  /// <summary>
  /// Rows that Parse rejects become null, and OfType removes them.
  /// </summary>
  public static IReadOnlyList<CaisseFiscalConfiguration> FromArchive(ParsedFiscalArchive archive) =>
    JournalSections
      .SelectMany(archive.Rows)
      .Where(row => string.Equals(
        row.GetValueOrDefault("Code_operation")?.Trim(), EventCode, StringComparison.Ordinal))
      .Select(row => Parse(row.GetValueOrDefault("Date_operation"), row.GetValueOrDefault("Information_complementaire")))
      .OfType<CaisseFiscalConfiguration>()
      .OrderBy(configuration => configuration.At)
      .ToList();

  /// <summary>
  /// Returns the latest configuration at or before the given time, or null if none qualifies.
  /// </summary>
  public static CaisseFiscalConfiguration? AsOf(IEnumerable<CaisseFiscalConfiguration> configurations, DateTime at) =>
    configurations
      .Where(configuration => configuration.At <= at)
      .OrderBy(configuration => configuration.At)
      .LastOrDefault();

  // Expected layout: "CONFIG v1 SIRET <siret> TVA <regime> DEBITS <0|1> DEVISE <code> CATEGORIE <n>".
  public static CaisseFiscalConfiguration? Parse(string? date, string? context)
  {
    // After trimming, the date must be exactly 14 digits, from year down to seconds; anything else
    // yields null.
    if (!DateTime.TryParseExact(date?.Trim(), "yyyyMMddHHmmss",
          global::System.Globalization.CultureInfo.InvariantCulture, global::System.Globalization.DateTimeStyles.None,
          out var at))
    {
      return null;
    }

    var tokens = (context ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Empty entries are dropped, so repeated spaces are tolerated; the SIRET value at index 3 is
    // neither checked nor kept, NumberStyles.None rejects signs, and tokens past the twelfth are
    // ignored.
    if (tokens.Length < 12 || tokens[0] + " " + tokens[1] != Version
        || tokens[2] != "SIRET" || tokens[4] != "TVA" || tokens[6] != "DEBITS" || tokens[8] != "DEVISE"
        || tokens[10] != "CATEGORIE"
        || tokens[7] is not ("0" or "1")
        || !int.TryParse(tokens[5], global::System.Globalization.NumberStyles.None,
            global::System.Globalization.CultureInfo.InvariantCulture, out var regime)
        || !int.TryParse(tokens[11], global::System.Globalization.NumberStyles.None,
            global::System.Globalization.CultureInfo.InvariantCulture, out var category))
    {
      return null;
    }

    return new CaisseFiscalConfiguration(at, tokens[7] == "1", regime, category, tokens[9]);
  }

  public static IReadOnlyList<CaisseFiscalConfiguration> Read(string? json)
  {
    if (string.IsNullOrWhiteSpace(json))
    {
      return [];
    }

    try
    {
      // A JSON null and malformed text both yield an empty list.
      return (JsonSerializer.Deserialize<List<CaisseFiscalConfiguration>>(json) ?? [])
        .OrderBy(configuration => configuration.At)
        .ToList();
    }
    catch (JsonException)
    {
      return [];
    }
  }

  /// <summary>The stored history after adding the configurations found in the analyzed archives.</summary>
  public static string? Merge(string? storedJson, IEnumerable<CaisseFiscalConfiguration> found)
  {
    var history = Read(storedJson).ToList();
    // Matching is by timestamp only: a found entry sharing At with a stored one is skipped even if
    // its fields differ, while duplicates inside found are all kept.
    var added = found.Where(item => history.All(known => known.At != item.At)).ToList();
    // Null means there is nothing new to store.
    return added.Count == 0
      ? null
      : JsonSerializer.Serialize(history.Concat(added).OrderBy(configuration => configuration.At).ToList());
  }
}
