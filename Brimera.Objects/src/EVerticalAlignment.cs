/*
 * Vertical alignments Top 0, Center 1 and Bottom 2, exchanged under the contract name
 * VerticalAlignment.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract(Name = "VerticalAlignment")]
    public enum EVerticalAlignment : int
    {
      
        [EnumMember]
        Top = 0,

        [EnumMember]
        Center = 1,

        [EnumMember]
        Bottom = 2
    }

}
