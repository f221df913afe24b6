/*
 * Orders strings with digit runs compared by numeric value and other characters compared one at a
 * time, ordinally and ignoring case; a null string sorts before any other.
 */
using System;

namespace Brimera.Common;

/// <summary>
/// Compares strings the way a person sorts them: runs of digits compare by their numeric value
/// ("item2" before "item10"), the rest compares case-insensitively.
/// </summary>
public static class StringLogicalComparer
{
    public static int Compare(string x, string y)
    {
        if (ReferenceEquals(x, y)) return 0;
        if (x == null) return -1;
        if (y == null) return 1;

        int i = 0, j = 0;
        while (i < x.Length && j < y.Length)
        {
            if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
            {
                int si = i, sj = j;
                while (i < x.Length && char.IsDigit(x[i])) i++;
                while (j < y.Length && char.IsDigit(y[j])) j++;
                // Leading zeros are dropped, so the longer run is the larger number: "7" against
                // "10" gives lengths 1 and 2 and returns -1, while "007" and "7" compare as equal
                // and the loop goes on.
                var a = x.AsSpan(si, i - si).TrimStart('0');
                var b = y.AsSpan(sj, j - sj).TrimStart('0');
                if (a.Length != b.Length) return a.Length.CompareTo(b.Length);
                int digits = a.CompareTo(b, StringComparison.Ordinal);
                if (digits != 0) return digits;
            }
            else
            {
                int c = string.Compare(x, i, y, j, 1, StringComparison.OrdinalIgnoreCase);
                if (c != 0) return c;
                i++;
                j++;
            }
        }
        // When one string runs out first, the one with characters left sorts after, so "item"
        // comes before "item2".
        return (x.Length - i).CompareTo(y.Length - j);
    }
}
