/*
 * Holds product search criteria as a data contract and converts them to and from JSON through
 * ObjectHelper. Deserialize checks for empty text first, so ObjectHelper only ever receives a
 * non-empty string, while Serialize hands the object to ObjectHelper unchanged. The members are
 * plain auto-properties with no logic or validation of their own. Strings, nullable booleans,
 * nullable enums and a nullable id can each be left unset independently of the others.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    /// <summary>
    /// Search criteria; each null member means no filtering on that field.
    /// </summary>
    [DataContract]
    public class ProductFilters
    {
        /// <summary>
        /// Empty or null input gives null rather than an empty filter, so callers must handle null.
        /// </summary>
        public static ProductFilters Deserialize(string productFiltersInJson)
        {
            // IsNullOrEmpty catches both null and "", so neither reaches ObjectHelper.
            if (!String.IsNullOrEmpty(productFiltersInJson))
            {
                return ObjectHelper.DeserializeObject<ProductFilters>(productFiltersInJson, true);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Serialize and Deserialize pass the same flag to ObjectHelper, so the two should stay
        /// paired when either changes.
        /// </summary>
        public static string Serialize(ProductFilters productFilters)
        {
            return ObjectHelper.SerializeObject(productFilters, true);
        }

        [DataMember]
        public string NameStartWith
        { get; set; }

        /// <summary>
        /// Nullable so that an unset criterion stays distinct from false; a plain bool would always
        /// carry a value.
        /// </summary>
        [DataMember]
        public Nullable<Boolean> IsReadBalanceRequired
        { get; set; }

        [DataMember]
        public Nullable<Boolean> IsBarCode
        { get; set; }

        [DataMember]
        public Nullable<Boolean> IsAdjectiveRequired
        { get; set; }

        [DataMember]
        public Nullable<Boolean> IsSetRequired
        { get; set; }

        [DataMember]
        public Nullable<Boolean> IsCompositionRequired
        { get; set; }

        [DataMember]
        public Nullable<Boolean> IsConfigurable
        { get; set; }

        [DataMember]
        public Nullable<Boolean> IsPrintLocationAffected
        { get; set; }

        [DataMember]
        public Nullable<Boolean> IsStockManagement
        { get; set; }

        /// <summary>
        /// Typed as EProductTypeFilter, a separate enum from the EProductType that ProductLine
        /// stores.
        /// </summary>
        [DataMember]
        public Nullable<EProductTypeFilter> ProductTypeFilter
        { get; set; }

        /// <summary>
        /// EPrintLocation is the flag set that ProductLine tests bit by bit, so this member can
        /// hold a combination of locations.
        /// </summary>
        [DataMember]
        public Nullable<EPrintLocation> PrintLocation
        { get; set; }

        [DataMember]
        public Nullable<Boolean> IsSideDishRequired
        { get; set; }

        [DataMember]
        public Nullable<Boolean> IsActive
        { get; set; }

        [DataMember]
        public string ProductCategoryNameStartWith
        { get; set; }

        [DataMember]
        public string ProductSubCategoryNameStartWith
        { get; set; }

        [DataMember]
        public string Keywords
        { get; set; }

        [DataMember]
        public string BarCode
        { get; set; }

        [DataMember]
        public string SupplierName
        { get; set; }

        [DataMember]
        public string BrandName
        { get; set; }

        [DataMember]
        public string SeasonName
        { get; set; }

        [DataMember]
        public string SeasonYear
        { get; set; }

        [DataMember]
        public string SizeName
        { get; set; }

        [DataMember]
        public string ColorName
        { get; set; }

        /// <summary>
        /// Nullable, so Guid.Empty is an actual value here and is not treated as unset.
        /// </summary>
        [DataMember]
        public Nullable<Guid> ProductId
        { get; set; }

        [DataMember]
        public string AccountingAccountGroupCode
        { get; set; }

        [DataMember]
        public Nullable<EProductPageType> ProductPageType
        { get; set; }

        [DataMember]
        public string GroupName
        { get; set; }

        [DataMember]
        public Nullable<Boolean> IsLesserThanMinStock
        { get; set; }
    }
}
