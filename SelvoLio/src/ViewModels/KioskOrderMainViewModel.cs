using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.Views;
using Brimera.CarreWebComponents.KioskManager.Models;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services.BusinessServices;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Nodes;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Brimera.Objects.UIConfig;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

[QueryProperty(nameof(KioskContext), nameof(KioskContext))]
[QueryProperty(nameof(KioskLaunchContext), nameof(KioskLaunchContext))]
public partial class KioskOrderMainViewModel : BaseKioskPageViewModel
{

	/// <summary>
	/// Gets or sets the KioskProductItemModel that is currently selected.
	/// </summary>
	[ObservableProperty]
	private KioskProductItemModel _SelectedKioskProductItemModel;


	/// <summary>
	/// Gets or sets the collection of ProductPageModel for the product pages currently visible.
	/// </summary>
	[ObservableProperty]
	private ObservableCollection<KioskProductPageModel> _ProductPageModels = new();

	/// <summary>
	/// Gets or sets the currently selected KioskProductPageModel.
	/// </summary>
	[ObservableProperty]
	private KioskProductPageModel _CurrentProductPageModel;

	/// <summary>
	/// Called when the <see cref="CurrentProductPageModel"/> property value changes.
	/// </summary>
	/// <param name="value">The new value for <see cref="CurrentProductPageModel"/>.</param>
	partial void OnCurrentProductPageModelChanged(KioskProductPageModel value)
	{
		UpdateSelectedProductPageModel(value);
	}

	private void UpdateSelectedProductPageModel(KioskProductPageModel selected)
	{
		// Mettre à jour IsSelected pour tous les KioskProductPageModel
		foreach (var model in ProductPageModels)
		{
			// Exactly one page, the selected one, has IsSelected set; a null selection clears all
			// pages.
			model.IsSelected = (model == selected);
		}
	}

	/// <summary>
	/// Gets or sets the observable collection of KioskProductItemModel to display in the kiosk order page.
	/// </summary>
	[ObservableProperty]
	private ObservableCollection<KioskProductItemModel> _ProductItemModels = new();

	/// <summary>
	/// Gets or sets the view model for the modifier detail overlay that allows users to view and modify the choices made for modifiers of a selected product item.
	/// </summary>
	[ObservableProperty]
	private KioskDetailModifierOverlayViewModel _DetailModifierOverlayViewModel;

	/// <summary>
	/// Gets or sets the view model for the adjective detail overlay that allows users to view and modify adjectives of a selected product item.
	/// </summary>
	[ObservableProperty]
	private KioskDetailAdjectiveOverlayViewModel _DetailAdjectiveOverlayViewModel;

	/// <summary>
	/// Gets or sets the current SalesType.
	/// </summary>
	[ObservableProperty]
	private SalesType _CurrentSalesType;

	/// <summary>
	/// Gets or sets the current product page type used to filter the product pages.
	/// </summary>
	[ObservableProperty]
	private EProductPageType _CurrentPageType;

	/// <summary>
	/// Gets or sets the current PriceTypeMode used to determine which price to display.
	/// </summary>
	[ObservableProperty]
	private PriceTypeMode _CurrentPriceType = PriceTypeMode.NORMAL;

	/// <summary>
	/// Occurs when a flying animation is requested for a product image.
	/// The string parameter contains the product image name to animate.
	/// </summary>
	public event Action<string>? FlyingAnimationRequested;

	/// <summary>
	/// Gets the total quantity of the top-level products in the current order.
	/// </summary>
	public int TotalQuantity
	{
		get
		{
			// A missing context, order or detail map counts as an empty cart.
			if (KioskContext?.OpSalesOrder?.SalesOrderDetails == null)
			{
				return 0;
			}
			// Only lines with no parent are counted, so set elements and modifiers do not inflate
			// the count. Qty is summed and then truncated to int.
			return (int)KioskContext.OpSalesOrder.SalesOrderDetails.Values
				.Where(m => !m.ParentSalesOrderDetailId.HasValue)
				.Sum(m => m.Qty);
		}
	}

	public KioskOrderMainViewModel(ViewModelService viewModelService, ConfigChangeTracker configChangeTracker, Microsoft.Maui.Dispatching.IDispatcher dispatcher)
		: base(viewModelService, configChangeTracker, dispatcher)
	{
		DetailModifierOverlayViewModel = new KioskDetailModifierOverlayViewModel(viewModelService);
		DetailAdjectiveOverlayViewModel = new KioskDetailAdjectiveOverlayViewModel(viewModelService);
	}

	protected override KioskConfigDialogModel.TabSelection GetInitialConfigTab()
	{
		return KioskConfigDialogModel.TabSelection.Order;
	}

	/// <summary>
	/// Initialize CurrentSalesType from KioskContext.OpSalesOrder.
	/// </summary>
	public void RefreshCurrentSalesType()
	{
		// SalesType is looked up by code from the order's SalesOrder rather than read from the
		// order. If the order or the lookup gives nothing, the default sales type is used.
		if (KioskContext.OpSalesOrder != null)
		{
			// Not sure why but if we do KioskContext.OpSalesOrder.SalesType, the SalesType is null
			CurrentSalesType = ViewModelService.SalesTypeService.GetSalesTypeByCode(KioskContext.OpSalesOrder.SalesOrder.SalesTypeCode);
		}

		// If SalesType is null get the default one
		if (CurrentSalesType == null)
		{
			CurrentSalesType = ViewModelService.SalesTypeService.GetDefaultSalesType();
		}
	}

	public override async void Loaded()
	{
		base.Loaded();
		NotifyPropertyChangedFor("KioskHeight");
		// Refresh ViewModel data
		await RefreshKioskOrderMenuAsync();
	}

    /// <summary>
    /// Refresh the ViewModel data.
    /// </summary>
	protected override async Task RefreshUIAsync()
	{
		// The translation caches are cleared before the configs are reloaded, so that names are
		// translated again with the new settings.
		ProductTraductionService.InvalidateCache();
		AdjectiveTraductionService.InvalidateCache();
		ProductPageTraductionService.InvalidateCache();
		KioskAppConfig = await ViewModelService.KioskConfigBlobService.GetKioskAppConfigAsync();
		KioskAppearanceConfig = await ViewModelService.KioskConfigBlobService.GetKioskAppearanceConfigAsync(KioskLaunchContext.AppearanceMode);

		// Update ProductColumns after KioskAppearanceConfig change
		NotifyPropertyChangedFor(nameof(ProductColumns));

		// Refresh ViewModel data
		await RefreshKioskOrderMenuAsync();
	}

	/// <summary>
	/// Refresh KioskConfig and product pages
    /// </summary>
    private async Task RefreshKioskOrderMenuAsync()
    {
		try
		{
			// Update header data
			RefreshCurrentSalesType();
			// Update current price type
			RefreshPricing(CurrentSalesType);

			// Pre-load ProductTraductionCache on background thread to avoid UI freeze
			await Task.Run(() =>
			{
				ProductTraductionService.GetCachedStore(code =>
				{
					var blobResult = ViewModelService.BlobDataService.GetBlobDataApiAsync(code).GetAwaiter().GetResult();
					return blobResult.IsSuccess ? blobResult.Data : null;
				});
			});
			// Pre-load ProductPageTraductionCache on background thread
			await Task.Run(() =>
			{
				ProductPageTraductionService.GetCachedStore(code =>
				{
					var blobResult = ViewModelService.BlobDataService.GetBlobDataApiAsync(code).GetAwaiter().GetResult();
					return blobResult.IsSuccess ? blobResult.Data : null;
				});
			});

			// Get ProductPages
			await RefreshProductPageModelsAsync();
		}
		catch (Exception ex)
		{
			ViewModelService.Logger.LogError(ex, "[KioskOrderMainViewModel.Loaded]");
		}
	}

	/// <summary>
	/// Updates and populates the page models for product pages of the current page type.
	/// </summary>
	/// <returns>A task that represents the asynchronous refresh operation.</returns>
	private async Task RefreshProductPageModelsAsync()
	{
		try
		{
			// Clearing happens on the calling thread, but the refill is posted to the main thread,
			// so the list stays empty until that post runs.
			ProductPageModels.Clear();
			List<ProductPage> productPages = ViewModelService.ProductPageService.GetProductPages();
			if (productPages != null)
			{
				var filteredPages = productPages
					.Where(p => CurrentPageType == p.PageType && p.IsVisible)
					.OrderBy(p => p.PageIndex)
					.ToList();

				MainThread.BeginInvokeOnMainThread(() =>
				{
					foreach (var productPage in filteredPages)
					{
						KioskProductPageModel productPageModel = new KioskProductPageModel(productPage, ProductPageModelTouchCommand);
						FillProductPageModel(productPageModel);
						ProductPageModels.Add(productPageModel);
					}
					if (ProductPageModels.Any())
					{
						// The first visible page is selected by default and its items are loaded
						// through the same path as a touch.
						CurrentProductPageModel = ProductPageModels.First();
						ProductPageModelTouch(CurrentProductPageModel);
					}
				});
			}
		}
		catch (Exception ex)
		{
			ViewModelService.LoggerFactory.CreateLogger(nameof(KioskOrderMainViewModel)).LogError(ex, "[KioskOrderMainViewModel.RefreshProductPageAsync] Erreur lors du rafraîchissement des pages produits.");
		}
	}

	/// <summary>
	/// Configures the product page model with display and interaction properties based on the current kiosk appearance configuration.
	/// </summary>
	/// <param name="productPageModel">The product page model to be configured with UI settings.</param>
	private void FillProductPageModel(KioskProductPageModel productPageModel)
	{
		if (KioskAppearanceConfig == null)
		{
			return;
		}

		// Appliquer la configuration d'apparence si disponible
		// Columns
		if (KioskAppearanceConfig.Order.ProductColumns.HasValue)
		{
			productPageModel.ProductColumns = KioskAppearanceConfig.Order.ProductColumns.Value;
		}

		// Height
		if (KioskAppearanceConfig.Order.ProductPageButton.Border.Height.HasValue)
		{
			productPageModel.Height = KioskAppearanceConfig.Order.ProductPageButton.Border.Height.Value;
		}

		// --- Translate product page name ---
		productPageModel.Name = ProductPageTraductionService.GetTranslatedName(
			productPageModel.ProductPage.ProductPageId.ToString(),
			productPageModel.ProductPage.Name);

		// Margin
		if (!string.IsNullOrEmpty(KioskAppearanceConfig.Order.ProductPageButton.Border.Margin))
		{
			productPageModel.Margin = KioskAppearanceConfig.Order.ProductPageButton.Border.Margin;
		}

		// Corner radius
		if (!string.IsNullOrEmpty(KioskAppearanceConfig.Order.ProductPageButton.Border.CornerRadius))
		{
			productPageModel.BorderCornerRadius = KioskAppearanceConfig.Order.ProductPageButton.Border.CornerRadius;

		}
		// Border width
		if (KioskAppearanceConfig.Order.ProductPageButton.Border.BorderWidth.HasValue)
		{
			productPageModel.BorderWidth = KioskAppearanceConfig.Order.ProductPageButton.Border.BorderWidth ?? 0;
		}

		// Border color (for non-selected state)
		if (!string.IsNullOrEmpty(KioskAppearanceConfig.Order.ProductPageButton.Border.BorderColor))
		{
			productPageModel.BorderColor = KioskAppearanceConfig.Order.ProductPageButton.Border.BorderColor;
		}

		// Selected border color from palette primary
		productPageModel.SelectedBorderColor = KioskAppearanceConfig.General.Palette.Primary;

		// Back color - priority: ProductPageButton config > ProductPage backend value
		if (!string.IsNullOrEmpty(KioskAppearanceConfig.Order.ProductPageButton.Border.BackColor))
		{
			productPageModel.BackColor = KioskAppearanceConfig.Order.ProductPageButton.Border.BackColor;
		}
		else
		{
			// Use backend value from ProductPage
			productPageModel.BackColor = productPageModel.ProductPage.BackColor;
		}

		// Text color - priority: ProductPageButton config > ProductPage backend value
		if (!string.IsNullOrEmpty(KioskAppearanceConfig.Order.ProductPageButton.Text.ForeColor))
		{
			productPageModel.TextColor = KioskAppearanceConfig.Order.ProductPageButton.Text.ForeColor;
		}
		else
		{
			// Use backend value from ProductPage
			productPageModel.TextColor = productPageModel.ProductPage.ForeColor;
		}

		// Font size
		if (KioskAppearanceConfig.Order.ProductPageButton.Text.FontSize.HasValue)
		{
			// The fallback values 18 and 0 are never reached, because HasValue has already been
			// checked.
			productPageModel.FontSize = KioskAppearanceConfig.Order.ProductPageButton.Text.FontSize ?? 18;
		}
		// Font attributes
		if (KioskAppearanceConfig.Order.ProductPageButton.Text.FontAttributes.HasValue)
		{
			productPageModel.FontAttributes = KioskAppearanceConfig.Order.ProductPageButton.Text.FontAttributes ?? 0;
		}

		// Image configuration
		productPageModel.ImageConfig = KioskAppearanceConfig.Order.ProductPageButton.Image;
		productPageModel.TextConfig = KioskAppearanceConfig.Order.ProductPageButton.Text;
	}

	/// <summary>
	/// Gets the number of product columns from the appearance configuration (3 by default).
	/// </summary>
	public int ProductColumns
	{
		get
		{
			// Three columns are used when there is no appearance config or no order config, or
			// when the column count is unset.
			return KioskAppearanceConfig?.Order?.ProductColumns ?? 3;
		}
	}

	/// <summary>
	/// Updates the pricing type fields based on the selected sales type.
	/// Kiosk override from config takes precedence over both SalesType and App Config global planning.
	/// </summary>
	/// <param name="salesType">The selected sales type.</param>
	private void RefreshPricing(SalesType salesType)
	{
		// Priority logic for Kiosk:
		// 1. KioskAppConfig.EatInKeyboardName or TakeAwayKeyboardName (Kiosk specific)
		// 2. SalesType.PriceType (específico del tipo de pedido)
		// 3. App Config global (fallback)

		// Check Kiosk config first (takes precedence over everything)
		if (KioskContext is not null && KioskAppConfig is not null)
		{
			string? kioskKeyboardName = null;
			// Only the sales type codes "SP" and "EMP" can pick a kiosk keyboard. Any other code
			// goes straight to the pricing rule fallback.
			if (salesType.Code == "SP" && !string.IsNullOrEmpty(KioskAppConfig.EatInKeyboardName))
			{
				kioskKeyboardName = KioskAppConfig.EatInKeyboardName;
			}
			else if (salesType.Code == "EMP" && !string.IsNullOrEmpty(KioskAppConfig.TakeAwayKeyboardName))
			{
				kioskKeyboardName = KioskAppConfig.TakeAwayKeyboardName;
			}

			if (!string.IsNullOrEmpty(kioskKeyboardName))
			{
				// Try to parse as EProductPageType enum
				var kbNameConfig = new KeyboardNameConfig();
				EProductPageType parsedEnum = kbNameConfig.GetEnum(kioskKeyboardName);

				// Only treat as valid enum if GetEnum didn't default to Standard (0).
				// If the input is genuinely "NONE", treat it as a legacy name instead.
				if (parsedEnum != EProductPageType.Standard || kioskKeyboardName == kbNameConfig.GetName(0))
				{
					// The price still comes from the SalesType's price index; the kiosk keyboard
					// name only chooses the page type.
					CurrentPriceType = PriceTypeMode.GetByPriceIndex(salesType.PriceType);
					CurrentPageType = parsedEnum;
					return; // Kiosk config takes precedence, exit immediately
				}
			}
		}

		// Fallback to App Config / SalesType / Users for Takeaway POS etc.
		var pricingRule = ViewModelService.SystemConfigurationStateService.GetPricingPlanningSystemConfiguration().Config.GetRule(salesType.Code);
		if (pricingRule != null)
		{
			CurrentPriceType = PriceTypeMode.GetByPriceIndex(pricingRule.Price);
			// Le type KB configuré dans App Config (Kb) prime sur le KB du SalesType
			CurrentPageType = (EProductPageType)pricingRule.Kb;
		}
		else
		{
			// Fallback to SalesType properties
			CurrentPriceType = PriceTypeMode.GetByPriceIndex(salesType.PriceType);
			// Ensuite User Options
			var user = ViewModelService.UserService.GetCurrentUser();
			// With a current user, the user's Kb option takes precedence over the page type in the
			// sales type options. The price index comes from the SalesType in both branches.
			if (user != null)
			{
				if (user.Options.Kb.HasValue)
				{
					CurrentPageType = (EProductPageType)user.Options.Kb.Value;
				}
				else
				{
					CurrentPageType = (Brimera.Objects.EProductPageType)ViewModelService.SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration().SalesTypeOptions.GetProductPagesType(salesType);
				}
			}
			else
			{
				//Sinon, on prend celui du SalesType pour déterminer la page produit à afficher
				CurrentPriceType = PriceTypeMode.GetByPriceIndex(salesType.PriceType);
				CurrentPageType = (Brimera.Objects.EProductPageType)ViewModelService.SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration().SalesTypeOptions.GetProductPagesType(salesType);
			}
		}
	}

	/// <summary>
	/// Refreshes the collection of product item models for the specified product page model.
	/// </summary>
	/// <param name="productPageModel">The product page model whose product items will be updated and displayed.</param>
	private void RefreshProductItemModels(KioskProductPageModel productPageModel)
	{
		if (KioskAppearanceConfig is null) return;
		KioskProductTileStyle style = KioskProductTileStyle.Build(KioskAppearanceConfig.Order, KioskAppearanceConfig);

		// Items are only appended. ProductPageModelTouch clears the collection before calling
		// this. Products that are inactive or not found are skipped, and so are linked pages that
		// cannot be found.
		foreach (ProductItem productItem in ViewModelService.ProductItemService.GetProductItems(productPageModel.ProductPage))
		{
			if (productItem.ProductId.HasValue)
			{
				Product product = ViewModelService.ProductService.GetProduct(productItem.ProductId.Value);
				if (product != null && product.IsActive == true)
				{
					// The price is read at the current price index and formatted as currency in
					// the current culture.
					decimal unitPrice = product.GetUnitPrice(CurrentPriceType.PriceIndex);
					string translatedProductName = ProductTraductionService.GetTranslatedName(
						product.ExternalRef ?? product.Name,
						product.Name);
					KioskProductItemModel productItemModel = new KioskProductItemModel(
						productItem, productPageModel,
						translatedProductName, unitPrice,
						unitPrice.ToString("c", System.Globalization.CultureInfo.CurrentCulture),
						style, SelvoLio.Converters.ProductImageToImageSourceConverter.ResolveTileImageSource(Product.GetImageName(product)),
						ShowProductInfoCommand, ProductItemModelTouchCommand);

					// Set initial availability
					UpdateProductAvailability(productItemModel, product);

					FillProductItemModel(productItemModel, productPageModel, product, KioskAppearanceConfig!.Order);

					ProductItemModels.Add(productItemModel);
				}
			}
			else if (productItem.LinkedProductPageId.HasValue)
			{
				ProductPage? linkedProductPage = ViewModelService.ProductPageService.GetProductPage(productItem.LinkedProductPageId.Value);
				if (linkedProductPage != null)
				{

					// linked product page
					KioskProductItemModel productItemModel = new KioskProductItemModel(productItem, productPageModel,
						linkedProductPage.Name, null, string.Empty,
						style, SelvoLio.Converters.ProductImageToImageSourceConverter.ResolveTileImageSource(productPageModel.ProductPage.ImageSource),
						null, ProductItemModelTouchCommand);
					FillProductItemModel(productItemModel, productPageModel, null, KioskAppearanceConfig!.Order);
					ProductItemModels.Add(productItemModel);
				}
			}
		}

		// Update stock properties only for products that may not have their stocks ever updated on site
		RefreshStockProperties(true);
	}

	/// <summary>
	/// Sets the initial availability status for a product item (available until stock says otherwise).
	/// </summary>
	private void UpdateProductAvailability(KioskProductItemModel pim, Product product)
	{
		pim.IsUnavailable = false;
	}

	/// <summary>
	/// Configures the product item model with display and interaction properties based on the product and product page models, as well as the kiosk order configuration.
	/// </summary>
	/// <param name="pim">The product item model to be configured.</param>
	/// <param name="productPageModel">The product page model associated with the product item.</param>
	/// <param name="product">The product to be displayed.</param>
	/// <param name="kioskOrderConfig">The kiosk order configuration that defines appearance settings.</param>
	private void FillProductItemModel(KioskProductItemModel pim, KioskProductPageModel productPageModel, Product? product, KioskOrderConfig kioskOrderConfig)
	{
		// Colours, sizes, border, image and unavailable message come from the tile's Style.
		// Image configuration
		pim.ImageConfig = kioskOrderConfig.ProductItemButton.Image;
		pim.TextConfig = kioskOrderConfig.ProductItemButton.Text;
		pim.PriceTextConfig = kioskOrderConfig.PriceText;
		pim.UnavailableTextConfig = kioskOrderConfig.UnavailableProductText;

		// Unavailable styling configuration
		pim.UnavailableBorderConfig = kioskOrderConfig.UnavailableProductItem.Border;
	}

	[RelayCommand]
	private void ProductPageModelTouch(KioskProductPageModel productPageModel)
	{
        ProductItemModels.Clear();
		ViewModelService.KioskInactivityTimeoutService.ResetTimer();

		CurrentProductPageModel = productPageModel;
		if (productPageModel != null)
		{
			RefreshProductItemModels(productPageModel);
		}
	}

	[RelayCommand]
	private async Task ShowProductInfo(KioskProductItemModel productItemModel)
	{
		ViewModelService.KioskInactivityTimeoutService.ResetTimer();
		if (productItemModel is not null && productItemModel.ProductItem is not null)
		{
			// Get Product information
			if (productItemModel.ProductItem.ProductId.HasValue)
			{
				// Show show Product information overlay (Name / Description / Photo)
				try
				{
					Product? product = ViewModelService.ProductService.GetProduct(productItemModel.ProductItem.ProductId.Value);
					if (product is null)
					{
						return;
					}

					bool buyProduct = await ViewModelService.ShowKioskProductDescriptionOverlayAsync(KioskContext, KioskAppearanceConfig, product, CurrentPriceType.PriceIndex);

					if (buyProduct)
					{
						// Add product to the order
						await AddProduct(productItemModel, showSuccessToast: true);
					}
				}
				catch (Exception ex)
				{
					ViewModelService.Logger.LogError(ex, $"[ShowProductInfo] Error: {ex.Message}");
				}
			}
		}
	}

	[RelayCommand]
	public async Task ProductItemModelTouch(KioskProductItemModel productItemModel)
	{
		ViewModelService.KioskInactivityTimeoutService.ResetTimer();

		if (productItemModel is not null && productItemModel.ProductItem is not null)
		{
			ProductItem productItem = productItemModel.ProductItem;

			if (productItemModel.IsUnavailable)
			{
				ShowToastAsync(EKioskToastType.ProductUnavailable);
				return;
			}

			// Linked product page or product
			if (!productItemModel.ProductItem.ProductId.HasValue)
			{
				if (productItemModel.ProductItem.LinkedProductPageId.HasValue)
				{
					// The selection is cleared first, so the temporary linked page model is not
					// matched against the page tabs. That model is built on the fly and is not
					// added to ProductPageModels.
					CurrentProductPageModel = null; // Reset current selection
					ProductPageModelTouch(new KioskProductPageModel(ViewModelService.ProductPageService.GetProductPage(productItemModel.ProductItem.LinkedProductPageId.Value), this.ProductPageModelTouchCommand));
					return;
				}

				return;
			}
			// Products are only added while an order exists. Without one, the touch is ignored.
			if (KioskContext.OpSalesOrder is null)
			{
				return;
			}

			await AddProduct(productItemModel, showSuccessToast: true);
		}
	}

	/// <summary>
	/// Adds a product to the current sales order and refreshes stock status, showing a toast on success or error.
	/// </summary>
	/// <param name="productItemModel">The product item model to add.</param>
	/// <param name="showSuccessToast">Whether to show a success toast after adding the product.</param>
	private async Task<bool> AddProduct(KioskProductItemModel productItemModel, bool showSuccessToast = false)
	{
		// Callers guarantee that ProductItem and ProductId are set. Both touch handlers check
		// these before calling.
		var product = ViewModelService.ProductService.GetProduct(productItemModel.ProductItem!.ProductId!.Value);
		ViewModelService.KioskInactivityTimeoutService.ResetTimer();
		if (product is null)
		{
			return false;
		}

		var vm = new KioskSalesOrderDetailAddWorkflow(
			KioskContext.OpSalesOrder!,
			product,
			CurrentPriceType.PriceIndex,
			1,
			productItemModel.UnitPrice.GetValueOrDefault(),
			this);

		// Run takes a callback, so AddProduct returns true as soon as the workflow starts. The
		// return value does not mean the product was added.
		vm.Run(async (result) =>
{
	if (result == true)
	{
		// A null SalesOrderDetail after a successful run means the product needs further choices
		// before a line exists. The editor is chosen in this order: modifiers, then set, then
		// adjectives.
		if (vm.SalesOrderDetail != null)
		{
			// Flying animation
			if (KioskAppearanceConfig?.Order?.IsFlyingAnimationEnabled == true)
			{
				FlyingAnimationRequested?.Invoke(Product.GetImageName(product));
			}

			// Attempt to show upsell after flying animation
			if (KioskAppConfig.IsItemUpsellEnabled && product.IsSideDishRequired)
			{
				await ViewModelService.ShowKioskItemUpSellOverlayAsync(
					KioskContext,
					KioskAppearanceConfig,
					product,
					CurrentPriceType.PriceIndex,
					async (result) =>
					{
						if (showSuccessToast)
						{
							RefreshStockProperties(false);

                    // Show success toast
							ShowToastAsync(EKioskToastType.ProductAdded);
						}
					});
			}
			else if (showSuccessToast)
			{
				// Mettre à jour l'affichage du stock restant sur les boutons produits (sans recharger depuis le serveur)
				RefreshStockProperties(false);

				// Show success toast
				ShowToastAsync(EKioskToastType.ProductAdded);
			}
		}
		else if (product.IsModifierRequired)
		{
			// Modifier required - edit
			EditProductModifier(vm.AddSalesOrderDetailInfo!, product, true);
		}
		else if (product.IsSetRequired)
		{
			// Set required - edit
			EditProductSet(vm.AddSalesOrderDetailInfo!, product, true);
		}
		else if (product.IsAdjectiveRequired || product.IsAdjective2Required || product.IsAdjective3Required)
		{
			// Adjective required - edit
			EditProductAdjective(vm.AddSalesOrderDetailInfo!, product, true);
		}
	}
	else
	{
		// Show error toast based on failure reason
		switch (vm.FailureReason)
		{
			case EKioskSalesOrderDetailAddFailureReason.ProductUnavailable:
				ShowToastAsync(EKioskToastType.ProductUnavailable);
				break;
			case EKioskSalesOrderDetailAddFailureReason.StockInsufficient:
				ShowToastAsync(EKioskToastType.StockInsufficient);
				break;
			default:
				ShowToastAsync(EKioskToastType.GenericError);
				break;
		}
	}
});

		return true;
	}

	/// <summary>
	/// Edits an adjective associated with a product and updates the sales order details accordingly.
	/// </summary>
	/// <param name="addInfo">The details of the sales order addition to be processed.</param>
	/// <param name="product">The product for which the adjective is being edited.</param>
	/// <param name="isNew">Indicates whether this is a new sales order detail entry.</param>
	private async void EditProductAdjective(AddSalesOrderDetailInfo addInfo, Product product, bool isNew)
	{
		(bool result, AddSalesOrderDetailInfo? editedAddInfo) = await ViewModelService.ShowKioskDetailAdjectiveOverlayAsync(KioskContext, KioskAppearanceConfig, addInfo, product);

		// (parent) modifier detail overlay
		if (result && editedAddInfo != null)
		{
			// Flying animation
			if (KioskAppearanceConfig?.Order?.IsFlyingAnimationEnabled == true)
			{
				FlyingAnimationRequested?.Invoke(Product.GetImageName(product));
			}

			List<AddSalesOrderDetailInfo> addInfos = new List<AddSalesOrderDetailInfo>() { editedAddInfo };
			await ViewModelService.SalesOrderDetailService.AddProductsToSalesOrder(addInfos, KioskContext.OpSalesOrder!, null, null);

			// Mettre à jour l'affichage du stock restant sur les boutons produits (sans recharger depuis le serveur)
			RefreshStockProperties(false);

			// Show cart overlay only if modifier detail overlay submitted
			if (!isNew)
			{
				await ShowCart();
			}
		}
		else
		{
			// Remove new sales order detail if cancelling and it was stored client side.
			if (isNew && KioskContext.OpSalesOrder != null)
			{
				// Only a detail that is still present in the order is deleted; a missing id or key
				// is skipped.
				if (addInfo.SalesOrderDetailIdToReplace.HasValue)
				{
					if (KioskContext.OpSalesOrder.SalesOrderDetails.ContainsKey(addInfo.SalesOrderDetailIdToReplace.Value))
					{
						SalesOrderDetail salesOrderDetailToDelete = KioskContext.OpSalesOrder.SalesOrderDetails[addInfo.SalesOrderDetailIdToReplace.Value];
						// Remove the sales order detail from the order
						await ViewModelService.SalesOrderDetailService.DeleteSalesOrderDetailOfflineAsync(KioskContext.OpSalesOrder, salesOrderDetailToDelete);
					}
				}
			}
			// Mettre à jour l'affichage du stock restant sur les boutons produits (sans recharger depuis le serveur)
			RefreshStockProperties(false);
		}
	}

	/// <summary>
	/// Edits the modifiers of a product, optionally creating a new sales order detail.
	/// </summary>
	/// <param name="addInfo">The sales order detail add info to be edited.</param>
	/// <param name="product">The product to edit the modifiers for.</param>
	/// <param name="isNew">If true, creates a new sales order detail; otherwise, updates the existing one.</param>
	private async void EditProductModifier(AddSalesOrderDetailInfo addInfo, Product product, bool isNew)
	{
		(bool result, AddSalesOrderDetailInfo? editedAddInfo) = await ViewModelService.ShowKioskDetailModifierOverlayAsync(KioskContext, KioskAppearanceConfig, addInfo, product);

		// (parent) modifier detail overlay
		if (result && editedAddInfo != null)
		{
			// Flying animation
			if (KioskAppearanceConfig?.Order?.IsFlyingAnimationEnabled == true)
			{
				FlyingAnimationRequested?.Invoke(Product.GetImageName(product));
			}

			List<AddSalesOrderDetailInfo> addInfos = new List<AddSalesOrderDetailInfo>() { editedAddInfo };
			await ViewModelService.SalesOrderDetailService.AddProductsToSalesOrder(addInfos, KioskContext.OpSalesOrder!, null, null);

			// Mettre à jour l'affichage du stock restant sur les boutons produits (sans recharger depuis le serveur)
			RefreshStockProperties(false);

			// Show cart overlay only if modifier detail overlay submitted
			if (!isNew)
			{
				await ShowCart();
			}
		}
		else
		{
			// Remove new sales order detail if cancelling and it was stored client side.
			if (isNew && KioskContext.OpSalesOrder != null)
			{
				if (addInfo.SalesOrderDetailIdToReplace.HasValue)
				{
					if (KioskContext.OpSalesOrder.SalesOrderDetails.ContainsKey(addInfo.SalesOrderDetailIdToReplace.Value))
					{
						SalesOrderDetail salesOrderDetailToDelete = KioskContext.OpSalesOrder.SalesOrderDetails[addInfo.SalesOrderDetailIdToReplace.Value];
						// Remove the sales order detail from the order
						await ViewModelService.SalesOrderDetailService.DeleteSalesOrderDetailOfflineAsync(KioskContext.OpSalesOrder, salesOrderDetailToDelete);
					}
				}
			}

			// Mettre à jour l'affichage du stock restant sur les boutons produits (sans recharger depuis le serveur)
			RefreshStockProperties(false);
		}
	}

	/// <summary>
	/// Update properties whichs handle displaying status (stock remain quantity or unavailable product in the current order)
	/// </summary>
	internal virtual async void RefreshStockProperties(bool forceRefresh)
	{
		try
		{
			// live stock from API
			var productLineResult = await ViewModelService.SalesOrderService.GetProductLinesAsync(forceRefresh).ConfigureAwait(false);

			if (productLineResult?.ProductLines == null) return;

			// GetLinearSalesOrderDetails is used so that every line is counted, including nested
			// ones, when subtracting cart quantities.
			var details = KioskContext?.OpSalesOrder?.GetLinearSalesOrderDetails();

			MainThread.BeginInvokeOnMainThread(() =>
			{
				NotifyPropertyChangedFor(nameof(TotalQuantity));
				// Only lines that are stock-bound or inactive change availability. Items whose
				// product has no such line keep the IsUnavailable = false they were given when
				// built.
				foreach (ProductLine pl in productLineResult.ProductLines)
				{
					if (pl.IsStockBinding || !pl.IsActive)
					{
						var productModel = ProductItemModels.FirstOrDefault(p => p.ProductItem?.ProductId == pl.ProductId);
						if (productModel is not null && productModel.ProductItem != null && productModel.ProductItem.ProductId != null)
						{
							productModel.IsUnavailable = !pl.IsActive;

							// Compute remaining stock = API stock − quantity in current cart
							if (!productModel.IsUnavailable)
							{
								// Worked example: QtyInStock 5 with 3 of the product across all
								// cart lines leaves 2, so the item stays available; 5 already in
								// the cart leaves 0 and marks it unavailable. A null QtyInStock
								// never marks the item unavailable.
								decimal remaining = pl.QtyInStock ?? 0;
								if (details != null && details.Count > 0)
								{
									foreach (var detail in details)
									{
										if (detail.ProductId == productModel.ProductItem.ProductId)
										{
											remaining -= (decimal)detail.Qty;
										}
									}
								}
								productModel.IsUnavailable = pl.QtyInStock.HasValue && remaining <= 0;
							}
						}
					}
				}
			});
		}
		catch (Exception ex)
		{
			ViewModelService.Logger.LogWarning(ex, "[RefreshStockProperties]");
		}
	}

	[RelayCommand]
	private async Task CancelOrder()
	{
		bool? cancelOrder = await ViewModelService.ShowKioskCancelConfirmationOverlayAsync(KioskContext, KioskAppearanceConfig, EConfirmationScenario.CancelOrder);

		if (cancelOrder == true)
		{
			// Stop inactivity timer
			ViewModelService.KioskInactivityTimeoutService.Stop();

			// go to welcome page
			await ViewModelService.GotoAsync($"//{nameof(KioskWelcomeView)}", new Dictionary<string, object> { { nameof(KioskLaunchContext), KioskLaunchContext! } }, true);
		}
	}

	[RelayCommand]
	private async Task GoBackward()
	{
		await ViewModelService.GoBackwardAsync();
	}

	/// <summary>
	/// Edits a product set and its components, updating the sales order details accordingly.
	/// </summary>
	/// <param name="addInfo">The details of the sales order product to be edited.</param>
	/// <param name="product">The product for which the set is being edited.</param>
	/// <param name="isNew">If true, this is a new sales order detail; otherwise, it is an update.</param>
	private async void EditProductSet(AddSalesOrderDetailInfo addInfo, Product product, bool isNew)
	{
		// Define the method to manage result of overlay
		Action<bool, List<AddSalesOrderDetailInfo>?> setDetailOverlay = async (result, subItems) =>
		{
			// A confirmed set replaces whatever Details the add workflow pre-filled with the
			// elements the overlay returned. The line is then written to the order. If the set
			// editor is dismissed for a line that was just created, that line is deleted so no
			// half-built set remains in the cart.
			if (result && subItems != null)
			{
				// Clear details added by KioskSalesOrderDetailAddWorkflow because search may have been failed
				addInfo.Details.Clear();
				addInfo.Details.AddRange(subItems);

				if (KioskContext?.OpSalesOrder != null)
				{
					await ViewModelService.SalesOrderDetailService.AddProductsToSalesOrder(new List<AddSalesOrderDetailInfo> { addInfo }, KioskContext.OpSalesOrder, null, null);
				}

				if (!isNew)
				{
					await ShowCart();
				}
			}
			else if (isNew)
			{
				await DeleteSalesOrderDetail(addInfo);
			}
			RefreshStockProperties(false);
		};

		// Define the method to manage cancel of overlay
		Action cancelSetDetailOverlay = async () =>
		{
			if (isNew)
			{
				await DeleteSalesOrderDetail(addInfo);
				RefreshStockProperties(false);
			}
		};

		await ViewModelService.ShowKioskSalesOrderDetailSetOverlayAsync(
			KioskContext,
			KioskAppearanceConfig,
			product,
			addInfo.SalesOrderDetailIdToReplace ?? Guid.Empty,
			addInfo.Qty,
			CurrentPriceType.PriceIndex,
			isNew,
			addInfo.Details.ToList(),
			setDetailOverlay,
			cancelSetDetailOverlay);
	}

	/// <summary>
	/// Deletes the sales order detail that the given add info replaces, if it is in the current order.
	/// </summary>
	/// <param name="addInfo">The add info whose sales order detail is deleted.</param>
	private async Task DeleteSalesOrderDetail(AddSalesOrderDetailInfo addInfo)
	{
		if (KioskContext?.OpSalesOrder != null && addInfo.SalesOrderDetailIdToReplace.HasValue &&
			KioskContext.OpSalesOrder.SalesOrderDetails.TryGetValue(addInfo.SalesOrderDetailIdToReplace.Value, out SalesOrderDetail? salesOrderDetail))
		{

			await ViewModelService.SalesOrderDetailService.DeleteSalesOrderDetailOfflineAsync(KioskContext.OpSalesOrder, salesOrderDetail);
		}
	}

	/// <summary>
	/// Displays the shopping cart overlay, optionally presenting an upsell overlay for side dish, then showing the cart
	/// with detailed instructions for further editing of details if applicable.
	/// </summary>
	[RelayCommand]
	private async Task ShowCart()
	{
		// Display side dish up-sell overlay first
		if (KioskAppConfig.IsCheckoutUpsellEnabled && !string.IsNullOrEmpty(KioskAppConfig.CheckoutUpSellProductPageName))
		{
			// Display cart overlay (the intended behaviour after side dish up-sell overlay is closed)
			await ViewModelService.ShowKioskCheckoutUpSellOverlayAsync(KioskContext, KioskAppearanceConfig, KioskAppConfig, CurrentPriceType.PriceIndex, async result =>
			{
				if (result == true)
				{
					// Success toast
					ShowToastAsync(EKioskToastType.ProductAdded);
				}
				// Display cart overlay
				OpenCartOverlay();
			});
		}
		else
		{
			// Display cart overlay
			OpenCartOverlay();
		}
	}

	/// <summary>
	/// Opens the cart overlay and handles detail editing actions (set, modifier, or adjective) via callbacks.
	/// </summary>
	private void OpenCartOverlay()
	{
		// The cart overlay is always shown on the main thread, because ShowCart can be reached
		// from overlay callbacks and from async continuations after awaits. Each edit request from
		// the cart rebuilds an AddSalesOrderDetailInfo from the existing detail and passes isNew =
		// false, so cancelling the edit never deletes the line.
		MainThread.BeginInvokeOnMainThread(async () =>
		{
			// Display cart overlay with detail editing callbacks (set/modifier/adjective details can be edited)
			await ViewModelService.ShowKioskCartOverlayAsync(KioskContext, KioskAppearanceConfig, this, (SalesOrderDetail salesOrderDetail) =>
			{
				var product = ViewModelService.ProductService.GetProduct(salesOrderDetail.ProductId);
				var addInfo = ViewModelService.SalesOrderDetailService.GetAddInfo(salesOrderDetail);

				if (product?.IsSetRequired == true)
				{
					// Populate AddSalesOrderDetailInfo.Details with sales order detail set element.
					if (salesOrderDetail.SalesOrderDetails != null)
					{
						foreach (var detail in salesOrderDetail.SalesOrderDetails)
						{
							// Only child details flagged as set elements are carried into the set
							// editor. They are marked ForceNewSalesOrderDetail so that each
							// element becomes its own line rather than being merged into another
							// one.
							if (detail.HasSetElementDetailFlag)
							{
								addInfo.Details.Add(new AddSalesOrderDetailInfo
								{
									ProductId = detail.ProductId,
									Qty = detail.Qty,
									LevelInSet = detail.LevelInSet,
									UnitPrice = detail.UnitPrice,
									ForceNewSalesOrderDetail = true,
									DetailType = DetailTypeFlags.SetElement
								});
							}
						}
					}

					// The product may be null here if GetProduct finds nothing, but IsSetRequired
					// == true already rules that out on this branch. The else branch can still
					// pass a null product to EditProductModifier.
					EditProductSet(addInfo, product, false);
				}
				else
				{
					// Populate AddSalesOrderDetailInfo.Details with sales order detail modifier.
					if (salesOrderDetail.SalesOrderDetails != null)
					{
						foreach (SalesOrderDetail detail in salesOrderDetail.SalesOrderDetails)
						{
							// For products that are not sets, a child counts as a modifier only
							// when it is not a set element and has a LevelInSet. Other children
							// are left out of Details.
							if (!detail.HasSetElementDetailFlag) // Not an element of set.
							{
								if (detail.LevelInSet.HasValue) // Is modifier.
								{
									addInfo.Details.Add(new AddSalesOrderDetailInfo
									{
										ProductId = detail.ProductId,
										Qty = detail.Qty,
										LevelInSet = detail.LevelInSet,
										ForceNewSalesOrderDetail = true,
										DetailType = DetailTypeFlags.CompoElement // 12288, the type KioskModifierHelper gives modifier details
									});
								}
							}
						}
					}

					EditProductModifier(addInfo, product, false);
				}
			});
		});
	}

	/// <summary>
	/// Shows a toast notification with optional custom message and duration.
	/// </summary>
	/// <param name="toastType">The type of toast to show.</param>
	/// <param name="customMessage">Optional custom message to override localization.</param>
	/// <param name="durationInS">Optional duration in seconds (default: 3s).</param>
	public void ShowToastAsync(EKioskToastType toastType, string? customMessage = null, int? durationInS = null)
	{
		// Check if toast config and output context are available
		if (KioskAppearanceConfig?.Toast == null || KioskContext == null)
		{
			// When no toast config or context is set, nothing is shown and no error is raised.
			return; // Toast not configured, skip silently
		}

		try
		{
			// The overlay task is not awaited, so only exceptions thrown synchronously are caught
			// here.
			_ = ViewModelService.ShowKioskToastOverlayAsync(
				KioskAppearanceConfig,
				toastType,
				customMessage,
				durationInS);
		}
		catch
		{
			return;
		}
	}
}
