/*
 * How transferred configuration data is applied (merge, add, delete or foreign merge), serialized
 * as TransferConfigOption.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract(Name = "TransferConfigOption")]
    public enum ETransferConfigOption : int
    {
      
        [EnumMember]
        Merge = 0,

        [EnumMember]
        Add = 1,

        [EnumMember]
        Delete = 2,

        [EnumMember]
        ForeignMerge = 3
    }

}
