/*
 * Exposes StringLogicalComparer.Compare as an IComparer<string> for sorting.
 */
using System.Collections.Generic;

namespace Brimera.Common;

public class NumericComparer : IComparer<string>
{
    public int Compare(string x, string y)
    {
        return StringLogicalComparer.Compare(x, y);
    }
}
