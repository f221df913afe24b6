/*
 * Builds two-dimensional pivot results from rows exposed through IPivotRow, filters rows by a text
 * search or by per-field value sets, lists the distinct values of a field for a selection list,
 * and exports pivots, nested trees and row listings as CSV. Pivot passes a one-row-key,
 * one-measure layout to PivotTree.Build and then reads cell values back per row node and column
 * node, leaving absent cells out of the dictionaries instead of storing zero. The three byte-array
 * exports go through CsvLine, which separates cells with semicolons, and end in WithBom; numbers
 * are written in French format. Filter, FilterByFields and ChooseColumns return their input
 * unchanged when they have nothing to apply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Brimera.Objects.Analysis
{
    public static class PivotEngine  // Classe statique vouée à l'analyse
    {
        public const int MaxReadableColumns = 40;

        public const int MaxDisplayedRows = 500;

        public const int MaxFilterValues = 300;     // Au-delà, la liste de sélection redevient inexploitable

        /// <summary>
        /// Caps how many distinct values ValuesOf collects before it stops reading rows and marks
        /// the result capped; the collected set is sorted before being cut down to MaxFilterValues.
        /// </summary>
        public const int MaxFilterScan = 5000;

        public static PivotResult Pivot(IEnumerable<IPivotRow> rows, string rowKey, string columnKey, string measureKey)  // Surcharge pratique sans tris imposés
        {
            return Pivot(rows, rowKey, columnKey, measureKey, null, null);
        }

        public static PivotResult Pivot(IEnumerable<IPivotRow> rows, string rowKey, string columnKey, string measureKey,  // Croisement en deux dimensions
            IComparer<string> rowOrder, IComparer<string> columnOrder)
        {
            bool single = string.IsNullOrEmpty(columnKey);  // Sans dimension de colonne, une seule colonne de total

            // The layout has one row key, the column key only when one is given, and one measure;
            // each order lambda ignores its key argument and returns the same comparer for every
            // level.
            PivotTree tree = PivotTree.Build(rows, new PivotLayout(new[] { rowKey },
                single ? null : new[] { columnKey }, new[] { measureKey }), key => rowOrder, key => columnOrder);

            // RowsRead and the grand total are copied from the tree, not recomputed from the lines
            // built below.
            PivotResult pivot = new PivotResult { SingleColumn = single, RowsRead = tree.RowsRead, Total = tree.Total(0) };

            // In single mode the column root itself stands for the one column, so its values are
            // the row totals; otherwise each child of the column root is one column.
            PivotNode[] columns = single                        // La colonne unique n'existe qu'une fois qu'au moins une ligne a été lue
                ? tree.RowsRead == 0 ? new PivotNode[0] : new[] { tree.Columns }
                : tree.Columns.Children.ToArray();

            // These labels become the keys of each line's value dictionary and of ColumnTotals,
            // and PivotValues later looks values up by the same strings in the same order.
            Func<PivotNode, string> label = column => single ? "Total" : column.Label;

            pivot.Columns.AddRange(columns.Select(label));

            foreach (PivotNode row in tree.Rows.Children)
            {
                // A missing row total is reported as 0, unlike the per-column cells, which are
                // simply left out.
                pivot.Rows.Add(new PivotLine(row.Label, Present(tree, row, columns, label), tree.Value(row, tree.Columns, 0) ?? 0m));
            }

            // Running Present on the row root yields the per-column totals across all rows.
            foreach (KeyValuePair<string, decimal> pair in Present(tree, tree.Rows, columns, label))
            {
                pivot.ColumnTotals[pair.Key] = pair.Value;
            }

            return pivot;
        }

        private static Dictionary<string, decimal> Present(PivotTree tree, PivotNode row, IEnumerable<PivotNode> columns,  // Valeur présentée : une case absente au lieu d'un zéro fictif
            Func<PivotNode, string> label)
        {
            Dictionary<string, decimal> values = new Dictionary<string, decimal>();

            foreach (PivotNode column in columns)
            {
                decimal? value = tree.Value(row, column, 0);

                // A null from the tree means no row fell in that cell, so the key is omitted and
                // PivotValues later exports a blank field.
                if (value != null)
                {
                    values[label(column)] = value.Value;
                }
            }

            return values;
        }

        public static IReadOnlyList<PivotField> ChooseColumns(IReadOnlyList<PivotField> all, ICollection<string> chosen)  // État mémorisé des colonnes à afficher
        {
            if (chosen == null || chosen.Count == 0)
            {
                return all;
            }

            // The order of all is kept, not the order of chosen, and keys in chosen that match no
            // column are ignored. Example: all c0, c1, c2 with chosen {c2, c9} gives [c2].
            List<PivotField> kept = all.Where(column => chosen.Contains(column.Key)).ToList();

            if (kept.Count > 0)
            {
                return kept;
            }

            return all;  // Vue mémorisée d'un autre fichier : aucune correspondance, on se retrouve face à l'ensemble des colonnes plutôt qu'un tableau vide !
        }

        public static IEnumerable<IPivotRow> Filter(IEnumerable<IPivotRow> rows,  // Lignes visées par le filtre de recherche global
            IReadOnlyList<PivotField> columns, string filter)
        {
            string search = (filter ?? string.Empty).Trim();   // Un filtre vide vaut l'absence de filtre
            // The Where is lazy and runs when the caller enumerates; a row matches when the
            // displayed text of any listed column contains the search, ignoring case.
            return search.Length == 0 ? rows
                : rows.Where(row => columns.Any(column => Contains(row.Cell(column.Key), search)));
        }

        public static FieldValues ValuesOf(IEnumerable<IPivotRow> rows, string key, string search, IComparer<string> order)  // Valeurs d'un champ présentées dans sa zone de sélection
        {
            string needle = (search ?? string.Empty).Trim();

            HashSet<string> found = new HashSet<string>(StringComparer.Ordinal);

            FieldValues result = new FieldValues();

            foreach (IPivotRow row in rows)
            {
                // A null cell counts as the empty string, so blank cells show up as one selectable
                // value; FilterByFields makes the same substitution when it matches.
                string value = row.Cell(key) ?? string.Empty;

                if (needle.Length > 0 && !Contains(value, needle))
                {
                    continue;
                }

                // Once MaxFilterScan distinct values are held, the first new value stops the scan,
                // while repeats of known values still pass. Rows after that point are never read,
                // so Total then counts only the values collected.
                if (found.Count >= MaxFilterScan && !found.Contains(value))
                {
                    result.Capped = true;
                    break;
                }

                found.Add(value);
            }

            List<string> ordered = found.ToList();

            // The default order is culture-aware and ignores case. Because the full collected set
            // is sorted before trimming, the listed values are the first MaxFilterValues in sort
            // order.
            ordered.Sort(order ?? StringComparer.CurrentCultureIgnoreCase);

            result.Total = ordered.Count;
            // Example: 320 distinct values give a Total of 320, Capped set to true and 300 listed
            // values.
            result.Capped = result.Capped || ordered.Count > MaxFilterValues;
            result.Values.AddRange(ordered.Take(MaxFilterValues));

            return result;
        }

        public static IEnumerable<IPivotRow> FilterByFields(IEnumerable<IPivotRow> rows, IReadOnlyDictionary<string, HashSet<string>> kept)  // Filtre structuré du tableau se cumulant aux autres filtres
        {
            if (kept == null || kept.Count == 0)
            {
                return rows;
            }

            // A row survives only if its cell text is in the set of every field in kept, so an
            // empty set for one field removes all rows. Fields combine with AND, and the values
            // within a field combine with OR.
            return rows.Where(row => kept.All(pair => pair.Value.Contains(row.Cell(pair.Key) ?? string.Empty)));
        }

        /// <summary>
        /// Every input row counts toward Total, but only rows whose listed columns contain the
        /// search go into Lines, so Total minus the line count is the number filtered out.
        /// </summary>
        public static ExploreResult Explore(IEnumerable<IPivotRow> rows, IReadOnlyList<PivotField> columns, string filter)
        {
            ExploreResult explore = new ExploreResult { Columns = columns };
            string search = (filter ?? string.Empty).Trim();

            foreach (IPivotRow row in rows)
            {
                explore.Total++;

                if (search.Length > 0 && !columns.Any(column => Contains(row.Cell(column.Key), search)))
                {
                    continue;
                }

                explore.Lines.Add(row);
            }

            return explore;
        }

        private static bool Contains(string value, string search)
        {
            // Ordinal, case-insensitive substring test; a null cell never matches. Callers trim
            // the search first and skip this test when it is empty.
            return value != null && value.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        // Export

        private static readonly char[] S_CsvSpecials = { ';', '"', '\r', '\n' };  // Un champ qui en contient doit être cité

        public static string CsvCell(string value)
        {
            value = value ?? string.Empty;
            // Only fields that contain a separator, a quote or a line break are quoted, with inner
            // quotes doubled: a;b becomes "a;b" and say "hi" becomes "say ""hi""".
            return value.IndexOfAny(S_CsvSpecials) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        public static string CsvLine(IEnumerable<string> cells)
        {
            // Because cells are separated by semicolons, the decimal comma from CsvNumber never
            // splits a field.
            return string.Join(";", cells.Select(CsvCell));
        }

        public static string CsvNumber(decimal value, bool monetary)  // Nombre tel qu'un tableur le relit : séparateur décimal français
        {
            // Example: 1234.5 gives 1234,50 when monetary and 1234,5 otherwise; neither format
            // adds a thousands separator.
            return value.ToString(monetary ? "0.00" : "0.##", CultureInfo.GetCultureInfo("fr-FR")); // sinon le chiffre devient du texte !
        }

        public static byte[] PivotCsv(PivotResult pivot, string rowLabel, string totalLabel, bool monetary)  // Tableau du pivot exporté : le TOTAL complet connu du moteur est repris !
        {
            // The output has the header line, one line per pivot row, then the totals line. Every
            // data line goes through PivotValues, so its cells line up with the columns from
            // PivotHeader.
            List<string> lines = new List<string> { CsvLine(PivotHeader(pivot, rowLabel, totalLabel)) };

            foreach (PivotLine line in pivot.Rows)
            {
                // Absent cells become empty fields rather than 0.
                lines.Add(CsvLine(new[] { line.Row }.Concat(PivotValues(pivot, line.Values, line.Total).Select(v => v.HasValue ? CsvNumber(v.Value, monetary) : string.Empty))));
            }

            // The totals line uses ColumnTotals and pivot.Total as supplied by the engine, not
            // sums of the exported lines.
            lines.Add(CsvLine(new[] { totalLabel }.Concat(PivotValues(pivot, pivot.ColumnTotals, pivot.Total)
                .Select(v => v.HasValue ? CsvNumber(v.Value, monetary) : string.Empty))));

            return WithBom(lines);
        }

        public static List<string> PivotHeader(PivotResult pivot, string rowLabel, string totalLabel)  // Entête du pivot exporté : libellé de ligne, une colonne par colonne croisée, TOTAL
        {
            List<string> header = new List<string> { rowLabel };

            // In single mode the one column carries the same values as the total, so only the
            // total column is written.
            if (!pivot.SingleColumn)
            {
                header.AddRange(pivot.Columns);
            }

            header.Add(totalLabel);
            return header;
        }

        public static List<decimal?> PivotValues(PivotResult pivot, Dictionary<string, decimal> values, decimal total)    // Une ligne, ou la ligne TOTAL GÉNÉRAL : croisement de colonnes puis total (si absence, en blanc et pas zéro !)
        {
            List<decimal?> cells = new List<decimal?>();

            if (!pivot.SingleColumn)
            {
                foreach (string column in pivot.Columns)
                {
                    cells.Add(values.TryGetValue(column, out decimal value) ? value : null);
                }
            }

            cells.Add(total);
            return cells;
        }

        public static byte[] TreeCsv(PivotTree tree, IReadOnlyList<string> rowLabels, IReadOnlyList<string> measureLabels,
            IReadOnlyList<bool> monetary, string totalLabel)  // Tableau imbriqué exporté : ascendants répétés, colonnes hiérarchiques, mesures présentées comme affichées
        {
            // There is at least one leading label column even when the layout has no row keys, so
            // every line starts with the same number of ancestor cells.
            int levels = Math.Max(1, tree.Layout.RowKeys.Count);
            List<List<PivotHeaderCell>> header = tree.Header(totalLabel, measureLabels);
            List<string> lines = new List<string>();

            for (int level = 0; level < header.Count; level++)
            {
                bool last = level == header.Count - 1;
                // Row-field titles appear only on the last header line, above the ancestor
                // columns; earlier header lines leave those cells blank.
                List<string> cells = Enumerable.Range(0, levels).Select(l => last && l < rowLabels.Count ? rowLabels[l] : string.Empty).ToList();

                foreach (PivotHeaderCell cell in header[level])
                {
                    // A header cell spanning n columns is written as its text followed by n-1
                    // empty fields, because CSV has no merged cells. Example: a span of 3 gives
                    // text;;.
                    cells.AddRange(new[] { cell.Text }.Concat(Enumerable.Repeat(string.Empty, cell.Span - 1)));
                }

                lines.Add(CsvLine(cells));
            }

            foreach (PivotDisplayLine line in tree.Lines(null))
            {
                // Group lines are skipped because their labels are repeated in the ancestor
                // columns of each line below them.
                if (line.Kind == PivotLineKind.Group)
                {
                    continue;
                }

                string[] ancestors = new string[levels];

                if (line.Kind == PivotLineKind.Total)
                {
                    ancestors[0] = totalLabel;
                }
                else
                {
                    // Walks up until the node without a parent and writes each ancestor's label at
                    // its depth minus one, so a node at depth 2 fills the second column and its
                    // parent fills the first.
                    for (PivotNode ancestor = line.Node; ancestor.Parent != null; ancestor = ancestor.Parent)
                    {
                        ancestors[ancestor.Depth - 1] = ancestor.Label;
                    }

                    if (line.Kind == PivotLineKind.Subtotal)
                    {
                        // A subtotal line puts the total label joined to the group label in the
                        // column at its level, and the columns after it stay empty.
                        ancestors[line.Level] = totalLabel + " " + line.Label;
                    }
                }

                // One value per slot of the tree, formatted with the monetary flag of that slot's
                // measure; null cells stay blank.
                lines.Add(CsvLine(ancestors.Select(l => l ?? string.Empty).Concat(tree.Slots.Select((slot, i) => line.Cells[i].HasValue
                    ? CsvNumber(line.Cells[i].Value, monetary[slot.Measure]) : string.Empty))));
            }

            return WithBom(lines);
        }

        public static byte[] ExploreCsv(IReadOnlyList<string> header, ExploreResult explore)
        {
            return WithBom(new[] { CsvLine(header) }.Concat(explore.Rows.Select(r => CsvLine(r))));
        }

        private static byte[] WithBom(IEnumerable<string> lines)  // BOM UTF-8 et fins de ligne Windows
        {
            // The preamble is the UTF-8 byte order mark. Lines are joined with CRLF, with no line
            // break after the last line.
            return Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(string.Join("\r\n", lines))).ToArray();
        }
    }
}
