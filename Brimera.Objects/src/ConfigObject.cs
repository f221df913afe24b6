/*
 * Bundles a configuration transfer into one data contract. It holds arrays for each entity kind:
 * addresses from several owners, companies, business entities, POS machines, payment and tax
 * types, users and roles, sales locations, products and their pages, accounting data, people and
 * customers. It also holds version, product sequence and POS identity fields. Flags and Option
 * carry the transfer settings. The object goes to and from JSON through the static Serialize and
 * Deserialize helpers. No array is initialized, so a consumer must check each one for null before
 * use.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ConfigObject
    {
        #region Constructors

        /// <summary>
        /// Field initializers run before the constructor body, so ServerDate is set twice and the
        /// constructor's value is the one kept.
        /// </summary>
        public ConfigObject()
        {
            // DateTime.Now is local time, so both timestamps depend on the time zone of the
            // machine that creates the object.
            xModifiedDate = DateTime.Now;
            ServerDate = DateTime.Now;
        }

        #endregion

        #region Methods

        public static ConfigObject Deserialize(string config)
        {
            // Null or empty input returns null, not a default instance, so callers must check the
            // result before use.
            if (!string.IsNullOrEmpty(config))
            {
                return ObjectHelper.DeserializeObject<ConfigObject>(config, true);
            }

            return null;
        }

        public static string Serialize(ConfigObject config)
        {
            // Null handling is left to ObjectHelper, since a null config is passed through
            // unchecked.
            return ObjectHelper.SerializeObject(config, true);
        }
        #endregion

        #region Properties

        [DataMember]
        public DateTime ServerDate { get; set; } = DateTime.Now;

        [DataMember]
        public ETransferConfigDataFlag Flags { get; set; }

        [DataMember]
        public ETransferConfigOption Option { get; set; }

        /// <summary>
        /// Addresses arrive in four separate arrays grouped by owner (business entities, products,
        /// customers, companies), so one address type appears under several members.
        /// </summary>
        [DataMember]
        public Address[] AddressesFromBusinessEntities { get; set; }

        [DataMember]
        public Address[] AddressesFromProducts { get; set; }

        [DataMember]
        public Address[] AddressesFromCustomers { get; set; }

        [DataMember]
        public Company[] Companies { get; set; }

        [DataMember]
        public Address[] AddressesFromCompanies { get; set; }

        [DataMember]
        public CompanyAddress[] CompanyAddresses { get; set; }

        [DataMember]
        public BusinessEntityHeader[] BusinessEntityHeaders { get; set; }

        [DataMember]
        public BusinessEntity[] BusinessEntities { get; set; }

        [DataMember]
        public BusinessEntityAddress[] BusinessEntityAddresses { get; set; }

        [DataMember]
        public BusinessEntityFinancialPeriod[] BusinessEntityFinancialPeriods { get; set; }

        [DataMember]
        public PosMachine[] PosMachines { get; set; }

        [DataMember]
        public PosMachineProfil[] PosMachineProfils { get; set; }

        [DataMember]
        public SystemConfigurationState[] BusinessEntitySystemConfigurationStates { get; set; }

        [DataMember]
        public PaymentType[] PaymentTypes { get; set; }

        [DataMember]
        public Tax[] Taxes { get; set; }

        [DataMember]
        public SalesType[] SalesTypes { get; set; }

        [DataMember]
        public SpecialOffer[] SpecialOffers { get; set; }

        [DataMember]
        public User[] Users { get; set; }

        [DataMember]
        public Role[] Roles { get; set; }

        [DataMember]
        public SalesLocation[] SalesLocations { get; set; }

        [DataMember]
        public SalesLocationItem[] SalesLocationItems { get; set; }

        [DataMember]
        public SalesLocationDecoration[] SalesLocationDecorations { get; set; }

        [DataMember]
        public ProductCategory[] ProductCategories { get; set; }

        [DataMember]
        public ProductSubCategory[] ProductSubCategories { get; set; }

        [DataMember]
        public ProductColor[] ProductColors { get; set; }

        [DataMember]
        public ProductSize[] ProductSizes { get; set; }

        [DataMember]
        public Brand[] Brands { get; set; }

        [DataMember]
        public Supplier[] Suppliers { get; set; }

        [DataMember]
        public SupplierAddress[] SupplierAddresses { get; set; }

        [DataMember]
        public Recipe[] Recipes { get; set; }

        [DataMember]
        public Product[] Products { get; set; }

        [DataMember]
        public ProductSet[] ProductSets { get; set; }

        [DataMember]
        public ProductInStock[] ProductInStocks { get; set; }

        [DataMember]
        public ProductConfiguration[] ProductConfigurations { get; set; }

        [DataMember]
        public ProductSupplier[] ProductSuppliers { get; set; }

        [DataMember]
        public RecipeProduct[] RecipeProducts { get; set; }

        /// <summary>
        /// Pages and items each come in two arrays, one set from product sets and one from
        /// keyboards, so a consumer must read both pairs.
        /// </summary>
        [DataMember]
        public ProductPage[] ProductPagesFromSets { get; set; }

        [DataMember]
        public ProductItem[] ProductItemsFromSets { get; set; }

        [DataMember]
        public ProductPage[] ProductPagesFromKeyboards { get; set; }

        [DataMember]
        public ProductItem[] ProductItemsFromKeyboards { get; set; }
        [DataMember]
        public ProductSetPage[] ProductSetPages { get; set; }

        [DataMember]
        public AccountingJournal[] AccountingJournals { get; set; }

        [DataMember]
        public AccountingAccount[] AccountingAccounts { get; set; }

        [DataMember]
        public Adjective[] Adjectives { get; set; }

        [DataMember]
        public PreparedMessage[] PreparedMessages { get; set; }

        [DataMember]
        public Person[] People { get; set; }

        [DataMember]
        public PersonAddress[] PersonAddresses { get; set; }

        [DataMember]
        public Customer[] Customers { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public DateTime xModifiedDate { get; set; }

        [DataMember]
        public string ProductEpoch { get; set; }

        /// <summary>
        /// ProductSeq is a 64-bit number, while ProductEpoch beside it is kept as a string.
        /// </summary>
        [DataMember]
        public long ProductSeq { get; set; }

        [DataMember]
        public string BrimeraCode { get; set; }

        [DataMember]
        public string ServerPosMachine { get; set; }

        [DataMember]
        public string PosId { get; set; }

        #endregion
    }
}
