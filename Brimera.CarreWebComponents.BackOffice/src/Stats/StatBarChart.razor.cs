using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>Bar chart, drawn with plain markup, as vertical columns or as horizontal rows.</summary>
[Authorize]
public class StatBarChart : ComponentBase
{
    /// <summary>Card title, above the bars.</summary>
    [Parameter, EditorRequired] public string Title { get; set; } = "";

    /// <summary>Bars, in display order.</summary>
    [Parameter, EditorRequired] public IReadOnlyList<StatPoint> Points { get; set; } = Array.Empty<StatPoint>();

    /// <summary>What one of the bars counts (covers,…), written as small text.</summary>
    [Parameter] public string CountUnit { get; set; } = "";

    /// <summary>Overrides the money sign on the value scale: to count something other than money.</summary>
    [Parameter] public string? Unit { get; set; }

    /// <summary>Per bar values that are not final yet, drawn as a part stacked on each bar.</summary>
    [Parameter] public IReadOnlyList<decimal>? Pending { get; set; }

    /// <summary>Legend for the paid part of the bars, used together with <see cref="Pending"/>.</summary>
    [Parameter] public string? PaidLabel { get; set; }

    /// <summary>Legend for the amounts still to be received, used together with <see cref="Pending"/>.</summary>
    [Parameter] public string? PendingLabel { get; set; }

    /// <summary>Shows only this many rows, until the “Show all” button unfolds the full list.</summary>
    [Parameter] public int Fold { get; set; }

    /// <summary>Gives the card its accented look.</summary>
    [Parameter] public bool Accent { get; set; }

    /// <summary>Second, lighter, set of bars, to compare with.</summary>
    [Parameter] public IReadOnlyList<StatPoint>? Compare { get; set; }

    /// <summary>Legend for the lighter, “compared” bars.</summary>
    [Parameter] public string? CompareLabel { get; set; }

    /// <summary>Legend for the first set of bars, to explain the two sets of colours.</summary>
    [Parameter] public string? Legend { get; set; }

    /// <summary>Subtitle under the plain title, e.g. which filters apply.</summary>
    [Parameter] public string? Note { get; set; }

    /// <summary>Controls on the right of the title row: a selector, export buttons.</summary>
    [Parameter] public RenderFragment? Tools { get; set; }

    /// <summary>Lays the bars as rows, with the label at the start of each one.</summary>
    [Parameter] public bool Horizontal { get; set; }

    /// <summary>Adds each row's share of the total.</summary>
    [Parameter] public bool Shares { get; set; }

    /// <summary>Total of the chart, written at the right of the title row. Off, for a chart that shows plain counts.</summary>
    [Parameter] public bool ShowTotal { get; set; } = true;

    /// <summary>Text shown instead of the chart when there are no points.</summary>
    [Parameter] public string? EmptyText { get; set; } = "—";

    /// <summary>Colours of the rows, looked up per item label.</summary>
    [Parameter] public Func<string, string>? ColorOf { get; set; }

    /// <summary>Label of the column to mark as the current one, when there is one.</summary>
    [Parameter] public string? Highlight { get; set; }

    /// <summary>Amount the share is taken from, by default the total of the chart.</summary>
    [Parameter] public decimal? ShareOf { get; set; }

    /// <summary>Icon shown at the left of the title.</summary>
    [Parameter] public string? Icon { get; set; }

    /// <summary>How many rows or bars are drawn: all of them once “Show all” is set, up to the folding threshold otherwise.</summary>
    private int Shown => Fold <= 0 || _Unfolded ? Points.Count : Math.Min(Fold, Points.Count);

    private string? RowColor(StatPoint point)
    {
        // A null colour yields a null style, so rows without a colour get no custom property.
        string? color = ColorOf?.Invoke(point.Label);

        return color is null ? null : "--sc-row-color: " + color;
    }

    /// <summary>Amount on the still pending part of the bar with this index, when there is a pending series with one value per bar.</summary>
    private decimal? PendingAt(int index)
    {
        IReadOnlyList<decimal>? pending = Pending;

        // A pending series whose length differs from Points is ignored entirely, not partly
        // applied. This also keeps `pending[index]` from going out of range.
        return pending is null || pending.Count != Points.Count ? null : pending[index];
    }

    /// <summary>Part of the whole, out of 100 rounded to one decimal, formatted separately of the culture: as a CSS height, but also as an ARIA value.</summary>
    private static string Part(decimal part, decimal whole) => (whole <= 0 ? 0 : Math.Round(Math.Min(part, whole) / whole * 100, 1)).ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Max is taken over both the main and the compared series, so both sets of bars share one
    /// scale and a larger past value does not overflow its track. It is 0 when both are empty.
    /// </summary>
    private decimal Max => Math.Max(Points.Count == 0 ? 0 : Points.Max(p => p.Value), Compare is null || Compare.Count == 0 ? 0 : Compare.Max(p => p.Value));

    private decimal Total => Points.Sum(p => p.Value);

    /// <summary>
    /// Unit, even when empty, takes precedence over the establishment's money sign. An empty string
    /// removes the sign entirely.
    /// </summary>
    private string UnitText => Unit ?? Currency.Sign;

    /// <summary>
    /// An empty unit leaves no trailing space after the numbers on the scale.
    /// </summary>
    private string Suffix => UnitText.Length == 0 ? "" : " " + UnitText;

    [Inject] private IStringLocalizer<StatsText> L { get; set; } = default!;

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// If any single value has a fraction, every value is formatted with decimals, which keeps the
    /// amounts in one chart consistent.
    /// </summary>
    private bool Decimals => Points.Any(p => p.Value != decimal.Truncate(p.Value));

    private string Format(decimal value) => StatFormat.Value(value, UnitText, Decimals, null);

    /// <summary>
    /// Missing points read "N/A" in tooltips and the readout instead of a formatted zero. The row
    /// value label still formats the raw Value.
    /// </summary>
    private string Format(StatPoint point) => point.Missing ? "N/A" : Format(point.Value);

    /// <summary>What the tooltip of the column with this index says: label, amount, count when there is one, and the compared amount.</summary>
    private string Tooltip(int index)
    {
        StatPoint point = Points[index];
        StatPoint? previous = PreviousAt(index);

        // The count part appears only for positive counts, and the comparison part only when the
        // lengths of the two series match.
        return point.Label + " : " + Format(point) + (point.Count > 0 ? " (" + point.Count + " " + CountUnit + ")" : "") + (previous is null ? "" : " · " + CompareLabel + " : " + Format(previous));
    }

    private string Share(decimal value)
    {
        // ShareOf replaces the chart total as the base. A ShareOf of 0 therefore shows "N/A" on
        // every row.
        decimal whole = ShareOf ?? Total;

        // A whole of 0 yields "N/A" rather than a division by zero. Otherwise the share is rounded
        // to a whole percent using banker's rounding, so 37 of 150 gives 24.67, shown as "25 %",
        // and 12.5 becomes "12 %".
        return whole == 0 ? "N/A" : Math.Round(value / whole * 100).ToString("0", CultureInfo.CurrentCulture) + " %";
    }

    /// <summary>Point compared with this one, when the lighter set has one value per bar.</summary>
    private StatPoint? PreviousAt(int index) => Compare is null || Compare.Count != Points.Count ? null : Compare[index];

    /// <summary>
    /// Returns a percentage of Max with an invariant decimal point, so the CSS stays valid in
    /// cultures that use a comma. The floor of 1 keeps zero, tiny or negative values visible as a
    /// sliver. For example, 50 with Max 200 gives "25", and 0.4 with Max 200 gives "1". When Max is
    /// 0 or below, every bar gets 1.
    /// </summary>
    private string Percent(decimal value) => (Max <= 0 ? 1 : Math.Max(1, Math.Round(value / Max * 100, 1))).ToString(CultureInfo.InvariantCulture);

    /// <summary>How crowded the columns are: 0 up to 12 bars, 1 up to 24, 2 above.</summary>
    private int Bucket => Points.Count > 24 ? 2 : Points.Count > 12 ? 1 : 0;

    /// <summary>Hooks the visibility of the label to the bar itself (vertical bars), so that css can show only every second, third or fifth label. The label stays in the document and is only hidden.</summary>
    private static string Steps(int index) => $"s2{(index % 2 == 0 ? "y" : "n")} s3{(index % 3 == 0 ? "y" : "n")} s5{(index % 5 == 0 ? "y" : "n")}";

    /// <summary>Index of the selected bar, when there is one: the readout under the title repeats its label and its value.</summary>
    private int? _Selected;

    /// <summary>When a fold applies, whether all rows are shown instead of the folding threshold.</summary>
    private bool _Unfolded;

    private void Select(int index)
    {
        // Clicking the bar that is already selected clears the selection, so one click both opens
        // and closes the readout.
        _Selected = _Selected == index ? null : index;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals on purpose. Blazor's diff matches elements by them,
        // so they must not be computed or reused across different elements within this method.
        builder.OpenElement(0, "div");
        // A null part concatenates as an empty string, so the class list may carry extra spaces.
        // These have no effect on class matching.
        builder.AddAttribute(1, "class", "sc-card " + (Pending is null ? null : "sc-live") + " " + (Accent ? "sc-accent" : null));

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "sc-head");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", "sc-title");
        if (Icon is not null)
        {
            builder.OpenComponent<MudIcon>(6);
            builder.AddComponentParameter(7, "Icon", Icon);
            builder.AddComponentParameter(8, "Class", "sc-icon");
            builder.CloseComponent();
        }
        builder.AddContent(9, Title);
        builder.CloseElement();
        if (ShowTotal)
        {
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "class", "sc-total");
            builder.AddContent(12, Format(Total));
            builder.CloseElement();
        }
        if (Tools is not null)
        {
            builder.OpenElement(13, "span");
            builder.AddAttribute(14, "class", "sc-tools");
            // Clicks inside the tools stop at this span, so they never reach click handlers on
            // elements that enclose the card.
            builder.AddEventStopPropagationAttribute(15, "onclick", true);
            builder.AddContent(16, Tools);
            builder.CloseElement();
        }
        builder.CloseElement();

        if (Note is not null)
        {
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "sc-note");
            builder.AddContent(19, Note);
            builder.CloseElement();
        }

        // Both legends need at least one point. The paid and pending legend takes precedence, and
        // it adds the compared key whenever Compare is set, whatever its length.
        if (Pending is not null && Points.Count > 0)
        {
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "sc-legend");
            builder.OpenElement(22, "span");
            builder.AddMarkupContent(23, "<i class=\"sc-key st-paid\"></i>");
            builder.AddContent(24, PaidLabel);
            builder.CloseElement();
            builder.OpenElement(25, "span");
            builder.AddMarkupContent(26, "<i class=\"sc-key st-pending\"></i>");
            builder.AddContent(27, PendingLabel);
            builder.CloseElement();
            if (Compare is not null)
            {
                builder.OpenElement(28, "span");
                builder.AddMarkupContent(29, "<i class=\"sc-key sc-key-past\"></i>");
                builder.AddContent(30, CompareLabel);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        else if (Legend is not null && Compare is not null && Points.Count > 0)
        {
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "sc-legend");
            builder.OpenElement(33, "span");
            builder.AddMarkupContent(34, "<i class=\"sc-key sc-key-now\"></i>");
            builder.AddContent(35, Legend);
            builder.CloseElement();
            builder.OpenElement(36, "span");
            builder.AddMarkupContent(37, "<i class=\"sc-key sc-key-past\"></i>");
            builder.AddContent(38, CompareLabel);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "sc-readout");
        // The readout container is always rendered, even when empty. A polite live region then
        // announces each new selection.
        builder.AddAttribute(41, "aria-live", "polite");
        // The bound check matters because `_Selected` survives re-renders, and Points may have
        // shrunk since the click. A stale index then shows no readout instead of throwing.
        if (_Selected is int selected && selected < Points.Count)
        {
            StatPoint point = Points[selected];
            builder.OpenElement(42, "b");
            builder.AddContent(43, point.Label);
            builder.CloseElement();
            builder.OpenElement(44, "span");
            builder.AddContent(45, Format(point));
            // The count uses group separators from the current culture.
            builder.AddContent(46, point.Count > 0 ? $" · {point.Count:N0} {CountUnit}" : "");
            builder.CloseElement();
            if (PendingAt(selected) is decimal open)
            {
                builder.OpenElement(47, "span");
                builder.AddAttribute(48, "class", "sc-before");
                builder.AddContent(49, PendingLabel);
                builder.AddContent(50, " ");
                builder.AddContent(51, Format(open));
                builder.CloseElement();
            }
            StatPoint? previous = PreviousAt(selected);
            if (previous is not null)
            {
                builder.OpenElement(52, "span");
                builder.AddAttribute(53, "class", "sc-before");
                builder.AddContent(54, CompareLabel);
                builder.AddContent(55, " ");
                builder.AddContent(56, Format(previous));
                builder.CloseElement();
            }
        }
        builder.CloseElement();

        if (Points.Count == 0)
        {
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "sc-empty");
            builder.AddContent(59, EmptyText);
            builder.CloseElement();
        }
        else if (Horizontal)
        {
            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "sc-rows");
            // Only the first Shown rows are drawn while folded. Selection indexes still refer to
            // positions in the full Points list.
            for (int index = 0; index < Shown; index++)
            {
                // The loop variable is copied before the click lambda captures it. A `for`
                // variable is one shared variable, so capturing `index` directly would make every
                // row select `Shown` when clicked.
                int row = index;
                StatPoint point = Points[row];
                StatPoint? previous = PreviousAt(row);

                builder.OpenElement(62, "div");
                builder.AddAttribute(63, "class", "sc-row " + (_Selected == row ? "sc-on" : null));
                builder.AddAttribute(64, "title", Tooltip(row));
                builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(row)));
                // Stopping propagation keeps a row click from also reaching handlers on enclosing
                // elements.
                builder.AddEventStopPropagationAttribute(66, "onclick", true);
                builder.AddAttribute(67, "style", RowColor(point));

                builder.OpenElement(68, "span");
                builder.AddAttribute(69, "class", "sc-label");
                builder.AddContent(70, point.Label);
                builder.CloseElement();

                if (previous is null)
                {
                    builder.OpenElement(71, "span");
                    builder.AddAttribute(72, "class", "sc-track");
                    builder.AddContent(73, Fill(row, point));
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(74, "span");
                    builder.AddAttribute(75, "class", "sc-track sc-pair");
                    builder.AddContent(76, Fill(row, point));
                    builder.OpenElement(77, "span");
                    builder.AddAttribute(78, "class", "sc-fill sc-past");
                    builder.AddAttribute(79, "style", "width: " + Percent(previous.Value) + "%");
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.OpenElement(80, "span");
                builder.AddAttribute(81, "class", "sc-value");
                builder.AddContent(82, Format(point.Value));
                builder.CloseElement();

                if (Shares)
                {
                    builder.OpenElement(83, "span");
                    builder.AddAttribute(84, "class", "sc-share");
                    builder.AddContent(85, Share(point.Value));
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();

            // The toggle appears only when folding would actually hide rows. With Fold at or below
            // 0, or with no more points than Fold, it is never drawn.
            if (Fold > 0 && Points.Count > Fold)
            {
                builder.OpenElement(86, "button");
                builder.AddAttribute(87, "type", "button");
                builder.AddAttribute(88, "class", "sc-more");
                builder.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _Unfolded = !_Unfolded));
                // The fold toggle's click does not bubble past the button either.
                builder.AddEventStopPropagationAttribute(90, "onclick", true);
                builder.AddAttribute(91, "aria-expanded", _Unfolded ? "true" : "false");
                // The cast turns the LocalizedString into its text value.
                builder.AddContent(92, (string)(_Unfolded ? L["ShowLess"] : L["ShowAll"]));
                builder.CloseElement();
            }
        }
        else
        {
            builder.OpenElement(93, "div");
            // The bucket class lets the stylesheet adapt column spacing to how many bars there
            // are.
            builder.AddAttribute(94, "class", "sc-cols sc-n" + Bucket.ToString());
            // Columns always draw every point. Fold and Shown only affect the horizontal rows.
            for (int index = 0; index < Points.Count; index++)
            {
                // The same copy as for rows keeps each column's click tied to its own index rather
                // than to the loop's final value.
                int column = index;
                StatPoint point = Points[column];
                StatPoint? previous = PreviousAt(column);

                builder.OpenElement(95, "div");
                // Highlight is compared to labels with exact, case-sensitive string equality.
                // Every column whose label matches is marked.
                builder.AddAttribute(96, "class", "sc-col " + (_Selected == column ? "sc-on" : null) + " " + (Highlight is not null && point.Label == Highlight ? "sc-now" : null));
                builder.AddAttribute(97, "title", Tooltip(column));
                builder.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(column)));
                // As for rows, a column click does not bubble past the column.
                builder.AddEventStopPropagationAttribute(99, "onclick", true);

                builder.OpenElement(100, "span");
                builder.AddAttribute(101, "class", "sc-bars");
                // A compared point that is Missing draws no past bar. Its "N/A" is added only when
                // the current point is present, so a column with both values missing shows a
                // single "N/A".
                if (previous is not null && !previous.Missing)
                {
                    builder.OpenElement(102, "span");
                    builder.AddAttribute(103, "class", "sc-bar sc-past");
                    builder.AddAttribute(104, "style", "height: " + Percent(previous.Value) + "%");
                    builder.CloseElement();
                }
                else if (previous is not null && !point.Missing)
                {
                    builder.AddMarkupContent(105, "<span class=\"sc-na\">N/A</span>");
                }

                // A Missing point draws no bar at all. Its value is not plotted as 0.
                if (point.Missing)
                {
                    builder.AddMarkupContent(106, "<span class=\"sc-na\">N/A</span>");
                }
                else if (PendingAt(column) is decimal open && open > 0)
                {
                    builder.OpenElement(107, "span");
                    builder.AddAttribute(108, "class", "sc-bar sc-stack");
                    builder.AddAttribute(109, "style", "height: " + Percent(point.Value) + "%");
                    builder.OpenElement(110, "span");
                    builder.AddAttribute(111, "class", "sc-open st-pending");
                    // The pending part is sized relative to its own bar, not to Max. For example,
                    // 30 pending on a bar of 120 gives a height of 25% of that bar. Part clamps it
                    // to 100 when pending exceeds the value.
                    builder.AddAttribute(112, "style", "height: " + Part(open, point.Value) + "%");
                    builder.CloseElement();
                    // The paid part is a child of the stacked bar, next to the pending part. The
                    // stack's total height stays the bar's full Percent.
                    builder.AddMarkupContent(113, "<span class=\"sc-done st-paid\"></span>");
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(114, "span");
                    // When a pending series exists, a bar with nothing pending is still coloured
                    // as fully paid, matching the legend.
                    builder.AddAttribute(115, "class", "sc-bar " + (Pending is null ? null : "st-paid"));
                    builder.AddAttribute(116, "style", "height: " + Percent(point.Value) + "%");
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.OpenElement(117, "span");
                // Every label carries all three step flags. Index 0 is always "y", so the first
                // label stays visible whichever step the stylesheet uses.
                builder.AddAttribute(118, "class", "sc-axis " + Steps(column));
                builder.AddContent(119, point.Label);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(120, "div");
            builder.AddAttribute(121, "class", "sc-scale");
            builder.OpenElement(122, "span");
            builder.AddContent(123, "0");
            builder.AddContent(124, Suffix);
            builder.CloseElement();
            builder.OpenElement(125, "span");
            // The top of the scale is Max with no decimals, which corresponds to a 100% bar
            // height.
            builder.AddContent(126, Max.ToString("N0", CultureInfo.CurrentCulture));
            builder.AddContent(127, Suffix);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private RenderFragment Fill(int row, StatPoint point)
    {
        decimal? open = PendingAt(row);

        // Without a pending amount above 0, the row gets a single fill. It is marked as paid only
        // when a pending series is given at all.
        return open is null || open <= 0
            ? b => { b.OpenElement(0, "span"); b.AddAttribute(1, "class", "sc-fill " + (Pending is null ? null : "st-paid")); b.AddAttribute(2, "style", "width: " + Percent(point.Value) + "%"); b.CloseElement(); }
            : b =>
            {
                b.OpenElement(0, "span"); b.AddAttribute(1, "class", "sc-fill sc-stack"); b.AddAttribute(2, "style", "width: " + Percent(point.Value) + "%");
                    b.OpenElement(3, "span"); b.AddAttribute(4, "class", "sc-done st-paid"); b.CloseElement();
                    // The pending width is a share of the filled bar itself, as with the vertical
                    // stack. Part keeps it at most 100.
                    b.OpenElement(5, "span"); b.AddAttribute(6, "class", "sc-open st-pending"); b.AddAttribute(7, "style", "width: " + Part(open.Value, point.Value) + "%"); b.CloseElement();
                b.CloseElement();
            };
    }
}
