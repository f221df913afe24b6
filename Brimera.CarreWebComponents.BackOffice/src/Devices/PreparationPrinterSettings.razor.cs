/*
 * Resolves the printer point named by the route's Code segment against the fixed list of twelve
 * configuration items in Points. Each time parameters are set, the first item whose code equals
 * Code is stored in _Item, so the page follows route changes without being recreated.
 */
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Products;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Devices
{
    [Authorize]
    [Route("/settings/preparation-printers/{Code}")]
    public partial class PreparationPrinterSettings : ComponentBase
    {
        /// <summary>The preparation printer points, in the established order (4 kitchen, 4 bar, 4 prepa).</summary>
        public static readonly SystemConfigurationItem[] Points =
        {
            SystemConfigurationItem.KitchenPrinter1,
            SystemConfigurationItem.KitchenPrinter2,
            SystemConfigurationItem.KitchenPrinter3,
            SystemConfigurationItem.KitchenPrinter4,
            SystemConfigurationItem.BarPrinter1,
            SystemConfigurationItem.BarPrinter2,
            SystemConfigurationItem.BarPrinter3,
            SystemConfigurationItem.BarPrinter4,
            SystemConfigurationItem.PrepaPrinter1,
            SystemConfigurationItem.PrepaPrinter2,
            SystemConfigurationItem.PrepaPrinter3,
            SystemConfigurationItem.PrepaPrinter4
        };

        /// <summary>The printer point addressed by the page, matched against the known ones.</summary>
        [Parameter]
        public string Code { get; set; } = string.Empty;

        /// <summary>
        /// Stays null when Code matches none of the Points, so anything that reads it must handle
        /// the unknown-code case.
        /// </summary>
        private SystemConfigurationItem? _Item = null;

        /// <summary>
        /// Runs on first render and again whenever the route parameter changes, so navigating
        /// between printer codes re-resolves the item.
        /// </summary>
        protected override void OnParametersSet()
        {
            // FirstOrDefault gives null for an unknown code instead of throwing as First would.
            _Item = Points.FirstOrDefault(p => p.Code == Code);
        }
    }
}
