using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Brimera.Objects.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

#pragma warning disable CA1848 // Use the LoggerMessage delegates
namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Renders a single Z-report in the form of a cashier ticket:
/// - one row per line item (left: quantity / name, right: value)
/// - indentation via <c>MarginLeft</c>
/// - per-line font weight and font size
/// - centered / right alignment
/// - dashed separator on the LineWith…LineItem types
/// - nothing for all other types
/// </summary>
[Authorize]
public class ZReportLines : ComponentBase
{
	/// <summary>
	/// Sections of the Z-report. The renderer inserts a visual separator between
	/// consecutive sections.
	/// </summary>
	[Parameter, EditorRequired] public IReadOnlyList<ReportSection> Sections { get; set; } = Array.Empty<ReportSection>();

	[Inject] IStringLocalizer<ZReportsText> L { get; set; } = null!;
	[Inject] EstablishmentCurrency Currency { get; set; } = null!;

	#region Renderer

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "zr-ticket");
		// Sections are separated by a dashed rule, with none before the first section or after the
		// last.
		for (int i = 0; i < Sections.Count; i++)
		{
			if (i > 0)
				__builder.AddMarkupContent(2, "<div class=\"zr-sep\"></div>");
			foreach (var line in Sections[i].LineItems)
			{
				// The fragments use fixed sequence numbers, so each line's output is built from
				// the same frame positions on every render.
				__builder.AddContent(3, Line(line));
			}
		}
		;
		__builder.CloseElement();
		__builder.AddMarkupContent(4, "\r\n\r\n");
		// These class names must stay in step with the strings built in RowClass and Row.
		__builder.AddMarkupContent(5, @"<style>
    .zr-ticket { max-width: 420px; margin: 0 auto; font-family: ""Roboto Mono"", Consolas, monospace; }
    .zr-line { display: flex; align-items: baseline; line-height: 1.4; font-size: 0.85rem; }
    .zr-center { justify-content: center; text-align: center; }
    .zr-right { justify-content: flex-end; text-align: right; }
    .zr-small { font-size: 0.75rem; }
    .zr-header { font-size: 0.95rem; font-weight: 700; margin-top: 4px; }
    .zr-title { font-size: 1.1rem; font-weight: 900; margin: 6px 0 2px 0; }
    .zr-bold { font-weight: 700; }
    .zr-name { flex: 1 1 auto; white-space: pre-wrap; }
    .zr-qty { color: var(--mud-palette-text-secondary); margin-right: 6px; }
    .zr-value { margin-left: 8px; font-variant-numeric: tabular-nums; }
    .zr-sep { border-bottom: 1px dashed var(--mud-palette-lines-default); margin: 6px 0; }
</style>");
	}

	/// <summary>
	/// Types not matched below render nothing, not even an empty row.
	/// </summary>
	static RenderFragment Line(BaseLineItem line)
		=> line switch
		{
			// Separator lines encoded as BaseLineItem subclasses.
			LineWithMinusLineItem
				or LineWithStarsLineItem
				or LineWithEqualsLineItem
				or LineWithDotsLineItem
				or LineWithUnderscoresLineItem => __builder2 =>
				{
					__builder2.AddMarkupContent(6, "<div class=\"zr-sep\"></div>");
				}
			,

			// Plain text line: font weight / size / text alignment from the line itself.
			TextLineItem t => Row(line, null, t.Text, null),

			NameValueTextLineItem nv => Row(line, null, nv.Name, nv.Value),

			QtyNameValuePercentTextLineItem qty => Row(line, qty.Qty, string.IsNullOrEmpty(qty.Percent) ? qty.Name : qty.Name + " " + qty.Percent, qty.Value),

			QtyNameValueTextLineItem qnv => Row(line, qnv.Qty, qnv.Name, qnv.Value),

			NameQtyValueTextLineItem nqv => Row(line, nqv.Qty, nqv.Name, nqv.Value),

			_ => __builder2 =>
			{
			}
		}

	;

	static RenderFragment Row(BaseLineItem line, string qty, string name, string value)
		=> __builder2 =>
		{
			__builder2.OpenElement(7, "div");
			__builder2.AddAttribute(8, "class", RowClass(line));
			// Integer division of MarginLeft by 10 gives the indent in character widths, so 25
			// becomes "2ch" and 1 to 9 becomes "0ch". A null attribute value leaves the style
			// attribute out, so lines without a margin get no inline style.
			__builder2.AddAttribute(9, "style", line.MarginLeft > 0 ? $"padding-left: {line.MarginLeft / 10}ch" : null)
			;
			// The quantity span is left out when there is no quantity, so the name starts at the
			// row's left edge.
			if (!string.IsNullOrEmpty(qty))
			{
				__builder2.OpenElement(10, "span");
				__builder2.AddAttribute(11, "class", "zr-qty");
				__builder2.AddContent(12, qty);
				__builder2.CloseElement();
			}
			;
			__builder2.OpenElement(13, "span");
			__builder2.AddAttribute(14, "class", "zr-name");
			__builder2.AddContent(15, name);
			__builder2.CloseElement();
			// The value span is left out when there is no value. The name span still fills the row
			// because it flex-grows.
			if (!string.IsNullOrEmpty(value))
			{
				__builder2.OpenElement(16, "span");
				__builder2.AddAttribute(17, "class", "zr-value");
				__builder2.AddContent(18, value);
				__builder2.CloseElement();
			}
			;
			__builder2.CloseElement();
		}
		;

	static string RowClass(BaseLineItem line)
	{
		(EFontWeight weight, EFontSize size) = line switch
		{
			TextLineItem t => (t.FontWeight, t.FontSize),
			NameValueTextLineItem nv => (nv.FontWeight, nv.FontSize),
			QtyNameValuePercentTextLineItem q => (q.FontWeight, q.FontSize),
			QtyNameValueTextLineItem q => (q.FontWeight, q.FontSize),
			NameQtyValueTextLineItem q => (q.FontWeight, q.FontSize),
			_ => default
		};
		// Any alignment other than Center or Right adds no class and stays left-aligned through
		// the flex layout.
		string alignment = line.TextAlignment == ETextAlignment.Center ? " zr-center"
									 : line.TextAlignment == ETextAlignment.Right ? " zr-right"
									 : string.Empty;
		// Big and Huge share the header style, Rather gets the title style, and any
		// other size adds no size class, so the row keeps the base 0.85rem.
		string fontSize = size switch
		{
			EFontSize.Small or EFontSize.ExtraSmall => " zr-small",
			EFontSize.Big or EFontSize.Huge => " zr-header",
			EFontSize.Rather => " zr-title",
			_ => string.Empty
		};
		return $"zr-line{alignment}{fontSize}{(weight == EFontWeight.Bold ? " zr-bold" : string.Empty)}";
	}

	#endregion
}
#pragma warning restore CA1848 // Use the LoggerMessage delegates
