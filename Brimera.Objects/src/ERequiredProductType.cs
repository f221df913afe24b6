/*
 * What a requirement targets: any product (0), one product, or a product category.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "RequiredProductType")]
public enum ERequiredProductType
{
    [EnumMember] All = 0,
    [EnumMember] Product = 1,
    [EnumMember] ProductCategory = 2,
}
