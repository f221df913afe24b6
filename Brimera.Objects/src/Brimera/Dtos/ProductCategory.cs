using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// A category with its subcategories nested; SubCategories may be null or empty.
    /// </summary>
    [DataContract]
    public class ProductCategory : BaseObject
    {
        /// <summary>The all-zero Guid and this Name stand for "no category", as for ProductSubCategory.</summary>
        public static readonly System.Guid NoProductCategoryId = System.Guid.Empty;
        public const string NoProductCategoryName = "AUCUNE";
        /// <summary>The technical category of tax lines, kept out of the till's catalogue.</summary>
        public const string TaxesProductCategoryName = "TAXES";

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public System.Guid ProductCategoryId { get; set; }

        public string Name { get => CategoryName; set => CategoryName = value; }

        [DataMember]
        public string CategoryName { get; set { field = value; NotifyPropertyChanged(); } }

        [DataMember]
        public ProductSubCategory[] SubCategories
        {
            get;
            set;
        }

        [DataMember]
        public DateTime xModifiedDate { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string AccountingAccountGroupCode { get; set; }

        [DataMember]
        public string ExternalRef { get; set; }

        /// <summary>How the stock of the category's products is followed, 0 to 3.</summary>
        [DataMember]
        public int StockTrackingMode { get; set; }

        /// <summary>The "no category" marker goes by Name, as ProductSubCategory.IsNone does.</summary>
        public bool IsNone => Name == NoProductCategoryName;

        [DataMember]
        public string BarCode { get; set { field = value; NotifyPropertyChanged(); } }

        [DataMember]
        public string ForeColor { get; set { field = value; NotifyPropertyChanged(); } }

        [DataMember]
        public string BackColor { get; set { field = value; NotifyPropertyChanged(); } }

        /// <summary>Code of the blob holding the category's image.</summary>
        [DataMember]
        public string ImageSource { get; set { field = value; NotifyPropertyChanged(); } }
    }
}
