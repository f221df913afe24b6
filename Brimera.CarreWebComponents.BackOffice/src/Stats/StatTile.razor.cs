using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stats
{
    /// <summary>
    /// Stats tile: a title, one large figure and an optional comparison.
    /// </summary>
    [Authorize]
    public partial class StatTile : ComponentBase
    {
        [Parameter] [EditorRequired] public string Title { get; set; } = "";
        [Parameter] [EditorRequired] public string Value { get; set; } = "";

        /// <summary>What the value counts; the compact comparison formats its gap accordingly.</summary>
        [Parameter] public StatsFigureKind Kind { get; set; } = StatsFigureKind.Count;
        [Parameter] public string? Icon { get; set; }
        [Parameter] public string? Badge { get; set; }
        [Parameter] public string? Unit { get; set; }

        /// <summary>Growth; null falls back to <see cref="Note"/> or nothing.</summary>
        [Parameter] public decimal? Variation { get; set; }

        /// <summary>The same in the value's own unit, used by the compact comparison.</summary>
        [Parameter] public decimal? Difference { get; set; }

        /// <summary>Rendered beside the comparison, e.g. the previous figure.</summary>
        [Parameter] public string? Previous { get; set; }
        /// <summary>
        /// Shown only when Variation is null.
        /// </summary>
        [Parameter] public string? Note { get; set; }
        [Parameter] public bool Compact { get; set; }

        /// <summary>Dims the value.</summary>
        [Parameter] public bool Muted { get; set; }
        /// <summary>
        /// Rendered last, below the comparison or note.
        /// </summary>
        [Parameter] public RenderFragment? ChildContent { get; set; }
    }
}
