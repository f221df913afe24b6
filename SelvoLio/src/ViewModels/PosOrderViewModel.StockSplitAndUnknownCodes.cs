/*
 * Runs three flows of the point-of-sale order screen: marking product tiles available or sold out,
 * splitting an order line into parts or ungrouping a set line, and dealing with a scanned barcode
 * that matches no product. Stock availability takes the server's product lines, subtracts the
 * quantities of the current order's non-return lines, and writes the results to the tiles on the
 * main thread. SplitLine and SeparateSet pass the same guards, then ask the user for input. After
 * the prompt they check again that the same order is still open and still holds the line, then
 * edit it through the server or locally. An unknown barcode can become a new product or be
 * attached to an existing one, and the product is then added to the order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;

namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel
{
	/// <summary>
	/// Met à jour la disponibilité des tuiles produit d'après le stock serveur, déduction faite
	/// des quantités déjà présentes dans la commande en cours.
	/// </summary>
	private async Task ApplyStockAvailabilityAsync(IReadOnlyList<PosProductItemModel> items, bool fresh)
	{
		// With data saver on, no server call is made: only tiles flagged out of stock are reset to
		// available with no stock text, so no stale stock figure stays on screen.
		if (DataSaver.IsEnabled)
		{
			// The reset is queued on the main thread because the tiles are bound to the UI, and
			// the method returns before it runs.
			MainThread.BeginInvokeOnMainThread(() =>
			{
				foreach (var item in items.Where(pim => pim.IsOutOfStock))
				{
					item.IsOutOfStock = false;
					item.IsUnavailable = false;
					item.StockText = null;
				}
			});
			return;
		}

		try
		{
			var salesOrderService = ViewModelService.SalesOrderService;
			// A fresh refresh asks for recent product lines; otherwise GetProductLinesAsync(false)
			// is used.
			var productLineResult = await (fresh
				? salesOrderService.GetRecentProductLinesAsync()
				: salesOrderService.GetProductLinesAsync(false)).ConfigureAwait(false);
			// A null result or a null list leaves every tile as it was.
			if (productLineResult?.ProductLines == null)
			{
				return;
			}

			// The order lines are read once, before the UI work is queued, and reused for every
			// product line.
			var salesOrderDetails = PosContext?.OpSalesOrder?.GetLinearSalesOrderDetails();
			MainThread.BeginInvokeOnMainThread(() =>
			{
				foreach (var pl in productLineResult.ProductLines)
				{
					// Active lines that are not stock-bound are skipped, so only inactive lines or
					// stock-bound lines change a tile.
					if (!pl.IsStockBinding && pl.IsActive)
					{
						continue;
					}

					// Only the first tile with the same product id is updated, and product lines
					// with no tile are ignored.
					var item = items.FirstOrDefault(p => p.ProductItem?.ProductId == pl.ProductId);
					if (item?.ProductItem?.ProductId == null)
					{
						continue;
					}

					// An inactive product is marked unavailable and the loop moves on, so its
					// out-of-stock flag and stock text keep their previous values.
					item.IsUnavailable = !pl.IsActive;
					if (item.IsUnavailable)
					{
						continue;
					}

					// Missing stock counts as 0. With stock 5 and two non-return lines of 2 and 1,
					// qty is 2, the tile is available and shows "2". With stock 3 and one line of
					// 4, qty is -1, the tile is sold out and shows "0" because of Math.Max.
					decimal qty = pl.QtyInStock.GetValueOrDefault();
					if (salesOrderDetails != null && salesOrderDetails.Count > 0)
					{
						foreach (var detail in salesOrderDetails)
						{
							if (detail.ProductId == item.ProductItem.ProductId && !IsReturnLine(detail))
							{
								qty -= (decimal)detail.Qty;
							}
						}
					}

					item.IsUnavailable = qty <= 0m;
					item.IsOutOfStock = qty <= 0m;
					item.StockText = pl.IsStockBinding
						? Math.Max(qty, 0m).ToString("0.##", CultureInfo.CurrentCulture)
						: null;
				}
			});
		}
		catch (Exception ex)
		{
			// Failures are only logged, and the tiles keep their last state.
			ViewModelService.Logger.LogWarning(ex, "[RefreshStockProperties]");
		}
	}

	private static string SplitLineTitle => Tr("ÉCLATER", "SPLIT");

	private static string SeparateSetTitle => Tr("DÉGROUPER", "UNGROUP");

	/// <summary>
	/// CommunityToolkit generates a SplitLineCommand property from this method for the view to bind
	/// to.
	/// </summary>
	[RelayCommand]
	private async Task SplitLine(PosSalesOrderDetailModel model)
	{
		if (model?.SalesOrderDetail is null)
		{
			return;
		}

		var order = PosContext?.OpSalesOrder;
		if (order is null)
		{
			return;
		}

		// The three guards run in this order: the first stops the split when it returns true, the
		// other two when they return false.
		if (await RegisterUnreachableAsync(model.SalesOrderDetail, SplitLineTitle))
		{
			return;
		}
		if (!await CheckReturnLineEditableAsync(model.SalesOrderDetail))
		{
			return;
		}
		if (!await CanEditOrderAsync(order, SplitLineTitle))
		{
			return;
		}

		var detail = model.SalesOrderDetail;
		// A refusal from the service wins; failing that, a quantity of zero or less is refused.
		string? refusal = SalesOrderDetailService.GetSplitRefusal(detail)
			?? (detail.Qty <= 0d
				? Tr("IMPOSSIBLE D'ÉCLATER UNE QUANTITÉ NÉGATIVE OU NULLE", "CANNOT SPLIT A NEGATIVE OR ZERO QUANTITY")
				: null);
		if (refusal != null)
		{
			await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, SplitLineTitle, refusal, null, "OK",
				null, null, 0, true);
			return;
		}

		// The prompt is pre-filled with 2, and cancelling returns null, which ends the command.
		double? parts = await ViewModelService.AskNumberAsync(Tr("ÉCLATER : NOMBRE DE PARTS", "SPLIT: NUMBER OF PARTS"),
			null, "2", false, false, false);
		if (!parts.HasValue)
		{
			return;
		}

		// Math.Round uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4. Counts outside 2
		// to 50 get the invalid-count message, and a valid count whose share is not positive gets
		// the quantity-too-small message.
		int count = (int)Math.Round(parts.Value);
		if (count < 2 || count > 50 || SalesOrderDetailRules.Share(detail.Qty, count) <= 0d)
		{
			await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, SplitLineTitle,
				count < 2 || count > 50
					? Tr("NOMBRE DE PARTS INVALIDE", "INVALID NUMBER OF PARTS")
					: Tr("QUANTITÉ TROP PETITE POUR CET ÉCLATEMENT", "QUANTITY TOO SMALL FOR THIS SPLIT"),
				null, "OK", null, null, 0, true);
			return;
		}

		// La commande a pu changer pendant la saisie.
		if (!ReferenceEquals(PosContext?.OpSalesOrder, order)
			|| !order.SalesOrderDetails.ContainsKey(detail.SalesOrderDetailId))
		{
			// No message is shown here, because the line or order the user picked is gone.
			return;
		}

		try
		{
			// A line whose Status is not the default value is split through the server, and a
			// false result ends the command without refreshing. A default-status line is split
			// locally.
			if (detail.Status != default)
			{
				if (!await RunServerLineEditAsync(SplitLineTitle,
						ViewModelService.SalesOrderDetailService.SplitOnServerAsync(count, detail, order)))
				{
					return;
				}
			}
			else
			{
				await ViewModelService.SalesOrderDetailService.SplitLineOfflineAsync(count, detail, order);
			}

			// The stock refresh is started without waiting for it, so the line list is rebuilt
			// right away.
			FireAndForget.Forget(RefreshStockProperties(false), "SplitLine");
			RefreshSalesOrderDetailModels();
		}
		catch (Exception ex)
		{
			// Any failure is logged with the line id and shown as a three-second toast, and the
			// order lines are not refreshed.
			ViewModelService.Logger.LogError(ex, "Éclater {SalesOrderDetailId}", detail.SalesOrderDetailId);
			await ViewModelService.ShowToastAsync(Tr("Erreur lors de l'éclatement", "Error while splitting"), 3000,
				"#323232", "White", null);
		}
	}

	[RelayCommand]
	private async Task SeparateSet(PosSalesOrderDetailModel model)
	{
		if (model?.SalesOrderDetail is null)
		{
			return;
		}

		var order = PosContext?.OpSalesOrder;
		if (order is null)
		{
			return;
		}

		if (await RegisterUnreachableAsync(model.SalesOrderDetail, SeparateSetTitle))
		{
			return;
		}
		if (!await CheckReturnLineEditableAsync(model.SalesOrderDetail))
		{
			return;
		}
		if (!await CanEditOrderAsync(order, SeparateSetTitle))
		{
			return;
		}

		var detail = model.SalesOrderDetail;
		// A selected component row is refused before the service is asked, so the user is told to
		// pick the set line itself.
		string? refusal = model.IsSetDetailElement
			? Tr("SÉLECTIONNER LA FORMULE, PAS UN DE SES COMPOSANTS", "SELECT THE SET, NOT ONE OF ITS COMPONENTS")
			: SalesOrderDetailService.GetSeparateSetRefusal(detail);
		if (refusal != null)
		{
			await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, SeparateSetTitle, refusal, null, "OK",
				null, null, 0, true);
			return;
		}

		// Only an explicit Yes goes on, so a false or null answer stops here.
		bool? confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, SeparateSetTitle,
			Tr("DÉGROUPER " + detail.Name + " ? Ses composants deviennent des lignes à part.",
				"UNGROUP " + detail.Name + "? Its components become separate lines."),
			null, Tr("Oui", "Yes"), Tr("Non", "No"), PosAppearanceConfig?.General?.Palette, 0, true);
		if (confirmed != true)
		{
			return;
		}

		// La commande a pu changer pendant la confirmation.
		if (!ReferenceEquals(PosContext?.OpSalesOrder, order)
			|| !order.SalesOrderDetails.ContainsKey(detail.SalesOrderDetailId))
		{
			return;
		}

		try
		{
			// Uses the same server or local choice as SplitLine, on the line's Status.
			if (detail.Status != default)
			{
				if (!await RunServerLineEditAsync(SeparateSetTitle,
						ViewModelService.SalesOrderDetailService.SeparateSetOnServerAsync(detail, order)))
				{
					return;
				}
			}
			else
			{
				ViewModelService.SalesOrderDetailService.SeparateSetOffline(detail, order);
			}

			// Unlike SplitLine, no stock refresh is started after ungrouping.
			RefreshSalesOrderDetailModels();
		}
		catch (Exception ex)
		{
			ViewModelService.Logger.LogError(ex, "Dégrouper {SalesOrderDetailId}", detail.SalesOrderDetailId);
			await ViewModelService.ShowToastAsync(Tr("Erreur lors du dégroupage", "Error while ungrouping"), 3000,
				"#323232", "White", null);
		}
	}

	private static string UnknownCodeTitle => Tr("CODE INCONNU", "UNKNOWN CODE");

	/// <summary>
	/// Code-barres inconnu : propose de créer le produit ou de rattacher le code à un produit
	/// existant (EAN-13 / EAN-8 uniquement, droits de gestion produit requis).
	/// </summary>
	private async Task OfferUnknownCodeAsync(string code)
	{
		// Users who are neither admin nor allowed product management, and codes not 13 or 8
		// characters long, only get the unknown-barcode message. Only the length is checked, not
		// the characters.
		if ((!IsAdmin && !CurrentUserLogin.ProductManagement) || (code.Length != 13 && code.Length != 8))
		{
			await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, ScanTitle,
				Tr("CODE BARRE " + code + " INCONNU", "UNKNOWN BARCODE " + code), null, "OK", null, null, 0, true);
			return;
		}

		// The choice values map to the switch below, and a cancel or any other value gives null,
		// so nothing is added.
		var choice = await ViewModelService.AskChoiceAsync(Tr("CODE BARRE " + code + " INCONNU", "UNKNOWN BARCODE " + code),
			null, null,
			[
				new ChoiceItem { Name = Tr("CRÉER LE PRODUIT", "CREATE THE PRODUCT"), Value = "CREATE" },
				new ChoiceItem { Name = Tr("RATTACHER À UN PRODUIT", "ATTACH TO A PRODUCT"), Value = "ATTACH" }
			], 1);

		Product? product = choice?.Value switch
		{
			"CREATE" => await CreateProductFromCodeAsync(code),
			"ATTACH" => await AttachCodeToProductAsync(code),
			_ => null
		};

		if (product is not null)
		{
			// The product is added at its unit price for the current price type.
			await AddProductCoreAsync(product, product.GetUnitPrice(CurrentPriceType.Id), true, null);
		}
	}

	private async Task<Product?> CreateProductFromCodeAsync(string code)
	{
		// The suggested name is the word for product joined to the code with no space, for example
		// "PRODUCT12345670". A cancelled or blank name stops creation.
		string? typedName = await ViewModelService.AskTextAsync(Tr("ENTRER NOM PRODUIT", "ENTER PRODUCT NAME"),
			Tr("PRODUIT", "PRODUCT") + code, true, null, ESystemKeyboardType.Text);
		string? name = typedName?.Trim();
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}

		// A cancelled or negative price stops creation, and zero is accepted.
		double? typedPrice = await ViewModelService.AskNumberAsync(Tr("PRIX UNITAIRE TTC", "UNIT PRICE INCL. TAX"), null,
			string.Empty, true, false, false);
		if (!typedPrice.HasValue || typedPrice.Value < 0d)
		{
			return null;
		}

		var categories = ViewModelService.ProductCategoryService.GetProductCategories();
		// A single category is taken without asking, several lead to a choice matched back by id
		// text, and none (or a cancelled choice) stops creation.
		var category = categories.Count == 1 ? categories[0] : null;
		if (category is null && categories.Count > 1)
		{
			var categoryChoice = await ViewModelService.AskChoiceAsync(Tr("CATÉGORIE", "CATEGORY"), null, null,
				categories.Select(c => new ChoiceItem { Name = c.Name, Value = c.ProductCategoryId.ToString() }), 1);
			string? categoryId = categoryChoice?.Value;
			if (categoryId != null)
			{
				category = categories.FirstOrDefault(c => c.ProductCategoryId.ToString() == categoryId);
			}
		}
		if (category is null)
		{
			return null;
		}

		// Subcategories are picked the same way, limited to the chosen category.
		var subCategories = ViewModelService.ProductSubCategoryService.GetProductSubCategories(category.ProductCategoryId);
		var subCategory = subCategories.Count == 1 ? subCategories[0] : null;
		if (subCategory is null && subCategories.Count > 1)
		{
			var subCategoryChoice = await ViewModelService.AskChoiceAsync(Tr("SOUS-CATÉGORIE", "SUBCATEGORY"), null, null,
				subCategories.Select(s => new ChoiceItem { Name = s.Name, Value = s.ProductSubCategoryId.ToString() }), 1);
			string? subCategoryId = subCategoryChoice?.Value;
			if (subCategoryId != null)
			{
				subCategory = subCategories.FirstOrDefault(s => s.ProductSubCategoryId.ToString() == subCategoryId);
			}
		}
		if (subCategory is null)
		{
			return null;
		}

		// The price is rounded to two decimals away from zero, for example 4.125 becomes 4.13, and
		// this one value fills all six sell prices.
		decimal price = Math.Round((decimal)typedPrice.Value, 2, MidpointRounding.AwayFromZero);
		var created = new Product
		{
			ProductId = Guid.NewGuid(),
			ProductType = default,
			IsActive = true,
			Name = name,
			BarCode = code,
			ProductSubCategoryId = subCategory.ProductSubCategoryId,
			DefaultTaxId = Tax.EmptyTaxId,
			StandardUnitSellPrice = price,
			HighUnitSellPrice = price,
			LowUnitSellPrice = price,
			UnitSellPrice3 = price,
			UnitSellPrice4 = price,
			UnitSellPrice5 = price,
			CreateDate = DateTime.Now,
			xModifiedDate = DateTime.Now,
			ModifiedDate = DateTime.Now
		};

		try
		{
			// The request asks for the product set to be handled but no recipe.
			var result = await ViewModelService.ProductService.CreateProductApiAsync(new CreateProductRequest
			{
				ProductToCreate = created,
				WithProductSet = true,
				WithRecipe = false
			});
			// A failed result shows the server message if there is one, else a generic one.
			if (!result.IsSuccess)
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, UnknownCodeTitle,
					result.ErrorMessage ?? Tr("PRODUIT NON CRÉÉ", "PRODUCT NOT CREATED"), null, "OK", null, null, 0, true);
				return null;
			}
		}
		catch (Exception ex)
		{
			ViewModelService.Logger.LogError(ex, "Création du produit du code {Code}", code);
			await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, UnknownCodeTitle,
				Tr("PRODUIT NON CRÉÉ", "PRODUCT NOT CREATED"), ex.Message, "OK", null, null, 0, true);
			return null;
		}

		// The stored copy is read back if present, else the object built above is returned.
		return ViewModelService.ProductService.GetProduct(created.ProductId) ?? created;
	}

	private async Task<Product?> AttachCodeToProductAsync(string code)
	{
		string? keywords = (await ViewModelService.AskTextAsync(Tr("NOM OU CODE DU PRODUIT", "PRODUCT NAME OR CODE"),
			string.Empty, true, null, ESystemKeyboardType.Text))?.Trim();
		if (string.IsNullOrEmpty(keywords))
		{
			return null;
		}

		// Only the first 12 matches are offered.
		var products = ViewModelService.ProductService.GetProducts(new ProductFilters { Keywords = keywords })
			.Take(12)
			.ToList();
		if (products.Count == 0)
		{
			await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, UnknownCodeTitle,
				Tr("AUCUN PRODUIT POUR « " + keywords + " »", "NO PRODUCT FOR “" + keywords + "”"), null, "OK", null,
				null, 0, true);
			return null;
		}

		var choice = await ViewModelService.AskChoiceAsync(Tr("RATTACHER " + code + " À", "ATTACH " + code + " TO"),
			null, null, products.Select(p => new ChoiceItem { Name = p.Name, Value = p.ProductId.ToString() }), 1);
		// A cancelled choice or a value that is not a Guid stops the attach.
		if (choice?.Value == null || !Guid.TryParse(choice.Value, out var id))
		{
			return null;
		}

		try
		{
			// The product is fetched from the server, not the local list, before it is edited.
			var serverResult = await ViewModelService.ProductService.GetServerProduct(id);
			var product = serverResult.IsSuccess ? serverResult.Data : null;
			if (product is null)
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, UnknownCodeTitle,
					serverResult.ErrorMessage ?? Tr("PRODUIT INDISPONIBLE", "PRODUCT UNAVAILABLE"), null, "OK", null,
					null, 0, true);
				return null;
			}

			// An existing barcode is never overwritten, and the user is shown the current one.
			if (!string.IsNullOrEmpty(product.BarCode))
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, UnknownCodeTitle,
					Tr("CE PRODUIT A DÉJÀ UN CODE-BARRES : " + product.BarCode,
						"THIS PRODUCT ALREADY HAS A BARCODE: " + product.BarCode),
					null, "OK", null, null, 0, true);
				return null;
			}

			product.BarCode = code;
			var saveResult = await ViewModelService.ProductService.SaveProductApiAsync(product);
			if (!saveResult.IsSuccess)
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, UnknownCodeTitle,
					saveResult.ErrorMessage ?? Tr("CODE NON RATTACHÉ", "CODE NOT ATTACHED"), null, "OK", null, null, 0,
					true);
				return null;
			}

			// The stored local copy is preferred, and the save result's data is the fallback.
			return ViewModelService.ProductService.GetProduct(id) ?? saveResult.Data;
		}
		catch (Exception ex)
		{
			ViewModelService.Logger.LogError(ex, "Rattachement du code {Code}", code);
			await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, UnknownCodeTitle,
				Tr("CODE NON RATTACHÉ", "CODE NOT ATTACHED"), ex.Message, "OK", null, null, 0, true);
			return null;
		}
	}
}
