using Brimera.Objects.Kiosk;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Brimera.CarreWebComponents.KioskManager.Services;

/// <summary>
/// Scans a <see cref="KioskAppearanceConfig"/> tree (via reflection) and collects
/// every hexadecimal color value found, keyed by its property path (dot-separated).
/// </summary>
public static class KioskAppearanceConfigColorScanner
{
    // Matches #RRGGBB and #RRGGBBAA, with a leading #
    private static readonly Regex _HexColorPattern = new(@"^#[0-9A-Fa-f]{6}([0-9A-Fa-f]{2})?$", RegexOptions.Compiled);

    /// <summary>
    /// Scans the full Brimera.Objects config tree (reflection-based) and collects every
    /// hexadecimal color value found, keyed by its property path (dot-separated).
    /// </summary>
    /// <returns>
    /// A dictionary mapping uppercase hex color (e.g., "#FF0000") to its first-found property path.
    /// </returns>
    public static IReadOnlyDictionary<string, string> CollectUsedColorPaths(KioskAppearanceConfig? config)
    {
        // Keys compare case-insensitively, so "#ff0000" and "#FF0000" share one entry.
        var paths = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        if (config is null) return paths;

        // Reference equality stops cycles and shared sub-objects from being walked twice, even
        // when the types override Equals.
        var visited = new HashSet<object>(ReferenceEqualityComparer.Instance);
        Visit(config, string.Empty, paths, visited);
        return paths;
    }

    /// <summary>
    /// Recursively walks an object graph looking for:
    /// 1) string properties matching a hex color pattern, and
    /// 2) any nested Brimera.Objects type (same namespace prefix).
    /// </summary>
    private static void Visit(object? obj, string path, Dictionary<string, string> paths, HashSet<object> visited)
    {
        if (obj is null) return;

        // Case A: string that looks like a hex color
        if (obj is string s)
        {
            // Only six- or eight-digit hex with a leading # counts, so three-digit colors and
            // names such as "Transparent" are never collected.
            if (_HexColorPattern.IsMatch(s))
            {
                var normalized = s.ToUpperInvariant();
                // The first path found is kept, so the result depends on the property and item
                // order.
                if (!paths.ContainsKey(normalized))
                    paths[normalized] = path;
            }
            return;
        }

        // Case B: enumerable (arrays, lists) - iterate over every item
        if (obj is IEnumerable enumerable)
        {
            // Strings are handled above because a string is itself enumerable and would otherwise
            // be walked char by char.
            if (!visited.Add(obj)) return;
            int idx = 0;
            foreach (var item in enumerable)
            {
                Visit(item, $"{path}[{idx}]", paths, visited);
                idx++;
            }
            return;
        }

        // Case C: any Brimera.Objects type - reflect properties on its own type
        // (not the declared type) so nested values typed as interfaces are still
        // properly expanded.
        var ownerType = obj.GetType();
        // Objects outside the Brimera.Objects namespaces are not entered, which keeps the walk
        // out of framework types.
        if (ownerType.Namespace?.StartsWith("Brimera.Objects", StringComparison.Ordinal) != true) return;

        if (!visited.Add(obj)) return;

        foreach (var prop in ownerType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (prop.GetIndexParameters().Length > 0 || !prop.CanRead) continue;
            object? val;
            // A getter that throws skips only that property instead of aborting the whole scan.
            try { val = prop.GetValue(obj); } catch { continue; }
            // Primitive and enum values can't hold a color string, so they are skipped; the
            // declared type decides, so a primitive boxed in an object-typed property is still
            // visited and then dropped by the namespace check.
            if (val is string || (val is not null && !prop.PropertyType.IsPrimitive && !prop.PropertyType.IsEnum))
                Visit(val, path.Length == 0 ? prop.Name : $"{path}.{prop.Name}", paths, visited);
        }
    }
}
