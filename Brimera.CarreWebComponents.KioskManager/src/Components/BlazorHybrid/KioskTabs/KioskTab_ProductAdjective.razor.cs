/*
 * Handles the kiosk tab's auto-advance toggle by writing the chosen value into the product
 * adjective appearance config and then calling Save.
 */
using Brimera.Objects.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs
{
    public partial class KioskTab_ProductAdjective : KioskTabBase
    {
        protected bool s0 = true;
        protected bool s1 = true;
        protected bool s2 = true;
        protected bool s3 = true;
        protected bool s4 = true;
        protected bool s5 = true;
        protected bool s6 = true;

        /// <summary>
        /// Yields null when AppearanceConfig is null, through the null-conditional access.
        /// </summary>
        protected Brimera.Objects.Kiosk.KioskProductAdjectiveConfig PA =>
            ConfigService.AppearanceConfig?.ProductAdjective;

        protected void OnAutoAdvanceModeChanged(bool value)
        {
            // With no config present, the value is dropped and Save is not called.
            if (PA == null) return;
            PA.IsAutoAdvanceEnabled = value;
            Save();
        }
    }
}
