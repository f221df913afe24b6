/*
 * Wraps one source object for the export engine and resolves field names against it. Get first
 * delegates names with a "ticket." prefix to the linked Ticket row. It then looks in Virtuals,
 * then among the source's public readable properties, matched case-insensitively through a
 * per-type cache. Number, Text and TextOrEmpty build on Get and convert with the invariant
 * culture, so results do not depend on the machine's locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Brimera.Objects.Accounting;

/// <summary>Observation projetée pour le moteur d'export.</summary>
internal sealed class ExportRow
{
    public string Family;
    public object Source;
    /// <summary>
    /// This is the row that the "ticket." prefix is resolved against; it may be null.
    /// </summary>
    public ExportRow Ticket;
    /// <summary>
    /// Computed values here take precedence over source properties of the same name, compared
    /// case-insensitively.
    /// </summary>
    public Dictionary<string, object> Virtuals = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    public Dictionary<string, decimal> Amounts = new Dictionary<string, decimal>(StringComparer.OrdinalIgnoreCase);

    public object Get(string name)
    {
        if (name.StartsWith("ticket.", StringComparison.OrdinalIgnoreCase))
            return Ticket == null ? null : Ticket.Get(name.Substring(7));
        if (Virtuals.TryGetValue(name, out var value)) return value;
        // Without a source, any name missing from Virtuals is unknown.
        if (Source == null) throw new ExportMappingException("champ inconnu « " + name + " » sur la famille " + Family);
        if (!PropertiesOf(Source.GetType()).TryGetValue(name, out var property))
            throw new ExportMappingException("champ inconnu « " + name + " » sur la famille " + Family);
        return property.GetValue(Source, null);
    }

    public decimal Number(string field)
    {
        var value = Get(field);
        // A missing value counts as zero, and booleans are rejected instead of being converted to
        // 1 or 0.
        if (value == null) return 0m;
        if (value is bool) throw new ExportMappingException("« " + field + " » n'est pas un nombre (famille " + Family + ")");
        // Strings are parsed with the invariant culture, so "12.5" gives 12.5 whatever the locale.
        return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
    }

    public string Text(string name) => Format(Get(name));

    /// <summary>Chaîne d'un champ : chaîne vide quand le champ est inconnu.</summary>
    public string TextOrEmpty(string name)
    {
        // Unlike Text, an unknown name gives an empty string instead of throwing.
        if (!Virtuals.ContainsKey(name) && (Source == null || !PropertiesOf(Source.GetType()).ContainsKey(name)))
            return string.Empty;
        return Text(name);
    }

    public static string Format(object v)
    {
        if (v == null) return string.Empty;
        if (v is DateTime d) return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        // Keeps up to eight decimals with trailing zeros dropped: 12.50m gives "12.5" and 3m gives
        // "3".
        if (v is double dd) return dd.ToString("0.########", CultureInfo.InvariantCulture);
        if (v is decimal dc) return dc.ToString("0.########", CultureInfo.InvariantCulture);
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    private static readonly Dictionary<Type, Dictionary<string, PropertyInfo>> _Properties
        = new Dictionary<Type, Dictionary<string, PropertyInfo>>();

    private static Dictionary<string, PropertyInfo> PropertiesOf(Type type)
    {
        // The cache is static and shared across threads, hence the lock; each type is reflected
        // only once.
        lock (_Properties)
        {
            if (!_Properties.TryGetValue(type, out var found))
            {
                found = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Indexers and write-only properties are left out, so Get can call GetValue
                    // without index arguments.
                    if (property.GetIndexParameters().Length == 0 && property.CanRead) found[property.Name] = property;
                }
                _Properties[type] = found;
            }
            return found;
        }
    }
}
