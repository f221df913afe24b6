/*
 * Edits the account block of an export mapping held as JSON text, and checks account numbers
 * before they are stored. Each editing method parses its own copy of the input and changes the
 * "comptes" array, or, for the defaults, both "comptes" and "modes". It then returns new indented
 * text, so a thrown ArgumentException leaves the caller's string untouched. The number checks
 * return null on success and an upper-case message otherwise. The two-argument check adds the
 * leading-digit and account-class rules of ExportMappingFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects.Accounting;

/// <summary>Modification des comptes d'un mapping d'export comptable.</summary>
public static class ExportMappingAccountsEditor
{
    /// <summary>Numéro du compte auxiliaire tiers.</summary>
    public const string AuxiliaryNumber = "{auxiliaire}";

    /// <summary>Indique si une valeur désigne le tiers.</summary>
    public static bool IsAuxiliary(string number)
        => string.Equals((number ?? string.Empty).Trim(), AuxiliaryNumber, StringComparison.OrdinalIgnoreCase);

    /// <summary>Contrôle brut : lettres et chiffres uniquement, 17 au plus.</summary>
    public static string CheckNumber(string number)
    {
        if (string.IsNullOrWhiteSpace(number))
            return "LE NUMÉRO DE COMPTE NE PEUT PAS ÊTRE VIDE";
        // The value is trimmed before matching, so " 706A " passes. Any first character is allowed
        // here, unlike the two-argument overload, which requires a leading digit.
        if (!_Number.IsMatch(number.Trim()))
            return "LE NUMÉRO DE COMPTE NE PORTE QUE DES CHIFFRES ET DES LETTRES (17 AU PLUS)";
        return null;
    }

    /// <summary>Contrôle de la règle moteur : commencer par un chiffre et respecter la nature.</summary>
    public static string CheckNumber(string number, string nature)
    {
        if (string.IsNullOrWhiteSpace(number))
            return "LE NUMÉRO DE COMPTE NE PEUT PAS ÊTRE VIDE";
        var value = number.Trim();
        if (!ExportMappingFile.IsReadableNumber(value))
            return "LE NUMÉRO DE COMPTE COMMENCE PAR UN CHIFFRE ET NE PORTE QUE DES CHIFFRES ET DES LETTRES (17 AU PLUS)";
        // An empty nature skips the class rule. Otherwise ClassMatches compares the leading
        // digits: nature produit accepts "706100" but rejects "606100".
        if (!string.IsNullOrEmpty(nature) && !ExportMappingFile.ClassMatches(nature, value))
            return "CLASSE DE COMPTE INCOMPATIBLE AVEC LA NATURE DU COMPTE (" + nature.ToUpperInvariant() + ")";
        return null;
    }

    internal static JArray AccountsOf(JObject root)
    {
        // Throws when "comptes" is missing or is not an array, so callers always get a live array
        // they can modify in place.
        return root["comptes"] as JArray ?? throw new ArgumentException("le mapping n'a pas de bloc comptes");
    }

    /// <summary>Indique si le plan et les modes correspondent au défaut du package.</summary>
    public static bool HasDefaultAccounts(string json, string defaultJson)
    {
        var root = JObject.Parse(json);
        var package = JObject.Parse(defaultJson);
        // Both blocks must match exactly, compared structurally by JToken.DeepEquals. Other keys
        // of the mapping play no part.
        return JToken.DeepEquals(root["comptes"], package["comptes"]) && JToken.DeepEquals(root["modes"], package["modes"]);
    }

    /// <summary>Retourne le mapping complet avec les blocs du défaut du package.</summary>
    public static string WithDefaultAccounts(string json, string defaultJson)
    {
        var root = JObject.Parse(json);
        var package = JObject.Parse(defaultJson);
        // Deep clones keep the new blocks independent of the parsed default. Every other key of
        // the mapping is kept as read.
        root["comptes"] = package["comptes"]?.DeepClone()
            ?? throw new ArgumentException("le mapping par défaut n'a pas de bloc comptes");
        root["modes"] = package["modes"]?.DeepClone()
            ?? throw new ArgumentException("le mapping par défaut n'a pas de bloc modes");
        return root.ToString(Newtonsoft.Json.Formatting.Indented);
    }

    /// <summary>Retourne le mapping avec des numéros modifiés, sans toucher aux noms et natures du défaut.</summary>
    public static string WithAccountNumbers(string json, IReadOnlyDictionary<string, string> numbers)
    {
        var root = JObject.Parse(json);
        var accounts = AccountsOf(root);
        foreach (var pair in numbers)
        {
            // Takes the first row whose "code" equals the key, compared case-sensitively.
            var account = accounts.OfType<JObject>().FirstOrDefault(row => (string)row["code"] == pair.Key);
            if (account == null)
            {
                // A key with no row yet is looked up among the known category accounts. Its number
                // is checked against that definition's nature, and a row is appended with the
                // definition's code, label and nature.
                var definition = ExportCategoryAccounts.Find(pair.Key)
                    ?? throw new ArgumentException("paramètre de compte inconnu : " + pair.Key);
                var default_error = CheckNumber(pair.Value, definition.Nature);
                if (default_error != null) throw new ArgumentException(default_error + " (" + pair.Key + ")");
                accounts.Add(new JObject
                {
                    ["code"] = definition.Code, ["numero"] = pair.Value.Trim(),
                    ["libelle"] = definition.Libelle, ["nature"] = definition.Nature,
                });
                continue;
            }
            // Rows whose number is the third-party placeholder are refused rather than
            // overwritten.
            if (IsAuxiliary((string)account["numero"]))
                throw new ArgumentException("le compte " + pair.Key + " est celui du tiers : il ne se modifie pas");
            var error = CheckNumber(pair.Value, (string)account["nature"]);
            if (error != null)
                throw new ArgumentException(error + " (" + pair.Key + ")");
            // Only "numero" changes, and it is stored trimmed. If a later key throws, earlier
            // changes are lost with the parsed copy, since nothing is returned.
            account["numero"] = pair.Value.Trim();
        }
        return root.ToString(Newtonsoft.Json.Formatting.Indented);
    }

    /// <summary>
    /// Allows one to seventeen ASCII letters or digits. Used only by the one-argument CheckNumber.
    /// </summary>
    private static readonly Regex _Number = new Regex("^[A-Za-z0-9]{1,17}$", RegexOptions.Compiled);
}
