/*
 * Section of a text item (body, header or footer), serialized under the name TextItemSection.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract(Name = "TextItemSection")]
    public enum ETextItemSection : int
    {
      
        [EnumMember]
        Body = 0,

        [EnumMember]
        Header = 1,

        [EnumMember]
        Footer = 2
    }

}
