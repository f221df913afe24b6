/*
 * Bit flags that select which parts of the configuration data a transfer carries. The six base
 * bits are Products 1, Keyboards 2, SalesLocations 4, Customers 8, BusinessEntity 16 and
 * StockConfig 32, and 64 and 128 mark the big and small product data sets. Nearly every other name
 * is an alias of one of these bits or of All.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract(Name = "TransferConfigDataFlag")]
    [System.Flags]
    public enum ETransferConfigDataFlag : int
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Products = 1,

        [EnumMember]
        Keyboards = 2,

        [EnumMember]
        SalesLocations = 4,

        [EnumMember]
        Customers = 8,

        [EnumMember]
        BusinessEntity = 16,

        [EnumMember]
        StockConfig = 32,

        /// <summary>
        /// 65535 sets the low sixteen bits, so it also contains BigDataFlag, MinDataFlag and any
        /// bit up to 1 &lt;&lt; 15.
        /// </summary>
        [EnumMember]
        All = 65535,

        /// <summary>
        /// 31 = 1 + 2 + 4 + 8 + 16, which is every base flag except StockConfig (32).
        /// </summary>
        [EnumMember]
        AllExceptStock = 31,
        // Names another version gives to the data a change touches, joined to the part that
        // carries it: product data, keyboards, sales locations, business entity settings, stock.
        PRODUCT = Products,
        /// <summary>
        /// From here on, aliases add no new bit. Each one equals a base flag, so OR-ing Labels and
        /// Images still gives 1.
        /// </summary>
        Labels = Products,
        NamingInformation = Products,
        Images = Products,
        POSData = Products,
        STANDARD_ITEMS = Products,
        ProductPage = Keyboards,
        DisplayName = Keyboards,
        SalesTypeOptions = SalesLocations,
        User = BusinessEntity,
        Rights = BusinessEntity,
        ETCD_ROLES = BusinessEntity,
        SystemConfiguration = BusinessEntity,
        VoiceAssistantConfiguration = BusinessEntity,
        OptionsDataChanged = BusinessEntity,
        Suppliers = StockConfig,
        Brands = Products,
        Sets = Products,
        SalesTypes = SalesLocations,
        USER = BusinessEntity,
        Roles = BusinessEntity,
        Devices = BusinessEntity,
        StoreHardware = BusinessEntity,
        Prices = Products,
        SpecialOffers = Products,
        PaymentTypes = BusinessEntity,
        PaymentType = BusinessEntity,
        PaymentTypesFlag = BusinessEntity,
        Establishments = BusinessEntity,
        ZReport = BusinessEntity,
        CONFIG_DATA_ALL = All,
        OnlyBusinessEntity = BusinessEntity,
        ConfigData = BusinessEntity,
        SalesType = SalesLocations,
        SalesLocation = SalesLocations,
        Structure = SalesLocations,
        Colors = Products,
        ProductSizes = Products,
        PreparedMessage = Products,
        PreparedMessages = Products,
        ProductData = Products,
        In_ProductSizes = Products,
        Product = Products,
        PRODUITS_FULL = Products,
        MilaNorServerSystemConfigurationState = BusinessEntity,
        // Names the till's product import and machine refresh give.
        Full = All,
        ProductCatalog = Products,
        ProductImportConfig = Products,
        MachineConfigOptions = BusinessEntity,
        MachineConfigMailSender = BusinessEntity,
        // The group's product broadcast: the big and the small data sets.
        [EnumMember]
        BigDataFlag = 64,
        /// <summary>
        /// Bit 128. Like 64, it is already contained in All (65535).
        /// </summary>
        [EnumMember]
        MinDataFlag = 128,
    }
}
