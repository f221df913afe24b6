using System.Text.RegularExpressions;

namespace RenriLia.Plus.Contracts.FiscalArchives;

public static partial class FiscalArchiveVersion
{
    /// <summary>
    /// Version 4.8 is the first whose archives can carry grand cumul sections.
    /// </summary>
    public const int GrandCumulsMajor = 4;
    public const int GrandCumulsMinor = 8;

    /// <summary>Reads the leading major and minor numbers of the metadata version. Missing or
    /// unrecognizable metadata versions fall back on whether either grand cumul section is present.</summary>
    [GeneratedRegex(@"^\s*[vV]?(?<major>\d+)\.(?<minor>\d+)")]
    private static partial Regex LeadingNumbers();

    public static (int Major, int Minor)? Of(ParsedFiscalArchive archive)
    {
        var match = LeadingNumbers().Match(archive.Metadata.GetValueOrDefault("Version") ?? string.Empty);
        // Leading text such as "v4.10-beta" reads as (4, 10): the numbers are compared as
        // integers, not as decimals.
        return match.Success
            && int.TryParse(match.Groups["major"].Value, out var major)
            && int.TryParse(match.Groups["minor"].Value, out var minor)
            ? (major, minor)
            : null;
    }

    public static bool IsGrandCumulsEra((int Major, int Minor) version)
        => version.Major > GrandCumulsMajor
            || (version.Major == GrandCumulsMajor && version.Minor >= GrandCumulsMinor);

    /// <summary>
    /// A known version decides on its own, even when the sections say otherwise. Without one, the
    /// presence of any grand cumul row is the evidence.
    /// </summary>
    public static bool CanCarryGrandCumuls(ParsedFiscalArchive archive)
        => Of(archive) is { } version
            ? IsGrandCumulsEra(version)
            : archive.Rows("Grand_cumul_transaction").Count + archive.Rows("Grand_cumul_paiement").Count > 0;
}
