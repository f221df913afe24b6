using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The default value 0 is Null, meaning no level, which is not Normal.
/// </summary>
[DataContract(Name = "StockLevel")]
public enum EStockLevel
{
    [EnumMember] Null = 0,
    [EnumMember] Normal = 1,
    [EnumMember] Low = 2,
    [EnumMember] OutOfStock = 3,
    // Names the modifier screens give: no stock kept, none left, enough.
    Unknown = Null,
    Unmanaged = Null,
    Critical = OutOfStock,
    Ok = Normal,
}
