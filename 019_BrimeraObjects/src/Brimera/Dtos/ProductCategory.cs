using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// A category with its subcategories nested; SubCategories may be null or empty.
    /// </summary>
    [DataContract]
    public class ProductCategory
    {
        [DataMember]
        public string CategoryName
        {
            get;
            set;
        }

        [DataMember]
        public ProductSubCategory[] SubCategories
        {
            get;
            set;
        }

        [DataMember]
        public string BarCode
        {
            get;
            set;
        }

        [DataMember]
        public string ForeColor
        {
            get;
            set;
        }

        [DataMember]
        public string BackColor
        {
            get;
            set;
        }
    }
}
