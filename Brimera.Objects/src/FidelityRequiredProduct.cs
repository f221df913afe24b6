/*
 * Models one fidelity required-product rule, classed by which names are filled: a single product,
 * every product, or a category with optional subcategory; TargetMatches compares rules and
 * ToString gives a label.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public sealed class FidelityRequiredProduct
    {
        [DataMember]
        public string CategoryName { get; set; }

        [DataMember]
        public string SubCategoryName { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        /// <summary>
        /// A non-empty ProductName makes this a product rule even when category names are also set.
        /// </summary>
        public bool IsProductRequiredProductType => !string.IsNullOrEmpty(ProductName);

        public bool IsAllProductType => string.IsNullOrEmpty(CategoryName) && string.IsNullOrEmpty(SubCategoryName) && string.IsNullOrEmpty(ProductName);

        public bool IsCategoryRequiredProductType => !IsAllProductType && !IsProductRequiredProductType;

        public bool CategoryMatches(string categoryName, string subCategoryName)
        {
            // An empty SubCategoryName covers every subcategory, e.g. rule "Food"/"" matches
            // "Food"/"Fresh", while "Food"/"Dry" does not.
            return CategoryName == categoryName && (string.IsNullOrEmpty(SubCategoryName) || SubCategoryName == subCategoryName);
        }

        public bool TargetMatches(FidelityRequiredProduct target)
        {
            // Product rules never match here; an all-products rule matches any target.
            return IsAllProductType
                || (IsCategoryRequiredProductType && target.IsCategoryRequiredProductType && CategoryMatches(target.CategoryName, target.SubCategoryName));
        }

        public override string ToString()
        {
            if (IsProductRequiredProductType)
            {
                return ProductName;
            }
        
            if (IsAllProductType)
            {
                return "TOUT";
            }

            // E.g. "Food" and "Fresh" give "Food-Fresh".
            return string.IsNullOrEmpty(SubCategoryName) ? CategoryName : string.Format("{0}-{1}", CategoryName, SubCategoryName);
        }
    }
}
