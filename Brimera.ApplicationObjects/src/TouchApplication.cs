/*
 * Describes one touch-screen application entry as a data contract and holds the process-wide
 * static tables that go with it. Each instance carries a name, a code, colors, a page/row/column
 * position, access and enablement flags and several system enum values. Only the members marked
 * DataMember take part in serialization. Two enum-typed properties are views over int fields, so
 * the serialized form holds plain integers. The static part holds a product name, demo-mode
 * settings, one shared list of applications and a long set of string code values for applications,
 * screens and admin functions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.ApplicationObjects
{
    /// <summary>
    /// Only members tagged DataMember are serialized. SaveForeColor, the two enum views and every
    /// static field are left out. DataContractSerializer does not run constructors when it rebuilds
    /// an instance.
    /// </summary>
    [DataContract]
    public class TouchApplication
    {
        /// <summary>
        /// Chains to the flag constructor with true, so both constructors finish with the same
        /// default colors.
        /// </summary>
        public TouchApplication() : this(true)
        {
        }

        /// <summary>
        /// Gives every object built in code a transparent background and black text before the
        /// caller assigns anything.
        /// </summary>
        public TouchApplication(bool addToSingleton)
        {
            // These defaults hold only for objects created through a constructor. A deserialized
            // instance gets the colors stored in the data, or null when the data has none.
            BackColor = "Transparent";
            ForeColor = "Black";
        }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Free-form string with no uniqueness or format check in this class, so two instances may
        /// carry the same code.
        /// </summary>
        [DataMember]
        public string Code { get; set; }

        /// <summary>
        /// Backing field for BackColor. The property adds no validation, so any string, including
        /// null or an unknown color name, is stored and returned as given.
        /// </summary>
        private string _BackColor;

        [DataMember]
        public string BackColor
        {
            get
            {
                return _BackColor;
            }
            set
            {
                _BackColor = value;
            }
        }

        /// <summary>
        /// Kept the same way as _BackColor: whatever is assigned is stored and returned unchanged.
        /// </summary>
        private string _ForeColor;

        [DataMember]
        public string ForeColor
        {
            get
            {
                return _ForeColor;
            }
            set
            {
                _ForeColor = value;
            }
        }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Page, Row and Column are plain ints with no range checks. A new instance starts with all
        /// three at zero, and negative values are accepted as they are.
        /// </summary>
        [DataMember]
        public int Page { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public int Row { get; set; }

        [DataMember]
        public int Column { get; set; }

        [DataMember]
        public string ImageSource { get; set; }

        [DataMember]
        public string AccessRole { get; set; }

        /// <summary>
        /// The four flags start false on a new instance, so IsEnabled reads false until a caller
        /// sets it.
        /// </summary>
        [DataMember]
        public bool IsBasic { get; set; }

        [DataMember]
        public bool IsDeblocked { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public bool IsPrimary { get; set; }

        /// <summary>
        /// The four system enum properties start at the enum value zero, whether or not that enum
        /// names a zero member.
        /// </summary>
        [DataMember]
        public ESystemConfiguration SystemConfiguration { get; set; }

        [DataMember]
        public ESystemOption SystemOption { get; set; }

        [DataMember]
        public ESystemSection SystemSection { get; set; }

        [DataMember]
        public EUserApplication UserApplication { get; set; }

        /// <summary>
        /// Serialized integer behind ProfilApplication. Because the enum view is not a DataMember,
        /// this int is the form that is stored and exchanged.
        /// </summary>
        [DataMember]
        public int ProfilApplicationValue { get; set; }

        /// <summary>
        /// Casts in both directions with no check. A stored value of, say, 42 comes back as
        /// (EProfilApplication)42 even if no member has that value, so callers that need a named
        /// member must test it themselves.
        /// </summary>
        public EProfilApplication ProfilApplication
        {
            get
            {
                return (EProfilApplication)ProfilApplicationValue;
            }
            set
            {
                ProfilApplicationValue = (int)value;
            }
        }

        /// <summary>
        /// Serialized integer behind MachineRole; only this int survives a serialization round
        /// trip.
        /// </summary>
        [DataMember]
        public int MachineRoleValue { get; set; }

        /// <summary>
        /// Same unchecked cast pattern as ProfilApplication: any int round-trips, named member or
        /// not.
        /// </summary>
        public EMachineRole MachineRole
        {
            get
            {
                return (EMachineRole)MachineRoleValue;
            }
            set
            {
                MachineRoleValue = (int)value;
            }
        }

        /// <summary>
        /// Public mutable static, not const, so every reader gets the current value at run time,
        /// and any assignment is seen process-wide.
        /// </summary>
        public static string ProductName = "RenriLia";

        /// <summary>
        /// Starts false and is a plain writable field, so switching demo mode is a single
        /// assignment with no checks in this class.
        /// </summary>
        public static bool IsDemoMode = false;

        /// <summary>
        /// Sample identity values kept next to the demo switch. They are ordinary writable strings
        /// with no format validation.
        /// </summary>
        public static string DemoName = "CARRE DEMO";

        public static string DemoAltId1 = "1234567889012";

        public static string DemoAltId2 = "AZE1234";

        public static string DemoAltId3 = "FR123456789";

        public static string DemoAddressLine1 = "4 RUE DU CARRÉPOS";

        /// <summary>
        /// Built with bitwise OR, so the enum is used as a set of flags. For any listed option with
        /// a nonzero value, such as Map, a test like (DemoSystemOptions &amp; ESystemOption.Map) !=
        /// 0 is true.
        /// </summary>
        public static ESystemOption DemoSystemOptions
            = ESystemOption.ClientServer
            | ESystemOption.KitchenPrinter
            | ESystemOption.StockManagement
            | ESystemOption.BackOffice
            | ESystemOption.CashCounter
            | ESystemOption.Log
            | ESystemOption.Map
            | ESystemOption.BarCodeReader
            | ESystemOption.VoucherSystem
            | ESystemOption.CustomerAccountSystem;

        /// <summary>
        /// Not a DataMember, so its value is lost in a serialize/deserialize round trip. The class
        /// only stores what callers assign.
        /// </summary>
        public string SaveForeColor { get; set; }

        /// <summary>
        /// One list shared by the whole process, created when the type is first used. List&lt;T&gt;
        /// has no internal locking, so code that writes to it from several threads must synchronize
        /// itself.
        /// </summary>
        public static List<TouchApplication> TouchApplications = new List<TouchApplication>();

        /// <summary>
        /// String code values. Several differ from their field name: KioskCode holds "Kiosk", while
        /// CashAutomateAdminCode keeps the "Code" suffix in its value. Callers must use the field,
        /// not a string derived from its name.
        /// </summary>
        public static string KioskCode = "Kiosk";

        public static string ThumbnailLibraryCode = "ThumbnailLibrary";

        public static string ImageLibraryCode = "ImageLibrary";

        public static string LabelLibraryCode = "LabelLibrary";

        public static string CashAutomateAdminCode = "CashAutomateAdminCode";

        public static string WebApiAdminCode = "WebApiAdminCode";

        public static string WebApiV2AdminCode = "WebApiV2AdminCode";

        public static string MyCashInCode = "MyCashInCode";

        public static string UsersSalesCode = "UsersSalesCode";

        public static string MyXSalesCode = "MyXSalesCode";

        public static string MyArchiveSalesCode = "MyArchiveSalesCode";

        public static string PricingPlanningAdminCode = "PricingPlanningAdminCode";

        public static string CarreWebStatAdminCode = "CarreWebStatAdminCode";

        public static string CashOutStatisticCode = "CashOutStatistic";

        public static string GiftCardManagerCode = "GiftCardManagerCode";

        public static string TreasuryCode = "TreasuryCode";

        public static string MultiBusinessHomeCode = "MultiBusinessHomeCode";

        public static string VariantProductAdminCode = "VariantProductAdminCode";

        public static string FidelityAdminCode = "FidelityAdminCode";

        public static string BarDistributionAdminCode = "BarDistributionAdminCode";

        public static string BarDistributionManagementCode = "BarDistributionManagementCode";

        public static string LogInCode = "LogInCode";

        public static string FiscalArchiveReaderCode = "FiscalArchiveReaderCode";

        public static string StartInstancesAppCode = "StartInstancesAppCode";

        /// <summary>
        /// string == and Equals compare ordinally, so case and spelling matter:
        /// "BrimeraCloudBackEnd" and "brimeracloudbackend" are different values.
        /// </summary>
        public static string BrimeraCloudBackEndCode = "BrimeraCloudBackEnd";

        public static string BrimeraCloudArchiveCode = "BrimeraCloudArchive";

        public static string ClientPosMachineManagementCode = "ClientPosMachineManagement";

        public static string KioskMachineManagementCode = "KioskMachineManagement";

        public static string TabMachineManagementCode = "TabMachineManagement";

        public static string MobileMachineManagementCode = "MobileMachineManagement";

        public static string InstancesManagementCode = "InstancesManagement";

        public static string StockMovementCode = "StockMovement";

        public static string StockManagementCode = "StockManagement";

        public static string StockInventoryCode = "StockInventory";

        public static string StockWriteProductionCode = "StockWriteProduction";

        public static string StockProductionOrderCode = "StockProductionOrder";

        public static string StockRefillOrderCode = "StockRefillOrder";

        public static string StockSupplierOrderCode = "StockSupplierOrder";

        public static string StockSupplierReceiptCode = "StockSupplierReceipt";

        public static string RecipeCode = "Recipe";

        public static string RemoteControlCode = "RemoteControlCode";

        public static string RemoteControlTeamViewerCode = "RemoteControlTeamViewerCode";

        public static string RemoteControlAnyDeskCode = "RemoteControlAnyDeskCode";

        public static string RemoteControlCustomCode = "RemoteControlCustomCode";

        public static string HomeCode = "HomeCode";

        public static string ArchiveServerCode = "ArchiveServer";

        public static string CloudUsersCode = "CloudUsers";

        public static string NoteMaidCode = "NoteMaid";

        public static string InteractiveCatalogCode = "InteractiveCatalog";

        /// <summary>
        /// Screen codes carry numeric prefixes, so an ordinal sort orders them by prefix:
        /// "01Bar1Screen" comes before "05Kitchen1Screen", which comes before "16FinishingScreen".
        /// </summary>
        public static string Bar1ScreenCode = "01Bar1Screen";

        public static string Bar2ScreenCode = "02Bar2Screen";

        public static string Bar3ScreenCode = "03Bar2Screen";

        public static string Bar4ScreenCode = "04Bar4Screen";

        public static string Kitchen1ScreenCode = "05Kitchen1Screen";

        public static string Kitchen2ScreenCode = "06Kitchen2Screen";

        public static string Kitchen3ScreenCode = "07Kitchen3Screen";

        public static string Kitchen4ScreenCode = "08Kitchen4Screen";

        public static string Prepa1ScreenCode = "09Prepa1Screen";

        public static string Prepa2ScreenCode = "10Prepa2Screen";

        public static string Prepa3ScreenCode = "11Prepa3Screen";

        public static string Prepa4ScreenCode = "12Prepa4Screen";

        public static string AllPreparationScreenCode = "14AllPreparationScreen";

        public static string LastStepPreparationScreenCode = "15LastStepPreparationScreen";

        public static string FinishingScreenCode = "16FinishingScreen";

        /// <summary>
        /// Under ordinal sorting, "999CustomerPreparationScreen" comes before
        /// "99ProductPreparationScreen". Both start with "99", and the third character '9' is lower
        /// than 'P'.
        /// </summary>
        public static string ProductPreparationScreenCode = "99ProductPreparationScreen";

        public static string CustomerPreparationScreenCode = "999CustomerPreparationScreen";

        public static string TechAdminCode = "TechAdminCode";

        public static string LostStatisticsCode = "LostStatistics";

        public static string BackOfficeCode = "BackOffice";

        public static string XSalesDashBoardCode = "XSalesDashBoard";

        public static string XUserSalesStatisticCode = "XUserSalesStatistic";

        public static string DashBoardStatisticCode = "DashBoardStatistic";

        public static string BusinessInOutReportCode = "BusinessInOutReport";

        public static string BillDocumentListCode = "BillDocumentList";

        public static string BusinessDataExplorerCode = "BusinessDataExplorer";

        public static string AnomaliesViewerCode = "AnomaliesViewer";

        public static string SalesStatisticCode = "SalesStatistic";

        public static string ScoringManagerCode = "ScoringManager";

        public static string FiscalDateToDateStatisticCode = "FiscalDateToDateStatistic";

        public static string UserStatisticsCode = "UserStatisticsCode";

        public static string PreparationScreenCode = "PreparationScreen";

        public static string PreparationPrinterClaimScreenCode = "PreparationPrinterClaimScreen";

        public static string PreparationPrinterOrderScreenCode = "PreparationPrinterOrderScreen";

        public static string PreparationPlanifiedProductionScreenCode = "PreparationPlanifiedProductionScreen";

        public static string CustomerScreenCode = "CustomerScreen";

        public static string CustomerOrdersCode = "CustomerOrders";

        /// <summary>
        /// Nothing in this class checks these values for uniqueness. Two fields holding the same
        /// string could not be told apart by value.
        /// </summary>
        public static string EndOfServiceGlobalCode = "EndOfServiceGlobalCode";

        public static string EndOfServicePosMachineCode = "EndOfServicePosMachine";

        public static string EndOfServiceCode = "EndOfService";

        public static string PointOfSaleCode = "PointOfSale";

        public static string PointOfSaleAppCode = "PointOfSaleApp";

        public static string CurrentSalesOrderPrintingCode = "CurrentSalesOrderPrinting";

        public static string CashCounterCode = "CashCounter";

        public static string QuitCode = "Quit";

        public static string VirtualKeyboardCode = "VirtualKeyboard";

        public static string AccountingExportCode = "AccountingExport";

        public static string BusinessEntitySalesCode = "BusinessEntitySales";

        public static string LogCode = "Log";

        public static string CashDrawerCode = "CashDrawer";

        public static string CalcCode = "Calc";

        public static string VoucherSystemCode = "VoucherSystem";

        public static string ProductVoucherSystemCode = "ProductVoucherSystemCode";

        public static string GlobalVoucherSystemCode = "GlobalVoucherSystem";

        public static string AddProductWizardCode = "AddProductWizard";

        public static string ProductsOpeAdminCode = "ProductsOpeAdmin";

        public static string StandardProductPageOpeAdminCode = "StandardProductPageOpeAdmin";

        public static string ProductListOpeAdminCode = "ProductListOpeAdmin";

        public static string ProductSetListOpeAdminCode = "ProductSetListOpeAdmin";

        public static string ProductCompositionListOpeAdminCode = "ProductCompositionListOpeAdmin";

        /// <summary>
        /// Suffixes are not uniform. SideDishProductPageOpeAdminCode holds
        /// "SideDishProductPageOpeAdmin", while ModifierProductPageOpeAdminCode keeps "Code" at the
        /// end of its value, so values cannot be rebuilt by trimming the field name.
        /// </summary>
        public static string SideDishProductPageOpeAdminCode = "SideDishProductPageOpeAdmin";

        public static string ModifierProductPageOpeAdminCode = "ModifierProductPageOpeAdminCode";

        public static string FactoryMessageListOpeAdminCode = "FactoryMessageListOpeAdmin";

        public static string ProductGoodListOpeAdminCode = "ProductGoodListOpeAdmin";

        public static string ProductCategoryListOpeAdminCode = "ProductCategoryListOpeAdminCode";

        public static string ProductLinkedSetOpeAdminCode = "ProductLinkedSetOpeAdminCode";

        public static string ProductPackageOpeAdminCode = "ProductPackageOpeAdminCode";

        public static string ProductSPSetOpeAdminCode = "ProductSPSetOpeAdminCode";

        public static string ProductSpecialOfferSetOpeAdminCode = "ProductSpecialOfferSetOpeAdmin";

        public static string FullBackupAdminCode = "FullBackupAdmin";

        public static string HealthStatusAdminCode = "HealthStatusAdmin";

        public static string TrainingModeCode = "TrainingMode";

        public static string CommentsOpeAdminCode = "CommentsOpeAdmin";

        public static string SalesMapOpeAdminCode = "SalesMapOpeAdmin";

        public static string CustomerDisplayOpeAdminCode = "CustomerDisplayOpeAdmin";

        public static string BalanceOpeAdminCode = "BalanceOpeAdmin";

        public static string BarCodeReaderOpeAdminCode = "BarCodeReaderOpeAdmin";

        /// <summary>
        /// Field names and values can also differ in the middle: CashDrawerAdminCode holds
        /// "CashDrawerOpeAdmin", and ReceiptPrinterAdminCode holds "ReceiptPrinterOpeAdmin".
        /// </summary>
        public static string CashDrawerAdminCode = "CashDrawerOpeAdmin";

        public static string ReceiptPrinterAdminCode = "ReceiptPrinterOpeAdmin";

        public static string TpeOpeAdminCode = "TpeOpeAdmin";

        public static string DallasSytemOpeAdminCode = "DallasSytemOpeAdmin";

        public static string CompositionsOpeAdminCode = "CompositionsOpeAdmin";

        public static string SpecialOffersOpeAdminCode = "SpecialOffersOpeAdmin";

        public static string UsersOpeAdminCode = "UsersOpeAdmin";

        public static string TaxesOpeAdminCode = "TaxesOpeAdmin";

        public static string SiteOpeAdminCode = "SiteOpeAdmin";

        public static string FiscalConfigurationAdminCode = "FiscalConfigurationAdmin";

        public static string CompanyOpeAdminCode = "CompanyOpeAdmin";

        public static string PosMachineOpeAdminCode = "PosMachineOpeAdmin";

        public static string KitchenPrinterOpeAdminCode = "KitchenPrinterOpeAdmin";

        public static string GoogleAccountAdminCode = "GoogleAccountAdmin";

        public static string BrimeraWebAppCode = "BrimeraWebAppAdmin";

        public static string DocumentationCode = "Documentation";

        public static string MilaNorCode = "MilaNor";

        public static string PosMachineTechAdminCode = "PosMachineTechAdmin";

        public static string PosMachineProfilsTechAdminCode = "PosMachineProfilsTechAdmin";

        public static string SalesTypeTechAdminCode = "SalesTypeTechAdmin";

        public static string PaymentTypeAdminCode = "PaymentTypeAdmin";

        public static string CustomerAccountSystemCode = "CustomerAccountSystem";

        public static string FunctionSecuritySystemCode = "FunctionSecuritySystem";

        public static string LocalFunctionSecuritySystemCode = "LocalFunctionSecuritySystem";

        public static string SupplierAdminCode = "SupplierAdmin";

        public static string BrandAdminCode = "BrandAdmin";

        public static string ProductColorAdminCode = "ProductColorAdmin";

        public static string ProductSizeAdminCode = "ProductSizeAdmin";

        public static string ProductHistoryAdminCode = "ProductHistoryAdmin";

        public static string ProductCleanupAdminCode = "ProductCleanupAdmin";

        public static string ProductCodeAdminCode = "ProductCodeAdmin";

        public static string ServerAdminCode = "ServerAdmin";

        /// <summary>
        /// In this data-control group, most values drop the field's "Code" suffix, but
        /// GrandTotalDataControlCode keeps it. Lookups by value must use the exact string.
        /// </summary>
        public static string PisteAuditDataControlCode = "PisteAuditDataControl";

        public static string ReceipDataControlCode = "ReceipDataControl";

        public static string NoteDataControlCode = "NoteDataControl";

        public static string BillDataControlCode = "BillDataControl";

        public static string DuplicataDataControlCode = "DuplicataDataControl";

        public static string GrandTotalDataControlCode = "GrandTotalDataControlCode";

        public static string DataControlHomeCode = "DataControlHome";

        /// <summary>
        /// Like every code above, this is a writable static. Reassigning it changes the value seen
        /// by all later readers in the process, but not values already copied elsewhere.
        /// </summary>
        public static string ArchivedPeriodCode = "ArchivedPeriod";
    }
}
