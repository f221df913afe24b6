using System;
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
