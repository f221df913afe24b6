/*
 * Describes a pivot result: each line pairs a row label with per-column values and a row total,
 * while the result keeps the column list, per-column totals, a grand total and read counters.
 */
using System.Collections.Generic;

namespace Brimera.Objects.Analysis
{
    public sealed class PivotLine
    {
        public PivotLine(string row, Dictionary<string, decimal> values, decimal total)
        {
            Row = row;
            Values = values;
            Total = total;
        }

        public string Row { get; }

        public Dictionary<string, decimal> Values { get; }

        public decimal Total { get; }

        /// <summary>
        /// Enables positional deconstruction, e.g. var (row, values, total) = line.
        /// </summary>
        public void Deconstruct(out string row, out Dictionary<string, decimal> values, out decimal total)
        {
            row = Row; values = Values; total = Total;
        }
    }

    public sealed class PivotResult
    {
        public List<string> Columns { get; } = new List<string>();

        public List<PivotLine> Rows { get; } = new List<PivotLine>();

        public Dictionary<string, decimal> ColumnTotals { get; } = new Dictionary<string, decimal>();

        public decimal Total { get; set; }

        public int RowsRead { get; set; }

        public bool SingleColumn { get; set; }

        /// <summary>
        /// Counts column keys: 40 still passes, 41 sets the flag.
        /// </summary>
        public bool TooManyColumns => Columns.Count > 40;
    }
}
