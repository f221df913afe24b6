/*
 * Renders a compact table of rows, each with a label, an optional quantity, optional excluding-tax
 * and VAT amounts and an including-tax amount. BuildRenderTree hands BuildTable to MudSimpleTable
 * as its child content, and BuildTable builds a header, one body row per entry and, when there are
 * at least two rows, a footer of column sums. AddCell writes every cell after the first column.
 * The shared style gives numeric columns a fixed width so they line up from one breakdown to the
 * next, and it hides the tax columns on narrow screens.
 */
using System.Globalization;

using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

[Authorize]
public class ZBreakdownTable : ComponentBase
{
	/// <summary>
	/// Tax cells carry both classes so they keep the numeric width and alignment and are also
	/// hidden below 600px.
	/// </summary>
	private const string NumClass = "zb-num";
	private const string TaxClass = "zb-num zb-tax";

	private const string Style =
		"<style>\r\n" +
		"    .zb-table td, .zb-table th { font-size: 13px; padding: 2px 8px; }\r\n" +
		"    .zb-table th { font-weight: 700; }\r\n" +
		"    /* Les colonnes de chiffres à la même place d'une ventilation à l'autre : le libellé prend le reste de la largeur */\r\n" +
		"    .zb-table table { table-layout: fixed; width: 100%; }\r\n" +
		"    .zb-table td:first-child, .zb-table th:first-child { overflow-wrap: anywhere; }\r\n" +
		"    .zb-table .zb-num { width: 120px; text-align: right; white-space: nowrap; font-variant-numeric: tabular-nums; }\r\n" +
		"    @media (max-width: 599px) { .zb-table .zb-tax { display: none; } .zb-table .zb-num { width: 90px; } }\r\n" +
		"</style>";

	[Parameter, EditorRequired]
	public string Title { get; set; } = string.Empty;

	[Parameter, EditorRequired]
	public IReadOnlyList<ZRow> Rows { get; set; } = [];

	[Parameter]
	public bool ShowCount { get; set; } = true;

	[Parameter]
	public bool ShowTax { get; set; }

	/// <summary>Libellé de la colonne des quantités ; le libellé localisé par défaut.</summary>
	[Parameter]
	public string? CountLabel { get; set; }

	/// <summary>
	/// Whole quantities show no decimals and others show two, both in the current culture: with
	/// en-US, 3 gives "3" and 2.5 gives "2.50".
	/// </summary>
	private static string Count(decimal value)
		=> value % 1 == 0 ? value.ToString("N0", CultureInfo.CurrentCulture) : value.ToString("N2", CultureInfo.CurrentCulture);

	[Inject]
	private IStringLocalizer<ZReportsText> L { get; set; } = default!;

	[Inject]
	private Brimera.ApplicationObjects.EstablishmentCurrency Currency { get; set; } = default!;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// With no rows no table is rendered at all, and only the style markup is output.
		if (Rows.Count > 0)
		{
			builder.OpenComponent<MudSimpleTable>(0);
			builder.AddComponentParameter(1, "Dense", true);
			builder.AddComponentParameter(2, "Elevation", 0);
			builder.AddComponentParameter(3, "Class", "zb-table");
			builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildTable);
			builder.CloseComponent();
		}
		builder.AddMarkupContent(60, Style);
	}

	private void BuildTable(RenderTreeBuilder builder)
	{
		builder.OpenElement(5, "thead");
		builder.OpenElement(6, "tr");
		builder.OpenElement(7, "th");
		builder.AddContent(8, Title);
		builder.CloseElement();
		if (ShowCount)
			AddCell(builder, 9, "th", NumClass, CountLabel ?? L["CountColumn"].Value);
		if (ShowTax)
		{
			AddCell(builder, 12, "th", TaxClass, L["Ht"].Value);
			AddCell(builder, 16, "th", TaxClass, L["Vat"].Value);
		}
		// The including-tax column is the only figure column that is always present.
		AddCell(builder, 19, "th", NumClass, L["Ttc"].Value);
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(23, "tbody");
		foreach (var row in Rows)
		{
			builder.OpenElement(24, "tr");
			builder.OpenElement(25, "td");
			// A null, empty or whitespace label shows a localized placeholder in secondary colour
			// instead of a blank cell.
			if (string.IsNullOrWhiteSpace(row.Label))
			{
				builder.OpenElement(26, "span");
				builder.AddAttribute(27, "class", "mud-text-secondary");
				builder.AddContent(28, L["NotDeclared"].Value);
				builder.CloseElement();
			}
			else
				builder.AddContent(29, row.Label);
			builder.CloseElement();
			if (ShowCount)
				AddCell(builder, 30, "td", NumClass, Count(row.Count));
			if (ShowTax)
			{
				AddCell(builder, 33, "td", TaxClass, Currency.Format(row.Ht));
				AddCell(builder, 37, "td", TaxClass, Currency.Format(row.Vat));
			}
			AddCell(builder, 40, "td", NumClass, Currency.Format(row.Ttc));
			builder.CloseElement();
		}
		builder.CloseElement();

		// The footer appears only with two or more rows, since the total of a single row would
		// repeat it.
		if (Rows.Count > 1)
		{
			builder.OpenElement(43, "tfoot");
			builder.OpenElement(44, "tr");
			builder.OpenElement(45, "th");
			builder.AddContent(46, L["Total"].Value);
			builder.CloseElement();
			if (ShowCount)
				AddCell(builder, 47, "th", NumClass, Count(Rows.Sum(row => row.Count)));
			if (ShowTax)
			{
				AddCell(builder, 50, "th", TaxClass, Currency.Format(Rows.Sum(row => row.Ht)));
				AddCell(builder, 54, "th", TaxClass, Currency.Format(Rows.Sum(row => row.Vat)));
			}
			AddCell(builder, 57, "th", NumClass, Currency.Format(Rows.Sum(row => row.Ttc)));
			builder.CloseElement();
			builder.CloseElement();
		}
	}

	/// <summary>
	/// The cell takes sequence, sequence+1 and sequence+2, so callers space their starting numbers
	/// at least three apart (9, 12, 16, 19) to keep sequence numbers unique within the fragment.
	/// </summary>
	private static void AddCell(RenderTreeBuilder builder, int sequence, string element, string cssClass, string? content)
	{
		builder.OpenElement(sequence, element);
		builder.AddAttribute(sequence + 1, "class", cssClass);
		builder.AddContent(sequence + 2, content);
		builder.CloseElement();
	}
}
