/*
 * Horizontal text alignments, Left 0 through Stretch 3, exchanged under the data contract name
 * TextAlignment.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract(Name = "TextAlignment")]
    public enum ETextAlignment : int
    {
      
        [EnumMember]
        Left = 0,

        [EnumMember]
        Center = 1,

        [EnumMember]
        Right = 2,

        [EnumMember]
        Stretch = 3
    }

}
