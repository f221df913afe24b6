/*
 * Turns raw object rows into typed pivot rows. The constructor gives each column a key, infers
 * from its non-empty values whether it holds numbers, dates or text, and converts every cell once
 * into a decimal, a DateTime, a string or null. From the column kinds it derives the dimensions
 * (with month and weekday variants for dates), the measures (numeric columns plus a row count) and
 * the plain field list. The nested Row reads converted values by key through Split, which strips a
 * derived suffix and finds the column index, and presents them either as groupable labels or as
 * grid text. OrderOf returns comparers that sort those labels by number, date or weekday rather
 * than as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects.Analysis
{
    /// <summary>
    /// Header and Monetary come from the caller, while Key and Kind are assigned by the PivotTable
    /// constructor, so a column instance holds the values of the last table built with it.
    /// </summary>
    public sealed class PivotColumn  // État d'une colonne de base
    {
        public PivotColumn(string header, bool monetary) { Header = header; Monetary = monetary; }

        public string Header { get; }

        public bool Monetary { get; }

        public PivotColumnKind Kind { get; internal set; }

        public string Key { get; internal set; }
    }

    public sealed partial class PivotTable  // Source interrogée par le croisement : chaque colonne typée, chaque ligne consultable par clé
    {
        /// <summary>
        /// This measure key matches no column, so Split returns null for it, and Row.Measure
        /// answers 1 per row, which means summing it counts rows.
        /// </summary>
        public const string CountKey = "__nombre";

        public const string CountLabel = "NOMBRE DE LIGNES";

        /// <summary>
        /// Dimension returns this for null or blank values so they group under one label, whereas
        /// Cell returns an empty string for them.
        /// </summary>
        public const string Missing = "N/A";  // Case vide d'un champ facultatif : on la vise explicitement !

        /// <summary>
        /// Appended to a date column's key to form its month dimension; Split removes it again to
        /// find the base column.
        /// </summary>
        private const string MonthSuffix = ":mois";

        private const string WeekdaySuffix = ":semaine";

        private readonly Dictionary<string, int> _ColumnIndex = new Dictionary<string, int>();

        public PivotTable(IList<PivotColumn> columns, IEnumerable<object[]> rows)
        {
            Columns = columns.ToList();
            List<object[]> source = rows.ToList();  // Plusieurs champs peuvent traiter une même colonne, aucun ne modifie la source !

            // Converted values go into fresh arrays of exactly Columns.Count cells, so a short
            // source row yields nulls for its missing cells and extra source cells are dropped.
            List<object[]> values = source.Select(r => new object[Columns.Count]).ToList();

            for (int c = 0; c < Columns.Count; c++)
            {
                PivotColumn column = Columns[c];
                // Keys are c followed by the column position in invariant digits, such as c0 or
                // c12; header text is not used, so duplicate headers do not clash.
                column.Key = "c" + c.ToString(CultureInfo.InvariantCulture);
                _ColumnIndex[column.Key] = c;
                // Kind is inferred over the whole column before any of its cells is converted, so
                // one value that is neither a number nor a date makes the column text for every
                // row.
                column.Kind = Infer(source.Select(r => c < r.Length ? r[c] : null));

                for (int i = 0; i < source.Count; i++)
                {
                    values[i][c] = Convert(c < source[i].Length ? source[i][c] : null, column.Kind);
                }
            }

            Rows = values.Select(v => (IPivotRow)new Row(this, v)).ToList();

            List<PivotField> dimensions = new List<PivotField>();

            List<PivotField> measures = new List<PivotField>();

            foreach (PivotColumn column in Columns)
            {
                // Numeric columns become both measures and dimensions, and every column, whatever
                // its kind, is a dimension.
                if (column.Kind == PivotColumnKind.Number)

                {
                    measures.Add(new PivotField(column.Key, column.Header));
                }

                dimensions.Add(new PivotField(column.Key, column.Header));

                if (column.Kind == PivotColumnKind.Date)
                {
                    dimensions.Add(new PivotField(column.Key + MonthSuffix, column.Header + " (MOIS)"));
                    dimensions.Add(new PivotField(column.Key + WeekdaySuffix, column.Header + " (JOUR DE LA SEMAINE)"));
                }
            }

            // The count measure is always last, after the numeric columns.
            measures.Add(new PivotField(CountKey, CountLabel));
            Dimensions = dimensions;
            Measures = measures;
            // Fields lists only the base columns, without the derived month or weekday keys.
            Fields = Columns.Select(c => new PivotField(c.Key, c.Header)).ToList();
        }

        public IReadOnlyList<PivotColumn> Columns { get; }

        public IReadOnlyList<IPivotRow> Rows { get; }

        public IReadOnlyList<PivotField> Dimensions { get; }

        public IReadOnlyList<PivotField> Measures { get; }

        public IReadOnlyList<PivotField> Fields { get; }

        public PivotField DefaultMeasure  // Première mesure proposée en vue neuve : le chiffre toutes taxes comprises d'une facture
        {
            get
            {
                // The count measure is excluded here and is returned only when no rule below finds
                // a numeric measure.
                List<PivotField> numbers = Measures.Where(m => m.Key != CountKey).ToList();

                // Rules are tried in order: label words exactly TOTAL then TTC, then any word TTC,
                // then a monetary column, then any of the words MONTANT, TOTAL or HT. Example:
                // labels Montant HT and Total_TTC pick Total_TTC by the first rule.
                PivotField ttc = numbers.FirstOrDefault(m => Words(m.LabelKey).SequenceEqual(new[] { "TOTAL", "TTC" }))
                    ?? numbers.FirstOrDefault(m => HasWord(m.LabelKey, new[] { "TTC" }))
                    ?? numbers.FirstOrDefault(m => IsMonetary(m.Key))  // Une colonne déclarée « Monnaie », secours d'un libellé inattendu
                    ?? numbers.FirstOrDefault(m => HasWord(m.LabelKey, new[] { "MONTANT", "TOTAL", "HT" }))
                    ?? Measures.First(m => m.Key == CountKey);

                return ttc;
            }
        }

        private static string[] Words(string header)  // Découpe sur toute ponctuation : « TOTAL TTC » et « TOTAL_TTC » se correspondent
        {
            // Every character that is not a letter or digit becomes a space before the split, and
            // letters are upper-cased with invariant rules; null yields no words. Example:
            // total-ttc gives TOTAL and TTC.
            return new string((header ?? string.Empty).Select(c => char.IsLetterOrDigit(c) ? char.ToUpperInvariant(c) : ' ').ToArray())
                .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static bool HasWord(string header, string[] words) => Words(header).Any(words.Contains);

        public bool IsMonetary(string measureKey)
        {
            // Only base column keys can match, so the count key and month or weekday keys return
            // false.
            return _ColumnIndex.TryGetValue(measureKey ?? string.Empty, out int index) && Columns[index].Monetary;
        }

        public IComparer<string> OrderOf(string dimensionKey)  // Classement logique d'un champ présenté comme une chaîne : une date en JJ/MM/AAAA se trie mal comme texte
        {
            PivotColumn column = Split(dimensionKey, out string columnKey, out string part);

            // Number labels come from FormatNumber, which uses the current culture and no
            // grouping, so parsing with the same culture and a decimal point recovers the value.
            if (column != null && column.Kind == PivotColumnKind.Number)
            {
                // Number labels are compared by value; a label that does not parse, such as N/A,
                // sorts after every number.
                return new KeyComparer<(int, decimal)>(label => decimal.TryParse(label, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out decimal number) ? (0, number) : (1, 0m));
            }

            // Text columns, the count key and unknown keys fall back to culture-aware,
            // case-insensitive text order.
            if (column == null || column.Kind != PivotColumnKind.Date)
            {
                return StringComparer.CurrentCultureIgnoreCase;
            }

            if (part == WeekdaySuffix)
            {
                return new KeyComparer<long>(label => WeekdayRank(label));
            }

            // The format matches what Dimension writes for that key; a label that fails to parse,
            // such as N/A, gets the largest rank and sorts last.
            string format = part == MonthSuffix ? "MM/yyyy" : "dd/MM/yyyy";
            return new KeyComparer<long>(label => DateTime.TryParseExact(label, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date.Ticks : long.MaxValue);
        }

        private sealed class KeyComparer<TKey> : IComparer<string> where TKey : IComparable<TKey>  // Rang puis libellé : départage deux libellés de même rang
        {
            private readonly Func<string, TKey> _Rank;
            public KeyComparer(Func<string, TKey> rank) { _Rank = rank; }

            public int Compare(string x, string y)
            {
                // Equal ranks, such as N/A next to another unparsable label, are ordered by
                // case-insensitive text.
                int rank = _Rank(x).CompareTo(_Rank(y));
                return rank != 0 ? rank : string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Returns the base column, with columnKey stripped of a trailing month or weekday suffix
        /// and part set to that suffix; a key that names no column, including null, returns null.
        /// </summary>
        private PivotColumn Split(string key, out string columnKey, out string part)
        {
            columnKey = key ?? string.Empty;
            part = null;
            foreach (string suffix in new[] { MonthSuffix, WeekdaySuffix })
            {
                if (columnKey.EndsWith(suffix, StringComparison.Ordinal))
                {
                    part = suffix;
                    columnKey = columnKey.Substring(0, columnKey.Length - suffix.Length);
                }
            }

            return _ColumnIndex.TryGetValue(columnKey, out int index) ? Columns[index] : null;
        }

        private sealed class Row : IPivotRow  // Une ligne consultée par le moteur : contributions aux cumuls et texte d'une cellule de grille
        {
            private readonly PivotTable _Table;
            private readonly object[] _Values;

            public Row(PivotTable table, object[] values) { _Table = table; _Values = values; }

            public object Raw(string key)
            {
                // The suffix is ignored here, so a month or weekday key returns the full DateTime
                // of its base column; unknown keys return null.
                return _Table.Split(key, out string columnKey, out string part) != null ? _Values[_Table._ColumnIndex[columnKey]] : null;
            }

            public string Dimension(string key)  // Libellé rangeable d'un champ : montant formaté, date décomposée, vide isolé ; pour du texte, sa valeur
            {
                PivotColumn column = _Table.Split(key, out string columnKey, out string part);
                object value = column == null ? null : _Values[_Table._ColumnIndex[columnKey]];

                // Null covers an empty source cell and an unknown key, and both group under
                // Missing.
                if (value == null)
                {
                    return Missing;
                }

                if (value is DateTime date)
                {
                    if (part == MonthSuffix) { return date.ToString("MM/yyyy", CultureInfo.InvariantCulture); }
                    if (part == WeekdaySuffix) { return WeekdayName(date); }
                    return date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);  // Date seule, sans heure factice !
                }

                if (value is decimal number)
                {
                    // Numbers are formatted in the current culture, so the comparer from OrderOf
                    // parses them back with the same culture.
                    return FormatNumber(number, column.Monetary);
                }

                string text = (string)value;
                return string.IsNullOrWhiteSpace(text) ? Missing : text;
            }

            public decimal Measure(string key)
            {
                if (key == CountKey)
                {
                    return 1m;
                }

                // Non-numeric columns and empty cells contribute 0 instead of failing, since Raw
                // then returns a non-decimal value or null.
                return Raw(key) is decimal number ? number : 0m;
            }

            public string Cell(string key)  // Valeur non rangée, présentée dans la grille : montant formaté, date courte
            {
                PivotColumn column = _Table.Split(key, out string columnKey, out string part);
                object value = column == null ? null : _Values[_Table._ColumnIndex[columnKey]];

                if (value == null)
                {
                    return string.Empty;
                }

                // Unlike Dimension, a null gives an empty string and a date keeps its time when it
                // has one; this is the text that PivotEngine's search and value lists match
                // against.
                return value is DateTime date ? FormatDate(date) : value is decimal number ? FormatNumber(number, column.Monetary) : (string)value;
            }
        }

        // Présentation

        private static string FormatNumber(decimal value, bool monetary)
        {
            // Example: 1234.5 gives 1234.50 when monetary and 1234.5 otherwise, with the current
            // culture's decimal separator and no grouping.
            return value.ToString(monetary ? "0.00" : "0.##", CultureInfo.CurrentCulture);
        }

        private static string FormatDate(DateTime date)
        {
            // Midnight counts as no time, so a value at 00:00 prints as a bare date.
            return date.TimeOfDay == TimeSpan.Zero ? date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : date.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
        }

        private static string WeekdayName(DateTime date)
        {
            // The name is upper-cased in the current culture; WeekdayRank compares ignoring case,
            // so it still matches the culture's own spelling.
            return CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(date.DayOfWeek).ToUpper(CultureInfo.CurrentCulture);
        }

        private static long WeekdayRank(string label)  // Ordre standard du lundi au dimanche et non numérique, la semaine commerciale débutant le lundi
        {
            for (int i = 0; i < 7; i++)
            {
                // i runs from Monday at 0 to Sunday at 6, because DayOfWeek numbers Sunday as 0:
                // for i = 6, (6+1)%7 = 0.
                DayOfWeek day = (DayOfWeek)((i + 1) % 7);

                if (string.Equals(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day), label, StringComparison.CurrentCultureIgnoreCase))
                {
                    return i;
                }
            }

            // An unrecognised label, such as N/A, ranks after every weekday.
            return long.MaxValue;
        }

        // Lecture typée

        private static readonly string[] S_DateFormats =
        {
            "dd/MM/yyyy", "dd/MM/yyyy HH:mm", "dd/MM/yyyy HH:mm:ss", "d/M/yyyy", "d/M/yyyy HH:mm", "dd/MM/yy",
            "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss",
            "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy/MM/dd", "yyyy/MM/dd HH:mm", "yyyy/MM/dd HH:mm:ss"
        };

        private static PivotColumnKind Infer(IEnumerable<object> values)  // Type d'une colonne déduit de ses valeurs non vides
        {
            bool any = false, number = true, date = true;
            foreach (object value in values)
            {
                if (IsEmpty(value))
                {
                    continue;
                }

                any = true;
                number = number && TryNumber(value, out _);
                date = date && TryDate(value, out _);
                // The scan stops at the first value that is neither a number nor a date, and the
                // remaining values are not read.
                if (!number && !date)
                {
                    return PivotColumnKind.Text;
                }
            }

            // A column with no non-empty value is Text. A column whose values all parse as numbers
            // is Number even if they also parse as dates; otherwise it is Date. Example: values
            // 12,5 and 7 give Number.
            return !any ? PivotColumnKind.Text : !number ? PivotColumnKind.Date : PivotColumnKind.Number;
        }

        private static object Convert(object value, PivotColumnKind kind)
        {
            if (IsEmpty(value))
            {
                return null;
            }

            switch (kind)
            {
                case PivotColumnKind.Number:
                    // Infer already checked every non-empty value of a Number or Date column, so
                    // these parses succeed and null comes only from empty cells.
                    return TryNumber(value, out decimal number) ? number : null;
                case PivotColumnKind.Date:
                    return TryDate(value, out DateTime date) ? date : null;
                default:
                    // Booleans become OUI or NON; other values are formatted in the current
                    // culture, so a number stored in a text column keeps the local decimal
                    // separator.
                    return value is bool b ? (b ? "OUI" : "NON") : System.Convert.ToString(value, CultureInfo.CurrentCulture);
            }
        }

        private static bool IsEmpty(object value)
        {
            // DBNull and whitespace-only strings count as empty, just like null.
            return value == null || value is DBNull || (value is string text && text.Trim().Length == 0);
        }

        public static bool TryNumber(object value, out decimal number)  // Chiffre lu d'une valeur native ou d'une chaîne
        {
            number = 0m;
            if (value is decimal d) { number = d; return true; }
            if (value is int i) { number = i; return true; }
            if (value is long l) { number = l; return true; }
            if (value is short s) { number = s; return true; }
            if (value is byte b) { number = b; return true; }
            if (value is double dbl)
            {
                // NaN, infinities and magnitudes beyond decimal.MaxValue are rejected before the
                // cast.
                if (double.IsNaN(dbl) || double.IsInfinity(dbl) || Math.Abs(dbl) > (double)decimal.MaxValue) { return false; }
                number = (decimal)dbl;
                return true;
            }
            if (value is float flt)
            {
                if (float.IsNaN(flt) || float.IsInfinity(flt)) { return false; }
                number = (decimal)flt;
                return true;
            }

            if (!(value is string text))
            {
                return false;
            }

            text = new string(text.Where(c => !char.IsWhiteSpace(c) && c != '\u00a0' && c != '\u202f').ToArray());  // Espaces ordinaires, insécables, fines ou de milliers !

            if (text.Length == 0)
            {
                return false;
            }

            // Signs are dropped before the check, so 0.5 and 0 still parse while 007 and -012 are
            // refused.
            string unsigned = text.TrimStart('-', '+');
            if (unsigned.Length > 1 && unsigned[0] == '0' && char.IsDigit(unsigned[1]))
            {
                return false; // Code, référence ou date numérique : les zéros du début font partie d'un identifiant, pas de sa valeur !
            }

            int comma = text.LastIndexOf(',');
            int dot = text.LastIndexOf('.');
            // When both separators appear, the later one is the decimal mark, so 1.234,56 and
            // 1,234.56 both become 1234.56. With only a comma, the comma becomes the decimal
            // point, so 12,5 reads as 12.5.
            if (comma >= 0 && dot >= 0)
            {
                text = comma > dot ? text.Replace(".", string.Empty).Replace(',', '.') : text.Replace(",", string.Empty); // Points ou virgule
            }
            else if (comma >= 0)
            {
                text = text.Replace(',', '.');
            }

            // Only a sign and one decimal point are allowed, parsed with the invariant culture;
            // exponents, currency symbols or repeated dots make the value non-numeric.
            return decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number);
        }

        public static bool TryDate(object value, out DateTime date)  // Date native ou chaîne dans un des formats reconnus
        {
            date = default(DateTime);
            if (value is DateTime dt) { date = dt; return true; }
            // A DateTimeOffset keeps its clock time and drops its offset.
            if (value is DateTimeOffset dto) { date = dto.DateTime; return true; }
            // A string must match one of S_DateFormats exactly under the invariant culture after
            // trimming; there is no culture-dependent fallback.
            return value is string text && DateTime.TryParseExact(text.Trim(), S_DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }
    }
}
