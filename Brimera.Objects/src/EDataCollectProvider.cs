/*
 * Data-contract data collect providers: Precia is 0 and the default value, and Exa is 1.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "DataCollectProvider")]
public enum EDataCollectProvider
{
    [EnumMember]
    Precia,
    [EnumMember]
    Exa    
}
