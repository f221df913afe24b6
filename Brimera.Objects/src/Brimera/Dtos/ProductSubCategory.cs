/*
 * Serializable record of a product subcategory name, a bar code, and background and foreground
 * color strings.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductSubCategory
    {
        [DataMember]
        public string SubCategoryName { get; set; }
        [DataMember]
        public string BarCode { get; set; }
        [DataMember]
        public string BackColor { get; set; }
        [DataMember]
        public string ForeColor { get; set; }
    }
}
