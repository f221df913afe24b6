/*
 * Converts a sales-order line with modifiers between two forms: its stored
 * AddSalesOrderDetailInfo, whose Details list holds one child entry per chosen option, and the
 * bindable kiosk models that the modifier overlay edits. CreateFromAddInfo builds a
 * KioskSalesOrderDetailWithModifierModel with one KioskProductModifierModel per selectable
 * modifier. It fills each of them with one KioskModifierSalesOrderDetailModel per product on the
 * modifier's page, restoring values from existing Details when the line has any and using the
 * modifier defaults otherwise. RecomputeAddInfo goes the other way and rewrites the same Details
 * list from the current choice quantities. The two directions meet on LevelInSet, which holds the
 * modifier's index, and on ProductId, and they scale quantities and discounts by the parent line
 * quantity in opposite ways, so per-unit values survive a round trip.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;
using SelvoLio.Views;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Holds no state of its own; everything it reads or changes lives in the models passed in.
    /// </summary>
    public static class KioskModifierHelper
    {
        /// <summary>
        /// Returns the same AddInfo instance it was given, changed in place, not a copy; any holder
        /// of that object sees the rebuilt Details.
        /// </summary>
        public static AddSalesOrderDetailInfo RecomputeAddInfo(KioskSalesOrderDetailWithModifierModel model)
        {
            // AddInfo.Details is rebuilt from the model: every modifier choice with a non-zero
            // quantity is serialized in order, scaled to the quantity of the parent line.
            AddSalesOrderDetailInfo addInfo = model.AddInfo;
            // Clearing first makes Details hold only the current choices. The removed entries can
            // still be read through each restored choice's own AddInfo, which
            // FillProductModifierModel pointed at them, so the flags copied below outlive this
            // Clear.
            addInfo.Details.Clear();
            foreach (KioskProductModifierModel modifierModel in model.ProductModifierModels)
            {
                foreach (KioskModifierSalesOrderDetailModel kmsodm in modifierModel.ModifierSalesOrderDetailModels)
                {
                    // A zero quantity means the choice is not selected, so it yields no child
                    // entry; a restored choice set back to 0 drops out of Details on this rebuild.
                    if (kmsodm.Qty == 0)
                        continue;
                    AddSalesOrderDetailInfo newAddInfo = new AddSalesOrderDetailInfo();
                    newAddInfo.ForceNewSalesOrderDetail = true;
                    // Choice quantities are per unit of the parent line. Example: 2 of a topping
                    // on a line of 3 gives 6, and 0.5 on a line of 3 gives 1.5, rounded away from
                    // zero to 2. FillProductModifierModel divides by the parent quantity to get
                    // the per-unit count back.
                    newAddInfo.Qty = Math.Round(kmsodm.Qty * model.Qty, 0, MidpointRounding.AwayFromZero);
                    newAddInfo.ProductId = kmsodm.Product.ProductId;
                    newAddInfo.UnitPrice = kmsodm.UnitPrice;
                    // The per-unit discount is scaled like the quantity but kept to two decimals:
                    // 0.335 on a line of 3 gives 1.005, which rounds away from zero to 1.01.
                    newAddInfo.DiscountValue = Math.Round(kmsodm.DiscountValue * (decimal)model.Qty, 2, MidpointRounding.AwayFromZero);
                    // LevelInSet stores the modifier's index among the kept modifiers; with
                    // ProductId it is the key FillProductModifierModel uses to find this entry
                    // again.
                    newAddInfo.LevelInSet = modifierModel.Index;
                    // Links the child to its parent line through the id that CreateFromAddInfo
                    // took from SalesOrderDetailIdToReplace.
                    newAddInfo.ParentSalesOrderDetailId = model.SalesOrderDetailId;
                    // Every child entry written here gets this same fixed DetailType.
                    newAddInfo.DetailType = 12288;
                    // IsFree, the adjectives and SendStatus are carried over only when the choice was
                    // loaded from an earlier detail. Choices built from defaults keep the fields'
                    // defaults.
                    if (kmsodm.AddInfo != null)
                    {
                        newAddInfo.IsFree = kmsodm.AddInfo.IsFree;
                        newAddInfo.Adjective1 = kmsodm.AddInfo.Adjective1;
                        newAddInfo.Adjective2 = kmsodm.AddInfo.Adjective2;
                        newAddInfo.Adjective3 = kmsodm.AddInfo.Adjective3;
                        newAddInfo.SendStatus = kmsodm.AddInfo.SendStatus;
                    }
                    addInfo.Details.Add(newAddInfo);
                }
            }
            return addInfo;
        }

        /// <summary>
        /// Builds the editable model for a product line from its AddSalesOrderDetailInfo. The
        /// addInfo object itself becomes the model's AddInfo, so a later RecomputeAddInfo on this
        /// model rewrites the caller's Details list in place. Each modifier model is filled as soon
        /// as it is created.
        /// </summary>
        public static KioskSalesOrderDetailWithModifierModel CreateFromAddInfo(
            AddSalesOrderDetailInfo addInfo,
            Product product,
            KioskAppearanceConfig kioskAppearanceConfig,
            ViewModelService viewModelService)
        {
            // The translated name is looked up with the product's ExternalRef, or its Name when
            // that is null, and with Name, or an empty string, as the second argument.
            KioskSalesOrderDetailWithModifierModel model = new KioskSalesOrderDetailWithModifierModel()
            {
                Name = ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name ?? string.Empty),
                Qty = addInfo.Qty,
                AddInfo = addInfo,
                SalesOrderDetailId = addInfo.SalesOrderDetailIdToReplace
            };

            // index counts only the modifiers kept by the check below, so it is the dense position
            // among selectable modifiers; it becomes the modifier model's Index and so the
            // LevelInSet written into Details. Changing which modifiers are skipped shifts these
            // positions and breaks the match with Details saved before the change.
            int index = 0;
            foreach (ProductModifier productModifier in product.ProductModifiers)
            {
                // A modifier whose GMaxSelCount or IMaxSelCount is 0 allows no selection and gets
                // no model; for example, limits 3 and 0 skip it.
                if (productModifier.GMaxSelCount == 0 || productModifier.IMaxSelCount == 0)
                    continue;
                KioskProductModifierModel productModifierModel = new KioskProductModifierModel(product, index++, productModifier, kioskAppearanceConfig, model);
                // The modifier is filled before it is added to ProductModifierModels.
                FillProductModifierModel(productModifierModel, viewModelService);
                model.ProductModifierModels.Add(productModifierModel);
            }
            return model;
        }

        /// <summary>
        /// Creates one choice per product on the modifier's page and sets its quantity, unit price
        /// and discount. There are three cases: the parent line has Details and one matches this
        /// modifier and product, so values are restored from it; the parent has Details but none
        /// match, so the quantity is 0; or the parent has no Details, so the modifier defaults
        /// apply. It then marks the modifier loaded and asks the parent to refresh its total.
        /// </summary>
        private static void FillProductModifierModel(
            KioskProductModifierModel productModifierModel,
            ViewModelService viewModelService)
        {
            // Les produits de la page du modifier, dans l'ordre, chaque produit gardé une seule fois.
            // Les produits introuvables sont ignorés.
            IEnumerable<ProductItem> productItems = viewModelService.ProductItemService
                .GetProductItemsById(productModifierModel.ProductModifier.PageId)
                .Where(it => it.ProductId != null)
                .OrderBy(it => it.OrderingIndex)
                .GroupBy(it => it.ProductId!.Value)
                .ToDictionary(g => g.Key, g => g.First())
                .Values;

            // When a product appears on the page more than once, the item kept is the one with the
            // lowest OrderingIndex, since OrderBy is stable and each group keeps that order.
            foreach (ProductItem item in productItems)
            {
                // The Where in the query keeps only items that have a ProductId, which is why
                // .Value is read directly here.
                Product foundProduct = viewModelService.ProductService.GetProduct(item.ProductId!.Value);
                if (foundProduct == null)
                    continue;

                KioskModifierSalesOrderDetailModel kioskModifierSalesOrderDetailModel = new KioskModifierSalesOrderDetailModel(
                    foundProduct,
                    ProductTranslationService.GetTranslatedName(foundProduct.ExternalRef ?? foundProduct.Name, foundProduct.Name ?? string.Empty));

                // The extra price is added only when the modifier includes no quantity:
                // SetUnitSellPrice 1.50 with ExtraUnitPrice 0.50 gives 2.00 when IncludingQty is
                // 0, and stays 1.50 otherwise. This is only a starting value; a restored entry
                // below replaces it with its own UnitPrice.
                if (productModifierModel.ProductModifier.ExtraUnitPrice != 0 && productModifierModel.ProductModifier.IncludingQty == 0)
                    kioskModifierSalesOrderDetailModel.UnitPrice = foundProduct.SetUnitSellPrice + productModifierModel.ProductModifier.ExtraUnitPrice;
                else
                    kioskModifierSalesOrderDetailModel.UnitPrice = foundProduct.SetUnitSellPrice;

                // Restoring is all or nothing per line: once the parent has any Details, a choice
                // missing from them counts as deselected, even when the modifier has a default
                // quantity.
                if (productModifierModel.Parent != null && productModifierModel.Parent.AddInfo.Details != null && productModifierModel.Parent.AddInfo.Details.Count > 0)
                {
                    // Matched on the modifier's Index and the product, the same pair that
                    // RecomputeAddInfo writes as LevelInSet and ProductId; if two entries match,
                    // the first one wins.
                    AddSalesOrderDetailInfo? found = productModifierModel.Parent.AddInfo.Details
                        .FirstOrDefault(it => it.LevelInSet == productModifierModel.Index && it.ProductId == foundProduct.ProductId);

                    if (found != null)
                    {
                        // Stored quantities cover the whole line, so dividing by the parent
                        // quantity gives back the per-unit count: 6 on a line of 3 gives 2.
                        kioskModifierSalesOrderDetailModel.Qty = Math.Round(found.Qty / productModifierModel.Parent.Qty, 0, MidpointRounding.AwayFromZero);
                        // The stored price overrides the one computed above, so the price saved
                        // with the line is kept even if the product's price has changed since.
                        kioskModifierSalesOrderDetailModel.UnitPrice = found.UnitPrice;
                        // Keeping the entry lets TotalPrice honour IsFree and lets
                        // RecomputeAddInfo copy IsFree, the adjectives and SendStatus back into
                        // the rebuilt Details.
                        kioskModifierSalesOrderDetailModel.AddInfo = found;
                        // The discount is divided back to a per-unit value without rounding: 1.01
                        // on a line of 3 gives 0.33666…, which RecomputeAddInfo multiplies and
                        // rounds back to 1.01. A parent quantity of 0 keeps the stored value
                        // unchanged.
                        kioskModifierSalesOrderDetailModel.DiscountValue = productModifierModel.Parent.Qty != 0
                            ? found.DiscountValue / (decimal)productModifierModel.Parent.Qty
                            : found.DiscountValue;
                    }
                    else
                    {
                        kioskModifierSalesOrderDetailModel.Qty = 0;
                    }
                }
                else
                {
                    // Defaults apply only to a line that has no Details yet: an active product
                    // starts at IDefQty and an inactive one at 0, so an inactive product is never
                    // preselected.
                    kioskModifierSalesOrderDetailModel.Qty = foundProduct.IsActive == true ? productModifierModel.ProductModifier.IDefQty : 0;
                }

                productModifierModel.ModifierSalesOrderDetailModels.Add(kioskModifierSalesOrderDetailModel);
            }
            productModifierModel.IsLoaded = true;
            // The parent total is refreshed once, after the whole modifier has been built, not
            // once per choice.
            productModifierModel.Parent?.RefreshTotalPrice();
        }
    }

    /// <summary>
    /// One selectable choice inside a modifier, bound by the kiosk overlay through
    /// IKioskChoiceItemModel. Each setter raises a change event for its own property and for the
    /// computed properties that read it, so badges, prices and stock state redraw with no extra
    /// calls. A computed property that a setter does not list keeps the value the view first read.
    /// </summary>
    public class KioskModifierSalesOrderDetailModel : BaseObject, IKioskChoiceItemModel
    {
        private Product _Product;

        private ICommand? _AddToCartCommand;

        private decimal _UnitPrice;
        private decimal _DiscountValue;
        private bool _IsIncludedExtra;
        private double _Qty;
        private decimal? _PendingOrdersQty;
        private decimal? _QtyInStock;
        private string _TopLeft;
        private int? _OutOfStockAction;
        private double _BorderWidth;
        private bool _IsSelected;
        private bool _IsLast;
        private bool _IsCheckbox;
        private bool _IsCounter;
        private ICommand? _MinusQtyCommand;
        private ICommand? _PlusQtyCommand;
        private KioskAppearanceConfig _KioskAppearanceConfig;

        private UIButtonConfig _ItemLineButtonConfig;
        private UIButtonConfig _ItemTileButtonConfig;
        private UITextConfig _PriceTextConfig;
        // Bouton fiche-produit des tuiles : null <=> pas de fiche produit pour ce choix.
        private ICommand? _InfoCommand;

        private UIImageButtonConfig _InfoButton;

        /// <summary>
        /// Fields are assigned directly, so no change events fire during construction. The image is
        /// resolved once from the product here; ProductImage has no setter, so later changes to
        /// Product leave it as it is.
        /// </summary>
        public KioskModifierSalesOrderDetailModel(Product product, string name)
        {
            _Product = product;
            _Name = name;
            ProductImage = SelvoLio.Converters.ProductImageToImageSourceConverter.ResolveTileImageSource(Product.GetImageName(product));
        }

        // Image résolue à la création du modèle.
        public Microsoft.Maui.Controls.ImageSource? ProductImage { get; }
        public bool HasProductImage => ProductImage != null;
        // Quand il n'y a pas d'image, on fait expand la ligne de remplissage en bas de la grille pour garder
        // le texte du bouton collé en bas. Sinon on la replie à zéro pour laisser la place à l'image (2*).
        public Microsoft.Maui.GridLength BottomFillerRowHeight => HasProductImage ? new Microsoft.Maui.GridLength(0) : Microsoft.Maui.GridLength.Star;

        // ==========================================
        // Deux sens opposés de "Signifier le choix" :
        // - IsSelected (sélecteurs simple/multiple) : le client a touché CE choix.
        //   Le wrapping => ShowSimpleBadge (radio/check)
        // - IsCounter (mode compteur) : c'est la quantité > 0 qui signifie le choix.
        //   Le wrapping => ShowTileQtyBadge (qty over the tile)
        // ==========================================

        public Guid? ModifierSalesOrderDetailId { get; set; }

        private string _Name = string.Empty;
        private string _BorderColor = string.Empty;
        public Product Product
        {
            get { return _Product; }
            set
            {
                if (_Product != value)
                {
                    _Product = value;
                    NotifyPropertyChanged(nameof(Product));
                    // IsActive is computed from Product, so it has to be raised along with it.
                    NotifyPropertyChanged(nameof(IsActive));
                }
            }
        }

        // AddSalesOrderDetailInfo this choice was loaded from; null when the choice comes
        // from the modifier defaults.
        public AddSalesOrderDetailInfo? AddInfo { get; set; }

        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }

        public ICommand? AddToCartCommand
        {
            get { return _AddToCartCommand; }
            set
            {
                if (_AddToCartCommand == value)
                    return;
                _AddToCartCommand = value;
                // TouchCommand returns this same command but is not raised here, so a binding on
                // TouchCommand keeps whatever command it first read.
                NotifyPropertyChanged(nameof(AddToCartCommand));
            }
        }

        // ========== Price configuration ==========
        // Unit price of the choice
        public decimal UnitPrice
        {
            get { return _UnitPrice; }
            set
            {
                // Price and ShowPrice are interface aliases of UnitPrice and ShowUnitPriceBadge,
                // so they are raised here as well.
                if (_UnitPrice != value)
                {
                    _UnitPrice = value;
                    NotifyPropertyChanged(nameof(UnitPrice));
                    NotifyPropertyChanged(nameof(TotalPrice));
                    NotifyPropertyChanged(nameof(ShowUnitPriceBadge));
                    NotifyPropertyChanged(nameof(ShowPrice));
                    NotifyPropertyChanged(nameof(Price));
                }
            }
        }

        public decimal DiscountValue
        {
            get { return _DiscountValue; }
            set
            {
                if (_DiscountValue != value)
                {
                    // The value is per unit of the parent line, as FillProductModifierModel
                    // divides it, and TotalPrice adds it, so a positive value works as a
                    // surcharge.
                    _DiscountValue = value;
                    NotifyPropertyChanged(nameof(DiscountValue));
                    NotifyPropertyChanged(nameof(TotalPrice));
                    NotifyPropertyChanged(nameof(HasDiscountValue));
                    NotifyPropertyChanged(nameof(DiscountValueSurchargeText));
                    NotifyPropertyChanged(nameof(ShowDiscountValueBadge));
                    NotifyPropertyChanged(nameof(ShowSecondaryPrice));
                    NotifyPropertyChanged(nameof(SecondaryPrice));
                }
            }
        }
        /// <summary>
        /// Negative values count as well; only exactly 0 hides the discount.
        /// </summary>
        public bool HasDiscountValue => DiscountValue != 0;

        // Included extra: the price badges are not displayed
        public bool IsIncludedExtra
        {
            get { return _IsIncludedExtra; }
            set
            {
                // Only the badge flags depend on this; TotalPrice does not read it, so an included
                // extra still adds to the total.
                if (_IsIncludedExtra == value)
                    return;
                _IsIncludedExtra = value;
                NotifyPropertyChanged(nameof(IsIncludedExtra));
                NotifyPropertyChanged(nameof(ShowUnitPriceBadge));
                NotifyPropertyChanged(nameof(ShowPrice));
                NotifyPropertyChanged(nameof(ShowDiscountValueBadge));
                NotifyPropertyChanged(nameof(ShowSecondaryPrice));
            }
        }


        /// <summary>
        /// A choice with a unit price of 0 shows no price badge, included extra or not.
        /// </summary>
        public bool ShowUnitPriceBadge => UnitPrice != 0 && !IsIncludedExtra;

        public bool ShowDiscountValueBadge => HasDiscountValue && !IsIncludedExtra;

        // Montant formaté, préfixé de "+" quand il est positif ; vide quand il est nul.
        public string DiscountValueSurchargeText
        {
            get
            {
                // 0.50 becomes "+" followed by the formatted amount. A negative amount is
                // formatted as it is, falling back to an empty string if formatting gives null,
                // and 0 gives an empty string so no text shows.
                if (DiscountValue > 0)
                    return "+" + Brimera.ApplicationObjects.SystemConfig.FormatAmount(DiscountValue);
                if (DiscountValue < 0)
                    return Brimera.ApplicationObjects.SystemConfig.FormatAmount(DiscountValue) ?? "";
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the Qty.
        /// </summary>
        public double Qty
        {
            get { return _Qty; }
            set
            {
                // Only QtyText and TotalPrice read Qty here; whether the tile quantity badge shows
                // depends on IsCounter alone.
                if (_Qty != value)
                {
                    _Qty = value;
                    NotifyPropertyChanged(nameof(Qty));
                    NotifyPropertyChanged(nameof(QtyText));
                    NotifyPropertyChanged(nameof(TotalPrice));
                }
            }
        }

        /// <summary>Montant total = quantité par prix unitaire, plus la valeur d'escompte.
        /// Zéro quand le choix est gratuit.</summary>
        public decimal TotalPrice
        {
            get
            {
                // IsFree is known only through AddInfo, so a choice built from defaults is never
                // free. Otherwise DiscountValue is added to the line subtotal: a subtotal of 3.00
                // with 0.30 gives 3.30.
                if (AddInfo != null && AddInfo.IsFree == true)
                    return 0;
                return SalesOrderDetailRules.LineSubTotal(Qty, UnitPrice) + DiscountValue;
            }
        }


        /// <summary>
        /// Gets or sets PendingOrdersQty
        /// </summary>
        public decimal? PendingOrdersQty
        {
            get { return _PendingOrdersQty; }
            set
            {
                // RemainingQty, StockLevel and IsUnavailable all derive from this value in a
                // chain, so each one is raised.
                if (_PendingOrdersQty == value)
                    return;
                _PendingOrdersQty = value;
                NotifyPropertyChanged(nameof(PendingOrdersQty));
                NotifyPropertyChanged(nameof(RemainingQty));
                NotifyPropertyChanged(nameof(StockLevel));
                NotifyPropertyChanged(nameof(IsUnavailable));
            }
        }

        /// <summary>
        /// Gets or sets QtyInStock.
        /// </summary>
        public decimal? QtyInStock
        {
            get { return _QtyInStock; }
            set
            {
                if (_QtyInStock == value)
                    return;
                _QtyInStock = value;
                NotifyPropertyChanged(nameof(QtyInStock));
                NotifyPropertyChanged(nameof(RemainingQty));
                NotifyPropertyChanged(nameof(StockLevel));
                NotifyPropertyChanged(nameof(IsUnavailable));
            }
        }

        /// <summary>Stock remaining quantity (QtyInStock - PendingOrdersQty).</summary>
        public decimal? RemainingQty => QtyInStock.HasValue && PendingOrdersQty.HasValue
            ? QtyInStock.Value - PendingOrdersQty.Value
            : (QtyInStock.HasValue ? QtyInStock.Value : null);

        /// <summary>Gets or sets the top left.</summary>
        public string TopLeft
        {
            get { return _TopLeft; }
            set
            {
                if (_TopLeft != value)
                {
                    _TopLeft = value;
                    NotifyPropertyChanged(nameof(TopLeft));
                }
            }
        }

        /// <summary>
        /// With no QtyInStock the level is Unknown, whatever PendingOrdersQty holds; with no
        /// PendingOrdersQty the stock is used as it is. Example: stock 5 with 5 pending gives 0 and
        /// OutOfStock, while stock 5 with 2 pending gives 3 and Ok.
        /// </summary>
        public EStockLevel StockLevel => RemainingQty == null ? EStockLevel.Unknown : RemainingQty.Value <= 0 ? EStockLevel.OutOfStock : EStockLevel.Ok;

        // Out-of-stock action code of the choice (see OutOfStockActionObject).
        public int? OutOfStockAction
        {
            get { return _OutOfStockAction; }
            set
            {
                // IsUnavailable needs both OutOfStock and the NoSold code; any other code leaves
                // an out-of-stock choice selectable.
                if (_OutOfStockAction == value)
                    return;
                _OutOfStockAction = value;
                NotifyPropertyChanged(nameof(OutOfStockAction));
                NotifyPropertyChanged(nameof(IsUnavailable));
            }
        }

        // Réf NoSold : le choix n'est pas sélectionnable quand la portion restante <= 0
        public bool IsUnavailable => StockLevel == EStockLevel.OutOfStock && OutOfStockAction == OutOfStockActionObject.NoSold.Code;

        /// <summary>
        /// Gets or sets a value indicating whether IsActive
        /// </summary>
        public bool IsActive => Product != null && Product.IsActive == true;

        // ===========================================================================
        // Contextual appearance of the choice
        // ===========================================================================

        /// <summary>Gets or sets the border color.</summary>
        public string BorderColor
        {
            get { return _BorderColor; }
            set
            {
                if (_BorderColor != value)
                {
                    _BorderColor = value;
                    NotifyPropertyChanged(nameof(BorderColor));
                }
            }
        }

        /// <summary>Gets or sets the border width.</summary>
        public double BorderWidth
        {
            get { return _BorderWidth; }
            set
            {
                if (_BorderWidth != value)
                {
                    _BorderWidth = value;
                    NotifyPropertyChanged(nameof(BorderWidth));
                }
            }
        }

        // Row look set by the modifier overlay: the colours follow the selection, the sizes and
        // fonts come from the appearance config.
        private string _BackgroundColor = string.Empty;
        private string _TextColor = string.Empty;
        private string _PriceTextColor = string.Empty;
        private string _SelectedBackgroundColor = string.Empty;
        private string _CheckboxBackgroundColor = string.Empty;
        public string BackgroundColor { get { return _BackgroundColor; } set { if (_BackgroundColor == value) return; _BackgroundColor = value; NotifyPropertyChanged(nameof(BackgroundColor)); } }
        public string TextColor { get { return _TextColor; } set { if (_TextColor == value) return; _TextColor = value; NotifyPropertyChanged(nameof(TextColor)); } }
        public string PriceTextColor { get { return _PriceTextColor; } set { if (_PriceTextColor == value) return; _PriceTextColor = value; NotifyPropertyChanged(nameof(PriceTextColor)); } }
        public string SelectedBackgroundColor { get { return _SelectedBackgroundColor; } set { if (_SelectedBackgroundColor == value) return; _SelectedBackgroundColor = value; NotifyPropertyChanged(nameof(SelectedBackgroundColor)); } }
        public string CheckboxBackgroundColor { get { return _CheckboxBackgroundColor; } set { if (_CheckboxBackgroundColor == value) return; _CheckboxBackgroundColor = value; NotifyPropertyChanged(nameof(CheckboxBackgroundColor)); } }
        /// <summary>
        /// These sizes, fonts and margins are plain auto-properties with no change event, so a
        /// value set after the view binds is not pushed to it. -1 is the MAUI value for an unset
        /// height request.
        /// </summary>
        public string Margin { get; set; } = string.Empty;
        public double ItemHeightRequest { get; set; } = -1;
        public double ImageHeight { get; set; } = -1;
        public double FontSize { get; set; } = 12;
        public double ProductFontSize { get; set; } = 14;
        public EUIFontAttributes ProductFontAttributes { get; set; }
        public double PriceFontSize { get; set; } = 12;
        public EUIFontAttributes PriceFontAttributes { get; set; }
        // Set once the customer has touched the row, so that its selectors stay shown.
        public bool HasInteracted { get; set; }

        /// <summary>Gets or sets the is selected.</summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    NotifyPropertyChanged(nameof(IsSelected));
                    NotifyPropertyChanged(nameof(ShowSimpleBadge));
                    NotifyPropertyChanged(nameof(ShowQtyBadge));
                }
            }
        }

        public bool IsLast
        {
            get { return _IsLast; }
            set
            {
                if (_IsLast != value)
                {
                    _IsLast = value;
                    NotifyPropertyChanged(nameof(IsLast));
                }
            }
        }

        /// <summary>Gets or sets the is checkbox.</summary>
        public bool IsCheckbox
        {
            get { return _IsCheckbox; }
            set
            {
                if (_IsCheckbox != value)
                {
                    _IsCheckbox = value;
                    NotifyPropertyChanged(nameof(IsCheckbox));
                }
            }
        }

        /// <summary>Gets or sets the is counter. <=> Counter mode.
        /// Requires Qty > 0 to signify the choice.</summary>
        public bool IsCounter
        {
            get { return _IsCounter; }
            set
            {
                // Counter mode moves the choice from the simple badge to the tile quantity badge,
                // so both flags and HasCounter are raised.
                if (_IsCounter != value)
                {
                    _IsCounter = value;
                    NotifyPropertyChanged(nameof(IsCounter));
                    NotifyPropertyChanged(nameof(HasCounter));
                    NotifyPropertyChanged(nameof(ShowTileQtyBadge));
                    NotifyPropertyChanged(nameof(ShowSimpleBadge));
                    NotifyPropertyChanged(nameof(ShowQtyBadge));
                }
            }
        }

        /// <summary>Gets or sets the minus qty command.</summary>
        public ICommand? MinusQtyCommand
        {
            get { return _MinusQtyCommand; }
            set
            {
                if (_MinusQtyCommand == value)
                    return;
                _MinusQtyCommand = value;
                NotifyPropertyChanged(nameof(MinusQtyCommand));
            }
        }

        /// <summary>Gets or sets the plus qty command.</summary>
        public ICommand? PlusQtyCommand
        {
            get { return _PlusQtyCommand; }
            set
            {
                if (_PlusQtyCommand == value)
                    return;
                _PlusQtyCommand = value;
                NotifyPropertyChanged(nameof(PlusQtyCommand));
            }
        }

        /// <summary>Simple badge near the name: shown for a selected choice
        /// outside counter mode.</summary>
        public bool ShowSimpleBadge => IsSelected && !IsCounter;


        public KioskAppearanceConfig KioskAppearanceConfig
        {
            get { return _KioskAppearanceConfig; }
            set
            {
                if (_KioskAppearanceConfig != value)
                {
                    _KioskAppearanceConfig = value;
                    // BackColor, SelectionBadgeColor and OnPrimaryColor read this config but are
                    // not raised here, so a later change of config does not refresh them.
                    NotifyPropertyChanged(nameof(KioskAppearanceConfig));
                }
            }
        }


        public UIButtonConfig ItemLineButtonConfig
        {
            get { return _ItemLineButtonConfig; }
            set
            {
                if (_ItemLineButtonConfig == value)
                    return;
                _ItemLineButtonConfig = value;
                NotifyPropertyChanged(nameof(ItemLineButtonConfig));
            }
        }

        public UIButtonConfig ItemTileButtonConfig
        {
            get { return _ItemTileButtonConfig; }
            set
            {
                // CornerRadius falls back to this config's radius but is not raised here.
                if (_ItemTileButtonConfig == value)
                    return;
                _ItemTileButtonConfig = value;
                NotifyPropertyChanged(nameof(ItemTileButtonConfig));
            }
        }

        public UITextConfig PriceTextConfig
        {
            get { return _PriceTextConfig; }
            set
            {
                if (_PriceTextConfig == value)
                    return;
                _PriceTextConfig = value;
                NotifyPropertyChanged(nameof(PriceTextConfig));
            }
        }

        /// <summary>
        /// Empty when the config, its General section or its Palette is null.
        /// </summary>
        public string BackColor => KioskAppearanceConfig?.General?.Palette?.Surface ?? string.Empty;

        // The overlay may set the radius; otherwise the tile config's is used.
        private string _CornerRadius;
        public string CornerRadius
        {
            // An explicit radius, even an empty string, takes precedence; only null falls back to
            // the tile config and then to an empty string.
            get { return _CornerRadius ?? ItemTileButtonConfig?.Border?.CornerRadius ?? string.Empty; }
            set { if (_CornerRadius == value) return; _CornerRadius = value; NotifyPropertyChanged(nameof(CornerRadius)); }
        }

        public string SelectionBadgeColor => KioskAppearanceConfig?.General?.Palette?.Primary ?? string.Empty;

        public string OnPrimaryColor => KioskAppearanceConfig?.General?.Palette?.OnPrimary ?? string.Empty;

        // Bouton fiche-produit des tuiles ; null <=> pas de fiche produit =>
        // pas de bouton.
        public ICommand? InfoCommand
        {
            get { return _InfoCommand; }
            set
            {
                if (_InfoCommand == value)
                    return;
                _InfoCommand = value;
                NotifyPropertyChanged(nameof(InfoCommand));
                NotifyPropertyChanged(nameof(HasInfoCommand));
            }
        }

        // Config du bouton fiche-produit des tuiles.
        public UIImageButtonConfig InfoButton
        {
            get { return _InfoButton; }
            set
            {
                if (_InfoButton == value)
                    return;
                _InfoButton = value;
                NotifyPropertyChanged(nameof(InfoButton));
            }
        }

        /// <summary>
        /// Always empty for a choice.
        /// </summary>
        public string UnavailableMessage => string.Empty;

        /// <summary>
        /// For the choice interface, the primary price is the unit price and the secondary price is
        /// the per-unit discount, each shown under its own badge rule.
        /// </summary>
        public bool ShowPrice => ShowUnitPriceBadge;
        public decimal Price => UnitPrice;

        public bool ShowSecondaryPrice => ShowDiscountValueBadge;
        public decimal SecondaryPrice => DiscountValue;


        /// <summary>
        /// Always false; in counter mode the quantity shows through ShowTileQtyBadge instead.
        /// </summary>
        public bool ShowQtyBadge => false;
        public bool ShowTileQtyBadge => IsCounter;
        /// <summary>
        /// A Qty of 2 gives "x2".
        /// </summary>
        public string QtyText => $"x{Qty:0}";


        public bool HasCounter => IsCounter;

        /// <summary>
        /// Touching the tile runs the add-to-cart command.
        /// </summary>
        public ICommand? TouchCommand => AddToCartCommand;

        // Bouton fiche-produit des tuiles : null <=> pas de bouton.
        public bool HasInfoCommand => InfoCommand != null;

    }
}
