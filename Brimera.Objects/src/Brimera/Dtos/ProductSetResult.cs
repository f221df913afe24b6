/*
 * Data contract that wraps an array of ProductSet entries; the array is null until assigned.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductSetResult
    {
        [DataMember]
        public ProductSet[] ProductSets { get; set; }
    }
}
