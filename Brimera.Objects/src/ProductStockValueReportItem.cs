/*
 * Stock line extended with unit cost and standard sell price; two totals multiply each price by
 * the quantity in stock and, like Season, are derived on read rather than serialized.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class ProductStockValueReportItem : ReportItem
{

    public ProductStockValueReportItem() { }

    [DataMember(Name = "ProductCategoryName")]
    public string ProductCategoryName { get; set; }

    [DataMember(Name = "ProductSubCategoryName")]
    public string ProductSubCategoryName { get; set; }

    [DataMember(Name = "SeasonName")]
    public string SeasonName { get; set; }

    /// <summary>
    /// Same rule as the stock report item: first letter of SeasonName plus last two characters of
    /// SeasonYear, or null when either is empty.
    /// </summary>
    public string Season
    {
        get
        {
            if (string.IsNullOrEmpty(this.SeasonName) || string.IsNullOrEmpty(this.SeasonYear))
            {
                return null;
            }
            else
            {
                return this.SeasonName.Substring(0, 1) + this.SeasonYear.Substring(this.SeasonYear.Length - 2, 2);
            }
        }
    }

    [DataMember(Name = "SeasonYear")]
    public string SeasonYear { get; set; }

    [DataMember(Name = "BrandName")]
    public string BrandName { get; set; }

    [DataMember(Name = "ProductName")]
    public string ProductName { get; set; }

    [DataMember(Name = "ProductSizeName")]
    public string ProductSizeName { get; set; }

    [DataMember(Name = "ProductColorName")]
    public string ProductColorName { get; set; }

    [DataMember(Name = "QtyInStock")]
    public decimal? QtyInStock { get; set; }

    [DataMember(Name = "UnitCostPriceTaxExcluding")]
    public decimal? UnitCostPriceTaxExcluding { get; set; }

    /// <summary>
    /// Unit cost times QtyInStock, e.g. 2.50 and 4 give 10.00; null as soon as either input is
    /// null, so a missing price never counts as zero.
    /// </summary>
    public decimal? TotalCostPriceTaxExcluding
    {
        get
        {
            if (this.UnitCostPriceTaxExcluding != null && this.QtyInStock != null)
            {
                return this.UnitCostPriceTaxExcluding.Value * this.QtyInStock.Value;
            }
            return null;
        }
    }

    [DataMember(Name = "StandardUnitSellPrice")]
    public decimal? StandardUnitSellPrice { get; set; }

    /// <summary>
    /// Standard unit sell price times QtyInStock, with the same null rule; 12 and 3 give 36.
    /// </summary>
    public decimal? TotalStandardSellPrice
    {
        get
        {
            if (this.StandardUnitSellPrice != null && this.QtyInStock != null)
            {
                return this.StandardUnitSellPrice.Value * this.QtyInStock.Value;
            }
            return null;
        }
    }
}
