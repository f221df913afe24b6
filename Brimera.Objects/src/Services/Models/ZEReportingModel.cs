using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Brimera.ApplicationObjects;
using Brimera.Common;

namespace Brimera.Objects.Services.Models;

/// <summary>
/// Lays out one rate's line cells — taux, HT, TVA, TTC — in columns shared by all the rows.
/// Column widths are computed once from all the cells; when the line is too short,
/// narrower layouts are used, down to one name/value row per amount.
/// </summary>
internal sealed class ZColumnsLayout
{
	static readonly HashSet<string> S_HeaderNames = new HashSet<string> { "HT", "TVA", "TTC", "ENCAISSÉ" };
	private readonly int _width;
	private readonly bool _perDay;

	private readonly int _rate;
	private readonly int _net;
	private readonly int _vat;
	private readonly int _ttc;
	private readonly int _mode; // 1 rate+3, 2 rate+2, 3 +3, 4 +2, 5 label+value

	/// <summary>
	/// allCells must hold at least one row, because the amount widths use Max, which throws on an
	/// empty sequence. The sales model always passes its header row, so it is never empty.
	/// </summary>
	public ZColumnsLayout(IEnumerable<string[]> allCells, int width, bool perDay)
	{
		List<string[]> rows = allCells.ToList();
		_width = width;
		_perDay = perDay;
		// the widest rate: the rates, plus the "TAUX" header outside the per day layout
		_rate = Math.Max(1, rows.Where(c => IsRate(c) || (!perDay && IsHeader(c))).Select(c => Tight(c[0]).Length).DefaultIfEmpty(1).Max());
		_net = rows.Max(c => c[1].Length);
		_vat = rows.Max(c => c[2].Length);
		_ttc = rows.Max(c => c[3].Length);
		// the rate widens only the layouts that carry it; it spends free
		// space where it exists instead of shrinking the amounts
		if (_rate + 1 + _net + 1 + _vat + 1 + _ttc <= width) _mode = 1;
		else if (_rate + 1 + _net + 1 + _vat <= width) _mode = 2;
		else if (_net + 1 + _vat + 1 + _ttc <= width - 1) _mode = 3;
		else if (_net + 1 + _vat <= width - 1) _mode = 4;
		else _mode = 5;
	}

	/// <summary>
	/// A header has at least one non-blank amount cell, and every non-blank amount cell is one of
	/// the header names. This tells "TAUX HT TVA TTC" apart from a rate row.
	/// </summary>
	static bool IsHeader(string[] cells) => cells.Skip(1).Any(c => c.Length > 0) && cells.Skip(1).All(c => c.Length == 0 || S_HeaderNames.Contains(c));
	/// <summary>
	/// A row whose three amount cells are all empty is treated as a date line. It is tested before
	/// IsTotal, so a "TOTAL…" label with no amounts stays a date line.
	/// </summary>
	static bool IsDate(string[] cells) => cells[1].Length == 0 && cells[2].Length == 0 && cells[3].Length == 0;
	static bool IsTotal(string[] cells) => cells[0].StartsWith("TOTAL") && !IsDate(cells);
	static bool IsRate(string[] cells) => !IsHeader(cells) && !IsDate(cells) && !IsTotal(cells);

	// the rate without the space before its % sign
	static string Tight(string rate) => (rate ?? string.Empty).Replace(" %", "%");

	// the values right-aligned in their widths, the spare columns shared evenly
	static string Spread(string[] values, int[] widths, int total)
	{
		// Spare columns beyond the widths and the single spaces between them are spread evenly,
		// and the first cells take the remainder. For example, widths {5,4,6} in a total of 21 use
		// 17 columns, leaving 4 spare: each cell gets 1 more and the first gets 2.
		int extra = Math.Max(0, total - (widths.Sum() + widths.Length - 1));
		string[] parts = new string[values.Length];
		for (int i = 0; i < values.Length; i++)
			parts[i] = values[i].PadLeft(widths[i] + extra / values.Length + (i < extra % values.Length ? 1 : 0));
		return string.Join(" ", parts);
	}

	static KeyValuePair<string, string> Row(string name, string value) => new KeyValuePair<string, string>(name, value);

	static string Trimmed(string value, string name, int leftWidth, int width)
	{
		// When the name runs past the rate column, the value gives up that many of its leading pad
		// spaces, but never more than it has. This keeps the amounts at the right edge.
		int name_space = Math.Max(0, name.Length - leftWidth);
		int value_space = value.Length - value.TrimStart().Length;
		string tight = value.Substring(Math.Min(name_space, value_space));
		// The result is null when the name, the separator space and the value still exceed the
		// width. The caller then moves the name onto its own row.
		return name.Length + tight.Length <= width - 1 ? tight : null;
	}

	/// <summary>Name/value rows of the cells; a null value puts the name on its own row,
	/// blank rows are dropped and a blank value leaves the name alone on its row.</summary>
	public KeyValuePair<string, string>[] Rows(string[] cells)
		=> RawRows(cells).Where(r => r.Value == null || r.Value.Trim().Length > 0 || r.Key.Trim().Length > 0)
			.Select(r => r.Value != null && r.Value.Trim().Length == 0 ? Row(r.Key.TrimEnd(), null) : r).ToArray();

	KeyValuePair<string, string>[] RawRows(string[] cells)
	{
		// A date line has no amounts, so it is just its name on its own row.
		if (IsDate(cells))
			return new KeyValuePair<string, string>[] { Row(cells[0].TrimEnd(), null) };
		bool header = IsHeader(cells);
		// per day headers and totals keep their name as is, rates are padded to the rate column
		string rate = (header && _perDay) || IsTotal(cells) ? cells[0] : Tight(cells[0]).PadRight(_rate);
		var amounts = new[] { cells[1], cells[2], cells[3] };
		var widths = new[] { _net, _vat, _ttc };
		var pair = new[] { cells[1], cells[2] };
		var pair_widths = new[] { _net, _vat };
		switch (_mode)
		{
			case 1:
				// The amounts are spread over the width left after the rate column and its space,
				// so their right edges match on every row.
				string tight = Trimmed(Spread(amounts, widths, _width - 1 - _rate), rate, _rate, _width);
				return tight == null
					? new[] { Row(rate.TrimEnd(), null), Row(string.Empty, Spread(amounts, widths, _width - 1)) }
					: new[] { Row(rate, tight) };
			case 2:
				string short_tight = Trimmed(Spread(pair, pair_widths, _width - 1 - _rate), rate, _rate, _width);
				// In mode 2, TTC falls to its own row under the HT/TVA pair.
				return short_tight == null
					? new[] { Row(rate.TrimEnd(), null), Row(string.Empty, Spread(pair, pair_widths, _width - 1)), Row(string.Empty, cells[3]) }
					: new[] { Row(rate, short_tight), Row(string.Empty, cells[3]) };
			case 3:
				return new[] { Row(rate.TrimEnd(), null), Row(string.Empty, Spread(amounts, widths, _width - 1)) };
			case 4:
				return new[] { Row(rate.TrimEnd(), null), Row(string.Empty, Spread(pair, pair_widths, _width - 1)), Row(string.Empty, cells[3]) };
			default:
				// In the last mode a header gives only its name, since a name/value row per column
				// would repeat the labels. Empty amounts are dropped rather than printed as blank
				// values.
				return header
					? new[] { Row(rate.TrimEnd(), null) }
					: new[] { Row(rate.TrimEnd(), null), Row("HT", cells[1]), Row("TVA", cells[2]), Row("TTC", cells[3]) }
						.Where(r => r.Value == null || r.Value.Length > 0).ToArray();
		}
	}
}

/// <summary>Typed line of an e-reporting section report.
/// Carries its kind, level, value and columns, so the same definition drives
/// the display and both kinds of printer.</summary>
public class ZLine
{
	/// <summary>Horizontal step of one indent level.</summary>
	public const int IndentStep = 10;

	/// <summary>Aligned name/value pieces of a row, line by line.</summary>
	public KeyValuePair<string, string>[] TicketRows {get;}	// null entries: left part shown on its own row
	/// <summary>Fit inside the line width even when names are longer — values in a reserved width, whole words.</summary>
	public bool Fit {get;}
	/// <summary>Cell values of a Columns line, one per layout column.</summary>
	public string[] Cells {get;}

	private ZLine(ZLineKind kind, string label, string value, int level, string[] cells = null, KeyValuePair<string, string>[] ticketRows = null, bool fit = false)
	{
		this.Kind = kind;
		this.Label = label;
		this.Value = value;
		this.Level = level;
		this.Cells = cells;
		this.TicketRows = ticketRows;
		this.Fit = fit;
	}

	/// <summary>Plain header line.</summary>
	public static ZLine Title(string text)
		=> new ZLine(ZLineKind.Title, text, null, 0);

	/// <summary>Summary line.</summary>
	public static ZLine Total(string label, string value)
		=> new ZLine(ZLineKind.Total, label, value, 0);

	/// <summary>Bold subtotal, indented at the given level.</summary>
	public static ZLine Group(string label, string value, int level = 0)
		=> new ZLine(ZLineKind.Group, label, value, level);

	/// <summary>Name/value detail row.</summary>
	public static ZLine Row(string label, string value, int level = 0)
		=> new ZLine(ZLineKind.Row, label, value, level);

	/// <summary>Row whose value keeps a reserved width, the name wrapped when it cannot fit.</summary>
	public static ZLine RowFit(string label, string value, int level = 0)
		=> new ZLine(ZLineKind.Row, label, value, level, null, null, fit: true);

	/// <summary>Bold heading, level 0 being the section title and level 1 a group of detail.</summary>
	public static ZLine Heading(string text, int level = 0)
		=> new ZLine(ZLineKind.Heading, text, null, level);

	/// <summary>Secondary, italic line.</summary>
	public static ZLine Note(string text, int level = 0)
		=> new ZLine(ZLineKind.Note, text, null, level);

	/// <summary>Plain detail line, indented at the given level.</summary>
	public static ZLine Plain(string text, int level = 0)
		=> new ZLine(ZLineKind.Plain, text, null, level);

	/// <summary>Blank separation line.</summary>
	public static ZLine Blank()
		=> new ZLine(ZLineKind.Blank, null, null, 0);

	internal static ZLine Columns(string[] cells, ZColumnsLayout layout, bool bold = false)
		=> new ZLine(bold ? ZLineKind.ColumnsBold : ZLineKind.Columns, null, null, 0, cells, layout.Rows(cells));

	public ZLineKind Kind {get;}
	public string Label {get;}
	public string Value {get;}
	public int Level {get;}

	/// <summary>True for title lines.</summary>
	public bool Header => this.Kind == ZLineKind.Title;

	/// <summary>Plain text of the line, used where only text is available.</summary>
	public string Text
	{
		get
		{
			string indent = new string(' ', 2 * this.Level);
			switch (this.Kind)
			{
				case ZLineKind.Blank:
					return string.Empty;
				case ZLineKind.Title:
					return this.Label;
				case ZLineKind.Heading:
				case ZLineKind.Note:
				case ZLineKind.Plain:
					return indent + this.Label;
				case ZLineKind.Columns:
				case ZLineKind.ColumnsBold:
					// The text form joins the layout rows on one line. Name-only rows lose their
					// trailing padding.
					return string.Join(" ", this.TicketRows.Select(r => r.Value == null ? r.Key.TrimEnd() : (r.Key + " " + r.Value).Trim()));
				default:
					return indent + this.Label + " : " + this.Value;
			}
		}
	}

	/// <summary>Line items equivalent of the line.
	/// Long labels are wrapped over several lines, the value on the last one,
	/// so nothing is ever cut.</summary>
	public IEnumerable<BaseLineItem> ToLineItems(int width)
	{
		BaseLineItem single = this.ToLineItem();
		if (this.Kind == ZLineKind.Columns || this.Kind == ZLineKind.ColumnsBold)
		{
			EFontWeight columnsWeight = this.Kind == ZLineKind.ColumnsBold ? EFontWeight.Bold : EFontWeight.Normal;
			// one item per layout row, so a half left over carries only its own cells
			foreach (KeyValuePair<string, string> row in this.TicketRows)
				yield return row.Value == null
					? new TextLineItem(row.Key.TrimEnd(), ETextAlignment.Left, EFontSize.Normal, columnsWeight)
					: new NameValueTextLineItem(row.Key, " ", row.Value, ETextAlignment.Left, EFontSize.Normal, columnsWeight);
			yield break;
		}
		if (this.Kind != ZLineKind.Row && this.Kind != ZLineKind.Group)
		{
			yield return single;
			yield break;
		}
		int level_width = 2 * this.Level;
		// The value's width plus " : " is reserved, with at least 13 columns. For example, at
		// width 32 and level 1 with a 10-character value: 32 - 2 - 13 = 17 columns left for the
		// label.
		int space = width - level_width - Math.Max((this.Value ?? string.Empty).Length + 3, 13);
		if (this.Fit)
		{
			foreach (BaseLineItem item in this.FitItems(width))
				yield return item;
			yield break;
		}
		// Below 8 columns, wrapping would only give word fragments, so the line is left whole for
		// the renderer.
		if (space < 8 || (this.Label ?? string.Empty).Length <= space)
		{
			yield return single;
			yield break;
		}
		int margin = IndentStep * this.Level;
		EFontWeight weight = this.Kind == ZLineKind.Group ? EFontWeight.Bold : EFontWeight.Normal;
		// All but the last wrapped part go on lines of their own. The last part carries the value,
		// so the value is never separated from the end of its label.
		List<string> parts = ZEReportingFormat.Wrap(this.Label, Math.Max(space, 8)).ToList();
		for (int i = 0; i < parts.Count - 1; i++)
			yield return new TextLineItem(parts[i].Trim(), ETextAlignment.Left, EFontSize.Normal, weight, marginLeft: margin);
		yield return new NameValueTextLineItem(parts[parts.Count - 1].Trim(), ":", this.Value, ETextAlignment.Left, EFontSize.Normal, weight, margin);
	}

	/// <summary>Name/value items with the value in a reserved width, the name wrapped when too long.</summary>
	private IEnumerable<BaseLineItem> FitItems(int width)
	{
		// The value keeps 10 columns on lines of 32 or fewer characters, and 12 otherwise. A value
		// that already fills this width gets a leading space so it does not touch the label.
		int space_width = width <= 32 ? IndentStep : 12;
		string value = (this.Value ?? string.Empty).Length < space_width ? this.Value ?? string.Empty : " " + this.Value;
		int margin = IndentStep * this.Level;
		// margin / IndentStep gives back the level, so each level takes one more column from the
		// label.
		int space = width - 1 - Math.Max(value.Length, space_width) - margin / IndentStep - 1;
		if (space < 8 || (this.Label ?? string.Empty).Length <= space)
		{
			yield return new NameValueTextLineItem(this.Label, ":", value, ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, margin);
			yield break;
		}
		List<string> parts = ZEReportingFormat.Wrap(this.Label, Math.Max(space, 8)).ToList();
		for (int i = 0; i < parts.Count - 1; i++)
			yield return new TextLineItem(parts[i].Trim(), ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, marginLeft: margin);
		yield return new NameValueTextLineItem(parts[parts.Count - 1].Trim(), ":", value, ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, margin);
	}

	/// <summary>Single line item equivalent, not wrapped.</summary>
	public BaseLineItem ToLineItem()
	{
		int margin = IndentStep * this.Level;
		switch (this.Kind)
		{
			case ZLineKind.Title:
				return new TextLineItem(this.Label, ETextAlignment.Center, EFontSize.Header3);
			case ZLineKind.Total:
				return new NameValueTextLineItem(this.Label, ":", this.Value, ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold);
			case ZLineKind.Group:
				return new NameValueTextLineItem(this.Label, ":", this.Value, ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold, margin);
			case ZLineKind.Row:
				return new NameValueTextLineItem(this.Label, ":", this.Value, ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, margin);
			case ZLineKind.Heading:
				return new TextLineItem(this.Label, ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold, marginLeft: margin);
			case ZLineKind.Note:
				return new TextLineItem(this.Label, ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Italic, marginLeft: margin);
			case ZLineKind.Plain:
				return new TextLineItem(this.Label, ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, marginLeft: margin);
			case ZLineKind.Columns:
			case ZLineKind.ColumnsBold:
				EFontWeight weight = this.Kind == ZLineKind.ColumnsBold ? EFontWeight.Bold : EFontWeight.Normal;
				return new ColumnsTextLineItem(this.Cells, weight);
		}
		return new TextLineItem();
	}
}

/// <summary>Base class of the e-reporting section reports, built from typed lines.
/// The display receives their line items, the printers the text items derived
/// from the same lines, rendered through the shared <see cref="TextItemsHelper"/>.</summary>
public abstract class ZSectionModelBase : ReportModelBase, IZEReportingSection
{
	/// <summary>Lines of the section laid out for a line width.</summary>
	protected abstract IEnumerable<ZLine> Render(int width);

	/// <summary>True if the section carries actual data.</summary>
	public abstract bool HasData {get;}

	/// <summary>Must be called by subclasses once data has been set.</summary>
	protected void FillLineItems()
	{
		this.LineItems.Clear();
		// Display items are built at the standard width and never wrapped. Printers go through
		// ToTextItems with their own width.
		foreach (ZLine line in this.RenderLines(false))
			this.LineItems.Add(line.ToLineItem());
	}

	/// <summary>Lines as rendered on the compact or the standard line width.</summary>
	public IList<ZLine> RenderLines(bool compactMode)
		=> this.Render(compactMode ? TextItemsHelper.Default.CompactLineCharCount : TextItemsHelper.Default.StandardLineCharCount).ToList();

	/// <summary>Text items for printers, derived from the line items.</summary>
	public override List<TextItem> ToTextItems(bool compactMode)
	{
		List<BaseLineItem> lines = new List<BaseLineItem>();
		int width = compactMode ? TextItemsHelper.Default.CompactLineCharCount : TextItemsHelper.Default.StandardLineCharCount;
		foreach (ZLine line in this.RenderLines(compactMode))
			lines.AddRange(line.ToLineItems(width));
		return TextItemsHelper.Default.GetTextItemsFromLineItems(lines, compactMode);
	}
}

/// <summary>The sales section of the closure: sales to consumers and to companies,
/// with their display adjustments, per VAT rate, and the deposits received.</summary>
public class ZSalesByDestinationReportModel : ZSectionModelBase
{
	/// <summary>
	/// One layout per line width, so the sales rates and the deposit rates share the same columns
	/// and line up under a single set of widths.
	/// </summary>
	private readonly Dictionary<int, ZColumnsLayout> _layouts = new Dictionary<int, ZColumnsLayout>();

	public ZSalesByDestinationReportModel(ZSalesInput input, bool period = false, bool openServiceExcluded = false)
	{
		this.Title = period ? "VOS VENTES" : "VOS VENTES DU JOUR";
		this.Period = period;
		this.Input = input ?? new ZSalesInput();
		this.OpenServiceExcluded = openServiceExcluded;
		this.FillLineItems();
	}

	/// <summary>Tells the ticket's unsent service is left out, so it is not mistaken for a dropped order.</summary>
	public bool OpenServiceExcluded {get;}

	/// <summary>Report of a period: deposits are counted instead of listed one by one.</summary>
	public bool Period {get;}

	public override bool HasData => this.Input.B2C.Count > 0 || this.Input.B2B.Count > 0 || this.Input.AdvanceInvoices.Count > 0;

	public static ZSalesByDestinationReportModel Build(ZSalesInput input, bool period = false, bool openServiceExcluded = false)
		=> new ZSalesByDestinationReportModel(input, period, openServiceExcluded);

	/// <summary>The day's sales rows (plus the e-reporting display adjustments booked against its rates).</summary>
	public ZSalesInput Input {get;}

	/// <summary>Sales to consumers plus their display adjustments.</summary>
	public decimal TotalB2C => this.Input.B2C.Sum(r => r.Ttc) + this.Input.DisplayAdjustments.Sum(r => r.Ttc);

	/// <summary>Sales to companies plus their display adjustments.</summary>
	public decimal TotalB2B => this.Input.B2B.Sum(r => r.Ttc) + this.Input.B2BDisplayAdjustments.Sum(r => r.Ttc);

	/// <summary>Deposits received.</summary>
	public decimal TotalDeposits => this.Input.AdvanceInvoices.Sum(i => i.Amount);

	/// <summary>All sales: B2C plus B2B plus deposits.</summary>
	public decimal TotalSales => this.TotalB2C + this.TotalB2B + this.TotalDeposits;

	static string RowLabel(string label) => string.IsNullOrWhiteSpace(label) ? string.Empty : " " + label.Trim();

	/// <summary>The cells per rate — TAUX HT TVA TTC — of all sales and their display adjustments.</summary>
	private List<string[]> AllRateCells()
	{
		// The rates are keyed ascending, so rows come out from the lowest rate to the highest.
		var totals = new SortedDictionary<double, decimal[]>();
		// net and total summed per rate
		Action<double, decimal, decimal> add = (rate, net, ttc) =>
		{
			// The first amount of a rate creates its [net, total] pair.
			if (!totals.TryGetValue(rate, out decimal[] t)) totals[rate] = t = new decimal[2];
			t[0] += net;
			t[1] += ttc;
		};
		// Net is derived per category and rate group and then summed, so each group's rounding is
		// kept. TVA is computed as TTC minus HT, so HT + TVA always equals TTC on every row.
		foreach (var g in this.Input.B2C.Concat(this.Input.DisplayAdjustments).GroupBy(r => new { r.Category, r.Rate }))
		{
			decimal ttc = g.Sum(r => r.Ttc);
			add(g.Key.Rate, ZEReportingFormat.Net(ttc, g.Key.Rate), ttc);
		}
		foreach (var g in this.Input.B2B.Concat(this.Input.B2BDisplayAdjustments).GroupBy(r => new { r.ToInvoice, r.Rate }))
		{
			decimal ttc = g.Sum(r => r.Ttc);
			add(g.Key.Rate, ZEReportingFormat.Net(ttc, g.Key.Rate), ttc);
		}
		// The two leading spaces indent the rates under the TAUX header.
		return totals.Select(t => new[] { "  " + ZEReportingFormat.Rate(t.Key), ZSectionFormat.Money(t.Value[0]), ZSectionFormat.Money(t.Value[1] - t.Value[0]), ZSectionFormat.Money(t.Value[1]) }).ToList();
	}

	/// <summary>The same cells per deposits rate, HT derived from the total.
	/// Empty when the rate shares do not add up to the deposits.</summary>
	private List<string[]> DepositRateCells()
	{
		var amounts = this.Input.AdvanceInvoices.SelectMany(a => a.Rates).GroupBy(r => r.Rate).OrderBy(g => g.Key).ToList();
		// When the rate shares do not add up to the deposit total, no breakdown is shown at all,
		// rather than one that disagrees with the total.
		if (amounts.Count == 0 || amounts.Sum(g => g.Sum(r => r.Ttc)) != this.TotalDeposits)
			return new List<string[]>();
		return amounts.Select(g =>
		{
			decimal ttc = g.Sum(r => r.Ttc);
			decimal net = ZEReportingFormat.Net(ttc, g.Key);
			return new[] { "  " + ZEReportingFormat.Rate(g.Key), ZSectionFormat.Money(net), ZSectionFormat.Money(ttc - net), ZSectionFormat.Money(ttc) };
		}).ToList();
	}

	/// <summary>Header of the rate columns.</summary>
	private static readonly string[] RatesHeader = { "TAUX", "HT", "TVA", "TTC" };

	/// <summary>Rate cells aligned by the shared layout of the sales.</summary>
	private IEnumerable<ZLine> RateLines(List<string[]> cells, bool header, int width)
	{
		// With no cells, not even the header is printed.
		if (cells.Count == 0)
			yield break;
		ZColumnsLayout layout = this.Layout(width);
		if (header)
			yield return ZLine.Columns(RatesHeader, layout);
		foreach (string[] rate in cells)
			yield return ZLine.Columns(rate, layout);
	}

	/// <summary>Shared by every rates column of the section, per line width.</summary>
	private ZColumnsLayout Layout(int width)
	{
		if (!_layouts.TryGetValue(width, out ZColumnsLayout layout))
		{
			// The header takes part in measuring, so "TAUX" and "TTC" widen their columns when
			// they are longer than any value.
			var cells = new List<string[]> { RatesHeader };
			cells.AddRange(this.AllRateCells());
			cells.AddRange(this.DepositRateCells());
			_layouts[width] = layout = new ZColumnsLayout(cells, width, false);
		}
		return layout;
	}

	protected override IEnumerable<ZLine> Render(int width)
	{
		yield return ZLine.Title(this.Title);
		if (this.OpenServiceExcluded)
			yield return ZLine.Note("service en cours non compris");
		yield return ZLine.Total("TOTAL", ZSectionFormat.Money(this.TotalSales));
		if (this.Input.B2C.Count > 0 || this.Input.DisplayAdjustments.Count > 0 || this.Input.B2B.Count > 0 || this.Input.B2BDisplayAdjustments.Count > 0)
		{
			yield return ZLine.Blank();
			yield return ZLine.Group("VENTES", ZSectionFormat.Money(this.TotalB2C + this.TotalB2B));
			foreach (ZLine line in this.RateLines(this.AllRateCells(), true, width))
				yield return line;
		}
		if (this.Input.AdvanceInvoices.Count > 0)
		{
			yield return ZLine.Blank();
			// On a period report the deposits are not listed, so their count follows the amount
			// instead.
			yield return ZLine.Group("ACOMPTES REÇUS", ZSectionFormat.Money(this.TotalDeposits) + (this.Period ? " (" + this.Input.AdvanceInvoices.Count + ")" : string.Empty));
			foreach (ZLine line in this.RateLines(this.DepositRateCells(), true, width))
				yield return line;
			if (!this.Period)
				foreach (ZAdvanceInvoiceRow deposit in this.Input.AdvanceInvoices)
					yield return ZLine.Row(deposit.Reference + RowLabel(deposit.Label), ZSectionFormat.Money(deposit.Amount), 1);
		}
	}
}

/// <summary>Where the collected money comes from: e-reporting sales, invoice payments
/// and tips, plus gift card sales and amounts off revenue when there are any.</summary>
public class ZCollectionBreakdownReportModel : ZSectionModelBase
{
	public ZCollectionBreakdownReportModel(ZCollectionTotals totals)
	{
		this.Title = "VOS ENCAISSEMENTS";
		this.Totals = totals ?? new ZCollectionTotals();
		this.FillLineItems();
	}

	/// <summary>
	/// This returns true as soon as any figure is non-zero. Negative totals count as data.
	/// </summary>
	public override bool HasData => this.Totals.TotalCollected != 0 || this.Totals.SalesB2C != 0 || this.Totals.InvoicePayments != 0 || this.Totals.Tips != 0 || this.Totals.GiftCardSales != 0 || this.Totals.OffSales != 0;

	public static ZCollectionBreakdownReportModel Build(ZCollectionTotals totals)
		=> new ZCollectionBreakdownReportModel(totals);

	public ZCollectionTotals Totals {get;}

	protected override IEnumerable<ZLine> Render(int width)
	{
		yield return ZLine.Title(this.Title);
		yield return ZLine.Total("TOTAL", ZSectionFormat.Money(this.Totals.TotalCollected));
		yield return ZLine.Blank();
		yield return ZLine.Row("dont e-reporting", ZSectionFormat.Money(this.Totals.SalesB2C), 1);
		yield return ZLine.Row("dont règlements de factures", ZSectionFormat.Money(this.Totals.InvoicePayments), 1);
		yield return ZLine.Row("dont pourboires (hors ventes)", ZSectionFormat.Money(this.Totals.Tips), 1);
		// Gift card sales and off-revenue amounts appear only when non-zero. The three lines above
		// always show, even at zero.
		if (this.Totals.GiftCardSales != 0)
			yield return ZLine.Row("dont cartes cadeaux vendues (hors ventes)", ZSectionFormat.Money(this.Totals.GiftCardSales), 1);
		if (this.Totals.OffSales != 0)
			yield return ZLine.Row("dont hors CA (hors TVA)", ZSectionFormat.Money(this.Totals.OffSales), 1);
	}
}
