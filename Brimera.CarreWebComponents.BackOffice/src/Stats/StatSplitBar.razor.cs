using System.Globalization;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stats
{
    /// <summary>
    /// Two-part share bar (<c>.ss-bar</c>): paid part against what remains, with the amounts
    /// beside it. A count rather than an amount when <see cref="Money"/> is off. One image-role
    /// element whose label carries both figures, the colour blocks being decoration.
    /// </summary>
    [Authorize]
    public partial class StatSplitBar : ComponentBase
    {
        [Parameter] public decimal Done { get; set; }
        [Parameter] public decimal Open { get; set; }
        [Parameter] public string DoneLabel { get; set; } = "";
        [Parameter] public string OpenLabel { get; set; } = "";
        [Parameter] public bool Money { get; set; }

        // null reads as the currency format; an empty string as no unit; anything else as itself.
        [Parameter] public string? Unit { get; set; }

        /// <summary>
        /// Screen readers get both figures from this one label, since the bar blocks carry no text.
        /// </summary>
        private string Label => $"{DoneLabel} {Format(Done)}, {OpenLabel} {Format(Open)}";

        private string Format(decimal value)
        {
            if (!Money)
            {
                // Counts are shown as whole numbers, so a fractional value is rounded for display.
                return value.ToString("N0", CultureInfo.CurrentCulture);
            }

            return Unit == null
                ? Currency.Format(value)
                : (value.ToString("N2", CultureInfo.CurrentCulture) + " " + Unit).TrimEnd();
        }

        private string Share(decimal part)
        {
            var total = Done + Open;
            // Negative parts count as zero width; a zero or negative total gives both blocks 0,
            // e.g. Done 30 and Open 70 give 30 and 70.
            return (total <= 0 ? 0m : Math.Round(Math.Max(0m, part) / total * 100m, 1))
                .ToString(CultureInfo.InvariantCulture);
        }
    }
}
