/*
 * Shows a grid of products, either to add one to the open sales order (an up-sell from an extra
 * product page, built by Create) or to pick one and hand it back to the caller (the picker, built
 * by CreateFromProducts). Both factories build KioskUpSellItem entries with a translated name, the
 * price for the session's current price type and a thumbnail. The constructor then starts a
 * background stock lookup that rewrites each item's availability flags and asks for a re-render.
 * AddAsync takes a tap through an inactivity reset, the open-order and in-progress guards, the
 * availability, picker and complexity checks, and then adds a single unit; Decline and Cancel
 * close with false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.State;

using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;

using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.KioskBlazor.Overlays.Flows
{
    /// <summary>Produit proposé dans l'overlay avec données d'affichage et flags d'état.</summary>
    public sealed class KioskUpSellItem
    {
        public required Product Product { get; init; }

        public required string Name { get; init; }

        /// <summary>Prix unitaire formaté pour l'affichage.</summary>
        public required string UnitPriceText { get; init; }

        /// <summary>
        /// The price is captured at creation for the session's price type and sent unchanged as
        /// UnitPrice when the product is added.
        /// </summary>
        public decimal UnitPrice { get; init; }

        /// <summary>Image du produit (thème).</summary>
        public string? ImageUrl { get; init; }

        /// <summary>Produit à complications (modifiers/sets/adjectifs requis) : exclu de l'ajout auto.</summary>
        public bool IsComplicated { get; init; }

        /// <summary>Produit inactif ou indisponible en stock.</summary>
        public bool IsUnavailable { get; set; }

        /// <summary>Stock nul (affiche le toast « rupture » au lieu de « indisponible »).</summary>
        public bool IsOutOfStock { get; set; }
    }

    /// <summary>
    /// Overlay d'up-sell (proposition de produits additionnels) — ou de sélection d'un produit dans le cas du picker.
    /// </summary>
    public sealed class KioskUpSellFlow : KioskOverlayModel<bool>, ICancellableOverlay
    {
        /// <summary>
        /// The session supplies the appearance config, the services, the current price type and the
        /// context holding the open sales order.
        /// </summary>
        private readonly KioskBlazorSession _Session;
        /// <summary>
        /// Stops a second tap from starting another add while the first is awaited. The finally
        /// block resets it, so a failed add can be retried.
        /// </summary>
        private bool _IsAddInProgress;

        private KioskUpSellFlow(KioskBlazorSession session, KioskUpSellConfigBase styleConfig,
            List<KioskUpSellItem> items, string? titleOverride = null, bool isPicker = false)
        {
            _Session = session;
            StyleConfig = styleConfig;
            Items = items;
            TitleOverride = titleOverride;
            IsPicker = isPicker;

            // The constructor returns before stock is known, so items first reflect only
            // Product.IsActive. Exceptions are caught inside ApplyStockAsync.
            _ = ApplyStockAsync();
        }

        /// <summary>Config de style de l'up-sell (ExtraProductPage appelante ou Picker).</summary>
        public KioskUpSellConfigBase StyleConfig { get; }

        /// <summary>
        /// ApplyStockAsync later changes the flags on these same item objects.
        /// </summary>
        public IReadOnlyList<KioskUpSellItem> Items { get; }

        /// <summary>True quand l'overlay sert de picker : le produit sélectionné est retourné au lieu d'être ajouté (tactile/HID).</summary>
        public bool IsPicker { get; }

        /// <summary>Produit sélectionné (picker uniquement), relu par le handler du prompt de scan.</summary>
        public Product? PickedProduct { get; private set; }

        public string? TitleOverride { get; }

        /// <summary>True pour le picker : prix masqués.</summary>
        public bool HidePrice => IsPicker;

        /// <summary>
        /// Null when the kiosk appearance config is null, which sends every chain below to its next
        /// fallback.
        /// </summary>
        private KioskUpSellGlobalConfig? Global => _Session.KioskAppearanceConfig?.UpSellGlobal;

        // ─── Config résolue : style de la page > global > défaut thème ──────

        public int ProductColumns => StyleConfig.ProductColumns ?? Global?.ProductColumns ?? _Session.KioskAppearanceConfig?.General?.ProductColumns ?? 3;

        /// <summary>
        /// Each setting resolves as page style, then global up-sell config, then a default. For
        /// ItemSpacing, null in the style with 8 in the global config gives 8, and null in both
        /// gives 10.
        /// </summary>
        public int ItemSpacing => StyleConfig.ItemSpacing ?? Global?.ItemSpacing ?? 10;

        public UIButtonConfig? ProductItemButton => StyleConfig.ProductItemButton ?? Global?.ProductItemButton;

        public UITextConfig? PriceText => StyleConfig.ProductItemPriceText ?? Global?.ProductItemPriceText;

        /// <summary>
        /// The border and the info button fall back to the general appearance config when neither
        /// up-sell config sets them.
        /// </summary>
        public UIBorderConfig? OverlayBorder => StyleConfig.OverlayBorder ?? Global?.OverlayBorder ?? _Session.KioskAppearanceConfig?.General?.Border;

        public UITextConfig? Title => StyleConfig.Title ?? Global?.Title;

        public UIButtonConfig? DeclineButton => StyleConfig.DeclineButton ?? Global?.DeclineButton;

        public UIImageButtonConfig? InfoButton => StyleConfig.OverrideInfoButton ?? Global?.OverrideInfoButton ?? _Session.KioskAppearanceConfig?.General?.InfoButton;

        /// <summary>Picker construit depuis une liste de produits : le produit choisi est retourné, prix masqués.</summary>
        public static KioskUpSellFlow CreateFromProducts(KioskBlazorSession session, IEnumerable<Product> products, KioskUpSellConfigBase styleConfig, string? titleOverride)
        {
            // The price type is read once, so item prices do not follow a later change of price
            // type while the overlay is open.
            int priceType = session.CurrentPriceType.Id;

            var items = products.Select(product =>
            {
                decimal unitPrice = product.GetUnitPrice(priceType);

                // Every picker item has IsComplicated false. AddAsync checks IsPicker before
                // IsComplicated in any case.
                return new KioskUpSellItem
                {
                    Product = product,
                    Name = ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name ?? string.Empty),
                    UnitPrice = unitPrice,
                    UnitPriceText = SystemConfig.FormatAmount(unitPrice),
                    ImageUrl = session.Theme.ProductImageUrl(product, Theming.EKioskImageSize.Thumbnail),
                    IsUnavailable = product.IsActive != true,
                    IsComplicated = false
                };
            }).ToList();

            return new KioskUpSellFlow(session, styleConfig, items, titleOverride: titleOverride, isPicker: true);
        }

        /// <summary>Up-sell d'une ExtraProductPage POS, image via le mapping du thème.</summary>
        public static KioskUpSellFlow? Create(KioskBlazorSession session, string pageName, KioskUpSellConfigBase styleConfig)
        {
            // Any exception below, including a failing service call, is logged and turns into a
            // null result.
            var viewModel = session.ViewModelService;

            try
            {
                ProductPage? productPage = viewModel.ProductPageService.GetExtraProductPage(pageName);

                if (productPage == null)
                {
                    // A missing page yields null, and the caller gets no overlay.
                    return null;
                }

                int priceType = session.CurrentPriceType.Id;

                var items = new List<KioskUpSellItem>();

                foreach (ProductItem productItem in viewModel.ProductItemService.GetProductItems(productPage))
                {
                    // An item with no ProductId or an unknown product is skipped without any
                    // message.
                    var product = productItem.ProductId is Guid id ? viewModel.ProductService.GetProduct(id) : null;

                    if (product == null)
                    {
                        continue;
                    }

                    decimal unitPrice = product.GetUnitPrice(priceType);

                    // IsComplicated is set when any of the five requirement flags is set. Such
                    // items are still shown, but AddAsync refuses them with an info toast.
                    items.Add(new KioskUpSellItem
                    {
                        Product = product,
                        Name = ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name ?? string.Empty),
                        UnitPrice = unitPrice,
                        UnitPriceText = SystemConfig.FormatAmount(unitPrice),
                        ImageUrl = session.Theme.ProductImageUrl(product, Theming.EKioskImageSize.Thumbnail),
                        IsUnavailable = product.IsActive != true,
                        IsComplicated = product.IsModifierRequired || product.IsSetRequired || product.IsAdjectiveRequired || product.IsAdjective2Required || product.IsAdjective3Required
                    });
                }

                // If every item was skipped, this still returns a flow with an empty item list.
                return new KioskUpSellFlow(session, styleConfig, items);
            }
            catch (Exception ex)
            {
                viewModel.Logger.LogError(ex, "[KioskUpSellFlow] Erreur chargement produits.");
                return null;
            }
        }

        // ─── Stock ───────────────────────────────────────────────────────────

        private async Task ApplyStockAsync()
        {
            try
            {
                // forceRefresh false lets the service answer from data it already holds.
                var productLines = await _Session.ViewModelService.SalesOrderService.GetProductLinesAsync(forceRefresh: false);

                var stocks = productLines?.ProductLines;

                // With no stock list, the flags keep the values set at creation.
                if (stocks == null)
                {
                    return;
                }

                foreach (var item in Items)
                {
                    // Each item is matched by a linear search, and an item with no stock line
                    // keeps its creation flags.
                    var stock = stocks.FirstOrDefault(line => line.ProductId == item.Product.ProductId);

                    if (stock == null)
                    {
                        continue;
                    }

                    // An item is out of stock only when its line is active, stock-bound and at
                    // zero or below. QtyInStock 0 with IsStockBinding false is not out of stock.
                    item.IsOutOfStock = stock is { IsActive: true, IsStockBinding: true, QtyInStock: <= 0 };
                    // This overwrites the creation value: an active product with an active line
                    // holding 5 in stock becomes available again.
                    item.IsUnavailable = item.Product.IsActive != true || !stock.IsActive || item.IsOutOfStock;
                }

                // The re-render request runs only after every item has been updated.
                NotifyChanged();
            }
            catch (Exception ex)
            {
                // On failure the flags stay as set at creation and only a warning is logged.
                _Session.ViewModelService.Logger.LogWarning(ex, "[KioskUpSellFlow] Stock indisponible.");
            }
        }

        // ─── Actions ─────────────────────────────────────────────────────────

        public async Task AddAsync(KioskUpSellItem item)
        {
            // The timer is reset first, so even a tap that the guards below ignore counts as
            // activity.
            _Session.ResetInactivityTimer();

            // Without an open sales order or while an add is running, the tap is ignored; the
            // picker needs an open order too.
            if (_Session.KioskContext?.OpSalesOrder == null || _IsAddInProgress)
            {
                return;
            }

            // Availability is checked before the picker branch, so the picker never returns an
            // unavailable product. The toast tells stock shortage apart from general
            // unavailability.
            if (item.IsUnavailable)
            {
                _Session.ShowToast(item.IsOutOfStock ? EKioskToastType.StockInsufficient : EKioskToastType.ProductUnavailable);

                return;
            }

            if (IsPicker)
            {
                // Le produit choisi est retourné à l'appelant : on ne l'ajoute pas au panier.
                PickedProduct = item.Product;
                // PickedProduct is set before Complete so that the caller can read it once the
                // result is known.
                Complete(true);

                return;
            }

            if (item.IsComplicated)
            {
                // The overlay stays open after this toast.
                _Session.ShowToast(EKioskToastType.Info, KioskTranslation.Get("ComplicatedProductMessage"));

                return;
            }

            _IsAddInProgress = true;

            try
            {
                // A new top-level line with quantity 1 is always created rather than merged, at
                // the price captured in the item.
                await _Session.ViewModelService.SalesOrderDetailService.AddProductToSalesOrder(
                    new AddSalesOrderDetailInfo
                    {
                        PriceType = _Session.CurrentPriceType.Id,
                        ProductId = item.Product.ProductId,
                        ForceNewSalesOrderDetail = true,
                        Qty = 1,
                        UnitPrice = item.UnitPrice
                    },
                    _Session.KioskContext.OpSalesOrder!,
                    parentSalesOrderDetail: null, rootSalesOrderDetail: null);

                // Complete runs only after a successful add; after an exception the overlay stays
                // open.
                Complete(true);
            }
            catch (Exception ex)
            {
                _Session.ViewModelService.Logger.LogError(ex, "[KioskUpSellFlow] Erreur ajout produit.");
            }
            finally
            {
                _IsAddInProgress = false;
            }
        }

        public Task ShowInfoAsync(KioskUpSellItem item)
        {
            // The description overlay opens on top without closing this one.
            return _Session.ShowProductDescriptionAsync(item.Product, false);
        }

        public void Decline()
        {
            // Decline and Cancel both close with false; Cancel is the ICancellableOverlay entry
            // point.
            Complete(false);
        }

        public void Cancel()
        {
            Complete(false);
        }
    }
}
