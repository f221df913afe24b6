using System.Globalization;

using Brimera.ApplicationObjects;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// One family of figures on the statistics board: a card with its figures at a glance.
/// The family's head figure at the top, the rest below, and, optionally, a band of coloured segments that shows how the figures share out.
///
/// It can be a link (when <see cref="Href"/> is set), in which case the whole card is
/// clickable and keyboard-reachable.
///
/// A group of figures that share the same <see cref="StatsFigure.Group"/> is introduced with a small heading,
/// so a run of figures that is a partition of a single total reads as one unit.
/// </summary>
[Authorize]
public class StatsFamilyCard : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Href is not null)
        {
            // As a link, the whole card sits inside a single anchor, so the entire card is
            // clickable and reachable by keyboard. The content is the same as in the plain div
            // below.
            __builder.OpenElement(0, "a"); __builder.AddAttribute(1, "class", "pv-card sb-card sb-link"); __builder.AddAttribute(2, "href", Href); __builder.AddContent(3, Body); __builder.CloseElement();
            return;
        }
        __builder.OpenElement(4, "div"); __builder.AddAttribute(5, "class", "pv-card sb-card"); __builder.AddContent(6, Body); __builder.CloseElement();
    }

    /// <summary>The family's name, shown bold at the top.</summary>
    [Parameter, EditorRequired] public string Title { get; set; } = "";

    /// <summary>An icon shown at the left of the title. Optional.</summary>
    [Parameter] public string? Icon { get; set; }

    /// <summary>Where the card leads when clicked. Optional.</summary>
    [Parameter] public string? Href { get; set; }

    /// <summary>The short note under the title.</summary>
    [Parameter] public string? Note { get; set; }

    /// <summary>
    /// The figures shown under the head figure.
    /// </summary>
    [Parameter, EditorRequired] public IReadOnlyList<StatsFigure> Figures { get; set; } = Array.Empty<StatsFigure>();

    /// <summary>The label of the previous period, shown in the head above its column of variations.</summary>
    [Parameter, EditorRequired] public string PreviousLabel { get; set; } = "";

    [Parameter] public bool Comparisons { get; set; } = true;

    /// <summary>
    /// The columns show only when they are switched on and at least one figure, or the head figure,
    /// has something to compare. With no figures and no head figure, the card never compares.
    /// </summary>
    private bool Compares => Comparisons && (Figures.Any(f => f.Compared) || (Lead?.Compared ?? false));

    /// <summary>Shows a band of coloured segments, one per ungrouped positive figure, sized by its share of their total. Off for a card whose figures are not a partition of anything.</summary>
    [Parameter] public bool Split { get; set; }

    /// <summary>The figure at the top of the card, shown on its own.</summary>
    [Parameter] public StatsFigure? Lead { get; set; }

    /// <summary>Content shown under the head, before the figures.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    private RenderFragment Body => __builder =>
    {
        __builder.OpenElement(0, "div"); __builder.AddAttribute(1, "class", "sb-card-head");
        if (Icon is not null)
        {
            __builder.OpenComponent<MudBlazor.MudIcon>(2);
            __builder.AddComponentParameter(3, "Icon", Icon);
            __builder.AddComponentParameter(4, "Class", "sc-icon");
            __builder.CloseComponent();
        }
        __builder.OpenElement(5, "span"); __builder.AddAttribute(6, "class", "sb-card-title"); __builder.AddAttribute(7, "title", Title); __builder.AddContent(8, Title); __builder.CloseElement();
        // These two labels head the comparison columns. They are written only under the same
        // condition as the columns in each row, so heads and cells always line up.
        if (Compares)
        {
            __builder.OpenElement(9, "span"); __builder.AddAttribute(10, "class", "sb-head-key"); __builder.AddContent(11, PreviousLabel); __builder.CloseElement();
            __builder.AddMarkupContent(12, "\r\n                ");
            __builder.OpenElement(13, "span"); __builder.AddAttribute(14, "class", "sb-head-key"); __builder.AddContent(15, (string)L["BoardVersusLastYear"]); __builder.CloseElement();
        }
        if (Href is not null)
        {
            __builder.OpenComponent<MudBlazor.MudIcon>(16);
            __builder.AddComponentParameter(17, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 6L8.59 7.41 13.17 12l-4.58 4.59L10 18l6-6z\"/>");
            __builder.AddComponentParameter(18, "Class", "sb-chevron");
            __builder.CloseComponent();
        }
        __builder.CloseElement();
        if (Note is not null) { __builder.OpenElement(19, "div"); __builder.AddAttribute(20, "class", "sb-card-note"); __builder.AddContent(21, Note); __builder.CloseElement(); }

        __builder.AddContent(22, ChildContent);

        // The head figure goes through the same row layout as the other figures. It is not part of
        // the band total and not in any group.
        if (Lead is not null) __builder.AddContent(23, Row(Lead));

        if (Split)
        {
            // Grouped figures and null or negative values add nothing to the total, so the
            // segments only ever share out the ungrouped positive figures. With values 30 and 10,
            // the total is 40 and the widths come out as 75% and 25%.
            decimal total = Figures.Where(f => f.Group is null).Sum(f => Math.Max(0, f.Value ?? 0));
            __builder.OpenElement(24, "div"); __builder.AddAttribute(25, "class", "sb-split"); __builder.AddAttribute(26, "role", "img"); __builder.AddAttribute(27, "aria-label", Title);
            // Figures drop out here when the total is zero, so a family whose ungrouped values are
            // all null, zero or negative renders an empty band instead of dividing by zero.
            foreach (StatsFigure item in Figures.Where(f => f.Group is null && f.Value is > 0 && total > 0))
            {
                // The invariant culture keeps the decimal point a dot, as CSS needs, whatever the
                // current culture is. "0.##" rounds each width to two places, so one third is
                // written as 33.33%.
                __builder.OpenElement(28, "span"); __builder.AddAttribute(29, "style", "width: " + (item.Value!.Value / total * 100).ToString("0.##", CultureInfo.InvariantCulture) + "%; background: " + item.Color); __builder.AddAttribute(30, "title", $"{item.Label} · {item.Detail} · {StatsBoardFormat.Value(item.Value, item.Kind, Currency.Sign).Item1} {Currency.Sign}"); __builder.CloseElement();
            }
            __builder.CloseElement();
        }

        for (int i = 0; i < Figures.Count; i++)
        {
            StatsFigure figure = Figures[i];
            // A heading appears only where a group's run begins, so figures must arrive with each
            // group's members next to each other. If the same group comes back after another
            // figure, it gets a second heading.
            if (figure.Group is string group && (i == 0 || Figures[i - 1].Group != group)) { __builder.OpenElement(31, "div"); __builder.AddAttribute(32, "class", "sb-group"); __builder.AddContent(33, group); __builder.CloseElement(); }
            __builder.AddContent(34, Row(figure));
        }
    };

    private RenderFragment Row(StatsFigure figure) => __builder =>
    {
        var (text, unit) = StatsBoardFormat.Value(figure.Value, figure.Kind, Currency.Sign);

        // Without comparisons a row gets the "sb-row-now" class instead of the comparison layout.
        // A null here only leaves a trailing space in the class attribute.
        __builder.OpenElement(35, "div"); __builder.AddAttribute(36, "class", "sb-row " + (Compares ? null : "sb-row-now"));
        __builder.OpenElement(37, "span"); __builder.AddAttribute(38, "class", "sb-label");
        if (figure.Color is not null) { __builder.OpenElement(39, "i"); __builder.AddAttribute(40, "class", "sb-swatch"); __builder.AddAttribute(41, "style", "background: " + figure.Color); __builder.CloseElement(); }
        __builder.AddContent(42, figure.Label);
        if (figure.Detail is not null)
        {
            // A detail of exactly "N/A" is dimmed, like a missing value. Any other text shows at
            // normal weight.
            __builder.OpenElement(43, "small"); __builder.AddAttribute(44, "class", "sb-detail " + (figure.Detail == "N/A" ? "mud-text-disabled" : null)); __builder.AddContent(45, figure.Detail); __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(46, "\r\n            ");
        // A null value is dimmed. The text for it comes from the shared formatter, the same one
        // used for the band tooltips.
        __builder.OpenElement(47, "span"); __builder.AddAttribute(48, "class", "sb-amount " + (figure.Value is null ? "mud-text-disabled" : null)); __builder.AddContent(49, text);
        if (unit is not null) { __builder.OpenElement(50, "small"); __builder.AddAttribute(51, "class", "st-unit"); __builder.AddContent(52, unit); __builder.CloseElement(); }
        __builder.CloseElement();

        // Once the card compares, every row keeps the two comparison columns. A row without a
        // comparison fills them with two empty spans so its cells stay in line with the rows that
        // have one.
        if (Compares && !figure.Compared)
        {
            __builder.AddMarkupContent(53, "<span></span>\r\n                <span></span>");
        }
        else if (Compares)
        {
            __builder.OpenComponent<StatsVariation>(54);
            __builder.AddComponentParameter(55, "Variation", figure.VersusPrevious);
            __builder.AddComponentParameter(56, "UpIsGood", figure.UpIsGood);
            __builder.AddComponentParameter(57, "Amount", figure.Signed);
            __builder.AddComponentParameter(58, "Difference", figure.DifferencePrevious);
            __builder.AddComponentParameter(59, "Unit", unit);
            __builder.AddComponentParameter(60, "Kind", figure.Kind);
            // The comparison is made against the stored previous value, so the later-year column
            // further down passes last year's value instead.
            __builder.AddComponentParameter(61, "Better", StatsFigure.Closer(figure.Value, figure.Previous));
            __builder.CloseComponent();
            __builder.AddMarkupContent(62, "\r\n                ");
            __builder.OpenComponent<StatsVariation>(63);
            __builder.AddComponentParameter(64, "Variation", figure.VersusLastYear);
            __builder.AddComponentParameter(65, "UpIsGood", figure.UpIsGood);
            __builder.AddComponentParameter(66, "Amount", figure.Signed);
            __builder.AddComponentParameter(67, "Difference", figure.DifferenceLastYear);
            __builder.AddComponentParameter(68, "Unit", unit);
            __builder.AddComponentParameter(69, "Kind", figure.Kind);
            __builder.AddComponentParameter(70, "Better", StatsFigure.Closer(figure.Value, figure.LastYear));
            __builder.CloseComponent();
        }
        __builder.CloseElement();
    };

    [Inject] private IStringLocalizer<Resources.StatsText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;
}
