/*
 * Reads, checks and fingerprints accounting export mappings. Text is first normalised by removing
 * a leading BOM and turning CR and CRLF into LF, so parsing and the SHA-256 fingerprint do not
 * depend on how line ends were saved. Validate parses the text, then the internal overload walks
 * accounts, modes, rules with their entries, and controls. It collects errors, which make the
 * mapping invalid, and warnings, which do not. The number and class rules here are also used by
 * ExportMappingAccountsEditor when numbers are edited.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Brimera.Objects.Api.Universal.Payloads;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects.Accounting;

/// <summary>Lecture, vérification et sérialisation d'un mapping d'export comptable.</summary>
public static class ExportMappingFile
{
    /// <summary>Empreinte SHA-256 du fichier, sur texte normalisé fin de ligne LF.</summary>
    public static string Fingerprint(string json)
    {
        // Text that differs only by CRLF versus LF, or by a leading BOM, gives the same
        // 64-character lowercase hex fingerprint.
        var normalized = Normalize(json);
        using (var sha = SHA256.Create())
        {
            // The text is encoded as UTF-8 without a byte-order mark, so the hash covers only the
            // normalised characters.
            var bytes = sha.ComputeHash(new UTF8Encoding(false).GetBytes(normalized));
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }
    }

    /// <summary>Normalise les fins de ligne (CRLF, CR → LF) pour l'empreinte.</summary>
    public static string Normalize(string json)
        => (json ?? string.Empty).TrimStart('\uFEFF').Replace("\r\n", "\n").Replace('\r', '\n');

    /// <summary>Lecture du mapping. Lève une exception sur du JSON illisible.</summary>
    public static ExportMapping Parse(string json)
        => JsonConvert.DeserializeObject<ExportMapping>(Normalize(json));

    /// <summary>Sérialisation présentable, fins de ligne LF.</summary>
    public static string Serialize(ExportMapping mapping)
        => JsonConvert.SerializeObject(mapping, Newtonsoft.Json.Formatting.Indented).Replace("\r\n", "\n");

    /// <summary>Vérification vocabulaire + référentiel national.</summary>
    public static ExportMappingValidationResult Validate(string json)
    {
        var result = new ExportMappingValidationResult();
        ExportMapping mapping;
        try
        {
            // Only JsonException is caught here; other exceptions from deserialisation reach the
            // caller.
            mapping = Parse(json);
        }
        catch (JsonException ex)
        {
            result.Errors.Add("JSON illisible : " + ex.Message);
            return result;
        }
        // Deserialisation yields null for text holding only the JSON literal null.
        if (mapping == null)
        {
            result.Errors.Add("fichier vide");
            return result;
        }
        // Profil, Empreinte and IsValid are set only on this path; the early returns above do not
        // assign them.
        Validate(mapping, result);
        result.Profil = mapping.Meta?.Profil;
        result.Empreinte = Fingerprint(json);
        result.IsValid = result.Errors.Count == 0;
        return result;
    }

    internal static void Validate(ExportMapping m, ExportMappingValidationResult r)
    {
        // Errors are collected rather than thrown, so one call reports every problem found in the
        // mapping.
        if (m.Meta == null || string.IsNullOrWhiteSpace(m.Meta.Profil))
            r.Errors.Add("meta.profil absent");
        // Schema 1 is the only version accepted.
        if (m.Meta != null && m.Meta.Schema != 1)
            r.Errors.Add("schéma " + m.Meta.Schema + " non pris en charge (attendu : " + 1 + ")");
        var families = new HashSet<string>(ExportFamilyReader.KnownFamilies());
        // Entries' journal codes are checked against this set; duplicate codes are reported
        // separately below.
        var journals = new HashSet<string>(m.Journaux.Select(j => j.Code));
        if (m.Journaux.GroupBy(j => j.Code).Any(g => g.Count() > 1))
            r.Errors.Add("journaux : code en double");
        // Each duplicated account code yields one error, whatever the number of repeats.
        foreach (var duplicate in m.Comptes.GroupBy(c => c.Code).Where(g => g.Count() > 1))
            r.Errors.Add("comptes : paramètre « " + duplicate.Key + " » défini deux fois");
        foreach (var c in m.Comptes)
        {
            // A row without a code or a number gets this single error and skips the checks below.
            if (string.IsNullOrWhiteSpace(c.Code) || string.IsNullOrWhiteSpace(c.Numero))
            {
                r.Errors.Add("comptes : un paramètre sans code ou sans numéro");
                continue;
            }
            // The third-party placeholder is exempt from the readability and class checks, but
            // still needs a known nature.
            var auxiliary = ExportMappingAccountsEditor.IsAuxiliary(c.Numero);
            var number = AccountNumber.Clean(c.Numero);
            if (!auxiliary && !IsReadableNumber(number))
                r.Errors.Add("comptes : « " + c.Code + " » a un numéro illisible (« " + c.Numero + " »)");
            // The class check runs only when the nature is known and the number starts with a
            // digit. A number such as "A123" therefore gets only the readability error.
            if (string.IsNullOrEmpty(c.Nature) || !_Natures.Contains(c.Nature))
                r.Errors.Add("comptes : « " + c.Code + " » a une nature inconnue (« " + c.Nature + " »)");
            else if (!auxiliary && char.IsDigit(number[0]) && !ClassMatches(c.Nature, number))
                r.Errors.Add("comptes : « " + c.Code + " » (" + c.Numero + ") ne peut pas être de nature " + c.Nature + " : classe de compte incompatible");
            // Numbers starting with a listed prefix give a warning, not an error, so the mapping
            // can still be valid.
            if (_UnknownPcg.Any(p => number.StartsWith(p, StringComparison.Ordinal)))
                r.Warnings.Add("comptes : « " + c.Code + " » (" + c.Numero + ") n'existe pas au plan comptable général 2025");
        }
        // These are the codes defined in the account block; modes and entry templates may refer
        // only to these.
        var codes = new HashSet<string>(m.Comptes.Select(c => c.Code));
        foreach (var mode in m.Modes)
        {
            // A mode needs a type and must name a defined account code. A null Compte is compared
            // as an empty string.
            if (string.IsNullOrWhiteSpace(mode.Type) || !codes.Contains(mode.Compte ?? string.Empty))
                r.Errors.Add("modes : « " + mode.Type + " » cite le paramètre « " + mode.Compte + " » qui n'est pas défini");
        }
        foreach (var g in m.Regles.GroupBy(x => x.Id).Where(g => g.Count() > 1))
            r.Errors.Add("règles : identifiant « " + g.Key + " » en double");
        // Each rule is checked even when its id is missing, and its messages carry the id as a
        // prefix.
        foreach (var rule in m.Regles)
        {
            var where = "règle " + rule.Id + " : ";
            if (string.IsNullOrWhiteSpace(rule.Id))
                r.Errors.Add("une règle sans identifiant");
            if (!families.Contains(rule.Famille ?? string.Empty))
                r.Errors.Add(where + "famille inconnue « " + rule.Famille + " »");
            // The parsed expression is discarded. A parse failure becomes an error, and the
            // remaining checks still run.
            try { ExportExpression.Parse(rule.Quand); }
            catch (ExportMappingException ex) { r.Errors.Add(where + ex.Message); }
            if (rule.Ecritures == null || rule.Ecritures.Count == 0)
                r.Errors.Add(where + "aucune écriture");
            // The empty fallback lets a rule without entries go on after its "aucune écriture"
            // error.
            foreach (var e in rule.Ecritures ?? new System.Collections.Generic.List<ExportEntryTemplate>())
            {
                if (!journals.Contains(e.Journal ?? string.Empty))
                    r.Errors.Add(where + "journal « " + e.Journal + " » non défini");
                // The direction is compared case-insensitively, so "Debit" and "CREDIT" both pass.
                if (!string.Equals(e.Sens, "debit", StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(e.Sens, "credit", StringComparison.OrdinalIgnoreCase))
                    r.Errors.Add(where + "sens « " + e.Sens + " » (debit ou credit)");
                // "-sum(lignes.montant)" and "tva" pass, while "HT+TVA" fails because only a
                // single term, optionally negated, is accepted.
                if (string.IsNullOrWhiteSpace(e.Montant) || !_Montant.IsMatch(e.Montant))
                    r.Errors.Add(where + "montant illisible « " + e.Montant + " »");
                // Account and auxiliary templates must name defined parameters. The label passes
                // false, so its plain tokens are not checked as account codes.
                CheckTokens(e.Compte, true, where + "compte ", codes, m, r);
                CheckTokens(e.Auxiliaire, true, where + "auxiliaire ", codes, m, r);
                CheckTokens(e.Libelle, false, where + "libellé ", codes, m, r);
            }
        }
        foreach (var c in m.Controles)
        {
            // A control type must be one of the five names in _Controls; a null type is compared
            // as an empty string.
            if (!_Controls.Contains(c.Type ?? string.Empty))
                r.Errors.Add("contrôle « " + c.Id + " » : type « " + c.Type + " » inconnu");
        }
        // An empty rule list is allowed, but a warning is added.
        if (m.Regles.Count == 0)
            r.Warnings.Add("aucune règle : l'export sera vide");
    }

    /// <summary>
    /// These are the natures accepted for account rows, and ClassMatches has a branch for each of
    /// them.
    /// </summary>
    private static readonly string[] _Natures = { "produit", "charge", "tva", "tresorerie", "creance", "dette" };
    private static readonly string[] _Controls = { "equilibre", "solde_compte", "rapprochement_z", "rapprochement_10_3", "reglements_declares" };
    /// <summary>
    /// A digit followed by up to sixteen letters or digits, so seventeen characters at most.
    /// </summary>
    private static readonly Regex _Number = new Regex("^[0-9][0-9A-Za-z]{0,16}$", RegexOptions.Compiled);
    /// <summary>
    /// Captures the text inside one pair of braces with no brace inside it: "{tva@taux}" captures
    /// "tva@taux".
    /// </summary>
    private static readonly Regex _Token = new Regex(@"\{([^{}]+)\}", RegexOptions.Compiled);
    private static readonly Regex _Montant = new Regex(
        @"^\s*-?\s*(?:sum\(\s*[A-Za-z0-9_.]+\s*\)|HT|TVA|TTC|TVA_EXIGIBLE|TVA_ATTENTE|HT_PRORATA|TVA_PRORATA|TTC_PRORATA|HT_TTC|TVA_TTC)\s*$",
        RegexOptions.IgnoreCase | RegexOptions.Compiled);
    // Préfixes absents du plan comptable général 2025.
    private static readonly string[] _UnknownPcg = { "44574" };

    /// <summary>Numéro lisible : un chiffre puis 16 chiffres ou lettres au plus.</summary>
    public static bool IsReadableNumber(string numero)
        => numero != null && _Number.IsMatch(numero);

    /// <summary>Classe de compte (premier chiffre) par nature de paramètre.</summary>
    internal static bool ClassMatches(string nature, string numero)
    {
        // The first character is read directly, so the number must not be empty. A nature not
        // listed here accepts any number.
        switch (nature)
        {
            case "produit":
                return numero[0] == '7';
            case "charge":
                return numero[0] == '6';
            // VAT needs the three-character prefix: "44571" passes and "4011" fails.
            case "tva":
                return numero.StartsWith("445", StringComparison.Ordinal);
            case "tresorerie":
                return numero[0] == '5';
            // Receivables allow class 4 or 5, and payables allow class 4 or 1.
            case "creance":
                return numero[0] == '4' || numero[0] == '5';
            case "dette":
                return numero[0] == '4' || numero[0] == '1';
            default:
                return true;
        }
    }

    // Jetons entre accolades d'un compte, d'un auxiliaire ou d'un libellé.
    private static void CheckTokens(string template, bool account, string where,
        HashSet<string> codes, ExportMapping m, ExportMappingValidationResult r)
    {
        // A null or empty template has nothing to check.
        if (string.IsNullOrEmpty(template)) return;
        foreach (Match match in _Token.Matches(template))
        {
            var token = match.Groups[1].Value.Trim();
            // "{tva@taux}" gives stem "tva", the five characters of "@taux" removed. A code such
            // as "tva20", the stem followed only by digits, satisfies it; "tva" alone or "tvaX"
            // does not.
            if (token.EndsWith("@taux", StringComparison.OrdinalIgnoreCase))
            {
                var stem = token.Substring(0, token.Length - 5);
                if (!codes.Any(c => c != null && c.StartsWith(stem, StringComparison.Ordinal)
                    && c.Length > stem.Length && c.Skip(stem.Length).All(char.IsDigit)))
                    r.Errors.Add(where + "« {" + token + "} » : aucun paramètre « " + stem
                        + " » suivi d'un taux (" + stem + "10, " + stem + "20…)");
            }
            else if (string.Equals(token, "compteMode", StringComparison.OrdinalIgnoreCase))
            {
                // "{compteMode}" needs only that some mode exists, not a particular one.
                if (m.Modes.Count == 0)
                    r.Errors.Add(where + "« {compteMode} » sans bloc modes");
            }
            else if (account && !codes.Contains(token)
                && !string.Equals(token, "auxiliaire", StringComparison.OrdinalIgnoreCase))
            {
                // This is reached only for account and auxiliary templates. "auxiliaire" is
                // allowed there without a matching code.
                r.Errors.Add(where + "paramètre « " + token + " » non défini");
            }
        }
    }
}
