using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// Serialized by member name. Renaming a member breaks data already stored or exchanged.
/// </summary>
[DataContract(Name = "ProductType")]
public enum EProductType
{
    [EnumMember] Product = 0,
    [EnumMember] DiscountVoucher = 1,
    [EnumMember] SpecialOfferSet = 2,
    [EnumMember] SPSet = 3,
    [EnumMember] Package = 4,
    [EnumMember] LinkedSet = 5,
    [EnumMember] GiftCard = 6,
    [EnumMember] EcoPart = 7,
    [EnumMember] DirectSet = 8,
    [EnumMember] Composition = 9,
    // The name another version gives to a product sold as it is.
    DIRECT_SALE = Product,
    Service = Product,
    ServicesSet = DirectSet,
    // The names the line service of another version gives to the evolutive (SP) set, the linked
    // set and the package.
    EvolutiveFormula = SPSet,
    LinkedFormula = LinkedSet,
    TaltavelPackageSale = Package,
    // The back office's name for a product sold as it is.
    Item = Product,
    EProductType_Sale = Product,
    // The till's name for a special-offer set.
    Set = SpecialOfferSet,
    Stock = Product,
}

/// <summary>
/// Members 0 to 5 share their numbers with EProductType. 98 and 99 exist only for filtering and are
/// not product types.
/// </summary>
[DataContract(Name = "ProductTypeFilter")]
public enum EProductTypeFilter
{
    [EnumMember] Product = EProductType.Product, // 0
    [EnumMember] DiscountVoucher = EProductType.DiscountVoucher, // 1
    [EnumMember] SpecialOfferSet = EProductType.SpecialOfferSet, // 2
    /// <summary>
    /// These values are written as literals and must stay equal to the matching EProductType
    /// values.
    /// </summary>
    [EnumMember] SPSet = 3,
    [EnumMember] Package = 4,
    [EnumMember] LinkedSet = 5,

    [EnumMember] OnlyForSalesOrder = 99,
    [EnumMember] OnlyForSet = 98,
}
