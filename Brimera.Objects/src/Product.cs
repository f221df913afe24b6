using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// What the till and the back office read from a product beyond its stored record: the sell
    /// prices under the names the pricing rules use, the additional tax parts, the price per unit
    /// and the per-quantity pricing rules.
    /// </summary>
    public partial class Product
    {
        /// <summary>The miscellaneous product that free lines are taken against, their name and price typed in.</summary>
        public static readonly Guid DefaultProductId = new Guid("00000000-0000-0000-0000-000000000A00");

        /// <summary>The product that discount lines of an order are taken against (no file shows its id: one is chosen here).</summary>
        public static readonly Guid DiscountProductId = new Guid("00000000-0000-0000-0000-000000000A01");

        /// <summary>
        /// The reference a product keeps from its creation: its external reference, or else its name at
        /// that time, so that what is filed under it survives a later rename.
        /// </summary>
        public static string ReferenceNameAtCreation(string externalRef, string name)
        {
            return string.IsNullOrEmpty(externalRef) ? name : externalRef;
        }

        public Guid Id { get => ProductId; set => ProductId = value; }

        public string ImagePath { get => ImageSource; set => ImageSource = value; }

        /// <summary>The name of the product's picture (e.g. "ProductMin/..."), null without a product.</summary>
        public static string GetImageName(Product product) => product?.ImageSource;

        public bool IsSendStatusToReady
        {
            get => ProductFlagsHelper.GetIsSendStatusToReady((EProductFlags)xFlags.GetValueOrDefault());
            set => xFlags = (int)ProductFlagsHelper.SetIsSendStatusToReady((EProductFlags)xFlags.GetValueOrDefault(), value);
        }

        [DataMember]
        public Guid ProductSubCategoryId { get; set; }

        [DataMember]
        public DateTime? CreateDate { get; set; }

        [DataMember]
        public DateTime? ModifiedDate { get; set; }

        public string InternalCode { get => Code; set => Code = value; }

        public decimal StandardUnitSellPrice { get => UnitPrice; set => UnitPrice = value; }
        public decimal HighUnitSellPrice { get => UnitPrice1; set => UnitPrice1 = value; }
        public decimal LowUnitSellPrice { get => UnitPrice2; set => UnitPrice2 = value; }
        public decimal UnitSellPrice3 { get => UnitPrice3; set => UnitPrice3 = value; }
        public decimal UnitSellPrice4 { get => UnitPrice4; set => UnitPrice4 = value; }
        public decimal UnitSellPrice5 { get => UnitPrice5; set => UnitPrice5 = value; }
        public decimal SetUnitSellPrice { get => SetUnitPrice; set => SetUnitPrice = value; }

        [DataMember]
        public decimal? ExtraUnitSellPrice { get; set; }

        [DataMember]
        public decimal? CustomUnitSellPrice { get; set; }

        public string AdjectiveCategory2 { get => Adjective2Category; set => Adjective2Category = value; }
        public string AdjectiveCategory3 { get => Adjective3Category; set => Adjective3Category = value; }

        /// <summary>Every required adjective has a category to choose it from.</summary>
        public bool IsAdjectiveCompliant
            => (!IsAdjectiveRequired || !string.IsNullOrEmpty(AdjectiveCategory))
               && (!IsAdjective2Required || !string.IsNullOrEmpty(AdjectiveCategory2))
               && (!IsAdjective3Required || !string.IsNullOrEmpty(AdjectiveCategory3));

        /// <summary>The adjectives can be chosen unit by unit: no modifier is chosen for the whole line.</summary>
        public bool IsAdjectivesIndividuallyCompliant => !IsModifierRequired;

        public EPrintLocation PrintLocations { get => (EPrintLocation)PrintLocation; set => PrintLocation = (int)value; }

        [DataMember]
        public EProductStatus ProductStatus { get; set; }

        [DataMember]
        public int? xFlags { get; set; }

        [DataMember]
        public DateTime? SellStartDate { get; set; }

        [DataMember]
        public DateTime? SellEndDate { get; set; }

        [DataMember]
        public bool PrintLabel { get; set; }

        /// <summary>Sold as a set: its elements are chosen when it is added.</summary>
        [DataMember]
        public bool IsSetRequired { get; set; }

        /// <summary>Offered with size/colour variants (configuration matrix).</summary>
        [DataMember]
        public bool IsConfigurable { get; set; }

        public bool IsModifierRequired
        {
            get => ProductFlagsHelper.GetIsModifierRequired((EProductFlags)xFlags.GetValueOrDefault());
            set => xFlags = (int)ProductFlagsHelper.SetIsModifierRequired((EProductFlags)xFlags.GetValueOrDefault(), value);
        }

        /// <summary>Sold as a composition: its components are chosen when it is added.</summary>
        [DataMember]
        public bool IsCompositionRequired { get; set; }

        /// <summary>Added only under another line (attached product).</summary>
        [DataMember]
        public bool IsAttachedProduct { get; set; }

        /// <summary>Its sales move the stock.</summary>
        [DataMember]
        public bool IsStockBinding { get; set; }

        /// <summary>Recipe the product is made from; its sales move the stock of the recipe's items.</summary>
        [DataMember]
        public Guid? RecipeId { get; set; }

        /// <summary>Further properties, as JSON text.</summary>
        [DataMember]
        public string AdditionalProperties { get; set; }

        [DataMember]
        public bool IsLabelSplitQty { get; set; }

        // ─── What the back office's product form and bulk edit read and write ───

        [DataMember]
        public Guid? BrandId { get; set; }

        [DataMember]
        public string SeasonName { get; set; }

        [DataMember]
        public string SeasonYear { get; set; }

        /// <summary>Loyalty points earned by a sale of the product (whole points).</summary>
        [DataMember]
        public int? FidSellValue { get; set; }

        /// <summary>The price of the whole pack, for products sold by the pack.</summary>
        [DataMember]
        public decimal? GlobalPackUnitSellPrice { get; set; }

        /// <summary>The eco-parts under the names the form gives them.</summary>
        public decimal? ExtraD1 { get => EcoPartDEEE; set => EcoPartDEEE = value ?? 0; }
        public decimal? ExtraD2 { get => EcoPartDEA; set => EcoPartDEA = value ?? 0; }

        /// <summary>
        /// FidValue holds the coefficient in hundredths, as on ProductLine: 150 reads as 1.5.
        /// </summary>
        public double? FidCoeff
        {
            get => FidValue == null ? null : FidValue.Value / 100.0;
            set => FidValue = value == null ? null : (int)((decimal)value.Value * 100);
        }

        public bool UseFidCoeff
        {
            get => ProductFlagsHelper.GetUseFidCoeff((EProductFlags)xFlags.GetValueOrDefault());
            set => xFlags = (int)ProductFlagsHelper.SetUseFidCoeff((EProductFlags)xFlags.GetValueOrDefault(), value);
        }

        public bool IsVoucherSplitQty
        {
            get => ProductFlagsHelper.GetIsVoucherSplitQty((EProductFlags)xFlags.GetValueOrDefault());
            set => xFlags = (int)ProductFlagsHelper.SetIsVoucherSplitQty((EProductFlags)xFlags.GetValueOrDefault(), value);
        }

        public bool IsPromptTare
        {
            get => ProductFlagsHelper.GetIsPromptTare((EProductFlags)xFlags.GetValueOrDefault());
            set => xFlags = (int)ProductFlagsHelper.SetIsPromptTare((EProductFlags)xFlags.GetValueOrDefault(), value);
        }

        public bool IsKeepPrintLocationIfSideDish
        {
            get => ProductFlagsHelper.GetIsKeepPrintLocationIfSideDish((EProductFlags)xFlags.GetValueOrDefault());
            set => xFlags = (int)ProductFlagsHelper.SetIsKeepPrintLocationIfSideDish((EProductFlags)xFlags.GetValueOrDefault(), value);
        }

        public bool IsOffLevel
        {
            get => ProductFlagsHelper.GetIsOffLevel((EProductFlags)xFlags.GetValueOrDefault());
            set => xFlags = (int)ProductFlagsHelper.SetIsOffLevel((EProductFlags)xFlags.GetValueOrDefault(), value);
        }

        public bool IsAdjectiveProduct
        {
            get => ProductFlagsHelper.GetIsAdjectiveProduct((EProductFlags)xFlags.GetValueOrDefault());
            set => xFlags = (int)ProductFlagsHelper.SetIsAdjectiveProduct((EProductFlags)xFlags.GetValueOrDefault(), value);
        }

        public bool IsPrintOnKitchenPrinter1 { get => IsPrintOn(EPrintLocation.KitchenPrinter1); set => SetPrintOn(EPrintLocation.KitchenPrinter1, value); }
        public bool IsPrintOnKitchenPrinter2 { get => IsPrintOn(EPrintLocation.KitchenPrinter2); set => SetPrintOn(EPrintLocation.KitchenPrinter2, value); }
        public bool IsPrintOnKitchenPrinter3 { get => IsPrintOn(EPrintLocation.KitchenPrinter3); set => SetPrintOn(EPrintLocation.KitchenPrinter3, value); }
        public bool IsPrintOnKitchenPrinter4 { get => IsPrintOn(EPrintLocation.KitchenPrinter4); set => SetPrintOn(EPrintLocation.KitchenPrinter4, value); }
        public bool IsPrintOnBarPrinter1 { get => IsPrintOn(EPrintLocation.BarPrinter1); set => SetPrintOn(EPrintLocation.BarPrinter1, value); }
        public bool IsPrintOnBarPrinter2 { get => IsPrintOn(EPrintLocation.BarPrinter2); set => SetPrintOn(EPrintLocation.BarPrinter2, value); }
        public bool IsPrintOnBarPrinter3 { get => IsPrintOn(EPrintLocation.BarPrinter3); set => SetPrintOn(EPrintLocation.BarPrinter3, value); }
        public bool IsPrintOnBarPrinter4 { get => IsPrintOn(EPrintLocation.BarPrinter4); set => SetPrintOn(EPrintLocation.BarPrinter4, value); }
        public bool IsPrintOnPrepaPrinter1 { get => IsPrintOn(EPrintLocation.PrepaPrinter1); set => SetPrintOn(EPrintLocation.PrepaPrinter1, value); }
        public bool IsPrintOnPrepaPrinter2 { get => IsPrintOn(EPrintLocation.PrepaPrinter2); set => SetPrintOn(EPrintLocation.PrepaPrinter2, value); }
        public bool IsPrintOnPrepaPrinter3 { get => IsPrintOn(EPrintLocation.PrepaPrinter3); set => SetPrintOn(EPrintLocation.PrepaPrinter3, value); }
        public bool IsPrintOnPrepaPrinter4 { get => IsPrintOn(EPrintLocation.PrepaPrinter4); set => SetPrintOn(EPrintLocation.PrepaPrinter4, value); }

        private bool IsPrintOn(EPrintLocation location) => (PrintLocations & location) == location;

        private void SetPrintOn(EPrintLocation location, bool value) =>
            PrintLocations = value ? PrintLocations | location : PrintLocations & ~location;

        public bool HasRecipe => RecipeId != null;

        /// <summary>Adjectives and side dishes apply to plain products only.</summary>
        public bool IsCustomizableProductType => ProductType == EProductType.Product;

        /// <summary>A locked product keeps its name, unless it is locked with its name left editable.</summary>
        public bool IsNameLocked => ProductStatus == EProductStatus.Locked;

        /// <summary>Leaves the name of a locked product editable; turned off, the product is locked again.</summary>
        public bool IsLockedChangeName
        {
            get => ProductStatus == EProductStatus.LockedChangeName;
            set
            {
                if (value)
                    ProductStatus = EProductStatus.LockedChangeName;
                else if (ProductStatus == EProductStatus.LockedChangeName)
                    ProductStatus = EProductStatus.Locked;
            }
        }

        /// <summary>"Category-SubCategory", or the category alone, as the sale lines show it.</summary>
        public string FullProductSubCategoryName =>
            string.IsNullOrEmpty(ProductSubCategoryName) ? ProductCategoryName : ProductCategoryName + "-" + ProductSubCategoryName;

        public string DisplayTare => SalesOrderDetail.GetDisplayTare(Tare, UnitCode);

        /// <summary>Marks a product taken off sale; the caller saves it.</summary>
        public static void Deactivate(Product product) => product.ProductStatus = EProductStatus.Deactivated;

        public System.Collections.Generic.List<ProductModifier> ProductModifiers
        {
            get => [.. Modifiers ?? []];
            set => Modifiers = value?.ToArray();
        }

        /// <summary>The modifiers' titles (or page names), comma separated.</summary>
        public static string GetProductModifiersDescription(System.Collections.Generic.IEnumerable<ProductModifier> modifiers) =>
            string.Join(", ", (modifiers ?? []).Select(modifier => string.IsNullOrEmpty(modifier.Title) ? modifier.PageName : modifier.Title));

        /// <summary>This product's modifiers as <see cref="GetProductModifiersDescription"/> lists them.</summary>
        public string ProductModifiersDescription => GetProductModifiersDescription(Modifiers);

        // ─── Drink distribution control, kept in AdditionalProperties (the till reads "BDIS_Status":1) ───

        public int BDIS_Status { get => (int?)ReadProperty("BDIS_Status") ?? 0; set => WriteProperty("BDIS_Status", value); }
        public int BDIS_Qty1 { get => (int?)ReadProperty("BDIS_Qty1") ?? 0; set => WriteProperty("BDIS_Qty1", value); }
        public string BDIS_Code1 { get => (string)ReadProperty("BDIS_Code1"); set => WriteProperty("BDIS_Code1", value); }

        private System.Text.Json.Nodes.JsonNode ReadProperty(string name) =>
            string.IsNullOrWhiteSpace(AdditionalProperties) ? null : System.Text.Json.Nodes.JsonNode.Parse(AdditionalProperties)?[name];

        private void WriteProperty(string name, System.Text.Json.Nodes.JsonNode value)
        {
            var properties = (string.IsNullOrWhiteSpace(AdditionalProperties) ? null : System.Text.Json.Nodes.JsonNode.Parse(AdditionalProperties) as System.Text.Json.Nodes.JsonObject) ?? new System.Text.Json.Nodes.JsonObject();
            properties[name] = value;
            AdditionalProperties = properties.ToJsonString();
        }

        // ─── Cost, margin and coefficients (TaxRate is a fraction; an off-sales product has no tax) ───

        private decimal EffectiveTaxRate => OffSales == true ? 0m : (decimal)TaxRate.GetValueOrDefault();

        /// <summary>The sell price without tax; setting it sets the sell price with tax.</summary>
        public decimal? StandardUnitSellPriceTaxExcluding
        {
            get => StandardUnitSellPrice / (1 + EffectiveTaxRate);
            set
            {
                if (value != null)
                    StandardUnitSellPrice = Math.Round(value.Value * (1 + EffectiveTaxRate), 2);
            }
        }

        /// <summary>The tax in the sell price, as the daily tax split takes it from the price with tax.</summary>
        public decimal TaxAmount => Services.DailyTaxHelper.TaxAmount(StandardUnitSellPrice, (double)EffectiveTaxRate);

        /// <summary>Sell price without tax less the cost; null without a cost.</summary>
        public decimal? Margin => UnitCostPriceTaxExcluding == null ? null : StandardUnitSellPriceTaxExcluding - UnitCostPriceTaxExcluding;

        /// <summary>Sell price without tax over the cost; null without a cost.</summary>
        public decimal? RatioFromTaxExcluding => UnitCostPriceTaxExcluding is > 0 ? StandardUnitSellPriceTaxExcluding / UnitCostPriceTaxExcluding : null;

        /// <summary>
        /// Sell price with tax over the cost; setting it prices the product at cost times the
        /// coefficient. Null without a cost.
        /// </summary>
        public decimal? RatioToPrice
        {
            get => UnitCostPriceTaxExcluding is > 0 ? StandardUnitSellPrice / UnitCostPriceTaxExcluding : null;
            set
            {
                if (value != null && UnitCostPriceTaxExcluding != null)
                    StandardUnitSellPrice = Math.Round(UnitCostPriceTaxExcluding.Value * value.Value, 2);
            }
        }

        /// <summary>The cost, set keeping the coefficient: the sell price follows the new cost.</summary>
        public decimal? UnitCostPriceTaxExcludingFromRatio
        {
            get => UnitCostPriceTaxExcluding;
            set
            {
                decimal? ratio = RatioToPrice;
                UnitCostPriceTaxExcluding = value;
                if (ratio != null)
                    RatioToPrice = ratio;
            }
        }

        /// <summary>Tax used when none is set on the product; null means the default tax.</summary>
        [DataMember]
        public Guid? DefaultTaxId { get; set; }

        /// <summary>
        /// Rates (0.055 for 5.5 %) of the four additional tax parts a product may carry; null where a
        /// part is not used.
        /// </summary>
        [DataMember]
        public double?[] AdditionalTaxRates { get; set; }

        public double? GetAdditionalTaxRate(int index)
        {
            return AdditionalTaxRates != null && index >= 0 && index < AdditionalTaxRates.Length ? AdditionalTaxRates[index] : null;
        }

        public double? Tax0Rate => GetAdditionalTaxRate(0);
        public double? Tax1Rate => GetAdditionalTaxRate(1);
        public double? Tax2Rate => GetAdditionalTaxRate(2);
        public double? Tax3Rate => GetAdditionalTaxRate(3);

        public void SetAdditionalTaxRate(int index, double? rate)
        {
            var rates = new double?[4];
            AdditionalTaxRates?.CopyTo(rates, 0);
            rates[index] = rate;
            AdditionalTaxRates = rates;
        }

        /// <summary>Sell price of a price tier (PriceTypeMode.Id); see PriceTypeMode.</summary>
        public decimal GetUnitPrice(int priceType)
        {
            PriceTypeMode mode = PriceTypeMode.GetById(priceType);
            if (mode == PriceTypeMode.HAUT) return HighUnitSellPrice;
            if (mode == PriceTypeMode.BAS) return LowUnitSellPrice;
            if (mode == PriceTypeMode.PRIX3) return UnitSellPrice3;
            if (mode == PriceTypeMode.PRIX4) return UnitSellPrice4;
            if (mode == PriceTypeMode.PRIX5) return UnitSellPrice5;
            if (mode == PriceTypeMode.COMPO) return SetUnitSellPrice;
            if (mode == PriceTypeMode.SUPPL) return ExtraUnitSellPrice.GetValueOrDefault();
            if (mode == PriceTypeMode.CUSTOM) return CustomUnitSellPrice.GetValueOrDefault();
            return StandardUnitSellPrice;
        }

        /// <summary>Price per kilogram, litre... shown on shelf labels, when the product has one.</summary>
        public bool HasPricePerUnit => UnitPricePerUnitCode != 0 && !string.IsNullOrEmpty(UnitCode);
        public decimal PricePerUnit => UnitPricePerUnitCode;
        public string PricePerUnitCode => UnitCode;

        /// <summary>Rules of PricingPerQtyRule.SerializeToCSV; none means a single price whatever the quantity.</summary>
        [DataMember]
        public string PricingPerQtyRulesString { get; set; }

        public bool HasPricingPerQty => !string.IsNullOrEmpty(PricingPerQtyRulesString);

        public PricingPerQtyRule[] PricingPerQtyRules => PricingPerQtyRule.DeserializeFromCSV(PricingPerQtyRulesString);
    }
}
