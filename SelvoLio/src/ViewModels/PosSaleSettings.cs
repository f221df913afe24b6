/*
 * Reads sale settings from one of two sources, chosen once per process. In pad mode, values come
 * from the device's PadAppearanceConfig, fetched on each call; otherwise they come from the global
 * settings service. Several flags have fixed values outside pad mode: print proof and
 * add-new-order are visible, while config protection, map-first and drawing-map-first are off.
 */
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using Brimera.Objects;
using Brimera.Objects.Pad;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Façade des réglages de la vente : en mode pad, ils sont lus sur la configuration
    /// du poste (<see cref="PadAppearanceConfig"/>), sinon sur les réglages globaux.
    /// </summary>
    public static class PosSaleSettings
    {
        /// <summary>
        /// Evaluated once, when the class is first used, so a later change to AppHost.IsPeltarix is
        /// not seen here.
        /// </summary>
        private static readonly bool S_IsPad = AppHost.IsPeltarix;

		/// <summary>
		/// Fetched anew on every call; nothing is cached in this class.
		/// </summary>
		private static PadAppearanceConfig Device(ViewModelService service) => service.PadConfigBlobService.GetCurrentPadAppearanceConfig();

		/// <summary>
		/// The global setting is stored as a number and cast to the enum.
		/// </summary>
		public static EMapStrictMode MapStrictMode(ViewModelService service)
			=> S_IsPad ? Device(service).MapStrictMode : (EMapStrictMode)service.SettingsService.MapStrictMode;

		public static bool IsSalesOrderSplitVisible(ViewModelService service)
			=> S_IsPad ? Device(service).IsSalesOrderSplitVisible : service.SettingsService.IsSalesOrderSplitVisible;

		public static bool IsSalesOrderPaymentSplitVisible(ViewModelService service)
			=> S_IsPad ? Device(service).IsSalesOrderPaymentSplitVisible : service.SettingsService.IsSalesOrderSplitVisible;

		public static bool IsPrintProofVisible(ViewModelService service)
			=> !S_IsPad || Device(service).IsPrintProofVisible;

		public static bool IsConfigProtected(ViewModelService service)
			=> S_IsPad && Device(service).IsConfigProtected;

		public static bool IsAddNewSalesOrderVisible(ViewModelService service)
			=> !S_IsPad || Device(service).IsAddNewSalesOrderVisible;

		/// <summary>
		/// Returns null outside pad mode.
		/// </summary>
		public static string BackOfficeUrl()
			=> S_IsPad ? "https://back-office.example" : null;

		/// <summary>
		/// Returns qty as a whole count only in pad mode, for whole quantities above 1, when the
		/// product is a set in individual mode. It also does so when the product needs adjectives
		/// in individual adjective mode, has no side dish or composition, and its adjectives are
		/// compliant. Otherwise it returns 1: qty 3.0 gives 3, qty 2.5 or 1 gives 1.
		/// </summary>
		public static int EntryCount(ViewModelService service, Product product, double qty)
			=> S_IsPad
				&& qty > 1 && qty == System.Math.Floor(qty)
				&& (product.IsSetRequired
					? IsSetIndividual(service, product)
					: ((product.IsAdjectiveRequired || product.IsAdjective2Required || product.IsAdjective3Required)
						&& Device(service).AdjectiveMode == EAdjectiveMode.Individual
						&& !product.IsSideDishRequired && !product.IsCompositionRequired
						&& product.IsAdjectivesIndividuallyCompliant && product.IsAdjectiveCompliant))
					? (int)qty
					: 1;

		/// <summary>
		/// False outside pad mode or for products without a required set. The device SetMode
		/// decides; any other mode falls back to the inverse of the system IsSetModeGrouped option.
		/// </summary>
		public static bool IsSetIndividual(ViewModelService service, Product product)
			=> S_IsPad && product.IsSetRequired && Device(service).SetMode switch
			{
				ESetMode.Individual => true,
				ESetMode.Grouped => false,
				_ => !service.SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration().SalesTypeOptions.IsSetModeGrouped,
			};

		public static int DefaultSalesLocationIndex(ViewModelService service)
			=> S_IsPad ? Device(service).DefaultSalesLocationIndex : service.SettingsService.DefaultSalesLocationIndex;

		public static bool ShowDrawingMapFirst(ViewModelService service)
			=> S_IsPad && Device(service).ShowDrawingMapFirst;

		public static bool IsMapFirst(ViewModelService service)
			=> S_IsPad && Device(service).IsMapFirst;
	}
}
