#nullable disable

using System;
using System.Linq;
using System.Threading.Tasks;
using SelvoLio.Controls;
using SelvoLio.Models;
using SelvoLio.Services;
using Brimera.Objects;
using Brimera.Objects.Custom;
using Brimera.Objects.Pad;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using RenriLia.Plus.ApiClient;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace SelvoLio.ViewModels
{
	/// <summary>
	/// Partie de <see cref="PosOrderViewModel"/> dédiée au rafraîchissement des pages produits
	/// (<see cref="ProductPageModels"/>) et au traitement des codes-barres scannés.
	/// </summary>
	public partial class PosOrderViewModel : BasePosPageViewModel
	{
		#region ProductPages

		public async Task RefreshProductPageAsync()
		{
			try
			{
				// Cleared before the early Peltarix branch so that automatic pages never mix with
				// pages left from an earlier refresh.
				ProductPageModels.Clear();
				if (AppHost.IsPeltarix)
				{
					RefreshAutomaticProductPageModels();
					return;
				}

				// Le service métier retourne déjà les ProductPages du dépôt courant :
				// pas de refiltrage ici.
				var lstProductPage = ViewModelService.ProductPageService.GetProductPages(null);
				if (lstProductPage != null)
				{
					var filteredPages = lstProductPage
						.Where(p => CurrentPageType == p.PageType && p.IsVisible)
						.OrderBy(p4 => p4.PageIndex)
						.ToList();

					// Création et peuplement des PosProductPageModel sur le thread UI.
					MainThread.BeginInvokeOnMainThread(() =>
					{
						foreach (var productPage in filteredPages)
						{
							var productPageModel = new PosProductPageModel(productPage, ProductPageModelTouchCommand);
							FillProductPageModel(productPageModel);
							ProductPageModels.Add(productPageModel);
						}
						// With no visible page for the current page type, nothing is selected and
						// CurrentProductPageModel keeps its previous value.
						if (ProductPageModels.Any())
						{
							CurrentProductPageModel = ProductPageModels.First();
							ProductPageModelTouch(CurrentProductPageModel);
						}
					});
				}
			}
			catch (Exception ex)
			{
				var logger = ViewModelService.LoggerFactory.CreateLogger(nameof(PosOrderViewModel));
				logger.LogError(ex, "[PosOrderMainViewModel.RefreshProductPageAsync] Erreur lors du rafraîchissement des pages produits.");
			}
		}
		#endregion ProductPages

		#region ScanBarcode

		/// <summary>
		/// Traite un code-barre scanné : ticket restaurant (longueur configurée dans
		/// <c>PaymentTypeOptions.TR_BarcodeLength</c>) ou avoir (12 ou 13 caractères
		/// commençant par 8), puis ouvre l'encaissement avec le code scanné.
		/// </summary>
		/// <returns>True si le code a été pris en charge.</returns>
		public async Task<bool> ProcessBarCodeAsync(string code)
		{
			var options = ViewModelService.SystemConfigurationStateService.GetPaymentTypeOptionsConfiguration().PaymentTypeOptions;

			// A ticket restaurant is recognised by its length alone, so it is tested before the
			// credit note rule; a 12 or 13 character code of that length never reaches the credit
			// note check.
			if (code.Length == options.TR_BarcodeLength)
			{
				// Codes already used as payments on the current order are passed so that a ticket
				// scanned twice can be refused.
				var ticketResto = TicketRestoBarCode.Parse(code, options, DateTime.Now,
					PosContext?.OpSalesOrder?.SalesOrderPayments.Select(it => it.BarCode));
				if (!ticketResto.IsValid)
				{
					await ViewModelService.ShowMessageBoxOverlayAsync(
						MessageBoxType.Info,
						ScanTitle,
						ticketResto.Refusal
					);
					// Returns true even on refusal: the code was handled and the refusal shown, so
					// the caller must not try it as something else.
					return true;
				}

				return await OpenPaymentWithScannedCodeAsync(code);
			}

			// Credit notes are 12 or 13 characters starting with 8; anything else is left to the
			// caller.
			if (!code.StartsWith("8") || (code.Length != 12 && code.Length != 13))
				return false;

			var opSalesOrder = PosContext?.OpSalesOrder;
			if (opSalesOrder == null)
				return false;

			try
			{
				// A 13 character code is cut to its first 12 characters before the check, so the
				// 13th character is ignored; example: "8123456789012" is checked as
				// "812345678901".
				var typed = (code.Length == 13)
					? code.Substring(0, 12)
					: code;

				var validation = await ViewModelService.SalesOrderPaymentService.CheckCreditNoteAsync(typed,
					opSalesOrder.SalesOrder.BusinessEntityBrimeraCode ?? string.Empty
				);

				if (!validation.IsSuccess)
				{
					// An unknown code or an empty message is treated as "not a credit note" and
					// returned false, without a message, so the caller can handle it another way.
					if (string.IsNullOrWhiteSpace(validation.ErrorMessage) || validation.ErrorMessage.Contains("NON RECONNU"))
						return false;

					await ViewModelService.ShowMessageBoxOverlayAsync(
						MessageBoxType.Info,
						ScanTitle,
						validation.ErrorMessage
					);
					return true;
				}

				// Avoir sans montant disponible : non utilisable.
				if (validation.Data <= 0m)
					return false;
			}
			catch (Exception ex)
			{
				// A failed check is reported and counted as handled, so payment is not opened with
				// an unchecked credit note.
				ViewModelService.Logger.LogError(ex, "Vérification de l'avoir scanné");
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, ScanTitle,
					Tr("AVOIR : VÉRIFICATION IMPOSSIBLE", "CREDIT NOTE: CHECK IMPOSSIBLE"), ex.Message);
				return true;
			}

			return await OpenPaymentWithScannedCodeAsync(code);
		}
		#endregion ScanBarcode
	}
}
