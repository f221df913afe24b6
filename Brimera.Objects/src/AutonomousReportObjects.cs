/*
 * Finds gaps in report numbers of the form prefix-index. TryParse splits a number at its last
 * hyphen. GetMissing groups parsed numbers by prefix and lists each absent index between the
 * lowest and highest seen, raised to a declared last number. AutonomousReportGap pairs a machine
 * name with such a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class AutonomousReportGap
    {
        [DataMember] public string MachineName { get; set; }
        [DataMember] public string[] Missing { get; set; }
    }

    public static class AutonomousReportRules
    {
        public static bool TryParse(string reportNumber, out string prefix, out int index)
        {
            prefix = null; index = 0;
            if (string.IsNullOrWhiteSpace(reportNumber)) return false;
            var separator = reportNumber.LastIndexOf('-');
            // The hyphen may be neither first nor last, and the index must be a positive integer.
            // For example, "R-12-3" gives prefix "R-12" and index 3, while "R-0" fails.
            return separator > 0 && separator < reportNumber.Length - 1
                && int.TryParse(reportNumber.Substring(separator + 1), out index) && index > 0 && (prefix = reportNumber.Substring(0, separator)) != null;
        }

        public static string[] GetMissing(IEnumerable<string> received, string declaredLast)
        {
            var found = new Dictionary<string, HashSet<int>>();
            foreach (var n in received ?? Enumerable.Empty<string>())
            {
                string prefix; int index;
                if (!TryParse(n, out prefix, out index)) continue;
                if (!found.TryGetValue(prefix, out var indices)) found[prefix] = indices = new HashSet<int>();
                indices.Add(index);
            }
            var parsedLast = TryParse(declaredLast, out var declaredPrefix, out var declaredIndex);
            var missing = new List<string>();
            foreach (var pair in found.OrderBy(x => x.Key, StringComparer.Ordinal))
            {
                // The declared last raises the upper bound only for its own prefix. Received A-1
                // and A-3 with declared A-5 yield A-2, A-4 and A-5.
                var high = parsedLast && declaredPrefix == pair.Key ? Math.Max(declaredIndex, pair.Value.Max()) : pair.Value.Max();
                var low = pair.Value.Min();
                for (var i = low; i <= high; i++) if (!pair.Value.Contains(i)) missing.Add(pair.Key + "-" + i);
            }
            // If a declared prefix was never received, only the declared number itself is
            // reported, not the indices before it.
            if (parsedLast && !found.ContainsKey(declaredPrefix)) missing.Add(declaredLast);
            return missing.ToArray();
        }
    }
}
