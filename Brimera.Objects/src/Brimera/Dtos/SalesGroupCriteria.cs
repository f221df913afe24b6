namespace Brimera.Dtos
{
    /// <summary>
    /// Values are wire keys used to pick grouping; renaming them would break callers that send the
    /// strings.
    /// </summary>
    public static class SalesGroupCriteria
    {
        /// <summary>
        /// Critère de groupe: nom de produit
        /// </summary>
        public const string CRITERIA_PRODUCT_NAME = "productName";

        /// <summary>
        /// Critère de groupe: catégorie de produit
        /// </summary>
        public const string CRITERIA_PRODUCT_CATEGORY = "productCategory";

        /// <summary>
        /// Critère de groupe: sous-catégorie de produit
        /// </summary>
        public const string CRITERIA_PRODUCT_SUB_CATEGORY = "productSubCategory";

        /// <summary>
        /// Critère de groupe: famille de produit
        /// </summary>
        public const string CRITERIA_PRODUCT_FAMILY = "productFamily";

        /// <summary>
        /// Critère de groupe: zone de vente
        /// </summary>
        public const string CRITERIA_AREA = "area";

        /// <summary>
        /// Critère de groupe: opérateur
        /// </summary>
        public const string CRITERIA_USER = "user";

        /// <summary>
        /// Critère de groupe: chaine de vente
        /// </summary>
        public const string CRITERIA_CHANNEL = "channel";

        /// <summary>
        /// Critère de groupe: machine
        /// </summary>
        public const string CRITERIA_MACHINE = "machine";

        /// <summary>
        /// Critère de groupe: type de vente
        /// </summary>
        public const string CRITERIA_SALESTYPE_NAME = "salesType";
    }
}
