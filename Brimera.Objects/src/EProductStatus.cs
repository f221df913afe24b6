using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The default value 0 is Pending.
/// </summary>
[DataContract(Name = "ProductStatus")]
public enum EProductStatus
{
    [EnumMember] Pending = 0,
    [EnumMember] Locked = 1,
    [EnumMember] Deactivated = 2,
    [EnumMember] LockedChangeName = 3,
    // Names another version gives to a product taken off sale.
    Removed = Deactivated,
    Historic = Deactivated,
    Obsolete = Deactivated,
    Archived = Deactivated,
    STATUS_PENDING = Pending,
    // Names the till's screens give: a product not yet locked by a sale may still be deleted, and
    // one taken off sale is neither shown nor offered.
    Active = Pending,
    Deleted = Deactivated,
    EProductStatus_Deleted = Deactivated,
    Hidden = Deactivated,
    NotAvailable = Deactivated,
}
