/*
 * Represents one product as a flat data-contract row and derives tax, stock, printing and display
 * values from its stored members on every read, with no caching. Tax figures all flow from
 * EffectiveTaxRate, which the OffSales flag overrides. Stock figures flow from QtyInStock,
 * PendingOrdersQty and the MaxLevel and LowLevel thresholds. Boolean options packed into xFlags
 * are read and written through ProductFlagsHelper. Unit labels come from UnitCode.GetDisplayCode.
 * Changing a stored member such as xFlags or QtyInStock therefore changes every property derived
 * from it. The file also defines a name-based equality comparer and a paged result container that
 * carries query-wide totals.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Brimera.Objects;

namespace Brimera.Objects
{
    /// <summary>
    /// Flat product row used for lists and stock screens; most members are plain data, the rest are
    /// derived on read from them.
    /// </summary>
    [DataContractAttribute]
    public class ProductLine : IProductInStockLine
    {
        #region SYNC FIELDS
        [DataMember]
        public string AdditionalProperties
        { get; set; }

        [DataMember]
        public DateTime xModifiedDate
        { get; set; }

        [DataMember]
        public Nullable<DateTime> xStockModifiedDate
        { get; set; }

        [DataMember]
        public DateTime ModifiedDate
        { get; set; }

        [DataMember]
        public DateTime CreateDate
        { get; set; }

        #endregion

        #region DATA FIELDS
        [DataMember]
        public Guid ProductId
        { get; set; }

        [DataMember]
        public string Name
        { get; set; }

        [DataMember]
        public string Family
        { get; set; }

        [DataMember]
        public string InternalCode
        { get; set; }

        [DataMember]
        public string BarCode
        { get; set; }

        [DataMember]
        public string NameAlias1
        { get; set; }

        [DataMember]
        public string NameAlias2
        { get; set; }

        [DataMember]
        public string BackColor
        { get; set; }

        [DataMember]
        public string ForeColor
        { get; set; }

        /// <summary>
        /// Stored as a fraction, as the division in StandardUnitSellPriceWoTax shows. When it is
        /// null and OffSales is false, DisplayTaxRate, TaxAmount and StandardUnitSellPriceWoTax are
        /// all null.
        /// </summary>
        [DataMember]
        public Nullable<Double> TaxRate
        { get; set; }

        /// <summary>
        /// An off-sales product is treated as untaxed, so every tax figure below reads 0 for it
        /// regardless of TaxRate.
        /// </summary>
        public Nullable<Double> EffectiveTaxRate
        {
            get
            {
                // OffSales is tested before TaxRate, so it wins even over a null rate. Example:
                // OffSales true and TaxRate null gives 0, so StandardUnitSellPriceWoTax equals
                // StandardUnitSellPrice and TaxAmount is 0.
                if (this.OffSales == true)
                {
                    return 0;
                }
                return this.TaxRate;
            }
        }

        /// <summary>
        /// Both null and zero rates come back as null, so an untaxed product shows no rate rather
        /// than 0.
        /// </summary>
        public Nullable<Double> DisplayTaxRate
        {
            get
            {
                // Example: a rate of 0.055 is returned unchanged, while an off-sales product with
                // TaxRate 0.2 gets 0 from EffectiveTaxRate and so shows null here.
                if (this.EffectiveTaxRate == null)
                {
                    return null;
                }
                else if (this.EffectiveTaxRate == 0.0)
                {
                    return null;
                }
                else
                {
                    return this.EffectiveTaxRate;
                }
            }
        }

        /// <summary>
        /// Computed as the gap between the taxed and untaxed price. Example: 12.00 at rate 0.2
        /// gives 12.00 - 10.00 = 2.00; null when there is no rate.
        /// </summary>
        public Nullable<decimal> TaxAmount
        {
            get
            {
                if (this.EffectiveTaxRate == null)
                {
                    return null;
                }
                else
                {
                    // StandardUnitSellPriceWoTax tests the same EffectiveTaxRate condition, so on
                    // this branch it holds a value. The difference is not rounded: 10.00 at rate
                    // 0.055 gives about 0.5213.
                    return (this.StandardUnitSellPrice - StandardUnitSellPriceWoTax.Value);
                }
            }
        }

        /// <summary>
        /// Only TotalCostPriceTaxExcluding reads this, and a null here makes that total null.
        /// </summary>
        [DataMember]
        public Nullable<decimal> UnitCostPriceTaxExcluding
        { get; set; }

        /// <summary>
        /// Treated as the tax-inclusive price: the untaxed price and the tax amount are both split
        /// out of it, and TotalSellPrice multiplies it by stock.
        /// </summary>
        [DataMember]
        public decimal StandardUnitSellPrice
        { get; set; }

        /// <summary>
        /// TaxRate is a fraction, not a percent: 12.00 / (1 + 0.2) = 10.00. A rate of -1 would
        /// divide by zero.
        /// </summary>
        public Nullable<decimal> StandardUnitSellPriceWoTax
        {
            get
            {
                if (this.EffectiveTaxRate == null)
                {
                    return null;
                }
                else
                {
                    // The double rate is cast to decimal so the division runs in decimal. The
                    // result is not rounded, e.g. 10.00 / 1.055 gives about 9.4787.
                    return (this.StandardUnitSellPrice / (1 + (decimal)this.EffectiveTaxRate.Value));
                }
            }
        }
        
        /// <summary>
        /// None of the other sell prices feeds a derived value in this class; only
        /// StandardUnitSellPrice does.
        /// </summary>
        [DataMember]
        public decimal LowUnitSellPrice
        { get; set; }

        [DataMember]
        public decimal HighUnitSellPrice
        { get; set; }

        [DataMember]
        public Nullable<decimal> UnitSellPrice3
        { get; set; }

        [DataMember]
        public Nullable<decimal> UnitSellPrice4
        { get; set; }

        [DataMember]
        public Nullable<decimal> UnitSellPrice5
        { get; set; }

        [DataMember]
        public decimal SetUnitSellPrice
        { get; set; }

        [DataMember]
        public string ProductSubCategoryName
        { get; set; }

        [DataMember]
        public string ProductCategoryName
        { get; set; }

        [DataMember]
        public string ImageSource
        { get; set; }

        [DataMember]
        public string UpcCode
        { get; set; }

        [DataMember]
        public Boolean IsFree
        { get; set; }

        [DataMember]
        public Boolean IsAdjectiveRequired
        { get; set; }

        [DataMember]
        public Boolean IsAdjective2Required
        { get; set; }

        [DataMember]
        public Boolean IsAdjective3Required
        { get; set; }

        [DataMember]
        public string AdjectiveCategory
        { get; set; }

        [DataMember]
        public string AdjectiveCategory2
        { get; set; }

        [DataMember]
        public string AdjectiveCategory3
        { get; set; }

        [DataMember]
        public Boolean IsCompositionRequired
        { get; set; }

        [DataMember]
        public Boolean IsSetRequired
        { get; set; }

        [DataMember]
        public Boolean IsStockBinding
        { get; set; }

        [DataMember]
        public Boolean IsReadBalanceRequired
        { get; set; }

        [DataMember]
        public Boolean IsUsedForGuestCount
        { get; set; }

        [DataMember]
        public Boolean IsSideDishRequired
        { get; set; }

        [DataMember]
        public Boolean IsActive
        { get; set; }

        /// <summary>
        /// Only HasPricingPerQty reads this string, and it only tests whether the string is
        /// present.
        /// </summary>
        [DataMember]
        public string PricingPerQtyRulesString
        { get; set; }

        [DataMember]
        public int FixedPriceType
        { get; set; }

        [DataMember]
        public string ExtraS1
        { get; set; }

        /// <summary>
        /// Only the presence of a rules string is checked here; its content is not parsed.
        /// </summary>
        public Boolean HasPricingPerQty
        {
            get
            {
                // An empty string counts as absent, the same as null.
                return !String.IsNullOrEmpty(this.PricingPerQtyRulesString);
            }
        }

        [DataMember]
        public Nullable<int> GuestValue
        { get; set; }

        [DataMember]
        public int InProductPageCount
        { get; set; }

        /// <summary>
        /// Null means the stock is unknown, which is different from 0. With null, RemainingQty,
        /// both totals and StockLevel give null or EStockLevel.Null, QtyInStockString gives empty
        /// text, and QtyToRefill refills all the way to MaxLevel.
        /// </summary>
        [DataMember]
        public Nullable<decimal> QtyInStock
        { get; set; }

        /// <summary>
        /// Lowers RemainingQty and, through it, StockLevel, but QtyToRefill and the two totals use
        /// the raw QtyInStock and ignore pending orders.
        /// </summary>
        [DataMember]
        public Nullable<decimal> PendingOrdersQty
        { get; set; }

        /// <summary>
        /// A flag set; each IsPrintOn property below tests one bit of it.
        /// </summary>
        [DataMember]
        public EPrintLocation PrintLocations
        { get; set; }

        [DataMember]
        public string AccountingAccountGroupCode
        { get; set; }

        [DataMember]
        public EProductStatus ProductStatus
        { get; set; }

        [DataMember]
        public EProductType ProductType
        { get; set; }

        [DataMember]
        public string GroupName
        { get; set; }

        [DataMember]
        public Nullable<int> ExtraI1
        { get; set; }

        [DataMember]
        public Nullable<int> FidSellValue
        { get; set; }

        [DataMember]
        public Nullable<int> FidValue
        { get; set; }

        /// <summary>
        /// FidValue holds the coefficient in hundredths. Example: FidValue 150 reads as 1.5, and
        /// setting 1.257 stores 125 because the cast truncates.
        /// </summary>
        public Nullable<Double> FidCoeff
        {
            get
            {
                if (this.FidValue == null)
                {
                    return null;
                }
                else
                {
                    // Dividing by the double literal keeps the fraction; integer division by 100
                    // would turn 150 into 1.
                    return FidValue.Value / 100.0;
                }
            }
            set
            {
                if (value == null)
                {
                    this.FidValue = null;
                }
                else 
                {
                    // The value is converted to decimal before scaling, so 1.15 becomes 115.
                    // Scaling the double directly would give 114.99999999999999, which truncates
                    // to 114. Negative values also truncate toward zero: -1.257 stores -125.
                    // Magnitudes above about 21474836 exceed int and the cast throws
                    // OverflowException.
                    this.FidValue = (int)((decimal)value.Value * 100);
                }
            }
        }

        /// <summary>
        /// Reading with no flags gives false; writing starts from 0 when xFlags is null, so setting
        /// false on null still stores 0.
        /// </summary>
        public Boolean UseFidCoeff
        {
            get
            {
                if (this.xFlags == null)
                {
                    return false;
                }
                return Brimera.Objects.ProductFlagsHelper.GetUseFidCoeff((EProductFlags)this.xFlags);
            }
            set
            {
                // GetValueOrDefault passes 0 to the helper when xFlags is null. The helper's
                // result then replaces xFlags, so after any set xFlags is non-null.
                this.xFlags = (int)ProductFlagsHelper.SetUseFidCoeff((EProductFlags)this.xFlags.GetValueOrDefault(), value);
            }
        }

        [DataMember]
        public Nullable<int> ExtraI2
        { get; set; }

        /// <summary>
        /// Any non-null ExtraI2, including 0, marks the product as needing configuration.
        /// </summary>
        public Boolean IsConfigurationRequired
        {
            get
            {
                return this.ExtraI2 != null;
            }
        }

        /// <summary>
        /// Read-only: unlike UseFidCoeff, PrintProductVoucher, IsOffLevel and OffSales, these three
        /// flags have no setter, so their bits change only when xFlags itself is assigned.
        /// </summary>
        public Boolean IsModifierRequired
        {
            get
            {
                if (this.xFlags == null)
                {
                    return false;
                }
                return Brimera.Objects.ProductFlagsHelper.GetIsModifierRequired((EProductFlags)this.xFlags);
            }
        }

        public Boolean IsAttachedProduct
        {
            get
            {
                if (this.xFlags == null)
                {
                    return false;
                }
                return Brimera.Objects.ProductFlagsHelper.GetIsAttachedProduct((EProductFlags)this.xFlags);
            }
        }

        public Boolean IsSendStatusToReady
        {
            get
            {
                if (this.xFlags == null)
                {
                    return false;
                }
                return Brimera.Objects.ProductFlagsHelper.GetIsSendStatusToReady((EProductFlags)this.xFlags);
            }
        }

        [DataMember]
        public string SupplierName
        { get; set; }

        [DataMember]
        public string SeasonName
        { get; set; }

        [DataMember]
        public string SeasonYear
        { get; set; }

        [DataMember]
        public string BrandName
        { get; set; }

        [DataMember]
        public Guid? BrandId
        { get; set; }

        [DataMember]
        public Guid? RecipeId
        { get; set; }
        
        /// <summary>
        /// Only QtyToRefill reads this. A value of 0 or below is handled the same as no maximum.
        /// </summary>
        [DataMember]
        public Nullable<decimal> MaxLevel
        { get; set; }

        /// <summary>
        /// The two readers compare this threshold differently. QtyToRefill needs QtyInStock
        /// strictly below it, while StockLevel counts RemainingQty equal to it as Low. Example: low
        /// 5, stock 5, nothing pending gives StockLevel Low but QtyToRefill 0.
        /// </summary>
        [DataMember]
        public Nullable<decimal> LowLevel
        { get; set; }

        /// <summary>
        /// An integer code that LowLevelActionString resolves through
        /// LowLevelActionObject.GetByCode.
        /// </summary>
        [DataMember]
        public Nullable<int> LowLevelAction
        { get; set; }

        /// <summary>
        /// Assumes GetByCode finds the code; a null result would throw on .Name.
        /// </summary>
        public string LowLevelActionString
        {
            get
            {
                if (this.LowLevelAction == null)
                {
                    return null;
                }
                LowLevelActionObject obj = LowLevelActionObject.GetByCode(this.LowLevelAction.Value);
                return obj.Name;
            }
        }
        
        [DataMember]
        public Nullable<int> OutOfStockAction
        { get; set; }

        [DataMember]
        public Nullable<decimal> LastInventoryQty
        { get; set; }

        [DataMember]
        public Nullable<DateTime> LastInventoryDate
        { get; set; }

        [DataMember]
        public Nullable<decimal> LastLastInventoryQty
        { get; set; }

        [DataMember]
        public Nullable<DateTime> LastLastInventoryDate
        { get; set; }
        
        /// <summary>
        /// Stock minus pending orders; pending is ignored when null, and no stock means null.
        /// Example: 10 in stock, 3 pending gives 7.
        /// </summary>
        public Nullable<decimal> RemainingQty
        {
            get
            {
                if (this.QtyInStock != null
                    && this.PendingOrdersQty != null)
                {
                    // Pending orders can exceed stock: 2 in stock and 5 pending gives -3, which
                    // StockLevel reports as OutOfStock.
                    return this.QtyInStock.Value - this.PendingOrdersQty.Value;
                }
                else if (this.QtyInStock != null)
                {
                    return this.QtyInStock.Value;
                }
                else
                {
                    return null;
                }
            }
        }

        public string RemainingQtyString
        {
            get
            {
                if (this.RemainingQty == null)
                {
                    return null;
                }
                else
                {
                    // Weighed units always show three decimals, other units drop trailing zeros.
                    if (this.UnitCode == Brimera.Objects.UnitCode.Kg.Code)
                    {
                        return String.Format("{0:0.000} {1}", this.RemainingQty.Value, this.DisplayedUnitCode);
                    }
                    else
                    {
                        // The # digits drop trailing zeros and round past three decimals, so 2.5
                        // shows as 2.5 and 1.23456 as 1.235, using the current culture's
                        // separator.
                        return String.Format("{0:0.###} {1}", this.RemainingQty.Value, this.DisplayedUnitCode);
                    }
                }
            }
        }

        public string LastInventoryQtyString
        {
            get
            {
                if (this.LastInventoryQty == null)
                {
                    return null;
                }
                else
                {
                    // The unit text comes from DisplayedUnitCode, which is chosen from QtyInStock,
                    // not from the inventory quantity printed here.
                    return String.Format("{0:0.###} {1}", this.LastInventoryQty.Value, this.DisplayedUnitCode);
                }
            }
        }

        public string LastLastInventoryQtyString
        {
            get
            {
                if (this.LastLastInventoryQty == null)
                {
                    return null;
                }
                else
                {
                    return String.Format("{0:0.###} {1}", this.LastLastInventoryQty.Value, this.DisplayedUnitCode);
                }
            }
        }

        /// <summary>
        /// Only positive refill amounts produce text; the unit is chosen from the refill quantity
        /// rather than the stock quantity.
        /// </summary>
        public string QtyToRefillString
        {
            get
            {
                // Read once into a local, so QtyToRefill's branches run only once per call.
                decimal qtyToRefill = this.QtyToRefill;
                if (qtyToRefill > 0)
                {
                    return String.Format("{0:0.###} {1} à recaver", qtyToRefill, Brimera.Objects.UnitCode.GetDisplayCode(this.UnitCode, qtyToRefill));
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Refill up to MaxLevel. Without LowLevel, refill whenever below max; with LowLevel, only
        /// when stock is strictly below it. Example: max 20, low 5, stock 4 gives 16; stock 5 gives
        /// 0. No max or max &lt;= 0 gives 0.
        /// </summary>
        public decimal QtyToRefill
        {
            get
            {
                if (this.MaxLevel != null
                    && this.MaxLevel.Value > 0)
                {
                    if (this.LowLevel == null)
                    {
                        if (this.QtyInStock != null)
                        {
                            // Without LowLevel, stock above the maximum gives a negative value,
                            // e.g. max 20 and stock 25 gives -5, which QtyToRefillString leaves as
                            // null.
                            return this.MaxLevel.Value - this.QtyInStock.Value;
                        }
                        else
                        {
                            // Unknown stock is treated as empty, so the full maximum is proposed.
                            return this.MaxLevel.Value;
                        }
                    }
                    else
                    {
                        if (this.QtyInStock != null)
                        {
                            if (this.QtyInStock.Value < this.LowLevel.Value)
                            {
                                return this.MaxLevel.Value - this.QtyInStock.Value;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else
                        {
                            return this.MaxLevel.Value;
                        }
                    }
                }
                return 0;
            }
        }

        public Nullable<decimal> TotalCostPriceTaxExcluding
        {
            get
            {
                if (this.UnitCostPriceTaxExcluding != null
                    && this.QtyInStock != null)
                {
                    // Example: cost 2.50 and 4 in stock gives 10.00. Pending orders do not lower
                    // this total.
                    return this.UnitCostPriceTaxExcluding.Value * this.QtyInStock.Value;
                }
                else
                {
                    return null;
                }
            }
        }

        public Nullable<decimal> TotalSellPrice
        {
            get
            {
                if (this.QtyInStock != null)
                {
                    // Because StandardUnitSellPrice includes tax, this total includes tax too:
                    // 12.00 with 3 in stock gives 36.00.
                    return this.StandardUnitSellPrice * this.QtyInStock.Value;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Order matters: zero or less is OutOfStock before the Low test, and a missing LowLevel
        /// counts as 0, so positive stock is then always Normal.
        /// </summary>
        public EStockLevel StockLevel
        {
            get
            {
                if (this.RemainingQty == null)
                {
                    return EStockLevel.Null;
                }
                else if (this.RemainingQty.Value <= 0)
                {
                    return EStockLevel.OutOfStock;
                }
                else if (this.RemainingQty.Value <= this.LowLevel.GetValueOrDefault(0))
                {
                    return EStockLevel.Low;
                }
                else
                {
                    return EStockLevel.Normal;
                }
            }
        }


        #endregion

        #region READONLY FIELDS
        [DataMember]
        public Boolean IsConfigurable
        { get; set; }

        /// <summary>
        /// This property shares its name with the UnitCode type, so the type is written as
        /// Brimera.Objects.UnitCode wherever this class uses it.
        /// </summary>
        [DataMember]
        public string UnitCode
        { get; set; }

        [DataMember]
        public Nullable<int> AffectedLevel
        { get; set; }

        /// <summary>
        /// Bit set read and written only through ProductFlagsHelper by the flag properties below;
        /// null means no flags set.
        /// </summary>
        [DataMember]
        public Nullable<int> xFlags
        { get; set; }

        public Boolean PrintProductVoucher
        {
            get
            {
                if (this.xFlags == null)
                {
                    return false;
                }
                return Brimera.Objects.ProductFlagsHelper.GetPrintProductVoucher((EProductFlags)this.xFlags);
            }
            set
            {
                this.xFlags = (int)ProductFlagsHelper.SetPrintProductVoucher((EProductFlags)this.xFlags.GetValueOrDefault(), value);
            }
        }

        public Boolean IsOffLevel
        {
            get
            {
                if (this.xFlags == null)
                {
                    return false;
                }
                return Brimera.Objects.ProductFlagsHelper.GetIsOffLevel((EProductFlags)this.xFlags);
            }
            set
            {
                this.xFlags = (int)ProductFlagsHelper.SetIsOffLevel((EProductFlags)this.xFlags.GetValueOrDefault(), value);
            }
        }

        /// <summary>
        /// Setting this changes EffectiveTaxRate and so every tax figure above, with no change to
        /// TaxRate itself.
        /// </summary>
        public Boolean OffSales
        {
            get
            {
                if (this.xFlags == null)
                {
                    return false;
                }
                return Brimera.Objects.ProductFlagsHelper.GetOffSales((EProductFlags)this.xFlags);
            }
            set
            {
                this.xFlags = (int)ProductFlagsHelper.SetOffSales((EProductFlags)this.xFlags.GetValueOrDefault(), value);
            }
        }

        [DataMember]
        public Nullable<Decimal> Duration
        {
            get;
            set;
        }

        /// <summary>
        /// Each printer property tests its own bit of the PrintLocations flag set, so a product can
        /// go to several printers.
        /// </summary>
        public Boolean IsPrintOnBarPrinter1
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.BarPrinter1) == EPrintLocation.BarPrinter1);
            }
        }

        public Boolean IsPrintOnBarPrinter2
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.BarPrinter2) == EPrintLocation.BarPrinter2);
            }
        }

        public Boolean IsPrintOnBarPrinter3
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.BarPrinter3) == EPrintLocation.BarPrinter3);
            }
        }

        public Boolean IsPrintOnBarPrinter4
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.BarPrinter4) == EPrintLocation.BarPrinter4);
            }
        }

        public Boolean IsPrintOnKitchenPrinter1
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.KitchenPrinter1) == EPrintLocation.KitchenPrinter1);
            }
        }

        public Boolean IsPrintOnKitchenPrinter2
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.KitchenPrinter2) == EPrintLocation.KitchenPrinter2);
            }
        }

        public Boolean IsPrintOnKitchenPrinter3
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.KitchenPrinter3) == EPrintLocation.KitchenPrinter3);
            }
        }

        public Boolean IsPrintOnKitchenPrinter4
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.KitchenPrinter4) == EPrintLocation.KitchenPrinter4);
            }
        }

        public Boolean IsPrintOnPrepaPrinter1
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.PrepaPrinter1) == EPrintLocation.PrepaPrinter1);
            }
        }

        public Boolean IsPrintOnPrepaPrinter2
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.PrepaPrinter2) == EPrintLocation.PrepaPrinter2);
            }
        }

        public Boolean IsPrintOnPrepaPrinter3
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.PrepaPrinter3) == EPrintLocation.PrepaPrinter3);
            }
        }

        public Boolean IsPrintOnPrepaPrinter4
        {
            get
            {
                return ((this.PrintLocations & EPrintLocation.PrepaPrinter4) == EPrintLocation.PrepaPrinter4);
            }
        }

        public Boolean HasRecipe
        {
            get
            {
                return this.RecipeId != null;
            }
        }

        public string DisplayedUnitCode
        {
            get 
            {
                // Passes QtyInStock, null included, so every string that uses DisplayedUnitCode
                // takes its unit text from the stock quantity.
                return Brimera.Objects.UnitCode.GetDisplayCode(this.UnitCode, this.QtyInStock);
            }
        }

        /// <summary>
        /// Truncated to 42 characters plus an ellipsis; a null part becomes empty text in the
        /// concatenation.
        /// </summary>
        public string DisplayedCategories
        {
            get
            {
                string displayedString = this.ProductCategoryName + " / " + this.ProductSubCategoryName + " " + this.Family;
                if (displayedString.Length < 42)
                {
                    return displayedString;
                }
                else
                {
                    return displayedString.Substring(0, 42) + "...";
                }
            }
        }

        /// <summary>
        /// Same text as DisplayedCategories, cut at 14 characters.
        /// </summary>
        public string DisplayedSmallCategories
        {
            get
            {
                string displayedString = this.ProductCategoryName + " / " + this.ProductSubCategoryName + " " + this.Family;
                if (displayedString.Length < 14)
                {
                    return displayedString;
                }
                else
                {
                    return displayedString.Substring(0, 14) + "...";
                }
            }
        }

        public string DisplayedBarCodes
        {
            get
            {
                // Null parts become empty text, so a row with neither code shows just "-".
                return this.InternalCode + "-" + this.BarCode;
            }
        }

        public string DisplayedSeason
        {
            get
            {
                // With neither part set the result is a single space, not null or empty.
                return this.SeasonName + " " + this.SeasonYear;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can override these three display strings.
        /// </summary>
        public virtual string NameString
        {
            get
            {
                return this.Name;
            }
        }

        public virtual string UnitCodeString
        {
            get
            {
                return this.DisplayedUnitCode;
            }
        }

        public virtual string QtyInStockString
        {
            get
            {
                if (this.QtyInStock == null)
                {
                    return string.Empty;
                }
                // Unlike the other quantity strings, this one carries no unit and gives empty text
                // rather than null when stock is unknown.
                return this.QtyInStock.Value.ToString("0.###");
            }
        }

	    #endregion
    }

    /// <summary>
    /// Products count as equal when names match, ignoring id; a null item or a null Name throws in
    /// GetHashCode.
    /// </summary>
    public class ProductLineComparer : IEqualityComparer<ProductLine>
    {
        #region IEqualityComparer<ProductLine> Members

        public bool Equals(ProductLine x, ProductLine y)
        {
            // String equality here is ordinal and case-sensitive, so "Tea" and "tea" are different
            // products, while two null names count as equal.
            return x.Name == y.Name;
        }

        public int GetHashCode(ProductLine obj)
        {
            return obj.Name.GetHashCode();
        }

        #endregion
    }

    /// <summary>
    /// One page of product rows plus totals over the whole query, so the totals need not match the
    /// sum of ProductLines.
    /// </summary>
    [DataContract]
    public class ProductLineResult
    {
        [DataMember]
        public ProductLine[] ProductLines
        {
            get;
            set;
        }

        [DataMember]
        public int TotalCount
        {
            get;
            set;
        }

        [DataMember]
        public Nullable<decimal> TotalCostPriceTaxExcluding
        {
            get;
            set;
        }

        [DataMember]
        public Nullable<decimal> TotalSellPrice
        {
            get;
            set;
        }

        [DataMember]
        public Nullable<decimal> QtyInStock
        {
            get;
            set;
        }

        [DataMember]
        public int TotalInaccessible
        { get; set; }
    }
}
