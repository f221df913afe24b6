/*
 * Data contract for a named tax with a code and a numeric value stored as a double.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductTax
    {
        [DataMember]
        public string TaxName { get; set; }
        [DataMember]
        public string TaxCode { get; set; }
        [DataMember]
        public double TaxValue { get; set; }
    }
}
