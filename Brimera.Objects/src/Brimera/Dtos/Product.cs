/*
 * Describes a product as a data contract: identity, names and aliases, six separate prices, tax,
 * display colours, stock figures, required choices, modifiers, guest counting and external
 * references. Every property is a [DataMember] auto-property on a partial class deriving from
 * BaseObject, so other parts of the class may add members. This part holds no logic. Nullable
 * members such as TaxRate, IsActive, the stock quantities and GuestValue can be absent.
 * Non-nullable ones, such as the prices, read as 0 when unset.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public partial class Product : BaseObject
    {

        /// <summary>
        /// DataContractSerializer skips constructors when deserializing, so setup placed here would
        /// reach only objects built in code.
        /// </summary>
        public Product()
        {
        }

        /// <summary>
        /// Category and subcategory are referenced by name strings, not ids, so matching them to
        /// ProductCategory records goes by name.
        /// </summary>
        [DataMember]
        public string ProductCategoryName
        {
            get;
            set;
        }

        [DataMember]
        public string ProductSubCategoryName
        {
            get;
            set;
        }

        /// <summary>
        /// Guid.Empty for a product not yet stored.
        /// </summary>
        [DataMember]
        public System.Guid ProductId
        {
            get;
            set;
        }

        [DataMember]
        public string Code
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// UnitPrice and UnitPrice1 to UnitPrice5 are six independent non-nullable decimals. This
        /// type does not choose among them, and a price never set reads as 0, not as missing.
        /// </summary>
        [DataMember]
        public decimal UnitPrice
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPrice1
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPrice2
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPrice3
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPrice4
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPrice5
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
        public string BackColor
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

        /// <summary>
        /// TaxRate is a nullable double while the prices are decimal, so combining them needs an
        /// explicit conversion, and null means no rate was sent.
        /// </summary>
        [DataMember]
        public System.Nullable<double> TaxRate
        {
            get;
            set;
        }

        [DataMember]
        public string TaxCode
        {
            get;
            set;
        }

        /// <summary>
        /// A separate decimal from the six unit prices, non-nullable, so 0 when unset.
        /// </summary>
        [DataMember]
        public decimal SetUnitPrice
        {
            get;
            set;
        }

        /// <summary>
        /// A nullable bool with three states. A test such as IsActive == true treats null the same
        /// as false.
        /// </summary>
        [DataMember]
        public System.Nullable<bool> IsActive
        {
            get;
            set;
        }

        [DataMember]
        public int PrintLocation
        {
            get;
            set;
        }

        [DataMember]
        public string Family
        {
            get;
            set;
        }

        /// <summary>
        /// EcoPartDEEE and EcoPartDEA are non-nullable decimals that read as 0 when not sent.
        /// </summary>
        [DataMember]
        public decimal EcoPartDEEE
        {
            get;
            set;
        }

        [DataMember]
        public decimal EcoPartDEA
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so an unknown cost is null rather than 0.
        /// </summary>
        [DataMember]
        public decimal? UnitCostPriceTaxExcluding
        {
            get;
            set;
        }

        [DataMember]
        public string UnitCode
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as the EProductType enum here, whereas ProductLine.ProductType is a plain int, so
        /// copying between the two needs a cast.
        /// </summary>
        [DataMember]
        public EProductType ProductType
        {
            get;
            set;
        }

        [DataMember]
        public string ImageSource
        {
            get;
            set;
        }

        [DataMember]
        public bool IsFree
        {
            get;
            set;
        }

        [DataMember]
        public bool IsPriceRequired
        {
            get;
            set;
        }

        [DataMember]
        public bool IsSetOrComposition
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        //stock
        [DataMember]
        public System.Nullable<decimal> QtyInStock
        {
            get;
            set;
        }

        /// <summary>
        /// Stock figures are nullable: null means no figure was sent, which differs from 0 in
        /// stock.
        /// </summary>
        [DataMember]
        public System.Nullable<decimal> PendingOrderQty
        {
            get;
            set;
        }

        /// <summary>
        /// Three pairs of a required flag and a category name, one pair per adjective level.
        /// Nothing here checks that a category is given when its flag is true.
        /// </summary>
        [DataMember]
        public bool IsAdjectiveRequired
        {
            get;
            set;
        }

        [DataMember]
        public string AdjectiveCategory
        {
            get;
            set;
        }

        [DataMember]
        public bool IsAdjective2Required
        {
            get;
            set;
        }

        [DataMember]
        public string Adjective2Category
        {
            get;
            set;
        }

        [DataMember]
        public bool IsAdjective3Required
        {
            get;
            set;
        }

        [DataMember]
        public string Adjective3Category
        {
            get;
            set;
        }

        [DataMember]
        public string LongName
        {
            get;
            set;
        }

        [DataMember]
        public string CatalogDescription
        {
            get;
            set;
        }

        /// <summary>
        /// The side dish page is referenced by name, not by ProductPageId.
        /// </summary>
        [DataMember]
        public bool IsSideDishRequired
        {
            get;
            set;
        }

        [DataMember]
        public string SideDishProductPageName
        {
            get;
            set;
        }

        [DataMember]
        public string GroupName
        {
            get;
            set;
        }

        /// <summary>
        /// As with the side dish, the configuration group is referenced by a name string.
        /// </summary>
        [DataMember]
        public bool IsConfigurationRequired
        {
            get;
            set;
        }

        [DataMember]
        public string ConfigurationGroupName
        {
            get;
            set;
        }

        [DataMember]
        public bool InvisibleForAutoKb
        {
            get;
            set;
        }

        [DataMember]
        public string AccountingAccountGroupCode
        {
            get;
            set;
        }

        [DataMember]
        public string NameAlias1
        {
            get;
            set;
        }

        [DataMember]
        public string NameAlias2
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable bool, so null and false are distinct states.
        /// </summary>
        [DataMember]
        public bool? OffSales
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPricePerUnitCode
        {
            get;
            set;
        }

        /// <summary>
        /// The flag is non-nullable but GuestValue is nullable, so a product can be counted for
        /// guests with no value set.
        /// </summary>
        [DataMember]
        public bool IsUsedForGuestCount
        {
            get;
            set;
        }

        [DataMember]
        public int? GuestValue
        {
            get;
            set;
        }

        [DataMember]
        public int? AffectedLevel
        {
            get;
            set;
        }

        [DataMember]
        public string Capacity
        {
            get;
            set;
        }

        [DataMember]
        public bool? PrintProductVoucher
        {
            get;
            set;
        }

        [DataMember]
        public decimal? Duration
        {
            get;
            set;
        }

        [DataMember]
        public string Brand
        {
            get;
            set;
        }

        /// <summary>
        /// Supplier names as a string array, which may be null or empty.
        /// </summary>
        [DataMember]
        public string[] Suppliers
        {
            get;
            set;
        }

        [DataMember]
        public string UpcCode
        {
            get;
            set;
        }

        /// <summary>
        /// Each ProductModifier holds its own Products, so products nest. A product that reaches
        /// itself through its modifiers forms a cycle, which DataContractSerializer rejects unless
        /// reference preservation is enabled.
        /// </summary>
        [DataMember]
        public ProductModifier[] Modifiers
        {
            get;
            set;
        }

        /// <summary>
        /// An int, so sub-second times cannot be held; 0 when unset.
        /// </summary>
        [DataMember]
        public int PreparationTimeInS
        {
            get;
            set;
        }

        [DataMember]
        public int PreparedQty
        {
            get;
            set;
        }

        /// <summary>
        /// FidValue is nullable, so a product can carry no value at all.
        /// </summary>
        [DataMember]
        public int? FidValue
        {
            get;
            set;
        }

        [DataMember]
        public string ExternalRef
        {
            get;
            set;
        }

        [DataMember]
        public string ExternalRefAlt1
        {
            get;
            set;
        }

        [DataMember]
        public string Allergens
        {
            get;
            set;
        }

        /// <summary>
        /// IsReadBalanceRequired is a non-nullable flag, while Tare is a nullable int and can be
        /// absent even when the flag is set.
        /// </summary>
        [DataMember]
        public bool IsReadBalanceRequired
        {
            get;
            set;
        }

        [DataMember]
        public int? Tare
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a product may carry no modification date.
        /// </summary>
        [DataMember]
        public System.Nullable<System.DateTime> xModifiedDate
        {
            get;
            set;
        }
    }
}
