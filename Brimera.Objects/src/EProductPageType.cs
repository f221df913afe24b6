using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// ProductModifier (26) sits between Alternate20 and Alternate21. AlternateN is N + 5 up to
/// Alternate20 and N + 6 from Alternate21. For example, Alternate21 is 27. The numbers cannot be
/// worked out from the names.
/// </summary>
[DataContract(Name = "ProductPageType")]
public enum EProductPageType
{
    [EnumMember] Standard = 0,
    [EnumMember] Set = 1,
    [EnumMember] SideDish = 2,
    [EnumMember] DiscountVoucher = 3,
    [EnumMember] WithOrWithout = 4,
    [EnumMember] InteractiveCatalog = 5,
    [EnumMember] Alternate1 = 6,
    [EnumMember] Alternate2 = 7,
    [EnumMember] Alternate3 = 8,
    [EnumMember] Alternate4 = 9,
    [EnumMember] Alternate5 = 10,
    [EnumMember] Alternate6 = 11,
    [EnumMember] Alternate7 = 12,
    [EnumMember] Alternate8 = 13,
    [EnumMember] Alternate9 = 14,
    [EnumMember] Alternate10 = 15,
    [EnumMember] Alternate11 = 16,
    [EnumMember] Alternate12 = 17,
    [EnumMember] Alternate13 = 18,
    [EnumMember] Alternate14 = 19,
    [EnumMember] Alternate15 = 20,
    [EnumMember] Alternate16 = 21,
    [EnumMember] Alternate17 = 22,
    [EnumMember] Alternate18 = 23,
    [EnumMember] Alternate19 = 24,
    [EnumMember] Alternate20 = 25,
    /// <summary>
    /// This value sits in the middle of the Alternate range. Moving it would renumber stored page
    /// types.
    /// </summary>
    [EnumMember] ProductModifier = 26,
    [EnumMember] Alternate21 = 27,
    [EnumMember] Alternate22 = 28,
    [EnumMember] Alternate23 = 29,
    [EnumMember] Alternate24 = 30,
    [EnumMember] Alternate25 = 31,
    [EnumMember] Alternate26 = 32,
    [EnumMember] Alternate27 = 33,
    [EnumMember] Alternate28 = 34,
    [EnumMember] Alternate29 = 35,
    [EnumMember] Alternate30 = 36,
    [EnumMember] Alternate31 = 37,
    [EnumMember] Alternate32 = 38,
    [EnumMember] Alternate33 = 39,
    [EnumMember] Alternate34 = 40,
    [EnumMember] Alternate35 = 41,
    [EnumMember] Alternate36 = 42,
    // Names another version gives to these page types.
    SetSelection = Set,
    Sidedish = SideDish,
    SpecialConfiguration1 = WithOrWithout,
    InteractiveCatalogue = InteractiveCatalog,
    ModifierGroup = ProductModifier,
    // The modifier groups are the pages of keyboard type.
    IdPOSKeyboard = ProductModifier,
    // Another version names the standard keyboard pages in one cycle (Default, Main1-6,
    // Additional1-6, Tools1-7, Functions1): its twenty pages after Default are Alternate1-20.
    StandardDefault = Standard,
    StandardMain1 = Alternate1,
    StandardMain2 = Alternate2,
    StandardMain3 = Alternate3,
    StandardMain4 = Alternate4,
    StandardMain5 = Alternate5,
    StandardMain6 = Alternate6,
    StandardAdditional1 = Alternate7,
    StandardAdditional2 = Alternate8,
    StandardAdditional3 = Alternate9,
    StandardAdditional4 = Alternate10,
    StandardAdditional5 = Alternate11,
    StandardAdditional6 = Alternate12,
    StandardTools1 = Alternate13,
    StandardTools2 = Alternate14,
    StandardTools3 = Alternate15,
    StandardTools4 = Alternate16,
    StandardTools5 = Alternate17,
    StandardTools6 = Alternate18,
    StandardTools7 = Alternate19,
    StandardFunctions1 = Alternate20,
    // The pages of a set, by their role in it.
    SetMain = Set,
    SetSub = Set,
    SetCompo = Set,
    SetSideDish = SideDish,
    SetProductModifier = ProductModifier,
    // The name the till gives to the standard keyboard.
    Common = Standard,
}
