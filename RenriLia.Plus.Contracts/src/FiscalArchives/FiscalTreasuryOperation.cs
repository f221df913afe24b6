/*
 * Gathers every row from archive sections whose name starts with the till-operation prefix and
 * tags it with its section name and a display category. The category comes from the section name's
 * suffix, looked up in a fixed table or else turned into a capitalized form. The rows are then
 * returned sorted.
 */
namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>One till operation: a row of an <c>Operation_tresorerie_*</c> section, with its section name and category.</summary>
public sealed record FiscalTreasuryOperation(string Section, string Category, Dictionary<string, string> Row);

/// <summary>Reads an archive's till operations (<c>Operation_tresorerie_*</c>) into flat records, ordered by <c>GDH</c> then <c>Numero_operation</c>.</summary>
public static class FiscalTreasuryReader
{
    public const string SectionPrefix = "Operation_tresorerie";

    private static readonly Dictionary<string, string> S_Categories = new(StringComparer.OrdinalIgnoreCase)
    {
        ["avoir"]         = "Avoir",
        ["avance"]        = "Avance",
        ["cartecadeau"]   = "Carte cadeau",
        ["cartekdo"]      = "Carte KDO",
        ["afacturer"]     = "À facturer",
        ["compteclient"]  = "Compte client",
        ["facture"]       = "Facture",
    };

    public static IReadOnlyList<FiscalTreasuryOperation> Operations(ParsedFiscalArchive archive)
    {
        var ops = new List<FiscalTreasuryOperation>();
        foreach (var section in archive.Sections
                     .Where(section => IsTreasurySection(section.Key)))
        {
            ops.AddRange(section.Value.Select(row => new FiscalTreasuryOperation(section.Key, CategoryOf(section.Key), row)));
        }
        // Keys are compared as raw ordinal strings, and a row without GDH gives null, which sorts
        // before any value. OrderBy is stable, so rows with equal keys keep section-then-row
        // order.
        return ops.OrderBy(operation => operation.Row.GetValueOrDefault("GDH"), StringComparer.Ordinal)
                  .ThenBy(operation => operation.Row.GetValueOrDefault("Numero_operation"), StringComparer.Ordinal)
                  .ToList()
                  .AsReadOnly();
    }

    public static bool IsTreasurySection(string sectionName)
        => sectionName.StartsWith(SectionPrefix, StringComparison.OrdinalIgnoreCase);

    public static string CategoryOf(string sectionName)
    {
        // Leading underscores after the prefix are stripped, so a name that is only the prefix
        // plus underscores counts as plain treasury.
        var suffix = sectionName.Length > SectionPrefix.Length ? sectionName[SectionPrefix.Length..].TrimStart('_') : string.Empty;
        if (suffix.Length == 0) return "Trésorerie";
        // Example: "Operation_tresorerie_carte_kdo" gives the suffix "carte_kdo", which is not in
        // the table, so the result is "Carte kdo".
        return S_Categories.TryGetValue(suffix, out var name) ? name : char.ToUpperInvariant(suffix[0]) + suffix[1..].Replace('_', ' ');
    }
}
