/*
 * Defines the numeric codes the application stores and exchanges for licensed features, connection
 * modes, user rights, screen sections, roles, languages and machine applications. Most enums are
 * [Flags] whose members are single bits, so a set of features or rights is the bitwise OR of its
 * members and is tested with & or HasFlag. In the DataContract enums only [EnumMember] members
 * carry names in the data contract; the unmarked aliases give extra names to the same numbers and
 * add no new value. Because aliases share values, Enum.ToString may return any of the names for a
 * value, so code should compare values, not strings.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.ApplicationObjects;

/// <summary>
/// Each feature is one bit from 1 (2^0) to 67108864 (2^26); for example a profile with a cash
/// drawer and a payment terminal is CashDrawer | Tpe = 4 + 8 = 12, and Null (0) means no feature.
/// </summary>
[DataContract(Name = "ProfilConfiguration")]
[Flags]
public enum EProfilConfiguration
{
    [EnumMember]
    Null = 0,
    [EnumMember]
    ClientServer = 1,
    [EnumMember]
    CustomerDisplay = 2,
    [EnumMember]
    CashDrawer = 4,
    [EnumMember]
    Tpe = 8,
    [EnumMember]
    KitchenPrinter = 16,
    [EnumMember]
    Map = 32,
    [EnumMember]
    StockManagement = 64,
    [EnumMember]
    BackOffice = 128,
    [EnumMember]
    DallasSystem = 256,
    [EnumMember]
    Log = 512,
    [EnumMember]
    CashCounter = 1024,
    [EnumMember]
    BarCodeReader = 2048,
    [EnumMember]
    Balance = 4096,
    [EnumMember]
    VoucherSystem = 8192,
    [EnumMember]
    CustomerAccountSystem = 16384,
    [EnumMember]
    BookingSystem = 32768,
    [EnumMember]
    SpecialOffers = 65536,
    [EnumMember]
    AdvancedProduct = 131072,
    [EnumMember]
    OrderFirst = 262144,
    [EnumMember]
    InstancesManagement = 524288,
    [EnumMember]
    BarDistribution = 1048576,
    [EnumMember]
    MultiBusiness = 2097152,
    [EnumMember]
    CashBook = 4194304,
    [EnumMember]
    PricingPlanning = 8388608,
    [EnumMember]
    WebStat = 16777216,
    [EnumMember]
    Cloud = 33554432,
    [EnumMember]
    CashOut = 67108864
}

/// <summary>
/// Repeats EProfilConfiguration's names and bit values from Null to CashOut, so those bits mean the
/// same feature in both enums, then adds four more bits up to GiftCard (2^30), still inside a
/// signed int.
/// </summary>
[DataContract(Name = "SystemConfiguration")]
[Flags]
public enum ESystemConfiguration
{
    [EnumMember]
    Null = 0,
    [EnumMember]
    ClientServer = 1,
    [EnumMember]
    CustomerDisplay = 2,
    [EnumMember]
    CashDrawer = 4,
    [EnumMember]
    Tpe = 8,
    [EnumMember]
    KitchenPrinter = 16,
    [EnumMember]
    Map = 32,
    [EnumMember]
    StockManagement = 64,
    [EnumMember]
    BackOffice = 128,
    [EnumMember]
    DallasSystem = 256,
    [EnumMember]
    Log = 512,
    [EnumMember]
    CashCounter = 1024,
    [EnumMember]
    BarCodeReader = 2048,
    [EnumMember]
    Balance = 4096,
    [EnumMember]
    VoucherSystem = 8192,
    [EnumMember]
    CustomerAccountSystem = 16384,
    [EnumMember]
    BookingSystem = 32768,
    [EnumMember]
    SpecialOffers = 65536,
    [EnumMember]
    AdvancedProduct = 131072,
    [EnumMember]
    OrderFirst = 262144,
    [EnumMember]
    InstancesManagement = 524288,
    [EnumMember]
    BarDistribution = 1048576,
    [EnumMember]
    MultiBusiness = 2097152,
    [EnumMember]
    CashBook = 4194304,
    /// <summary>
    /// A second name for bit 4194304; without [EnumMember] it adds no data-contract name, and
    /// HasFlag(TreasurerManager) tests the same bit as CashBook.
    /// </summary>
    TreasurerManager = CashBook,
    [EnumMember]
    PricingPlanning = 8388608,
    [EnumMember]
    WebStat = 16777216,
    [EnumMember]
    Cloud = 33554432,
    [EnumMember]
    CashOut = 67108864,
    [EnumMember]
    ReceiptPrinter = 134217728,
    [EnumMember]
    WebApi = 268435456,
    [EnumMember]
    CashAutomate = 536870912,
    [EnumMember]
    GiftCard = 1073741824,
    // Names another version gives to the features above.
    None = Null,
    /// <summary>
    /// Each alias tests the same bit as its target, e.g. PreparationScreen checks 16 just as
    /// KitchenPrinter does.
    /// </summary>
    CashDrawer1 = CashDrawer,
    StepVoucherSystem = VoucherSystem,
    TpeItf = Tpe,
    PreparationScreen = KitchenPrinter,
    CustomerScore = CustomerAccountSystem,
    CashTracer = CashCounter,
    AdvanceSalesOrder = OrderFirst,
}


/// <summary>
/// Not a Flags enum: a mode is one value, numbered in order from Local = 0 to HTTPClient = 6, and
/// every alias below resolves to one of those seven numbers.
/// </summary>
[DataContract(Name = "ApiConnectionMode")]
public enum EApiConnectionMode
{
    [EnumMember]
    Local,
    [EnumMember]
    WebApi,
    [EnumMember]
    Cloud,
    [EnumMember]
    Hub,
    /// <summary>
    /// The bypass mode: the settings keep it stored but read it back as Local.
    /// </summary>
    [EnumMember]
    Pc,
    /// <summary>A sent line is refused in this mode when the server does not answer.</summary>
    [EnumMember]
    Excluded,
    /// <summary>A local server reached without its web API (the account settings' unchecked box).</summary>
    [EnumMember]
    HTTPClient,
    // Names another version gives to these modes.
    Api = WebApi,
    BusinessCentral = Hub,
    // Names the till's login and settings screens give: the local mode first setup forces, the web
    // API mode, and the hub a pairing QR points at.
    LocalSQLLocalApi = Local,
    // The mode of a Peltarix pad, which reaches its host till's local API (RenriLiaIp).
    RemoteSQLLocalApi = Local,
    /// <summary>
    /// HTTPServer, RemoteSQLLocalWebApi and eApi all parse to 1, the WebApi mode, not to HTTPClient
    /// (6).
    /// </summary>
    HTTPServer = WebApi,
    RemoteSQLLocalWebApi = WebApi,
    eApi = WebApi,
    CarreHub = Hub,
    /// <summary>
    /// The fourth name for 0 beside Local, LocalSQLLocalApi and RemoteSQLLocalApi; Enum.Parse
    /// accepts any of them and returns the same value.
    /// </summary>
    LocalhostApi = Local
}


/// <summary>
/// Each right is one bit, so a user holding sales and the calculator has SalesManagement | Calc = 1
/// + 4096 = 4097.
/// </summary>
[DataContract(Name = "User_Application")]
[Flags]
public enum EUserApplication
{
    [EnumMember]
    Null = 0,
    [EnumMember]
    SalesManagement = 1,
    [EnumMember]
    EndOfServiceManagement = 2,
    [EnumMember]
    UserManagement = 4,
    [EnumMember]
    ProductManagement = 8,
    [EnumMember]
    TechAdmin = 16,
    [EnumMember]
    BusinessManagement = 32,
    /// <summary>
    /// Bits 64 and 128 keep their names and are part of ALL, so a user given ALL also holds them.
    /// </summary>
    [EnumMember]
    Retired40 = 64,
    [EnumMember]
    Retired80 = 128,
    [EnumMember]
    Quit = 256,
    [EnumMember]
    LogManagement = 512,
    [EnumMember]
    StockManagement = 1024,
    [EnumMember]
    CashCounter = 2048,
    [EnumMember]
    Calc = 4096,
    [EnumMember]
    CashDrawer = 8192,
    [EnumMember]
    IgnoreOutOfStockAction = 16384,
    /// <summary>
    /// The OR of all fifteen bits above, 32767 (2^15 - 1); a right added as a new bit is not part
    /// of ALL until it is ORed in here.
    /// </summary>
    [EnumMember]
    ALL = SalesManagement | EndOfServiceManagement | UserManagement | ProductManagement | TechAdmin | BusinessManagement | Retired40 | Retired80 | Quit | LogManagement | StockManagement | CashCounter | Calc | CashDrawer | IgnoreOutOfStockAction,
    // Names other versions give to these rights; the back office is the business management.
    Sales = SalesManagement, CanAccessSalesApps = SalesManagement,
    EoS = EndOfServiceManagement, CanAccessToEndOfServicesApp = EndOfServiceManagement,
    ManageUsers = UserManagement, CanMaintainUsers = UserManagement,
    ManageProducts = ProductManagement, CanMaintainProducts = ProductManagement,
    CanMaintainTech = TechAdmin,
    /// <summary>
    /// BackOffice here is bit 32 of the user rights, not the BackOffice bit of the configuration
    /// enums (128) or of ESystemOption (0x10).
    /// </summary>
    BusinessParameters = BusinessManagement, CanAccessToBusiness = BusinessManagement, BackOffice = BusinessManagement,
    CanQuit = Quit,
    LogConsult = LogManagement, CanConsultLogs = LogManagement,
    ManageStock = StockManagement, CanHowHisOwnStock = StockManagement,
    CanPutMoneyInOrOutOfTheCash = CashCounter,
    Calculator = Calc, CanAccessCalc = Calc,
    CanOpenCashDrawer = CashDrawer,
    CanIgnoreAllOutOfStock = IgnoreOutOfStockAction
}

/// <summary>
/// Screen sections as single bits from App (1) to UserRemoteRequest (4096).
/// </summary>
[DataContract(Name = "SystemSection")]
[Flags]
public enum ESystemSection
{
    [EnumMember]
    Null = 0,
    [EnumMember]
    App = 1,
    [EnumMember]
    ReferentialAdmin = 2,
    [EnumMember]
    LocalAdmin = 4,
    [EnumMember]
    ProductAdmin = 8,
    [EnumMember]
    Stock = 16,
    [EnumMember]
    Statistic = 32,
    [EnumMember]
    PreparationScreen = 64,
    [EnumMember]
    Manual = 128,
    [EnumMember]
    DataControl = 256,
    [EnumMember]
    MySales = 512,
    [EnumMember]
    MyCashIn = 1024,
    [EnumMember]
    UserStatistics = 2048,
    [EnumMember]
    UserRemoteRequest = 4096,
    /// <summary>
    /// All is 65535, the low 16 bits, so besides the thirteen named sections it also sets 8192,
    /// 16384 and 32768, which have no name; the OR of the named sections is 8191, so a value built
    /// only from named bits never equals All.
    /// </summary>
    [EnumMember]
    All = 65535
}

/// <summary>
/// Role attributes kept apart from the rights enums; without a DataContract attribute it has no
/// data-contract names.
/// </summary>
[Flags]
public enum ERoleBase
{
    Null = 0,
    IsHidden = 0x1,
    CanGetSalesCommission = 0x2,
}

/// <summary>
/// Not a Flags enum; members take the values 0 (Bar) to 11 (V8_C5) in declaration order, so a
/// member inserted before the end would renumber every member after it.
/// </summary>
[DataContract(Name = "BusinessProfil")]
public enum EBusinessProfil
{
    [EnumMember]
    Bar,
    [EnumMember]
    Restaurant,
    [EnumMember]
    Boutique,
    [EnumMember]
    Facturation,
    [EnumMember]
    PreparationScreen,
    [EnumMember]
    InteractiveCatalog,
    [EnumMember]
    Boulangerie,
    [EnumMember]
    RestaurantEncaissement,
    [EnumMember]
    MultiCaisses,
    [EnumMember]
    FastFood,
    [EnumMember]
    Caisse,
    [EnumMember]
    V8_C5
}

/// <summary>
/// Languages take the values 0 to 3 in declaration order; the aliases let Enum.Parse accept many
/// spellings, e.g. "fr_FR" and "Francais" both give French (0).
/// </summary>
public enum EAppLanguage
{
    French,
    English,
    Spanish,
    Deutsch,
    // The same languages under the names other versions give them.
    FR = French, fr = French, Fr = French, FrFr = French, fr_FR = French, FRENCH = French, Francais = French, FrenchLanguage = French, FrLanguage = French,
    /// <summary>
    /// Enum.Parse matches names case-sensitively unless told to ignore case, which is why FR, fr
    /// and Fr each need their own entry.
    /// </summary>
    EN = English, en = English, en_US = English, ENGLISH = English, Anglais = English, EnLanguage = English,
    ES = Spanish, es = Spanish, es_ES = Spanish, SPANISH = Spanish, Espagnol = Spanish, EsLanguage = Spanish,
    DE = Deutsch, de = Deutsch, de_DE = Deutsch, German = Deutsch, GERMAN = Deutsch, Allemand = Deutsch, DeLanguage = Deutsch,
    es_SP = Spanish,
}

/// <summary>
/// Role rights as bits; the values skip 0x8 to 0x80 and 0x1000, so no right uses those bits.
/// </summary>
[Flags]
public enum ERoleFlag1
{
    Null = 0,
    CanAccessToSalesApp = 0x1,
    CanAccessClosedSalesOrdersApp = 0x2,
    CanDoEndOfService = 0x4,
    CanAccessToCustomers = 0x100,
    CanCancelSalesOrder = 0x200,
    CanAccessToStatisticApp = 0x400,
    CanAccessToArchiveApp = 0x800,
    CanAccessToUserReport = 0x2000,
    CanCreateLost = 0x4000,
    /// <summary>Set in the back office's role form (end of service); nothing on the till reads it yet.</summary>
    CanCreateNegativeReceipts = 0x8000,
    /// <summary>With role security on, lets a user see every user's closed sales on the till.</summary>
    ClosedSalesOrdersAllUsers = 0x10000,
    // Names another version gives to these rights.
    CanAccessToClosedSalesOrdersApp = CanAccessClosedSalesOrdersApp,
    SalesOrderVoid = CanCreateLost,
    HistoryManagement = CanAccessToStatisticApp,
    CustomerManagement = CanAccessToCustomers,
    CashDrawerCountEnd = CanDoEndOfService,
    /// <summary>
    /// ClosedSalesOrders and CanAccessToClosedSalesOrdersApp both test 0x2, not
    /// ClosedSalesOrdersAllUsers (0x10000).
    /// </summary>
    ClosedSalesOrders = CanAccessClosedSalesOrdersApp,
}

/// <summary>
/// Per-sales-type rights, one bit each up to SeeKitchenHistory (0x40000000); there is no zero
/// member, so a role with none of these rights prints as "0".
/// </summary>
[Flags]
public enum ESalesTypeRoleFlag1
{
    CanOrder                              = 0x00000001,
    CanCashIn                             = 0x00000002,
    CanPrintProof                         = 0x00000004,
    CanTransferLocation                   = 0x00000010,
    CanPrintReceipt                       = 0x00000040,
    CanDiscount                           = 0x00000200,
    CanSetNegativePrice                   = 0x00000400,
    CanForceValidFid                      = 0x00001000,
    CanModifySalesOrderAfterNote          = 0x00004000,
    CanSplitSalesOrder                    = 0x00008000,
    CanModifySalesOrderDetail             = 0x00010000,
    CanCancelAfterSend                    = 0x00040000,
    CanCancelBeforeSend                   = 0x00080000,
    CanDeleteSalesOrderDetail             = 0x00100000,
    CanFree                               = 0x00200000,
    CanFixPayment                         = 0x00400000,
    CanCancelSalesOrder                   = 0x00800000,
    CanSplitSalesOrderDetail              = 0x01000000,
    CanChangeSendStaus                    = 0x02000000,
    CanRePrintLastReceipt                 = 0x04000000,
    CanCancelAfterNote                    = 0x08000000,
    CanPrintNote                          = 0x10000000,
    AutoApprouval                         = 0x20000000,
    SeeKitchenHistory                     = 0x40000000,
    // Names another version gives to these rights.
    SalesOrderViewCash = CanCashIn,
    SalesOrderViewTicket = CanPrintProof,
    SalesOrderViewSplit = CanSplitSalesOrder,
    /// <summary>
    /// Both discount views map to the single CanDiscount bit (0x200), so they cannot be granted
    /// separately.
    /// </summary>
    SalesOrderDetailChangeDiscountViewPercent = CanDiscount,
    SalesOrderDetailChangeDiscountViewCash = CanDiscount,
    SalesOrderDetailReduceAfterSend = CanCancelAfterSend,
    SalesOrderDetailReduceBeforeSend = CanCancelBeforeSend,
    SalesOrderDetailReduceAfterPrint = CanCancelAfterNote,
    SalesOrderDetailChangeFreeViewTicket = CanFree,
    SalesOrderDeleteAll = CanCancelSalesOrder,
    SalesOrderPaymentViewTicket = CanRePrintLastReceipt,
    SalesOrderPrintNote = CanPrintNote,
    CanCancelSalesOrderNote = CanCancelSalesOrder,
    // Names the till's order, pad and closed-ticket screens give to these rights.
    Sale = CanOrder,
    Server = CanOrder,
    Payment = CanCashIn,
    Discount = CanDiscount,
    AutoriserDonnerRemise = CanDiscount,
    POSApplyDiscount = CanDiscount,
    HavePermissionToChangeLineItemPriceDiscount = CanDiscount,
    /// <summary>
    /// IsDiscountDeniedForItem and IsFreeDeniedForItem test the same bits as CanDiscount (0x200)
    /// and CanFree (0x200000).
    /// </summary>
    IsDiscountDeniedForItem = CanDiscount,
    Free = CanFree,
    AutoriserOffrir = CanFree,
    HavePermissionToChangeToFreeProduct = CanFree,
    IsFreeDeniedForItem = CanFree,
    ReprintLastInvoice = CanRePrintLastReceipt,
    ReprintUsingReceipt = CanRePrintLastReceipt,
    Accounting = CanPrintProof,
    ModifiedTicketVAT = CanPrintProof,
    CanChangeToTable = CanTransferLocation,
    ChangeSalesTypeRight = CanTransferLocation,
    /// <summary>
    /// POSApplyPriceChange is also 0x200, so price changes and discounts share one bit.
    /// </summary>
    POSApplyPriceChange = CanDiscount,
}

/// <summary>
/// License options with their own bit layout: the same feature names sit on other bits than in
/// ESystemConfiguration, e.g. KitchenPrinter is 0x02 here but 16 there, so casting a value from one
/// enum to the other changes what its bits mean.
/// </summary>
[Flags]
public enum ESystemOption
{
    /// <summary>
    /// Null gets 0 implicitly as the first member; 0x400 is skipped, so no option uses that bit.
    /// </summary>
    Null,
    ClientServer = 0x01,
    KitchenPrinter = 0x02,
    StockManagement = 0x04,
    Tpe = 0x08,
    BackOffice = 0x10,
    BookingSystem = 0x20,
    CashCounter = 0x40,
    Log = 0x80,
    Map = 0x100,
    ManualLicence = 0x200,
    BarCodeReader = 0x800,
    Balance = 0x1000,
    VoucherSystem = 0x2000,
    CustomerAccountSystem = 0x4000,
    SpecialOffersSystem = 0x8000,
    BarDistribution = 0x10000,
    CashAutomate = 0x20000,
    CashBook = 0x40000,
    Cloud = 0x80000,
    BusinessInOutWorkBook = 0x100000,
    InvoiceSystem = 0x200000,
    ChangeBrimeraCode = 0x400000,
    CheckBusinessIdentity = 0x800000,
    IsUltimate = 0x1000000,
    IgnoreGetLicence = 0x2000000,
    Kiosk = 0x4000000,
    Giftcard = 0x8000000,
}

/// <summary>
/// Full is int.MaxValue, every bit but the sign bit, so Full.HasFlag(BackOffice) and
/// Full.HasFlag(Z) are both true, as HasFlag would be for any further positive bit.
/// </summary>
[Flags]
public enum EMachineRole
{
    None = 0,
    BackOffice = 1 << 0,
    Z = 1 << 1,
    Full = int.MaxValue
}

/// <summary>
/// Same shape as EMachineRole: MonoZ = 1, MultiZ = 2, and Full (int.MaxValue) contains both.
/// </summary>
[Flags]
public enum EProfilApplication
{
    None = 0, 
    MonoZ = 1 << 0, 
    MultiZ = 1 << 1,
    Full = int.MaxValue
}

/// <summary>
/// Applications a POS machine may run, one bit each from 1 to 1024; a machine with the POS and
/// kiosk management apps has PosApp | KioskManagementApp = 257.
/// </summary>
[Flags]
public enum EPosMachineApplication1
{
    Null = 0,
    PosApp = 1,
    UserAdminApp = 2,
    ProductAdminApp = 4,
    CustomerManagementApp = 8,
    DevelopperApp = 16,
    CashCounterApp = 32,
    TimeTrackingForUserApp = 64,
    TimeTrackingForManagerApp = 128,
    KioskManagementApp = 256,
    PadManagementApp = 512,
    TabManagementApp = 1024,
}
