using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// A variant of a product (size and colour) with its own bar code, and its own standard price
    /// when IsCustomStandardUnitSellPrice is set.
    /// </summary>
    [DataContract]
    public class ProductConfiguration : BaseObject
    {
        [DataMember] public DateTime xModifiedDate { get; set; }
        [DataMember] public Guid ProductConfigurationId { get; set; }
        [DataMember] public Guid ProductId { get; set; }
        [DataMember] public string ProductSizeName { get; set; }
        [DataMember] public string ProductColorName { get; set; }
        [DataMember] public Guid ProductSizeId { get; set; }
        [DataMember] public Guid ProductColorId { get; set; }
        /// <summary>The variant was created in the product's size and colour grid, not only listed there.</summary>
        [DataMember] public bool IsCreated { get; set; }
        [DataMember] public string BarCode { get; set; }
        [DataMember] public EProductStatus ProductStatus { get; set; }
        [DataMember] public bool IsCustomStandardUnitSellPrice { get; set; }
        [DataMember] public decimal StandardUnitSellPrice { get; set; }
    }
}
