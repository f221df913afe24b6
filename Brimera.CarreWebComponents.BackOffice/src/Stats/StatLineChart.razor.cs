using System.Globalization;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stats
{
    /// <summary>
    /// Trend as an SVG polyline, with an optional <see cref="Compare"/> series overlaid.
    /// Clicking a column shows its figures in the readout.
    /// </summary>
    [Authorize]
    public partial class StatLineChart : ComponentBase
    {
        [Parameter] [EditorRequired] public string Title { get; set; } = "";
        [Parameter] [EditorRequired] public IReadOnlyList<StatPoint> Points { get; set; } = Array.Empty<StatPoint>();
        [Parameter] public IReadOnlyList<StatPoint>? Compare { get; set; }
        [Parameter] public string? CompareLabel { get; set; }
        [Parameter] public string CountUnit { get; set; } = "";
        [Parameter] public string EmptyText { get; set; } = "—";

        // null = the establishment's currency symbol.
        [Parameter] public string? Unit { get; set; }

        /// <summary>
        /// Null when there is no comparison series; the markup indexes it by the same column as
        /// Points, so it is used only in the shape StatsMath.AlignedPrevious returns.
        /// </summary>
        private IReadOnlyList<StatPoint>? Previous => StatsMath.AlignedPrevious(Points, Compare);

        /// <summary>
        /// Both series share one scale, so the overlay is never clipped; with no points or only
        /// zeros it stays 0.
        /// </summary>
        private decimal Max =>
            Math.Max(Points.Count > 0 ? Points.Max(p => p.Value) : 0m,
                Previous is { Count: > 0 } previous ? previous.Max(p => p.Value) : 0m);

        private string UnitText => Unit ?? Currency.Sign;
        private string Suffix => UnitText.Length > 0 ? " " + UnitText : "";
        private bool Decimals => Points.Any(p => p.Value != Math.Truncate(p.Value));

        private string Format(decimal value) => StatFormat.Value(value, UnitText, Decimals);
        private string Tooltip(StatPoint point) => point.Label + " : " + Format(point.Value);

        /// <summary>
        /// Column centre as a percentage of the width, e.g. column 2 of 4 is (2.5 / 4) × 100 =
        /// 62.5, matching the polyline's x of 25 on a 40-wide viewBox.
        /// </summary>
        private decimal X(int index) => Math.Round((index + 0.5m) / Points.Count * 100m, 2);

        /// <summary>
        /// Guarded so an all-zero or empty chart draws a flat line instead of dividing by zero.
        /// </summary>
        private decimal Y(decimal value) =>
            Max > 0 ? Math.Round(value / Max * 100m, 2) : 0;

        /// <summary>
        /// Invariant culture keeps a dot as the decimal separator inside CSS and SVG attributes.
        /// </summary>
        private string Xs(int index) => X(index).ToString(CultureInfo.InvariantCulture);
        private string Ys(decimal value) => Y(value).ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Each column is 10 viewBox units wide and the point sits at its middle; y is flipped
        /// because SVG grows downwards, so a value equal to Max lands at 0.
        /// </summary>
        private string PointsOf(IReadOnlyList<StatPoint> series) => string.Join(' ', series
            .Select((p, i) => FormattableString.Invariant($"{i * 10 + 5},{100 - Y(p.Value)}")));

        /// <summary>
        /// Density class for the axis: more points, rarer labels.
        /// </summary>
        private int Bucket => Points.Count > 12 ? Points.Count > 24 ? 2 : 1 : 0;

        /// <summary>
        /// Divisibility classes of a tick by two, three and five, used to thin out the labels.
        /// </summary>
        private static string Steps(int index) =>
            $"s2{(index % 2 == 0 ? "y" : "n")} s3{(index % 3 == 0 ? "y" : "n")} s5{(index % 5 == 0 ? "y" : "n")}";

        private int? _Selected;

        /// <summary>
        /// Clicking the selected column again clears the readout.
        /// </summary>
        private void Select(int index) => _Selected = _Selected == index ? null : index;
    }
}
