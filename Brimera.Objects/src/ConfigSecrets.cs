using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimera.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects;

/// <summary>
/// Masquage des secrets de la configuration dans les états système avant envoi à un client.
///
/// <para>Les champs des états système sont des chaînes JSON opaques (TechConfig et
/// OpeConfig*) que le poste reçoit telles quelles puis re-soumet intactes à la
/// sauvegarde. Retirer un champ de l'objet métier ne suffit donc pas : il resterait
/// dans la chaîne brute transportée, et un client serait libre de le remplacer.</para>
///
/// <para>Le masquage remplace la valeur dans le JSON en conservant toute
/// la structure : les autres champs, même ceux que le poste ne connaît pas, sont
/// transmis sans perte.</para>
/// </summary>
public static class ConfigSecrets
{
    /// <summary>
    /// Placeholder sent to clients in place of every non-empty secret; RestoreSecrets treats this
    /// exact string as "unchanged", so a real secret equal to it would be overwritten by the stored
    /// value.
    /// </summary>
    public const string MaskedValue = "********";
    private const string LegacyPrefix = "enc1:";

    /// <summary>Clés sensibles reconnues où qu'elles figurent dans les configs des états système.</summary>
    private static readonly HashSet<string> S_Keys = new(StringComparer.OrdinalIgnoreCase)
    {
        "Password", "Pwd", "ApiKey", "Token", "SecretKeyApi", "RegisterSharedKey",
        "ObjectStorageNotifyKey", "FtpCloudPassword", "Ftp1Password", "Ftp2Password",
        "CustomSmtpPassword", "CashDroPwd", "GallanexPwd", "CashProtectSignature",
        "RF_User", "RF_Pwd", "RF_ApiKey", "KeyIdentifier", "WebStatAccessToken",
        "HubKey", "HubKeyPrevious"
    };
    /// <summary>
    /// Keys encrypted at rest: every sensitive key except CashProtectSignature, which is masked but
    /// left as stored. Per-item keys such as Login or UserName are masked only, never encrypted.
    /// </summary>
    private static readonly HashSet<string> S_ProtectedKeys = new(
        S_Keys.Where(k => !string.Equals(k, "CashProtectSignature", StringComparison.OrdinalIgnoreCase)),
        StringComparer.OrdinalIgnoreCase);

    /// <summary>Clés supplémentaires propres à un type d'état système (qualifiées par Item.Code).</summary>
    private static readonly Dictionary<string, string[]> S_KeysByItem = new(StringComparer.OrdinalIgnoreCase)
    {
        // ApaleoManager : nom d'utilisateur de connexion API.
        { "ApaleoManager", new[] { "UserName" } },
        // ArchiveServerManager : secret stocké sous la clé "Login".
        { "ArchiveServerManager", new[] { "Login" } }
    };

    /// <summary>Vrai si la clé doit être chiffrée au repos (CashProtectSignature reste masqué mais n'est pas chiffré).</summary>
    public static bool IsProtectedKey(string propertyName)
        => propertyName != null && S_ProtectedKeys.Contains(propertyName);

    /// <summary>
    /// Copie d'un état avec les valeurs sensibles remplacées par <see cref="MaskedValue"/>.
    /// Retourne null si l'argument est null.
    /// </summary>
    public static SystemConfigurationState Mask(SystemConfigurationState state)
    {
        if (state == null)
            return null;

        // Item-specific keys extend the common set, so an ArchiveServerManager state also masks
        // "Login".
        HashSet<string> keys = KeysOf(state.SystemConfigurationItemCode);
        SystemConfigurationState masked = new();
        // Copies every readable, writable, non-indexed property so the caller's state is left
        // untouched; only config columns are rewritten.
        foreach (var p in typeof(SystemConfigurationState).GetProperties()
                     .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
        {
            object value = p.GetValue(state);
            p.SetValue(masked, IsConfigColumn(p) ? MaskJson((string)value, keys) : value);
        }

        return masked;
    }

    public static SystemConfigurationState[] Mask(IEnumerable<SystemConfigurationState> states)
        => states?.Select(Mask).ToArray();

    /// <summary>
    /// Restaure dans <paramref name="incoming"/> les secrets non modifiés : toute
    /// valeur encore masquée est remplacée par la valeur de <paramref name="existing"/>,
    /// le cas échéant vide.
    /// </summary>
    public static SystemConfigurationState RestoreSecrets(SystemConfigurationState incoming, SystemConfigurationState existing)
    {
        if (incoming == null)
            return null;

        HashSet<string> keys = KeysOf(incoming.SystemConfigurationItemCode);
        // Config columns are TechConfig and every string property whose name starts with
        // OpeConfig, so a newly added OpeConfig column is covered without change here.
        foreach (var p in typeof(SystemConfigurationState).GetProperties().Where(IsConfigColumn))
        {
            // With no existing state, every masked value in the incoming JSON becomes an empty
            // string.
            string fromExisting = existing == null ? null : (string)p.GetValue(existing);
            p.SetValue(incoming, RestoreJson((string)p.GetValue(incoming), fromExisting, keys));
        }

        return incoming;
    }

    /// <summary>
    /// Chiffre au repos les secrets en clair des colonnes de config de l'état.
    /// Retourne vrai si au moins une colonne a changé.
    /// </summary>
    /// <param name="legacy">Déchiffrement des secrets enc1: pré-existants.</param>
    public static bool Protect(SystemConfigurationState state, Func<string, string> legacy = null)
    {
        if (state == null)
            return false;

        bool changed = false;
        foreach (var p in typeof(SystemConfigurationState).GetProperties().Where(IsConfigColumn))
        {
            string stored = (string)p.GetValue(state);
            string processed = ProtectJson(stored, legacy);
            if (!string.Equals(stored, processed, StringComparison.Ordinal))
            {
                p.SetValue(state, processed);
                changed = true;
            }
        }

        return changed;
    }

    /// <summary>
    /// Remplace chaque secret en clair dans une config JSON par sa forme chiffrée.
    /// Idempotent. Traite aussi les colonnes enc1: intégrales (non-JSON).
    /// </summary>
    /// <param name="legacy">Déchiffrement d'un secret enc1: : retourne le texte en
    /// clair, null si ce secret ne peut pas l'être.</param>
    public static string ProtectJson(string json, Func<string, string> legacy = null)
    {
        if (string.IsNullOrWhiteSpace(json))
            return json;

        // A whole column stored as enc1: is re-encrypted only when the legacy decryptor yields
        // clear text; otherwise it is kept as is, never dropped.
        if (json.StartsWith(LegacyPrefix, StringComparison.Ordinal))
        {
            string cleartext = legacy?.Invoke(json);
            return cleartext == null ? json : BrimeraSecret.Protect(cleartext);
        }

        JToken root;
        try
        {
            root = Parse(json);
        }
        catch (JsonException)
        {
            // Unparsable JSON is returned unchanged rather than risk losing data.
            return json;
        }

        bool changed = false;
        // Materialised first because property values are replaced during the loop.
        foreach (var property in ClearSecrets(root).ToList())
        {
            string value = (string)property.Value;
            if (value.StartsWith(LegacyPrefix, StringComparison.Ordinal))
            {
                // An enc1: value that cannot be decrypted stays in its legacy form.
                value = legacy?.Invoke(value);
                if (value == null)
                    continue;
            }

            property.Value = BrimeraSecret.Protect(value);
            changed = true;
        }

        // Returns the original text when nothing changed, so Protect can detect a change by
        // ordinal comparison and a second run is a no-op.
        return changed ? root.ToString(Formatting.None) : json;
    }

    /// <summary>Chemins des secrets encore en clair dans une config JSON (diagnostic).</summary>
    public static IEnumerable<string> FindClearSecrets(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
            return Enumerable.Empty<string>();
        if (json.StartsWith(LegacyPrefix, StringComparison.Ordinal))
            return new[] { "(colonne entière)" };

        try
        {
            return ClearSecrets(Parse(json)).Select(p => p.Path).ToList();
        }
        catch (JsonException)
        {
            return Enumerable.Empty<string>();
        }
    }

    /// <summary>
    /// Selects non-empty string values not already encrypted and not the mask, which makes
    /// ProtectJson idempotent.
    /// </summary>
    private static IEnumerable<JProperty> ClearSecrets(JToken root)
        => Properties(root).Where(p =>
            S_ProtectedKeys.Contains(p.Name) && p.Value.Type == JTokenType.String
            && !string.IsNullOrEmpty((string)p.Value) && (string)p.Value != MaskedValue
            && !BrimeraSecret.IsProtected((string)p.Value));

    private static bool IsConfigColumn(System.Reflection.PropertyInfo property)
        => property.PropertyType == typeof(string)
            && property.CanRead
            && property.CanWrite
            && (property.Name == nameof(SystemConfigurationState.TechConfig)
                || property.Name.StartsWith(nameof(SystemConfigurationState.OpeConfig), StringComparison.Ordinal));

    private static HashSet<string> KeysOf(string itemCode)
    {
        if (itemCode == null || !S_KeysByItem.TryGetValue(itemCode, out string[] extra))
            return S_Keys;
        return new HashSet<string>(S_Keys.Concat(extra), StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Dates and floats are kept as read so that re-serialising does not reformat values the client
    /// does not know about; decimal avoids rounding.
    /// </summary>
    private static JToken Parse(string json)
    {
        using JsonTextReader reader = new(new StringReader(json))
        {
            DateParseHandling = DateParseHandling.None,
            FloatParseHandling = FloatParseHandling.Decimal
        };
        JToken token = JToken.ReadFrom(reader);
        // Trailing content after the first document is rejected, so text like "{}x" goes through
        // the non-JSON path instead of being half-read.
        if (reader.Read())
            throw new JsonException("Texte après le document JSON");
        return token;
    }

    /// <summary>
    /// Propriétés du document à toutes les profondeurs ; aucune si la racine
    /// n'est pas un conteneur.
    /// </summary>
    private static IEnumerable<JProperty> Properties(JToken root)
        => root is JContainer container
            ? container.Descendants().OfType<JProperty>()
            : Enumerable.Empty<JProperty>();

    /// <summary>
    /// Masks any value under a sensitive key, at any depth, whatever its encryption state.
    /// </summary>
    private static string MaskJson(string json, HashSet<string> keys)
    {
        if (string.IsNullOrWhiteSpace(json))
            return json;

        JToken root;
        try
        {
            root = Parse(json);
        }
        catch (JsonException)
        {
            // Config non-JSON : supprimée entière si elle cite une clé sensible.
            return keys.Any(k => json.IndexOf(k, StringComparison.OrdinalIgnoreCase) >= 0) ? null : json;
        }

        foreach (var property in Properties(root)
            .Where(p => keys.Contains(p.Name) && p.Value.Type == JTokenType.String && !string.IsNullOrEmpty((string)p.Value))
            .ToList())
        {
            property.Value = MaskedValue;
        }

        return root.ToString(Formatting.None);
    }

    private static string RestoreJson(string incoming, string existing, HashSet<string> keys)
    {
        // A non-JSON column withheld by Mask (sent as null) keeps its stored value.
        if (incoming == null && existing != null && MaskJson(existing, keys) == null)
            return existing;
        if (string.IsNullOrWhiteSpace(incoming))
            return incoming;
        // Nothing to restore: no stored secret and no mask present.
        if (string.IsNullOrWhiteSpace(existing) && incoming.IndexOf(MaskedValue, StringComparison.Ordinal) < 0)
            return incoming;

        JToken incomingRoot;
        JToken existingRoot = null;
        try
        {
            incomingRoot = Parse(incoming);
            if (!string.IsNullOrWhiteSpace(existing))
                existingRoot = Parse(existing);
        }
        catch (JsonException)
        {
            // If either side fails to parse, the incoming text is kept as is.
            return incoming;
        }

        // Secrets de l'état en place, par chemin.
        Dictionary<string, string> existingSecrets = new(StringComparer.OrdinalIgnoreCase);
        foreach (var property in Properties(existingRoot)
            .Where(p => keys.Contains(p.Name) && p.Value.Type == JTokenType.String && !string.IsNullOrEmpty((string)p.Value)))
        {
            // Paths are JSON paths such as "Ftp.Password"; matching ignores case, like the key
            // set.
            existingSecrets[property.Path] = (string)property.Value;
        }

        // Chemins existants de l'objet entrant : pour re-greffer un secret omis.
        var incomingPaths = new HashSet<string>(Properties(incomingRoot).Select(p => p.Path), StringComparer.OrdinalIgnoreCase);

        foreach (var property in Properties(incomingRoot)
            .Where(p => keys.Contains(p.Name) && p.Value.Type == JTokenType.String && (string)p.Value == MaskedValue)
            .ToList())
        {
            // A mask with no stored counterpart at the same path becomes empty, never the literal
            // mask.
            property.Value = existingSecrets.TryGetValue(property.Path, out string value) ? value : string.Empty;
        }

        // Secret absent de l'état entrant : il est re-greffé sous son parent quand
        // celui-ci existe. Un secret effacé explicitement (chaîne vide, sans masque)
        // reste effacé.
        foreach (var secret in existingSecrets)
        {
            // Present in the incoming object means it was kept, masked or cleared on purpose; only
            // omitted secrets are grafted back.
            if (incomingPaths.Contains(secret.Key))
                continue;

            string parentPath = ParentPath(secret.Key);
            // Root-level secrets attach to the root object; nested ones only when the parent path
            // exists and is an object. Array paths ("a[0]") never match, so those secrets are not
            // grafted.
            JObject host = parentPath.Length == 0
                ? incomingRoot as JObject
                : Properties(incomingRoot).Where(p => string.Equals(p.Path, parentPath, StringComparison.OrdinalIgnoreCase))
                    .Select(p => p.Value as JObject).FirstOrDefault();
            if (host != null)
                host[secret.Key.Substring(parentPath.Length == 0 ? 0 : parentPath.Length + 1)] = secret.Value;
        }

        return incomingRoot.ToString(Formatting.None);
    }

    private static string ParentPath(string path)
    {
        // Example: "A.B.Pwd" gives "A.B"; "Pwd" gives "".
        int lastDot = path.LastIndexOf('.');
        return lastDot < 0 ? string.Empty : path[..lastDot];
    }
}
