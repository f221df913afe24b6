/*
 * A keyboard as a data contract: an index, a name and an array of ProductPage entries. Each page
 * carries its own PageIndex and items.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductKeyboard
    {
        public ProductKeyboard()
        {
        }

        [DataMember]
        public int Index
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public ProductPage[] ProductPages
        {
            get;
            set;
        }
    }
}
