/*
 * Data-contract flag set for blobs: None is 0, and IsWebResource is bit 1.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "EBlobDataFlags")]
[Flags]
public enum EBlobDataFlags
{
    [EnumMember]
    None,
    [EnumMember]
    IsWebResource = 1
}
