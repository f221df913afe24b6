using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// Outils de texte partagés par l'agent et ses clients.
/// </summary>
public static class AgentText
{
    /// <summary>Le texte en minuscules et sans accents, chaque suite de caractères qui ne sont ni
    /// lettres ni chiffres ramenée à un blanc unique.</summary>
    public static string Flatten(string text)
    {
        // Decomposing to FormD splits accented letters into a base letter plus combining marks, so
        // dropping the marks turns "é" into "e" and "Unité" flattens to "unite".
        var sb = new StringBuilder(text.Length);
        // Starting as true drops separators before the first letter or digit, so no leading blank
        // is written.
        var space = true;
        foreach (var c in text.Normalize(NormalizationForm.FormD))
        {
            if (CharUnicodeInfo.GetUnicodeCategory(c) is UnicodeCategory.NonSpacingMark)
                continue;

            if (char.IsLetterOrDigit(c))
            {
                sb.Append(char.ToLowerInvariant(c));
                space = false;
            }
            else if (!space)
            {
                sb.Append(' ');
                space = true;
            }
        }
        // Trim removes the one blank a trailing run of separators leaves, e.g. "Titre :" gives
        // "titre".
        return sb.ToString().Trim();
    }

    /// <summary>
    /// Les variantes orales ou épelées, ramenées au nom écrit des produits de la plateforme.
    /// </summary>
    public static string Normalize(string text)
    {
        // Rules apply in array order, each to the output of the one before.
        foreach (var (pattern, wrote) in S_Names)
            text = pattern.Replace(text, wrote);
        return text;
    }

    /// <summary>
    /// Each pattern allows one or two "e"/"é" and a plural "s", so "carree pos" and "carrés pôle"
    /// both become "CarréPOS".
    /// </summary>
    private static readonly (Regex Pattern, string Wrote)[] S_Names =
    [
        (new Regex(@"\bcarr[ée]{1,2}s?[\s,.\-]*(?:pos\w{0,2}|paus\w{0,2}|peau\w?|pot\w?|paul\w?|pau|po|p[ôo]le?)\b", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant), "CarréPOS"),
        (new Regex(@"\bcarr[ée]{1,2}s?[\s,.\-]*(?:web|ouaib|ouèb)[\s\-]*app\b", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant), "CarréWebApp"),
        (new Regex(@"\bcarr[ée]{1,2}s?[\s,.\-]*connect\b", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant), "CarréConnect"),
    ];
}
