/*
 * Holds pivot lines and a string grid derived from them: one row per line, one cell per column
 * key, in column order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Analysis
{
    public sealed class ExploreResult
    {
        // Pre-rendered grid: each line already follows the requested columns.
        public List<string[]> Rows
        {
            get
            {
                // Built once and cached, so lines or columns changed later are not reflected in
                // the grid.
                return _Rows
                    ?? (_Rows = Lines
                        .Select(line => Columns.Select(c => line.Cell(c.Key)).ToArray())
                        .ToList());
            }
        }

        internal IReadOnlyList<PivotField> Columns { get; set; }

        private List<string[]> _Rows;
        
        public int Total { get; set; }

        public List<IPivotRow> Lines { get; } = new List<IPivotRow>();
    }
}
