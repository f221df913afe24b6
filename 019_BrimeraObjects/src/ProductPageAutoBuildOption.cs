#nullable enable
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Options for building pages automatically from product categories or subcategories.
    /// </summary>
    [DataContract]
    public class ProductPageAutoBuildOption : BaseObject
    {
        public string?[] ProductCategoryNames;
        public Guid[] ProductSubCategoryId;
        public bool UseSubCategory;
        public EProductPageType ProductPageType;
        /// <summary>
        /// When true, existing pages are deleted before the build.
        /// </summary>
        public bool DeleteAllExistingPagesBeforeBuild;

        public ProductPageAutoBuildOption() 
        {
        }        
    }
}
