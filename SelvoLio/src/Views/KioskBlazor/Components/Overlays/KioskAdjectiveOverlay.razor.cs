/*
 * Supplies display values for the kiosk adjective overlay: appearance settings for the adjective
 * steps and their summary, and a counter label that switches to the summary label once the flow
 * reaches its summary.
 */
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.Overlays.Flows;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.KioskBlazor.Components.Overlays
{
   public partial class KioskAdjectiveOverlay : KioskOverlayComponentBase<KioskAdjectiveFlow>
   {
      /// <summary>
      /// Null when the session has no appearance config.
      /// </summary>
      private Brimera.Objects.Kiosk.KioskProductAdjectiveConfig Config => Session.KioskAppearanceConfig?.ProductAdjective;
      private Brimera.Objects.Kiosk.KioskProductModifierConfig SummaryConfig => Session.KioskAppearanceConfig?.ProductModifier;

      /// <summary>
      /// Zero-based index becomes one-based, so index 0 of 3 steps passes 1 and 3 to the
      /// "StepLabel" text.
      /// </summary>
      private string StepCounterText => Model.IsOnSummary
         ? KioskTranslation.Get("SummaryLabel")
         : KioskTranslation.Get("StepLabel", Model.CurrentIndex + 1, Model.Steps.Count);
   }
}
