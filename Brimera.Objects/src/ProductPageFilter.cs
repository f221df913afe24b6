/*
 * Carries one serialized integer, ProductPageTypeValue, which starts at 0 and raises no
 * notification.
 */
#nullable enable

using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductPageFilter : BaseObject
    {
        public ProductPageFilter()
        {
        }
        [DataMember]
        public int ProductPageTypeValue {get; set;}
    }
}
