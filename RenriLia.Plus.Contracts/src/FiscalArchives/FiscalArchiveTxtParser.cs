/*
 * Turns the text of a fiscal archive into a ParsedFiscalArchive and converts its date, amount and
 * rate fields. Parse reads key/value metadata lines first, then hands the index of the first
 * non-metadata line to ParseSections. ParseSections collects named tab-separated tables, each with
 * a header line and rows, ending at a "Fin_" marker line. Rows that fall short of the headers by
 * one field and end in the tip and excess columns are repaired by SplitJoinedTipAndExcess.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace RenriLia.Plus.Contracts.FiscalArchives;

public static class FiscalArchiveTxtParser
{
    private const string FiscalDateFormat = "yyyyMMddHHmmss";
    public const string TipColumn = "MontantPourboire";
    public const string ExcessColumn = "MontantExcedent";

    /// <summary>
    /// Each amount has a comma and exactly three decimals, so "1,500-0,250" splits into "1,500" and
    /// "-0,250".
    /// </summary>
    private static readonly Regex S_JoinedTipAndExcess =
        new(@"^(-?\d+,\d{3})(-?\d+,\d{3})?$", RegexOptions.CultureInvariant);

    /// <summary>Splits a tip column that holds the tip and the excess joined, telling the fields apart by their format.</summary>
    private static void SplitJoinedTipAndExcess(Dictionary<string, string> row)
    {
        var match = S_JoinedTipAndExcess.Match(row.GetValueOrDefault(TipColumn) ?? string.Empty);
        if (!match.Success)
            return;
        if (match.Groups[2].Success)
        {
            row[TipColumn] = match.Groups[1].Value;
            row[ExcessColumn] = match.Groups[2].Value;
            return;
        }
        // A lone amount that is nonzero and has the same sign as Montant is taken to be the
        // excess. With Montant "10,000" and tip "0,500", the tip is cleared and "0,500" moves to
        // the excess column. Zero, or an amount of the opposite sign, stays as the tip.
        var amount = ParseAmount(match.Groups[1].Value);
        if (amount != decimal.Zero && Math.Sign(amount) == Math.Sign(ParseAmount(row.GetValueOrDefault("Montant"))))
        {
            row[TipColumn] = string.Empty;
            row[ExcessColumn] = match.Groups[1].Value;
        }
    }

    public static ParsedFiscalArchive Parse(string text, string fileName)
    {
        var archive = new ParsedFiscalArchive { FileName = fileName };

        var lines = (text ?? string.Empty).Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

        var index = ParseMetadata(archive, lines);

        ParseSections(archive, lines, index);
        return archive;
    }

    public static bool TryParseFiscalDate(string value, out DateTime date)
        => DateTime.TryParseExact(value, FiscalDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);

    public static string FormatFiscalDate(string value, string format = "dd/MM/yyyy HH:mm:ss")
    {
        // Blank values show "N/A". Values that do not parse as yyyyMMddHHmmss are returned
        // unchanged.
        if (string.IsNullOrWhiteSpace(value))
            return "N/A";
        return TryParseFiscalDate(value, out var date)
            ? date.ToString(format, CultureInfo.CurrentCulture)
            : value;
    }

    /// <summary>
    /// Multiplies the parsed amount by 100, so "0,200" gives 20.000.
    /// </summary>
    public static decimal ParseVatRate(string value) => ParseAmount(value) * 100;

    /// <summary>Parses the archive's amounts: comma as decimal separator, invariant culture, or <see cref="decimal.Zero"/> if unparseable.</summary>
    public static decimal ParseAmount(string? value)
        => decimal.TryParse(value?.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var amount)
            ? amount
            : 0m;

    private static int ParseMetadata(ParsedFiscalArchive archive, string[] lines)
    {
        var index = 0;
        while (index < lines.Length)
        {
            var line = lines[index].Trim();
            if (string.IsNullOrWhiteSpace(line))
            {
                index++;
                continue;
            }

            var separatorIndex = line.IndexOf(':');
            // A line with no colon, or one that starts with a colon, ends the metadata.
            if (separatorIndex <= 0)
                break;

            var key = line[..separatorIndex].Trim();
            var value = line[(separatorIndex + 1)..].Trim();

            // A section title such as "Ventes :" has an empty value, so the metadata stops there
            // and the title is left for ParseSections. A later duplicate key overwrites the
            // earlier one.
            if (value.Length == 0)
                break;

            archive.Metadata[key] = value;
            index++;
        }

        return index;
    }

    private static void ParseSections(ParsedFiscalArchive archive, string[] lines, int index)
    {
        string? tableEndPrefix = null;
        List<Dictionary<string, string>>? currentRows = null;
        List<string>? currentHeaders = null;
        List<int>? currentWidths = null;

        while (index < lines.Length)
        {
            // Only line breaks are trimmed, not tabs. Leading or trailing empty fields therefore
            // still count as columns.
            var line = lines[index].Trim(['\r', '\n']);

            if (string.IsNullOrWhiteSpace(line))
            {
                index++;
                continue;
            }

            if (line.EndsWith(" :", StringComparison.Ordinal))
            {
                // A repeated section name replaces the earlier table and its headers and widths.
                var tableName = line[..^2].Trim();
                currentRows = new List<Dictionary<string, string>>();
                archive.Sections[tableName] = currentRows;
                archive.SectionHeaders[tableName] = new List<string>();
                currentWidths = [];
                archive.SectionRowWidths[tableName] = currentWidths;
                tableEndPrefix = "Fin_" + tableName.ToLowerInvariant() + ".";
                currentHeaders = null;
                index++;

                // The line right after a title is always taken as the header line. If it is blank,
                // currentHeaders stays null and the section's rows are skipped until its end
                // marker.
                if (index < lines.Length)
                {
                    var headerLine = lines[index].Trim(['\r', '\n']);
                    if (!string.IsNullOrWhiteSpace(headerLine))
                    {
                        currentHeaders = headerLine.Split('\t')
                                                   .Select(header => header.Trim())
                                                   .ToList();
                        archive.SectionHeaders[tableName] = currentHeaders;
                    }
                    index++;
                }
                continue;
            }

            // The marker is matched against the lowercased section name, so section "Ventes" ends
            // at a line starting "Fin_ventes.". Lines outside any section are ignored.
            if (tableEndPrefix != null && line.StartsWith(tableEndPrefix, StringComparison.Ordinal))
            {
                tableEndPrefix = null;
                currentRows = null;
                currentHeaders = null;
                currentWidths = null;
                index++;
                continue;
            }

            if (currentRows != null && currentHeaders != null)
            {
                var values = line.Split('\t');
                // Records each row's raw field count, even when it differs from the header count.
                currentWidths?.Add(values.Length);
                var row = new Dictionary<string, string>(currentHeaders.Count, StringComparer.OrdinalIgnoreCase);

                // Missing trailing fields become empty strings and extra fields are dropped.
                // Headers that differ only in case share one key, so the last of them wins.
                for (var j = 0; j < currentHeaders.Count; j++)
                    row[currentHeaders[j]] = j < values.Length ? values[j].Trim() : string.Empty;

                // A row one field short of headers ending in the tip and excess columns
                // carries both amounts joined in the tip column.
                if (values.Length == currentHeaders.Count - 1
                    && currentHeaders.Count >= 2
                    && currentHeaders[^2].Equals(TipColumn, StringComparison.OrdinalIgnoreCase)
                    && currentHeaders[^1].Equals(ExcessColumn, StringComparison.OrdinalIgnoreCase))
                    SplitJoinedTipAndExcess(row);

                currentRows.Add(row);
            }

            index++;
        }
    }
}
