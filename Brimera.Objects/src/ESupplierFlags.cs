/*
 * Supplier flags as bits; besides None, only bit 0x1 has a name.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "ESupplierFlags")]
[Flags]
public enum ESupplierFlags
{
    [EnumMember] None = 0,
    [EnumMember] UseCarreFatory = 0x1,
}
