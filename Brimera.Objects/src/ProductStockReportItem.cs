/*
 * Data contract for one stock line with category, season, brand, product and variant names plus
 * the quantity; Season and FullProductName are derived on read and not data members.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class ProductStockReportItem : ReportItem
{

    public ProductStockReportItem() { }

    [DataMember(Name = "ProductCategoryName")]
    public string ProductCategoryName { get; set; }

    [DataMember(Name = "ProductSubCategoryName")]
    public string ProductSubCategoryName { get; set; }

    [DataMember(Name = "SeasonName")]
    public string SeasonName { get; set; }

    /// <summary>
    /// First letter of SeasonName plus the last two characters of SeasonYear, e.g. "Alpha" and
    /// "0042" give "A42"; null when either is null or empty, and SeasonYear needs at least two
    /// characters or Substring throws.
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

    /// <summary>
    /// Plain ProductName when size and color are both empty; otherwise joined with dashes, so size
    /// "M" with no color gives "Shirt-M-".
    /// </summary>
    public string FullProductName
    {
        get
        {
            if (string.IsNullOrEmpty(this.ProductSizeName) && string.IsNullOrEmpty(this.ProductColorName))
            {
                return this.ProductName;
            }
            else
            {
                return string.Format("{0}-{1}-{2}", this.ProductName, this.ProductSizeName, this.ProductColorName);
            }
        }
    }
}
