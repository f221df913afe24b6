/*
 * Describes each launcher tile once as a public static TouchApplication object and returns subsets
 * of them by section. The static constructor fills every field with an object initializer:
 * section, configuration, option, user module, access and machine role, a Code constant from
 * TouchApplication, a French label, an icon key and a text colour. GetTouchApplications copies a
 * fixed subset of those fields into a new array on each call. It then keeps the tiles whose
 * SystemSection bits all fall inside the requested mask, in array order. It reads no other
 * property, so role, machine, configuration, option and module checks are left to the caller.
 * Tiles outside that array are reached through their own fields.
 */
using Brimera.Objects;
using System.Linq;

namespace Brimera.ApplicationObjects
{
    /// <summary>
    /// Catalogue of every launcher tile: label, icon, text colour, required user and machine role,
    /// configuration and licence option, and the home-screen section each tile belongs to. All
    /// tiles are shared static instances built once in the static constructor.
    /// </summary>
    public class TouchApplicationHelper
    {
        /// <summary>
        /// Text colour for tiles drawn on a light background, used by the admin, statistic and
        /// sub-section tiles.
        /// </summary>
        private const string TechAdminForeground= "Black";
        /// <summary>
        /// Text colour for tiles drawn on the home screen's own background, mostly the
        /// ESystemSection.App tiles.
        /// </summary>
        private const string HomeForeground = "White";

        /// <summary>
        /// The fields are public and writable, so a caller that changes one alters that tile for
        /// every later GetTouchApplications call and every other user of the field.
        /// </summary>
        public static TouchApplication ThumbnailLibrary;
        /// <summary>
        /// ImageLibrary and LabelLibrary follow ThumbnailLibrary directly in the candidate array,
        /// after MilaNor's neighbours. The three library tiles are therefore grouped at the tail of
        /// any ProductAdmin result, behind the product-page, supplier and brand tiles that the
        /// array lists earlier.
        /// </summary>
        public static TouchApplication ImageLibrary;
        public static TouchApplication LabelLibrary;
        /// <summary>
        /// MilaNor is the last entry of the candidate array. Because Where keeps array order, it
        /// comes after every other App tile in an App result, including the home tiles such as Quit
        /// and Calc that the array lists much earlier.
        /// </summary>
        public static TouchApplication MilaNor;
        /// <summary>
        /// Kiosk is the second entry of the candidate array and the first App tile in it, since
        /// ProductVoucherSystem ahead of it is a ProductAdmin tile. An App result that keeps Kiosk
        /// therefore starts with it.
        /// </summary>
        public static TouchApplication Kiosk;
        public static TouchApplication SpecialOffersOpeAdmin;
        public static TouchApplication CashAutomateAdmin;
        public static TouchApplication WebApiAdmin;
        public static TouchApplication WebApiV2Admin;
        public static TouchApplication MyCashIn;
        public static TouchApplication MyXSales;
        public static TouchApplication MyArchiveSales;
        public static TouchApplication UserStatistics;
        public static TouchApplication UsersXSales;
        public static TouchApplication BrimeraCloudBackEnd;
        public static TouchApplication BrimeraCloudArchive;
        public static TouchApplication ClientPosMachineManagement;
        public static TouchApplication KioskMachineManagement;
        public static TouchApplication SatMachineManagement;
        public static TouchApplication MobileMachineManagement;
        /// <summary>
        /// MultiBusinessHome sits near the end of the candidate array, after VariantProductAdmin.
        /// It therefore comes late in an App result, behind RemoteControl, Documentation and the
        /// other App tiles listed before it, although it is a store-wide entry tile.
        /// </summary>
        public static TouchApplication MultiBusinessHome;
        public static TouchApplication InstancesManagement;
        /// <summary>
        /// Home, LogIn and FiscalArchiveReader are the section-Null tiles whose UserApplication is
        /// ALL. The four RemoteControl tiles also use ALL but carry a real section, so only those
        /// four can come back from GetTouchApplications.
        /// </summary>
        public static TouchApplication Home;
        public static TouchApplication LogIn;
        public static TouchApplication FiscalArchiveReader;
        public static TouchApplication NewSalesOrder;
        public static TouchApplication PendingSalesOrders;
        /// <summary>
        /// TechAdmin is the section-Null tile that asks for Role.Admin. Home, LogIn,
        /// FiscalArchiveReader, NewSalesOrder and PendingSalesOrders all ask for Role.User, so a
        /// caller's role check treats this entry tile differently from the others in that group.
        /// </summary>
        public static TouchApplication TechAdmin;
        public static TouchApplication RemoteControl;
        public static TouchApplication RemoteControlTeamViewer;
        public static TouchApplication RemoteControlAnyDesk;
        public static TouchApplication RemoteControlCustom;
        public static TouchApplication ArchiveServer;
        public static TouchApplication CloudUsers;
        public static TouchApplication PricingPlanningAdmin;
        public static TouchApplication CarreWebStatAdmin;
        /// <summary>
        /// NoteMaid is the Manual-section tile that the candidate array lists. InteractiveCatalog
        /// and PointOfSaleApp share the Manual section but are not listed, so a Manual request
        /// returns NoteMaid without them, as long as no other section's bits fall inside Manual.
        /// </summary>
        public static TouchApplication NoteMaid;
        public static TouchApplication InteractiveCatalog;
        public static TouchApplication Bar1PreparationScreen;
        public static TouchApplication Bar2PreparationScreen;
        public static TouchApplication Bar3PreparationScreen;
        public static TouchApplication Bar4PreparationScreen;
        public static TouchApplication Kitchen1PreparationScreen;
        public static TouchApplication Kitchen2PreparationScreen;
        public static TouchApplication Kitchen3PreparationScreen;
        public static TouchApplication Kitchen4PreparationScreen;
        public static TouchApplication Prepa1PreparationScreen;
        public static TouchApplication Prepa2PreparationScreen;
        public static TouchApplication Prepa3PreparationScreen;
        public static TouchApplication Prepa4PreparationScreen;
        public static TouchApplication PreparationPrinterClaimScreen;
        public static TouchApplication PreparationPrinterOrderScreen;
        public static TouchApplication PreparationPlanifiedProductionScreen;
        public static TouchApplication ProductPreparationScreen;
        public static TouchApplication CustomerPreparationScreen;
        public static TouchApplication AllPreparationScreen;
        public static TouchApplication LastStepPreparationScreen;
        public static TouchApplication FinishingScreen;
        /// <summary>
        /// PreparationScreen is an App tile listed in the candidate array between ScoringManager
        /// and PreparationPrinterOrderScreen. An App result therefore shows it among the later App
        /// entries, while the screens it leads to come back only for a PreparationScreen request.
        /// </summary>
        public static TouchApplication PreparationScreen;
        /// <summary>
        /// Recipe is built in the static constructor but is not in the candidate array, so no
        /// section request returns it. Code that needs this tile reads the field directly.
        /// </summary>
        public static TouchApplication Recipe;
        public static TouchApplication ProductColorAdmin;
        public static TouchApplication ServerAdmin;
        public static TouchApplication ProductSizeAdmin;
        public static TouchApplication StockManagement;
        public static TouchApplication StockMovement;
        public static TouchApplication StockInventory;
        public static TouchApplication StockWriteProduction;
        public static TouchApplication StockSupplier;
        public static TouchApplication StockProductionOrder;
        public static TouchApplication StockSupplierOrder;
        public static TouchApplication StockSupplierReceipt;
        public static TouchApplication StockRefillOrder;
        /// <summary>
        /// Quit is listed in the candidate array between ProductsOpeAdmin and
        /// ReceiptPrinterOpeAdmin. It therefore shows among the App tiles in that alphabetical
        /// stretch, not at the end of an App result.
        /// </summary>
        public static TouchApplication Quit;
        public static TouchApplication VirtualKeyBoard;
        public static TouchApplication CashDrawer;
        public static TouchApplication Calc;
        public static TouchApplication ProductVoucherSystem;
        public static TouchApplication VoucherSystem;
        public static TouchApplication CustomerAccountSystem;
        public static TouchApplication Treasury;
        public static TouchApplication BusinessEntitySales;
        public static TouchApplication LostStatistics;
        public static TouchApplication BackOffice;
        /// <summary>
        /// XSalesDashBoard is built with the BackOffice gates but left out of the candidate array.
        /// It is reached through this field alone, whatever section is asked for.
        /// </summary>
        public static TouchApplication XSalesDashBoard;
        public static TouchApplication DashBoardStatistic;
        public static TouchApplication ScoringManager;
        public static TouchApplication GiftCardManager;
        public static TouchApplication BusinessInOutReport;
        public static TouchApplication BillDocumentList;
        public static TouchApplication BusinessDataExplorer;
        public static TouchApplication AnomaliesViewer;
        /// <summary>
        /// CashDrawerOutStatistic is left out of the candidate array. GetTouchApplications does not
        /// return it for any section, although its App section and CashOut configuration are set.
        /// </summary>
        public static TouchApplication CashDrawerOutStatistic;
        public static TouchApplication FiscalDateToDateStatistic;
        public static TouchApplication AccountingExport;
        public static TouchApplication Log;
        public static TouchApplication CashCounter;
        /// <summary>
        /// CustomerScreen is not in the candidate array. Its App section alone does not bring it
        /// into an App result.
        /// </summary>
        public static TouchApplication CustomerScreen;
        /// <summary>
        /// PointOfSale is listed in the candidate array between PaymentTypeAdmin and
        /// PosMachineOpeAdmin. In an App result the register tile therefore sits among the admin
        /// tiles of that stretch rather than at the front, where Kiosk is.
        /// </summary>
        public static TouchApplication PointOfSale;
        /// <summary>
        /// PointOfSaleApp is not in the candidate array. A Manual request therefore does not return
        /// it, even though its section is Manual.
        /// </summary>
        public static TouchApplication PointOfSaleApp;
        public static TouchApplication EndOfServiceGlobal;
        public static TouchApplication EndOfServicePosMachine;
        public static TouchApplication EndOfService;
        /// <summary>
        /// CustomerOrders is not in the candidate array. It is built as a basic App tile but
        /// reached only through this field.
        /// </summary>
        public static TouchApplication CustomerOrders;
        public static TouchApplication AjectiveManagement;
        /// <summary>
        /// TrainingMode is not in the candidate array. An App request does not return it.
        /// </summary>
        public static TouchApplication TrainingMode;
        public static TouchApplication ProductsOpeAdmin;
        public static TouchApplication ProductSpecialOfferSetOpeAdmin;
        public static TouchApplication ProductSPSetOpeAdmin;
        /// <summary>
        /// ProductLinkedSetOpeAdmin is not in the candidate array, unlike the other AdvancedProduct
        /// set tiles around it. A ProductAdmin request leaves it out.
        /// </summary>
        public static TouchApplication ProductLinkedSetOpeAdmin;
        public static TouchApplication ProductPackageOpeAdmin;
        public static TouchApplication AddProductWizard;
        public static TouchApplication StandardProductPageOpeAdmin;
        public static TouchApplication SideDishProductPageOpeAdmin;
        public static TouchApplication ModifierProductPageOpeAdmin;
        /// <summary>
        /// ProductCategoryListOpeAdmin is not in the candidate array. A ProductAdmin request does
        /// not return it despite its ProductAdmin section.
        /// </summary>
        public static TouchApplication ProductCategoryListOpeAdmin;
        public static TouchApplication FactoryMessageListOpeAdmin;
        public static TouchApplication ProductListOpeAdmin;
        public static TouchApplication VariantProductAdmin;
        /// <summary>
        /// ProductGoodListOpeAdmin is not in the candidate array. Its gates match listed tiles such
        /// as ProductListOpeAdmin, but only this field reaches it.
        /// </summary>
        public static TouchApplication ProductGoodListOpeAdmin;
        public static TouchApplication ProductSetListOpeAdmin;
        public static TouchApplication ProductCompositionListOpeAdmin;
        public static TouchApplication SupplierListAdmin;
        public static TouchApplication BrandListAdmin;
        public static TouchApplication ProductHistoryAdmin;
        public static TouchApplication ProductCleanupAdmin;
        public static TouchApplication ProductCodeAdmin;
        public static TouchApplication UsersOpeAdmin;
        public static TouchApplication BrimeraWebApp;
        public static TouchApplication Documentation;
        public static TouchApplication TaxesOpeAdmin;
        public static TouchApplication BusinessEntityOpeAdmin;
        public static TouchApplication FiscalConfigurationAdmin;
        public static TouchApplication GoogleAccountAdmin;
        public static TouchApplication PosMachineOpeAdmin;
        public static TouchApplication FullBackupAdmin;
        public static TouchApplication HealthStatusAdmin;
        public static TouchApplication ReceiptPrinterOpeAdmin;
        public static TouchApplication SalesMapOpeAdmin;
        public static TouchApplication KitchenPrinterOpeAdmin;
        public static TouchApplication TpeOpeAdmin;
        public static TouchApplication CashDrawerOpeAdmin;
        public static TouchApplication CustomerDisplayOpeAdmin;
        public static TouchApplication BarCodeReaderOpeAdmin;
        public static TouchApplication BalanceOpeAdmin;
        public static TouchApplication DallasSystemOpeAdmin;
        public static TouchApplication FidelityAdmin;
        public static TouchApplication BarDistributionAdmin;
        public static TouchApplication BarDistributionManagement;
        public static TouchApplication SalesTypeTechAdmin;
        public static TouchApplication PaymentTypeAdmin;
        public static TouchApplication FunctionSecuritySystem;
        public static TouchApplication LocalFunctionSecuritySystem;
        public static TouchApplication PisteAuditDataControl;
        public static TouchApplication ReceiptDataControl;
        public static TouchApplication NoteDataControl;
        public static TouchApplication BillDataControl;
        public static TouchApplication GrandTotalDataControl;
        public static TouchApplication DuplicataDataControl;
        public static TouchApplication DataControlHome;
        public static TouchApplication ArchivedPeriod;
        /// <summary>
        /// Returns the tiles belonging to the given section, taken from a fixed list of candidates.
        /// Tiles set below but absent from this list are never returned here, whatever their
        /// section. That covers Home, LogIn, FiscalArchiveReader, NewSalesOrder,
        /// PendingSalesOrders, TechAdmin, InteractiveCatalog, Recipe, PointOfSaleApp and the other
        /// unlisted ones. Adding a new tile therefore takes both an entry in the static constructor
        /// and an entry in this array.
        /// </summary>
        public static TouchApplication[] GetTouchApplications(ESystemSection section)
        {
            // The array is rebuilt on every call from the current field values. Callers get a
            // fresh array they may reorder or trim without affecting later calls. The static
            // constructor runs before this method first reads the fields, so every entry is
            // already set unless a field was reassigned to null afterwards. A null entry would
            // throw in the Where below.
            TouchApplication[] apps = new TouchApplication[]
            {
                 ProductVoucherSystem,
                 Kiosk,

                 BusinessDataExplorer,
                 AnomaliesViewer,
                 BusinessInOutReport,
                 BillDocumentList,
                 UserStatistics,
                 MyCashIn,
                 MyXSales,
                 MyArchiveSales,
                 BrimeraCloudArchive,
                 BrimeraCloudBackEnd,
                 AddProductWizard,
                 AjectiveManagement,
                 ProductPreparationScreen,
                 AllPreparationScreen,
                 CustomerPreparationScreen,
                 ArchiveServer,
                 CloudUsers,

                 CarreWebStatAdmin,
                 PricingPlanningAdmin,
                 LostStatistics,
                 BackOffice,
                 BalanceOpeAdmin,
                 Bar1PreparationScreen,
                 Bar2PreparationScreen,
                 Bar3PreparationScreen,
                 Bar4PreparationScreen,
                 BarCodeReaderOpeAdmin,
                 BrandListAdmin,
                 BusinessEntityOpeAdmin,
                 FiscalConfigurationAdmin,
                 BusinessEntitySales,
                 Calc,
                 CashCounter,
                 CashDrawer,
                 CashDrawerOpeAdmin,
                 ClientPosMachineManagement,
                 KioskMachineManagement,
                 SatMachineManagement,
                 MobileMachineManagement,
                 CustomerAccountSystem,
                 Treasury,
                 CustomerDisplayOpeAdmin,
                 DallasSystemOpeAdmin,
                 EndOfServicePosMachine,
                 EndOfService,
                 EndOfServiceGlobal,
                 FactoryMessageListOpeAdmin,
                 FullBackupAdmin,
                 HealthStatusAdmin,
                 FunctionSecuritySystem,
                 InstancesManagement,
                 LocalFunctionSecuritySystem,
                 GiftCardManager,
                 GoogleAccountAdmin,
                 Kitchen1PreparationScreen,
                 Kitchen2PreparationScreen,
                 Kitchen3PreparationScreen,
                 Kitchen4PreparationScreen,
                 Prepa1PreparationScreen,
                 Prepa2PreparationScreen,
                 Prepa3PreparationScreen,
                 Prepa4PreparationScreen,
                 LastStepPreparationScreen,
                 FinishingScreen,
                 KitchenPrinterOpeAdmin,
                 Log,
                 NoteMaid,
                 PaymentTypeAdmin,
                 PointOfSale,
                 PosMachineOpeAdmin,
                 ScoringManager,
                 PreparationScreen,
                 PreparationPrinterOrderScreen,
                 PreparationPlanifiedProductionScreen,
                 ProductColorAdmin,
                 ProductHistoryAdmin,
                 ProductCleanupAdmin,
                 ProductCodeAdmin,
                 ProductCompositionListOpeAdmin,
                 ProductListOpeAdmin,
                 ProductSpecialOfferSetOpeAdmin,
                 ProductSPSetOpeAdmin,
                 ProductPackageOpeAdmin,
                 ProductSetListOpeAdmin,
                 ProductSizeAdmin,
                 ProductsOpeAdmin,
                 Quit,
                 ReceiptPrinterOpeAdmin,
                 SalesMapOpeAdmin,
                 DashBoardStatistic,
                 AccountingExport,
                 SalesTypeTechAdmin,
                 ServerAdmin,
                 SideDishProductPageOpeAdmin,
                 ModifierProductPageOpeAdmin,
                 StandardProductPageOpeAdmin,
                 StockManagement,
                 StockMovement,
                 StockInventory,
                 StockSupplierOrder,
                 StockSupplierReceipt,
                 StockSupplier,
                 SupplierListAdmin,
                 TaxesOpeAdmin,
                 RemoteControl,
                 RemoteControlTeamViewer,
                 RemoteControlAnyDesk,
                 RemoteControlCustom,
                 TpeOpeAdmin,
                 UsersOpeAdmin,
                 BrimeraWebApp,
                 Documentation,
                 VirtualKeyBoard,
                 VoucherSystem,
                 SpecialOffersOpeAdmin,

                 ReceiptDataControl,
                 NoteDataControl,
                 DuplicataDataControl,
                 GrandTotalDataControl,
                 BillDataControl,
                 PisteAuditDataControl,

                 BarDistributionAdmin,
                 BarDistributionManagement,
                 FidelityAdmin,
                 VariantProductAdmin,
                 MultiBusinessHome,

                 UsersXSales,
                 WebApiAdmin,
                 WebApiV2Admin,
                 CashAutomateAdmin,
                 ThumbnailLibrary,
                 ImageLibrary,
                 LabelLibrary,
                 MilaNor,

            };

            // A tile is kept only when every bit of its SystemSection is also set in section.
            // Tiles are not kept merely for sharing some bits. A combined mask such as Stock | App
            // therefore returns the tiles of either section, but never a tile flagged for a
            // section outside the mask. Where preserves the array's order, so the launcher shows
            // tiles in the order listed above.
            return apps.Where(app => (app.SystemSection & section) == app.SystemSection).ToArray();
        }

        /// <summary>
        /// Builds every tile once, before any static member of the class is first used. The order
        /// of the assignments has no effect on the result. Only the order of the array in
        /// GetTouchApplications decides display order.
        /// </summary>
        static TouchApplicationHelper()
        {
            // ThumbnailLibrary, ImageLibrary and LabelLibrary form one ProductAdmin group. Each
            // has IsPrimary set and requires neither a configuration nor an option.
            ThumbnailLibrary = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ThumbnailLibraryCode,
                IsPrimary = true,
                UserApplication= EUserApplication.ProductManagement,
                Name = "BIBLIOTHÈQUE DE MINIATURES",
                Description = "L’ensemble des miniatures",
                AccessRole= Role.User,
                MachineRole=EMachineRole.None ,
                ImageSource = "BibliothequeImagesMin",
                ForeColor = TechAdminForeground,
            };
            // Differs from ThumbnailLibrary only in Code, Name, Description and ImageSource. Like
            // the other two library tiles, it sets MachineRole to EMachineRole.None explicitly.
            // Many tiles further down leave MachineRole unset and so take whatever default
            // TouchApplication gives that property.
            ImageLibrary = new TouchApplication
                    {
                        IsBasic = false,
                        SystemConfiguration = ESystemConfiguration.Null,
                        SystemOption = ESystemOption.Null,
                        SystemSection = ESystemSection.ProductAdmin,
                        Code = TouchApplication.ImageLibraryCode,
                        IsPrimary = true,
                        UserApplication = EUserApplication.ProductManagement,
                        Name = "BIBLIOTHÈQUE D’IMAGES",
                        Description = "L’ensemble des images",
                        AccessRole = Role.User,
                        MachineRole = EMachineRole.None,
                        ImageSource = "BibliothequeImagesApp",
                        ForeColor = TechAdminForeground,
                    };
            // The three library tiles share ProductAdmin, ProductManagement, Role.User and no
            // configuration or option. A caller can tell them apart only by Code, Name,
            // Description or ImageSource. Of these, only Code comes from a TouchApplication
            // constant rather than a literal written in this file.
            LabelLibrary = new TouchApplication
                    {
                        IsBasic = false,
                        SystemConfiguration = ESystemConfiguration.Null,
                        SystemOption = ESystemOption.Null,
                        SystemSection = ESystemSection.ProductAdmin,
                        Code = TouchApplication.LabelLibraryCode,
                        IsPrimary = true,
                        UserApplication = EUserApplication.ProductManagement,
                        Name = "BIBLIOTHÈQUE DE TAGS",
                        Description = "L’ensemble des tags",
                        AccessRole = Role.User,
                        MachineRole = EMachineRole.None,
                        ImageSource = "BibliothequeTagsApp",
                        ForeColor = TechAdminForeground,
                    };

            // This is a home tile with no UserApplication. What gates it is only the role and the
            // section, not a user module.
            MilaNor = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.MilaNorCode,
                IsPrimary = true,
                UserApplication = EUserApplication.Null,
                Name = "ATELIER",
                Description = "Vue d’ensemble des commandes de plusieurs boutiques",
                AccessRole = Role.User,
                MachineRole = EMachineRole.None,
                ImageSource = "AtelierApp",
                ForeColor = HomeForeground,
            };

            // A home tile that shows only where the Kiosk option applies, since its SystemOption
            // is Kiosk.
            Kiosk = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Kiosk,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.KioskCode,
                IsPrimary = true,
                UserApplication = EUserApplication.SalesManagement,
                Name = "DÉMARRER LA BORNE",
                Description = "L’application BORNE",
                AccessRole = Role.User,
                MachineRole = EMachineRole.None,
                ImageSource = "KioskApp",
                ForeColor = HomeForeground,
            };
            
            // A ReferentialAdmin tile gated on the VoucherSystem configuration with SystemOption
            // Null. VoucherSystem and ProductVoucherSystem set both the configuration and the
            // option. It is the only ReferentialAdmin tile here that sets IsPrimary to true. It
            // asks for Role.Manager on a BackOffice machine, where the other voucher tiles ask for
            // Role.User.
            SpecialOffersOpeAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.VoucherSystem,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ReferentialAdmin,
                Code = TouchApplication.SpecialOffersOpeAdminCode,
                IsPrimary = true,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "REMISES AVANCÉES",
                Description = "Paramétrage des remises",
                AccessRole = Role.Manager,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "RemiseConfC64",
                ForeColor = TechAdminForeground,
            };
            // These LocalAdmin tiles leave MachineRole at the TouchApplication default.
            CashAutomateAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.CashAutomate,
                SystemOption = ESystemOption.CashAutomate,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.CashAutomateAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "MONNAYEUR",
                Description = "",
                AccessRole = Role.Admin,
                ImageSource = "CashAutomateC64",
                ForeColor = TechAdminForeground,
            };
            // Shares the WebApi configuration with WebApiV2Admin. The two differ in SystemOption
            // (ClientServer here, Null there), Code, Name and icon. Both are Role.Admin LocalAdmin
            // tiles, and the candidate array lists this one first, so a LocalAdmin result shows it
            // before the V2 tile.
            WebApiAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.WebApi,
                SystemOption = ESystemOption.ClientServer,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.WebApiAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "API LOCALE",
                Description = "",
                AccessRole = Role.Admin,
                ImageSource = "WebApiC64",
                ForeColor = TechAdminForeground,
            };
            // Unlike WebApiAdmin it sets SystemOption to Null, so of the two only WebApiAdmin
            // carries the ClientServer option. Its ImageSource key differs as well, which gives
            // the two API tiles separate icons even though their configuration is the same.
            WebApiV2Admin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.WebApi,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.WebApiV2AdminCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "API WEB",
                Description = "",
                AccessRole = Role.Admin,
                ImageSource = "WebApi2C64",
                ForeColor = TechAdminForeground,
            };
            // Filed under the MyCashIn section, not App, so it only appears when that section is
            // requested. UsersXSales shares this section.
            MyCashIn = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.ClientServer,
                SystemSection = ESystemSection.MyCashIn,
                Code = TouchApplication.MyCashInCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "MES ENCAISSEMENTS",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "MyXSales"
            };
            // MyXSales and MyArchiveSales make up the UserStatistics section.
            MyXSales = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.ClientServer,
                SystemSection = ESystemSection.UserStatistics,
                Code = TouchApplication.MyXSalesCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "VENTES EN COURS",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TileSalesInProgress"
            };
            // Mirrors MyXSales except for Code, Name and icon. Both carry the ClientServer option
            // and Role.User but set no MachineRole. Because the UserStatistics tile itself sits in
            // Statistic, a request for Statistic alone does not return these two, unless the
            // UserStatistics section's bits fall inside the Statistic mask.
            MyArchiveSales = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.ClientServer,
                SystemSection = ESystemSection.UserStatistics,
                Code = TouchApplication.MyArchiveSalesCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "VENTES ARCHIVÉES",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TileSalesArchived"
            };
            // The entry tile in the Statistic section needs Role.Manager, while MyXSales and
            // MyArchiveSales in the UserStatistics section need only Role.User. Its SystemOption
            // is ClientServer like theirs, and it sets no MachineRole.
            UserStatistics = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.ClientServer,
                SystemSection = ESystemSection.Statistic,
                Code = TouchApplication.UserStatisticsCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "STAT UTILISATEURS",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource = "TileUserStatistics"
            };
            // The Code is UsersSalesCode, which differs from the field name. Look it up by that
            // code, not by UsersXSalesCode.
            UsersXSales = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.MyCashIn,
                Code = TouchApplication.UsersSalesCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "MON RAPPORT",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TileMyReport"
            };

            // A home-screen App tile that uses TechAdminForeground rather than HomeForeground, as
            // BrimeraCloudArchive does. Both get the "Black" text colour although they share the
            // App section with the "White" home tiles. Its configuration is Null, so only the
            // Manager role gates it among the properties set here.
            BrimeraCloudBackEnd = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.BrimeraCloudBackEndCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "ÉTABLISSEMENT ET PRODUITS",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource = "CarreCloud"
            };
            // Needs the Cloud configuration, which BrimeraCloudBackEnd does not. The candidate
            // array lists this tile before BrimeraCloudBackEnd, so an App result shows Archive
            // first and BackEnd second, both ahead of ArchiveServer and CloudUsers.
            BrimeraCloudArchive = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Cloud,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.BrimeraCloudArchiveCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "STATISTIQUES ET ARCHIVES",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource = "TileCloudStatistics"
            };
            // The first of four manager tiles that share the ClientServer configuration and
            // option, LocalAdmin, the TechAdmin module, Role.Admin and EMachineRole.BackOffice.
            // Only Code, Name and icon differ between them. This explicit MachineRole sets them
            // apart from the LocalAdmin tiles that leave it at the default.
            ClientPosMachineManagement = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.ClientServer,
                SystemOption = ESystemOption.ClientServer,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.ClientPosMachineManagementCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "GESTIONNAIRE DE TÉLÉCOMMANDES",
                Description = "",
                AccessRole = Role.Admin,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "DevicesC64",
                ForeColor = TechAdminForeground,
            };
            // Separate from the Kiosk home tile. This one is a LocalAdmin tile needing Role.Admin,
            // the ClientServer gates and a BackOffice machine. Kiosk is an App tile with the Kiosk
            // option and Role.User. Their Codes come from different constants,
            // KioskMachineManagementCode and KioskCode.
            KioskMachineManagement = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.ClientServer,
                SystemOption = ESystemOption.ClientServer,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.KioskMachineManagementCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "GESTIONNAIRE DES BORNES",
                Description = "",
                AccessRole = Role.Admin,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "kiosklistapp",
                ForeColor = TechAdminForeground,
            };
            // The Code is TabMachineManagementCode, which differs from the field name
            // SatMachineManagement.
            SatMachineManagement = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.ClientServer,
                SystemOption = ESystemOption.ClientServer,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.TabMachineManagementCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "GESTIONNAIRE DES TABLETTES",
                Description = "",
                AccessRole = Role.Admin,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "gestiontab",
                ForeColor = TechAdminForeground,
            };
            // The last of the four manager tiles. The candidate array lists
            // ClientPosMachineManagement, KioskMachineManagement, SatMachineManagement and then
            // this one consecutively, so they appear in that order and next to each other in a
            // LocalAdmin result.
            MobileMachineManagement = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.ClientServer,
                SystemOption = ESystemOption.ClientServer,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.MobileMachineManagementCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "GESTIONNAIRE DES MOBILES",
                Description = "",
                AccessRole = Role.Admin,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "gestionmobile",
                ForeColor = TechAdminForeground,
            };

            // An App tile tied to the MultiBusiness configuration but to the Cloud option, so its
            // two gates name different values. It needs Role.Manager on a BackOffice machine. Its
            // icon key "MultiBusinessHomeApp" is also used by the LogIn tile, so changing that
            // resource changes both tiles.
            MultiBusinessHome = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.MultiBusiness,
                SystemOption = ESystemOption.Cloud,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.MultiBusinessHomeCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "TOUS LES MAGASINS",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.Manager,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "MultiBusinessHomeApp"

            };
            // Requires Role.SysAdmin and has UserApplication Null, so no user module is attached.
            // Its only other gate is the InstancesManagement configuration, with no option and no
            // MachineRole. It uses HomeForeground like the other App entry tiles.
            InstancesManagement = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.InstancesManagement,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.InstancesManagementCode,
                UserApplication = EUserApplication.Null,
                Name = "INSTANCES",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.SysAdmin,
                ImageSource = "Machines64"
            };
            // Home, LogIn, FiscalArchiveReader, NewSalesOrder, PendingSalesOrders and TechAdmin
            // use ESystemSection.Null and are left out of the GetTouchApplications list. They are
            // reached only through these fields.
            Home = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.Null,
                Code = TouchApplication.HomeCode,
                UserApplication = EUserApplication.ALL,
                Name = "ACCUEIL",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.User,
                ImageSource = "TileLauncherApps"
            };
            // LogIn uses TechAdminForeground where Home uses HomeForeground, and it reuses
            // MultiBusinessHome's icon key. Like Home it has UserApplication ALL, Role.User and no
            // configuration, option or MachineRole.
            LogIn = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.Null,
                Code = TouchApplication.LogInCode,
                UserApplication = EUserApplication.ALL,
                Name = "ENTRER",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "MultiBusinessHomeApp"
            };
            // Like Home and LogIn, it is open to Role.User with no configuration or option and
            // UserApplication ALL. It keeps TechAdminForeground. The Code from
            // TouchApplication.FiscalArchiveReaderCode is the property that identifies it, since
            // its Name is plain display text.
            FiscalArchiveReader = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.Null,
                Code = TouchApplication.FiscalArchiveReaderCode,
                UserApplication = EUserApplication.ALL,
                Name = "LECTEUR FISCAL V1.1",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "AllerB32"

            };
            // The Code is NoteMaidCode, the same value NoteMaid uses. Anything that finds a tile
            // by Code alone gets whichever one it checks first.
            NewSalesOrder = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.Null,
                Code = TouchApplication.NoteMaidCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "NOUVELLE COMMANDE",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "NewOrder"
            };
            // The Code is PointOfSaleCode, the same value PointOfSale uses. A lookup by Code alone
            // cannot tell the two apart.
            PendingSalesOrders = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.Null,
                Code = TouchApplication.PointOfSaleCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "COMMANDES EN COURS",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.User,
                ImageSource = "Caisse"

            };
            // The Admin entry tile needs Role.Admin and the TechAdmin module, the module most
            // LocalAdmin tiles below also use. Its icon key "ParamCoupon64" differs from
            // ProductVoucherSystem's "ParamCouponC64" by one letter, so the two keys name
            // different resources.
            TechAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.Null,
                Code = TouchApplication.TechAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "ADMIN",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Admin,
                ImageSource = "ParamCoupon64"

            };
            // The parent tile for remote assistance. Its three choices below sit in the
            // UserRemoteRequest section, so asking for that section lists them.
            RemoteControl = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.RemoteControlCode,
                UserApplication = EUserApplication.ALL,
                Name = "DEMANDE D’ASSISTANCE",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.User,
                ImageSource = "Assistance"

            };
            // Like its two siblings, it leaves configuration, option and MachineRole open and uses
            // UserApplication ALL. Under the subset test,
            // GetTouchApplications(ESystemSection.UserRemoteRequest) keeps these three. A request
            // for App returns the RemoteControl parent but not them, unless UserRemoteRequest's
            // bits lie inside App.
            RemoteControlTeamViewer = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.UserRemoteRequest,
                Code = TouchApplication.RemoteControlTeamViewerCode,
                UserApplication = EUserApplication.ALL,
                Name = "TEAMVIEWER",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "Teamviewer"

            };
            // Differs from RemoteControlTeamViewer only in Code, Name and icon. The candidate
            // array lists RemoteControlTeamViewer, this tile and then RemoteControlCustom, which
            // fixes their order in a UserRemoteRequest result.
            RemoteControlAnyDesk = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.UserRemoteRequest,
                Code = TouchApplication.RemoteControlAnyDeskCode,
                UserApplication = EUserApplication.ALL,
                Name = "ANYDESK",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "AnyDesk"

            };
            // The third remote-assistance choice has the same gates, module and role as the other
            // two. Its Name is a generic label, so the RemoteControlCustomCode value is the only
            // property here that distinguishes it for whatever handles the tile.
            RemoteControlCustom = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.UserRemoteRequest,
                Code = TouchApplication.RemoteControlCustomCode,
                UserApplication = EUserApplication.ALL,
                Name = "APPLICATION PERSONNALISÉE",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TileRemoteCustom"

            };
            // The Code is ArchiveServerCode, and the tile is gated by the Cloud configuration.
            ArchiveServer = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Cloud,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.ArchiveServerCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "CARRE CLOUD",
                Description = "",
                AccessRole = Role.Admin,
                ImageSource = "CarreCloudC64",
                ForeColor = TechAdminForeground,
            };
            // Shown only under the IsUltimate option. It is a home-screen tile that still needs
            // the Admin role.
            CloudUsers = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.IsUltimate,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.CloudUsersCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "COMPTES ET BASES CLOUD",
                Description = "",
                AccessRole = Role.Admin,
                ImageSource = "TileCloudAccounts",
                ForeColor = HomeForeground,
            };
            // A LocalAdmin tile open to Role.User on a BackOffice machine. It uses the
            // BusinessManagement module, whereas most LocalAdmin tiles here use TechAdmin. Besides
            // role and machine, its only gate is the PricingPlanning configuration, with no
            // option.
            PricingPlanningAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.PricingPlanning,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.PricingPlanningAdminCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "PLANNING DES TARIFS",
                Description = "",
                AccessRole =  Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "PricingPlanningAppC64",
                ForeColor = TechAdminForeground,
            };
            // Listed just before PricingPlanningAdmin in the candidate array. Both set MachineRole
            // BackOffice with Role.User, unlike Admin-only LocalAdmin tiles such as ServerAdmin
            // and Log. Its only configuration gate is WebStat, and SystemOption is Null.
            CarreWebStatAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.WebStat,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.CarreWebStatAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "CARRE WEB STAT",
                Description = "",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "CarreWebC64",
                ForeColor = TechAdminForeground,
            };
            // NoteMaid and InteractiveCatalog use the Manual section, so a section mask that
            // includes Manual is needed to return them. InteractiveCatalog is also left out of the
            // candidate list.
            NoteMaid = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.Manual,
                Code = TouchApplication.NoteMaidCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "CALEPIN DE COMMANDE",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "NOTEBOOK"

            };
            // Same KitchenPrinter option, Manual section and SalesManagement module as NoteMaid,
            // but it needs Role.SysAdmin instead of Role.User. It has its own
            // InteractiveCatalogCode, so unlike NewSalesOrder it does not share a Code with
            // NoteMaid.
            InteractiveCatalog = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.Manual,
                Code = TouchApplication.InteractiveCatalogCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "CARTE-MENU INTERACTIVE",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.SysAdmin,
                ImageSource = "Formules64"

            };
            // The twelve numbered screens (Bar, Kitchen and Prepa, 1 to 4) differ only in Code,
            // Name and icon. They all need the KitchenPrinter option and sit in PreparationScreen.
            Bar1PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Bar1ScreenCode,
                Name = "ÉCRAN BAR 1",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationBar"

            };
            // Same as Bar1PreparationScreen apart from Code and Name. The four bar screens share
            // the icon key "TilePreparationBar", so the digit in Name is what a user sees to tell
            // them apart.
            Bar2PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Bar2ScreenCode,
                Name = "ÉCRAN BAR 2",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationBar"

            };
            // Order in a PreparationScreen result follows the candidate array.
            // ProductPreparationScreen, AllPreparationScreen and CustomerPreparationScreen come
            // first, then Bar1 to Bar4, Kitchen1 to Kitchen4 and Prepa1 to Prepa4.
            // LastStepPreparationScreen, FinishingScreen, PreparationPrinterOrderScreen and
            // PreparationPlanifiedProductionScreen follow.
            Bar3PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Bar3ScreenCode,
                Name = "ÉCRAN BAR 3",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationBar"

            };
            // Nothing numbers these screens except the Code constant and the digit in Name. A
            // fifth bar screen would take a new Code in TouchApplication, a new field, an
            // initializer here and an entry in the candidate array before GetTouchApplications
            // could return it.
            Bar4PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Bar4ScreenCode,
                Name = "ÉCRAN BAR 4",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationBar"

            };
            // The kitchen screens are named "ÉCRAN 1" to "ÉCRAN 4", with no "BAR" or "PRÉPA" in
            // the label. They use the icon key "TilePreparationKitchen", shared by all four.
            Kitchen1PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Kitchen1ScreenCode,
                Name = "ÉCRAN 1",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationKitchen"

            };
            // A copy of Kitchen1PreparationScreen with its own Code and Name. No property set here
            // ties it to a device, so the Code is the only value besides Name that distinguishes
            // it from the other kitchen screens.
            Kitchen2PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Kitchen2ScreenCode,
                Name = "ÉCRAN 2",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationKitchen"

            };
            // Like the other numbered screens, it sets no MachineRole and no SystemConfiguration.
            // It therefore takes the TouchApplication default for the first and carries Null for
            // the second.
            Kitchen3PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Kitchen3ScreenCode,
                Name = "ÉCRAN 3",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationKitchen"

            };
            // The last kitchen screen. The candidate array lists Kitchen1 to Kitchen4 in numeric
            // order, so they show in that order within a PreparationScreen result, directly after
            // the four bar screens.
            Kitchen4PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Kitchen4ScreenCode,
                Name = "ÉCRAN 4",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationKitchen"

            };
            // The Prepa screens use the icon key "KitchenDisplay" rather than a Tile-prefixed key.
            // That key is also used by PreparationPrinterClaimScreen and the PreparationScreen
            // home tile, so changing the resource affects all six tiles.
            Prepa1PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Prepa1ScreenCode,
                Name = "ÉCRAN PRÉPA 1",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "KitchenDisplay"

            };
            // Differs from Prepa1PreparationScreen only in Code and Name, so any change to the
            // shared properties has to be repeated in all four Prepa initializers to keep them
            // alike.
            Prepa2PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Prepa2ScreenCode,
                Name = "ÉCRAN PRÉPA 2",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "KitchenDisplay"

            };
            // Differs from Prepa2PreparationScreen only in Code and Name. The digit in Name is the
            // only user-visible difference between the four Prepa tiles, since they share one icon
            // key and one text colour.
            Prepa3PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Prepa3ScreenCode,
                Name = "ÉCRAN PRÉPA 3",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "KitchenDisplay"

            };
            // The last of the numbered screens in the candidate array. It is followed directly by
            // LastStepPreparationScreen and FinishingScreen, then by KitchenPrinterOpeAdmin, which
            // belongs to LocalAdmin.
            Prepa4PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.Prepa4ScreenCode,
                Name = "ÉCRAN PRÉPA 4",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "KitchenDisplay"

            };
            // Not in the candidate list, so it never reaches GetTouchApplications.
            // PreparationPrinterOrderScreen carries the same Name.
            PreparationPrinterClaimScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                Code = TouchApplication.PreparationPrinterClaimScreenCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "ÉCRAN DE PRODUCTION",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "KitchenDisplay"
            };
            // Shares its Name with PreparationPrinterClaimScreen but has its own Code and the
            // "TilePreparationProduction" icon. Only this one of the two is in the candidate
            // array, so a PreparationScreen result holds a single tile with that Name.
            PreparationPrinterOrderScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                Code = TouchApplication.PreparationPrinterOrderScreenCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "ÉCRAN DE PRODUCTION",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationProduction"

            };

            // The last PreparationScreen tile in the candidate array, so it ends a
            // PreparationScreen result. Its icon key "planificationapp" is lower case, like
            // "appelclientapp" and "finitionapp". Any case-sensitive lookup of ImageSource needs
            // that exact spelling.
            PreparationPlanifiedProductionScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                Code = TouchApplication.PreparationPlanifiedProductionScreenCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "PLANIFICATION",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "planificationapp"
            };

            // The first PreparationScreen tile in the candidate array, placed among the App and
            // ProductAdmin entries near the top. Because Where keeps array order, it shows before
            // AllPreparationScreen, CustomerPreparationScreen and the numbered screens.
            ProductPreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.ProductPreparationScreenCode,
                Name = "PAR PRODUIT",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationProduct"
            };
            // Same option, section, module and role as the numbered screens. Its distinct
            // CustomerPreparationScreenCode and Name separate it from them, and its icon key
            // "appelclientapp" is not shared with any other tile here.
            CustomerPreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.CustomerPreparationScreenCode,
                Name = "ÉCRAN APPEL CLIENT",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "appelclientapp"

            };
            // Listed between ProductPreparationScreen and CustomerPreparationScreen in the
            // candidate array. It carries the same SystemOption, SystemSection, UserApplication
            // and AccessRole as every other preparation screen here, so only Code, Name and icon
            // tell it apart.
            AllPreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.AllPreparationScreenCode,
                Name = "TOUS",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationAll"

            };
            // Listed in the candidate array next to FinishingScreen, so both appear in a
            // PreparationScreen result. They share every gate and differ only in Code, Name and
            // icon key.
            LastStepPreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.LastStepPreparationScreenCode,
                Name = "FINITION (ANCIEN)",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "TilePreparationFinish"
            };
            // Its Code, FinishingScreenCode, is separate from LastStepPreparationScreenCode. A
            // handler keyed on one of the two codes does not open the other tile, even though
            // their Names differ only by a suffix.
            FinishingScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.PreparationScreen,
                UserApplication = EUserApplication.SalesManagement,
                Code = TouchApplication.FinishingScreenCode,
                Name = "FINITION",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "finitionapp"
            };
            // The home-screen entry for the PreparationScreen section. It needs SysAdmin and both
            // the KitchenPrinter configuration and option, while the screens it leads to need only
            // User and the option.
            PreparationScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.KitchenPrinter,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.PreparationScreenCode,
                UserApplication = EUserApplication.SalesManagement,
                Name = "ÉCRANS DE PRÉPARATION",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.SysAdmin,
                ImageSource = "KitchenDisplay"

            };
            // Needs both the StockManagement configuration and option but uses the
            // ProductManagement module. ProductColorAdmin and ProductSizeAdmin in the same section
            // use StockManagement. It sets no MachineRole and uses TechAdminForeground like the
            // other ProductAdmin tiles.
            Recipe = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.RecipeCode,
                UserApplication = EUserApplication.ProductManagement,
                Name = "FICHES TECHNIQUES",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "ListeProduits64"
            };
            // With ProductSizeAdmin, one of the two ProductAdmin tiles tied to the StockManagement
            // module. Both require a BackOffice machine. Recipe, SupplierListAdmin and
            // BrandListAdmin have the same stock gates but set no MachineRole.
            ProductColorAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductColorAdminCode,
                UserApplication = EUserApplication.StockManagement,
                Name = "COULEURS",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "Couleurs64"
            };
            // A Role.Admin LocalAdmin tile gated on ClientServer for both configuration and
            // option, like the four manager tiles. Unlike them, it does not set MachineRole
            // BackOffice and so keeps the TouchApplication default.
            ServerAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.ClientServer,
                SystemOption = ESystemOption.ClientServer,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.ServerAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "SERVEUR",
                Description = "",
                AccessRole = Role.Admin,
                ImageSource = "ServerC64",
                ForeColor = TechAdminForeground,
            };
            // Mirrors ProductColorAdmin except for Code, Name and icon. The candidate array puts
            // ProductSizeAdmin after the product-set tiles and ProductColorAdmin before
            // ProductHistoryAdmin, so the two are not adjacent in a ProductAdmin result.
            ProductSizeAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductSizeAdminCode,
                UserApplication = EUserApplication.StockManagement,
                Name = "TAILLES",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "Tailles64"
            };
            // The home tile for stock sits in App with HomeForeground. It needs the
            // StockManagement configuration and option, Role.User and a BackOffice machine. The
            // Stock-section tiles it leads to set no MachineRole.
            StockManagement = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.StockManagementCode,
                UserApplication = EUserApplication.StockManagement,
                Name = "STOCK",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "StockApp"
            };
            // Row orders the Stock section tiles: 1 consultation, 2 inventory, 3 supplier orders,
            // 4 receipts, 5 suppliers. StockWriteProduction, StockProductionOrder and
            // StockRefillOrder set no Row and are not in the candidate list.
            StockMovement = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.Stock,
                Code = TouchApplication.StockMovementCode,
                UserApplication = EUserApplication.StockManagement,
                Name = "CONSULTATION STOCK",
                Row = 1,
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "Stock64"
            };
            // Row 2. Unlike StockMovement and the unlisted stock tiles, which share "Stock64", it
            // has its own icon key, "InventoryApp".
            StockInventory = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.Stock,
                Code = TouchApplication.StockInventoryCode,
                UserApplication = EUserApplication.StockManagement,
                Name = "INVENTAIRE",
                Row = 2,
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "InventoryApp"
            };
            // Carries the same gates and the "Stock64" icon key as StockMovement but has no Row
            // and no Code shared with any other tile. It is built here although no section request
            // returns it.
            StockWriteProduction = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.Stock,
                Code = TouchApplication.StockWriteProductionCode,
                UserApplication = EUserApplication.StockManagement,
                Name = "SAISIE DE PRODUCTION",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "Stock64"
            };
            // The Code is SupplierAdminCode, also used by SupplierListAdmin in ProductAdmin. Both
            // tiles carry the same code in different sections.
            StockSupplier = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.Stock,
                Code = TouchApplication.SupplierAdminCode,
                UserApplication = EUserApplication.StockManagement,
                Name = "FOURNISSEURS",
                Row = 5,
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "Fournisseurs64"
            };
            // Like StockWriteProduction and StockRefillOrder, it is built with the full stock
            // gates and the "Stock64" icon but has no Row. It reaches callers only through its
            // field.
            StockProductionOrder = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.Stock,
                Code = TouchApplication.StockProductionOrderCode,
                UserApplication = EUserApplication.StockManagement,
                Name = "ORDRES DE PRODUCTION",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "Stock64"
            };
            // Row 3. The candidate array lists StockMovement, StockInventory, this tile,
            // StockSupplierReceipt and StockSupplier in that sequence, matching Rows 1 to 5. Array
            // order and Row therefore agree for every listed Stock tile, whichever of the two a
            // caller sorts by.
            StockSupplierOrder = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.Stock,
                Code = TouchApplication.StockSupplierOrderCode,
                UserApplication = EUserApplication.StockManagement,
                Name = "COMMANDES MARCHANDISES",
                Row = 3,
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "SupplierOrderApp"
            };
            // Row 4 places it between supplier orders and suppliers. It has the same
            // StockManagement gates, module and Role.User as the other Stock tiles, with no
            // MachineRole set.
            StockSupplierReceipt = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.Stock,
                Code = TouchApplication.StockSupplierReceiptCode,
                UserApplication = EUserApplication.StockManagement,
                Name = "RÉCEPTIONS MARCHANDISES",
                Row = 4,
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "GoodsReceiptApp"
            };
            // The fourth Stock tile with the "Stock64" icon key. Like StockWriteProduction and
            // StockProductionOrder, it has no Row and is absent from the candidate array.
            StockRefillOrder = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.Stock,
                Code = TouchApplication.StockRefillOrderCode,
                UserApplication = EUserApplication.StockManagement,
                Name = "RÉCAVE",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "Stock64"
            };
            // IsBasic tiles such as Quit, the calculator, the cash drawer and the cash counter
            // have their own UserApplication values rather than a shared module.
            Quit = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.QuitCode,
                UserApplication = EUserApplication.Quit,
                Name = "QUITTER",
                ForeColor = HomeForeground,
                Description = "",
                AccessRole = Role.User,
                ImageSource = "Quitter64"

            };
            // A basic App tile whose UserApplication is TechAdmin although its AccessRole is User.
            // Its Code constant is VirtualKeyboardCode, with a lower-case "b", unlike the field
            // name VirtualKeyBoard.
            VirtualKeyBoard = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.VirtualKeyboardCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "CLAVIER VIRTUEL",
                ForeColor = HomeForeground,
                Description = "",
                AccessRole = Role.User,
                ImageSource = "KeyboardApp"

            };
            // A basic App tile gated on the CashDrawer configuration with its own CashDrawer user
            // module. CashDrawerOpeAdmin in LocalAdmin uses the same configuration. A CashDrawer
            // setting therefore affects both the open-drawer tile and its settings tile, for
            // callers that check it.
            CashDrawer = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.CashDrawer,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.CashDrawerCode,
                UserApplication = EUserApplication.CashDrawer,
                Name = "OUVRIR LE TIROIR",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.User,
                ImageSource = "TiroirApp"
            };
            // A basic App tile with no configuration, option or MachineRole. In the candidate
            // array it comes right after BusinessEntitySales and before CashCounter and
            // CashDrawer.
            Calc = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.CalcCode,
                UserApplication = EUserApplication.Calc,
                Name = "CALCULATRICE",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.User,
                ImageSource = "Calc64"
            };
            // The first element of the candidate array, so it heads any ProductAdmin result. It
            // needs both the VoucherSystem configuration and option plus a BackOffice machine, and
            // it sets no IsPrimary.
            ProductVoucherSystem = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.VoucherSystem,
                SystemOption = ESystemOption.VoucherSystem,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductVoucherSystemCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "COUPONS PRODUITS",
                Description = "",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "ParamCouponC64",
                ForeColor = TechAdminForeground,
            };
            // The ReferentialAdmin counterpart of ProductVoucherSystem, with the same gates, role,
            // machine and module. It leaves IsPrimary unset, unlike SpecialOffersOpeAdmin, which
            // shares its VoucherSystem configuration but not the option.
            VoucherSystem = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.VoucherSystem,
                SystemOption = ESystemOption.VoucherSystem,
                SystemSection = ESystemSection.ReferentialAdmin,
                Code = TouchApplication.VoucherSystemCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "COUPONS ET RÉDUCTIONS",
                Description = "",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "TileVoucherDiscount",
                ForeColor = TechAdminForeground,
            };
            // An open App tile with no configuration or option, but with MachineRole BackOffice.
            // In the candidate array it comes directly before Treasury.
            CustomerAccountSystem = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.CustomerAccountSystemCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "CLIENTS",
                ForeColor = HomeForeground,
                Description = "",
                MachineRole = EMachineRole.BackOffice,
                AccessRole = Role.User,
                ImageSource = "Clients64"

            };
            // Differs from CustomerAccountSystem by requiring the ClientServer option and
            // Role.Manager. Both sit in App with HomeForeground and a BackOffice machine role.
            Treasury = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.ClientServer,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.TreasuryCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "TRÉSORERIE",
                ForeColor = HomeForeground,
                Description = "",
                MachineRole = EMachineRole.BackOffice,
                AccessRole = Role.Manager,
                ImageSource = "TileTreasury"

            };
            // A basic App tile for the BusinessManagement module with a BackOffice machine role
            // and HomeForeground. Its "Archives64" icon key is not used by any other tile built
            // here.
            BusinessEntitySales = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.BusinessEntitySalesCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "TOUS LES RAPPORTS Z",
                Description = "",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ForeColor = HomeForeground,
                ImageSource = "Archives64"
            };
            // Shares the BackOffice configuration, option and machine role with
            // DashBoardStatistic, but only this one is marked IsBasic. Its Code is assigned before
            // the gates in the initializer, which changes nothing, since initializer order does
            // not affect the stored values.
            LostStatistics = new TouchApplication
            {
                IsBasic = true,
                Code = TouchApplication.LostStatisticsCode,
                SystemConfiguration = ESystemConfiguration.BackOffice,
                SystemOption = ESystemOption.BackOffice,
                SystemSection = ESystemSection.Statistic,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "STATISTIQUES DES PERTES",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "StatPertesC32"
            };
            // The App home tile for statistics. It carries the same BackOffice configuration,
            // option and machine role as LostStatistics and DashBoardStatistic, which sit in the
            // Statistic section.
            BackOffice = new TouchApplication
            {
                IsBasic = true,
                Code = TouchApplication.BackOfficeCode,
                SystemConfiguration = ESystemConfiguration.BackOffice,
                SystemOption = ESystemOption.BackOffice,
                SystemSection = ESystemSection.App,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "STATISTIQUES",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "BackOffice64"
            };
            // An App tile with both BackOffice gates but TechAdminForeground and no MachineRole.
            // It differs on both counts from the BackOffice home tile, which uses HomeForeground
            // and a BackOffice machine.
            XSalesDashBoard = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.BackOffice,
                SystemOption = ESystemOption.BackOffice,
                SystemSection = ESystemSection.App,
                UserApplication = EUserApplication.BusinessManagement,
                Code = TouchApplication.XSalesDashBoardCode,
                Name = "TABLEAU DE BORD",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "Dashboard"
            };
            // Listed in the candidate array just before AccountingExport, so the two are adjacent
            // in a Statistic result. It needs both BackOffice gates and a BackOffice machine, with
            // Role.User.
            DashBoardStatistic = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.BackOffice,
                SystemOption = ESystemOption.BackOffice,
                SystemSection = ESystemSection.Statistic,
                UserApplication = EUserApplication.BusinessManagement,
                Code = TouchApplication.DashBoardStatisticCode,
                Name = "STATISTIQUES DES VENTES",
                Description = "",
                ForeColor = TechAdminForeground,
                MachineRole = EMachineRole.BackOffice,
                AccessRole = Role.User,
                ImageSource = "StatistiquesVentes64"
            };
            // Mixes gates: the WebApi configuration with the BackOffice option. It is the only
            // Statistic tile here that asks for Role.Admin, and it also requires a BackOffice
            // machine.
            ScoringManager = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.WebApi,
                SystemOption = ESystemOption.BackOffice,
                SystemSection = ESystemSection.Statistic,
                UserApplication = EUserApplication.BusinessManagement,
                Code = TouchApplication.ScoringManagerCode,
                Name = "PARAMÈTRES SCORING",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Admin,
                MachineRole =EMachineRole.BackOffice,
                ImageSource = "ScoringApp"
            };
            // The configuration member GiftCard and the option member Giftcard differ in casing,
            // so each value is written exactly as its enum spells it. It is a Manager App tile on
            // a BackOffice machine.
            GiftCardManager = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.GiftCard,
                SystemOption = ESystemOption.Giftcard,
                SystemSection = ESystemSection.App,
                UserApplication = EUserApplication.BusinessManagement,
                Code = TouchApplication.GiftCardManagerCode,
                Name = "CARTES CADEAUX",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.Manager,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "Cartes_cadeaux_app"
            };
            // Needs both CashBook gates, Role.Manager and a BackOffice machine. It sits in App
            // with HomeForeground and comes fifth in the candidate array, ahead of most other App
            // tiles.
            BusinessInOutReport = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.CashBook,
                SystemOption = ESystemOption.CashBook,
                SystemSection = ESystemSection.App,
                UserApplication = EUserApplication.BusinessManagement,
                Code = TouchApplication.BusinessInOutReportCode,
                Name = "LIVRE DE CAISSE",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.Manager,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "CashBookApp"
            };
            // Same role and machine role as BusinessInOutReport but with no configuration or
            // option. Among the properties set here, only role and machine gate it.
            BillDocumentList = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                UserApplication = EUserApplication.BusinessManagement,
                Code = TouchApplication.BillDocumentListCode,
                Name = "FACTURES ET DEVIS",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.Manager,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "facturesapp"
            };
            // A Statistic tile with both BackOffice gates and Role.Manager but no MachineRole. It
            // is third in the candidate array and the first Statistic tile there, so it leads a
            // Statistic result.
            BusinessDataExplorer = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.BackOffice,
                SystemOption = ESystemOption.BackOffice,
                SystemSection = ESystemSection.Statistic,
                UserApplication = EUserApplication.BusinessManagement,
                Code = TouchApplication.BusinessDataExplorerCode,
                Name = "EXPLORATEUR DE DONNÉES",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource = "DataExplorerApp"
            };
            // Identical gates, role and module to BusinessDataExplorer, and listed right after it
            // in the candidate array. Only Code, Name and icon separate the two.
            AnomaliesViewer = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.BackOffice,
                SystemOption = ESystemOption.BackOffice,
                SystemSection = ESystemSection.Statistic,
                UserApplication = EUserApplication.BusinessManagement,
                Code = TouchApplication.AnomaliesViewerCode,
                Name = "RAPPORT D'ANOMALIES",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource = "IssuesApp"
            };
            // Gated on the CashOut configuration only. Its Code is CashOutStatisticCode, not a
            // name built from the field name. It uses TechAdminForeground while sitting in App.
            CashDrawerOutStatistic = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.CashOut,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                UserApplication = EUserApplication.BusinessManagement,
                Code = TouchApplication.CashOutStatisticCode,
                Name = "HISTO SORTIES DE CAISSE",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "CashOutApp"
            };
            // This tile and AccountingExport share the Name and icon but have different Codes.
            // Only AccountingExport is in the candidate list.
            FiscalDateToDateStatistic =  new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.Statistic,
                UserApplication = EUserApplication.BusinessManagement,
                Code = TouchApplication.FiscalDateToDateStatisticCode,
                Name = "EXPORTS COMPTABLES",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "Comptable64"
            };
            // Open to Role.User with no configuration, option or MachineRole. It is the listed one
            // of the two tiles named "EXPORTS COMPTABLES", so a Statistic result shows that Name
            // once.
            AccountingExport = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.Statistic,
                UserApplication = EUserApplication.BusinessManagement,
                Code = TouchApplication.AccountingExportCode,
                Name = "EXPORTS COMPTABLES",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "Comptable64"
            };
            // Needs the Log configuration and option and Role.Admin. As a LocalAdmin tile it sets
            // no MachineRole. It comes between KitchenPrinterOpeAdmin and NoteMaid in the
            // candidate array.
            Log = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Log,
                SystemOption = ESystemOption.Log,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.LogCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "TRACEUR ENCAISSEMENT",
                Description = "",
                AccessRole = Role.Admin,
                ImageSource = "TraceurC64",
                ForeColor = TechAdminForeground,
            };
            // A basic tile gated on the CashCounter configuration only, with its own CashCounter
            // user module. Calc and CashDrawer likewise use modules named after themselves.
            CashCounter = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.CashCounter,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.CashCounterCode,
                UserApplication = EUserApplication.CashCounter,
                Name = "COMPTEUR D'ESPÈCES",
                Description = "",
                ForeColor = HomeForeground,
                AccessRole = Role.User,
                ImageSource = "Compteur64"

            };
            // An App tile under the TechAdmin module that is open to Role.User and drawn with
            // TechAdminForeground. It has no configuration or option gate.
            CustomerScreen = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.CustomerScreenCode,
                UserApplication = EUserApplication.TechAdmin,
                Name = "ÉCRAN CLIENT",
                Description = "",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "Afficheur64"
            };
            // PointOfSale and PointOfSaleApp differ only in Code and in section (App versus
            // Manual). Both require the Z machine role.
            PointOfSale = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.PointOfSaleCode,
                UserApplication = EUserApplication.SalesManagement,
                IsPrimary = true,
                Name = "CAISSE",
                Description = "",
                AccessRole = Role.User,
                MachineRole = EMachineRole.Z,
                ForeColor = HomeForeground,
                ImageSource = "TileLauncherRegister"
            };
            // The Manual counterpart of PointOfSale, with the same Name, icon, roles and
            // IsPrimary. Its Code, PointOfSaleAppCode, differs, so a lookup by PointOfSaleCode
            // finds PointOfSale or PendingSalesOrders but not this tile.
            PointOfSaleApp = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.Manual,
                Code = TouchApplication.PointOfSaleAppCode,
                UserApplication = EUserApplication.SalesManagement,
                IsPrimary = true,
                Name = "CAISSE",
                Description = "",
                AccessRole = Role.User,
                MachineRole = EMachineRole.Z,
                ForeColor = HomeForeground,
                ImageSource = "TileLauncherRegister"
            };
            // The three end-of-service tiles split by ProfilApplication. MultiZ covers the global
            // and per-machine closures, and MonoZ covers the single-establishment closure. Z
            // CAISSE needs the Z machine role, while the other two need BackOffice.
            EndOfServiceGlobal = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.EndOfServiceGlobalCode,
                UserApplication = EUserApplication.EndOfServiceManagement,
                IsPrimary = false,
                Name = "Z GLOBAL",
                Description = "Clôture globale de l'établissement",
                ForeColor = HomeForeground,
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ProfilApplication = EProfilApplication.MultiZ,
                ImageSource = "TileGlobalZ"
            };
            // The per-machine closure. It is MultiZ like EndOfServiceGlobal but bound to
            // EMachineRole.Z, the machine role PointOfSale also uses. Its Description is set, as
            // for the other two closure tiles, while most tiles here leave Description empty.
            EndOfServicePosMachine = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.EndOfServicePosMachineCode,
                UserApplication = EUserApplication.EndOfServiceManagement,
                IsPrimary = false,
                Name = "Z CAISSE",
                Description = "Clôture de la caisse locale",
                ForeColor = HomeForeground,
                AccessRole = Role.User,
                MachineRole = EMachineRole.Z,
                ProfilApplication = EProfilApplication.MultiZ,
                ImageSource = "ZCaisseApp"
            };
            // The MonoZ closure. The candidate array lists EndOfServicePosMachine, this tile and
            // then EndOfServiceGlobal, so an App result holding all three shows them in that
            // order.
            EndOfService = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.EndOfServiceCode,
                UserApplication = EUserApplication.EndOfServiceManagement,
                IsPrimary = false,
                Name = "Z ÉTABLISSEMENT EN COURS",
                Description = "Clôture de l'établissement",
                ForeColor = HomeForeground,
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ProfilApplication = EProfilApplication.MonoZ,
                ImageSource = "Cloture64"
            };
            // A basic App tile with TechAdminForeground and the "FichesProduits64" icon key, which
            // ProductListOpeAdmin also uses. Changing that resource therefore changes both tiles.
            CustomerOrders = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.CustomerOrdersCode,
                UserApplication = EUserApplication.SalesManagement,
                IsPrimary = false,
                Name = "GÉRER COMMANDES",
                Description = "Gestion des commandes clients",
                ForeColor = TechAdminForeground,
                AccessRole = Role.User,
                ImageSource = "FichesProduits64"
            };
            // The Code is CommentsOpeAdminCode, which differs from the field name.
            AjectiveManagement = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.CommentsOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "COMMENTAIRES",
                Description = "Gestion des commentaires",
                AccessRole = Role.User,
                ForeColor = TechAdminForeground,
                ImageSource = "Commentaires64"
            };
            // A basic App tile under BusinessManagement, with no gate besides Role.User. It sets
            // IsPrimary to false explicitly and uses TechAdminForeground, unlike most App tiles.
            TrainingMode = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.TrainingModeCode,
                UserApplication = EUserApplication.BusinessManagement,
                IsPrimary = false,
                Name = "MODE ÉCOLE",
                ForeColor = TechAdminForeground,
                Description = "Démarre le mode école",
                AccessRole = Role.User,
                ImageSource = "Training64"
            };

            // The App entry for product management, drawn with HomeForeground. The ProductAdmin
            // tiles below share its ProductManagement module. It needs a BackOffice machine, as
            // most of them do.
            ProductsOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.ProductsOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "PRODUITS ET CLAVIERS",
                ForeColor = HomeForeground,
                Description = "Ajouter, modifier ou supprimer des produits",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "Produits64"
            };
            // The first of the set tiles that need the AdvancedProduct configuration. This one
            // requires no option, while ProductSPSetOpeAdmin and ProductSetListOpeAdmin also need
            // KitchenPrinter.
            ProductSpecialOfferSetOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.AdvancedProduct,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductSpecialOfferSetOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "FORMULES PROMOS",
                ForeColor = TechAdminForeground,
                Description = "Définir les produits formules promo à calculer avant l'encaissement",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "FormulePromo"
            };
            // Combines the AdvancedProduct configuration with the KitchenPrinter option.
            // ModifierProductPageOpeAdmin and ProductSetListOpeAdmin carry the same pair, so all
            // three depend on both settings for callers that check them.
            ProductSPSetOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.AdvancedProduct,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductSPSetOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "FORMULES SERVICE",
                ForeColor = TechAdminForeground,
                Description = "Définir les produits formules entrées-plats-desserts",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "FormuleSP"
            };
            // The only AdvancedProduct tile here without MachineRole BackOffice. Apart from that,
            // it has the same gates, role and module as ProductPackageOpeAdmin.
            ProductLinkedSetOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.AdvancedProduct,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductLinkedSetOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "PRODUITS « CHAÎNE »",
                ForeColor = TechAdminForeground,
                Description = "Définir les produits enchaînés",
                AccessRole = Role.User,
                ImageSource = "FORMULEV"
            };
            // AdvancedProduct with no option and a BackOffice machine, the same gates as
            // ProductSpecialOfferSetOpeAdmin and ProductCompositionListOpeAdmin. In the candidate
            // array it sits between ProductSPSetOpeAdmin and ProductSetListOpeAdmin.
            ProductPackageOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.AdvancedProduct,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductPackageOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "FORMULES PACKAGES",
                ForeColor = TechAdminForeground,
                Description = "Définir les produits comportant plusieurs produits",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "FormulePack"
            };
            // A ProductAdmin tile with no configuration, option or MachineRole. In the candidate
            // array it comes right before AjectiveManagement, among the first ProductAdmin
            // entries.
            AddProductWizard = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.AddProductWizardCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "ASSISTANT CRÉATION PRODUIT",
                ForeColor = TechAdminForeground,
                Description = "Ajouter un produit",
                AccessRole = Role.User,
                ImageSource = "Assistant64"
            };
            // Sets no ForeColor, so it keeps the TouchApplication default. The same holds for
            // every ProductAdmin tile from here through ProductCodeAdmin, while the ProductAdmin
            // tiles above set TechAdminForeground.
            StandardProductPageOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.StandardProductPageOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "CLAVIERS",
                Description = "Ajouter, modifier ou supprimer des produits sur le clavier",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "Carte64"
            };
            // AdvancedProduct without an option, on a BackOffice machine. The candidate array
            // lists it before ModifierProductPageOpeAdmin and StandardProductPageOpeAdmin, so the
            // three page tiles are adjacent in a ProductAdmin result.
            SideDishProductPageOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.AdvancedProduct,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.SideDishProductPageOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "SUPPLÉMENTS",
                Description = "Ajouter, modifier ou supprimer la liste des suppléments",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "Accompagnements64"
            };
            // Unlike SideDishProductPageOpeAdmin, it also needs the KitchenPrinter option. The two
            // otherwise share configuration, role, machine and module.
            ModifierProductPageOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.AdvancedProduct,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ModifierProductPageOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "GROUPES D'OPTIONS",
                Description = "Ajouter, modifier ou supprimer la liste des groupes d'options",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "ProductModifierC32"
            };
            // No gate beyond Role.User and a BackOffice machine. It shares the "FILE" icon key
            // with the DataControl tiles and DataControlHome, so that one resource serves all of
            // them.
            ProductCategoryListOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductCategoryListOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "CATÉGORIES PRODUITS",
                Description = "Ajouter, modifier ou supprimer la liste des catégories de produits",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "FILE"
            };
            // Needs the KitchenPrinter option but no configuration, and it sets no MachineRole.
            // NoteMaid, InteractiveCatalog and the preparation screens use the same option-only
            // gating.
            FactoryMessageListOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.FactoryMessageListOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "MESSAGES PRÉPARATIONS",
                Description = "Ajouter, modifier ou supprimer la liste des messages envoyés aux points de préparation",
                AccessRole = Role.User,
                ImageSource = "Messages"
            };
            // Shares its Description text with ProductsOpeAdmin. They are told apart by Code and
            // by section, which is ProductAdmin here and App there. Only this tile shares its icon
            // with CustomerOrders.
            ProductListOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductListOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "TOUS LES PRODUITS",
                Description = "Ajouter, modifier ou supprimer des produits",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "FichesProduits64"
            };
            // Not basic, with no configuration, option or MachineRole. In the candidate array it
            // comes after FidelityAdmin and before MultiBusinessHome, so it is among the last
            // ProductAdmin tiles in a result.
            VariantProductAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.VariantProductAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "PRODUITS VARIABLES",
                Description = "Gestion des produits variables",
                AccessRole = Role.User,
                ImageSource = "VariantProductsApp"
            };
            // A basic ProductAdmin tile with no configuration or option, on a BackOffice machine.
            // Its "Ingredients64" icon key is not used by any other tile built here.
            ProductGoodListOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductGoodListOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "MARCHANDISES",
                Description = "Ajouter, modifier ou supprimer les marchandises",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "Ingredients64"
            };
            // AdvancedProduct plus KitchenPrinter, like ProductSPSetOpeAdmin. It is listed right
            // after ProductPackageOpeAdmin and before ProductSizeAdmin in the candidate array.
            ProductSetListOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.AdvancedProduct,
                SystemOption = ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductSetListOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "FORMULES DIRECTES",
                Description = "Ajouter, modifier ou supprimer les formules",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "FormuleEMP"
            };
            // AdvancedProduct with no option and a BackOffice machine. The candidate array lists
            // it before ProductListOpeAdmin and the special-offer set tile.
            ProductCompositionListOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.AdvancedProduct,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductCompositionListOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "PRODUITS À COMPOSER",
                Description = "Ajouter, modifier ou supprimer les compositions",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "Compositions64"
            };
            // The ProductAdmin twin of StockSupplier, with the same Code, Name, icon and stock
            // gates. It uses UserApplication ProductManagement instead of StockManagement and has
            // no Row. A mask spanning ProductAdmin and Stock therefore returns two tiles with one
            // Code.
            SupplierListAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.SupplierAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "FOURNISSEURS",
                Description = "Ajouter, modifier ou supprimer les fournisseurs",
                AccessRole = Role.User,
                ImageSource = "Fournisseurs64"
            };
            // Same stock gates as SupplierListAdmin, with its own BrandAdminCode. Neither sets
            // MachineRole. The candidate array lists this tile after BarCodeReaderOpeAdmin.
            BrandListAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.StockManagement,
                SystemOption = ESystemOption.StockManagement,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.BrandAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "MARQUES",
                Description = "Ajouter, modifier ou supprimer les marques",
                AccessRole = Role.User,
                ImageSource = "Marques64"
            };
            // Requires Role.SysAdmin on a BackOffice machine, as ProductCleanupAdmin does. Every
            // other ProductAdmin tile here asks for Role.User.
            ProductHistoryAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductHistoryAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "HISTORIQUE DES PRODUITS",
                Description = "Corriger l'historique des statistiques : famille, sous-famille et photo courante",
                AccessRole = Role.SysAdmin,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "TileProductHistory"
            };
            // Same gates, role and machine as ProductHistoryAdmin, and listed right after it in
            // the candidate array, so the two SysAdmin tiles are adjacent in a ProductAdmin
            // result.
            ProductCleanupAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductCleanupAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "NETTOYER LE CATALOGUE",
                Description = "Supprimer les produits non vendus depuis longtemps ou inactifs : les ventes passées gardent la photo du produit",
                AccessRole = Role.SysAdmin,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "TileProductCleanup"
            };
            // Marked IsBasic, unlike the two SysAdmin tiles before it, and open to Role.User on a
            // BackOffice machine. In the candidate array it follows ProductCleanupAdmin.
            ProductCodeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ProductAdmin,
                Code = TouchApplication.ProductCodeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "CODES AUTOMATIQUES",
                Description = "Générer les codes internes des produits, des catégories et des sous-catégories, ou leur nom référentiel",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "TileProductCode"
            };
            // An App tile with the UserManagement module and Role.Admin on a BackOffice machine.
            // DallasSystemOpeAdmin shares the module but needs only Role.User and sets no
            // MachineRole.
            UsersOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.UsersOpeAdminCode,
                UserApplication = EUserApplication.UserManagement,
                IsPrimary = false,
                Name = "UTILISATEURS",
                Description = "Ajouter, modifier ou supprimer des utilisateurs",
                AccessRole = Role.Admin,
                MachineRole = EMachineRole.BackOffice,
                ForeColor = HomeForeground,
                ImageSource = "Utilisateurs64"
            };
            // A Manager App tile on a BackOffice machine with no configuration or option. In the
            // candidate array it sits between UsersOpeAdmin and Documentation.
            BrimeraWebApp = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.BrimeraWebAppCode,
                UserApplication = EUserApplication.BusinessManagement,
                IsPrimary = false,
                Name = "WEBAPPS BRIMERA",
                Description = "Accéder aux applications web Brimera",
                AccessRole = Role.Manager,
                MachineRole = EMachineRole.BackOffice,
                ForeColor = HomeForeground,
                ImageSource = "WebApp"
            };
            // UserApplication is Null, as for MilaNor and InstancesManagement, so no user module
            // is attached. It asks for no role beyond User and sets no MachineRole.
            Documentation = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.DocumentationCode,
                UserApplication = EUserApplication.Null,
                Name = "MANUELS",
                Description = "Manuels et nouveautés, dans le navigateur",
                AccessRole = Role.User,
                ForeColor = HomeForeground,
                ImageSource = "DocumentationApp"
            };
            // A basic App tile open to Role.User on a BackOffice machine, with HomeForeground. In
            // the candidate array it follows SupplierListAdmin and comes before the remote-control
            // tiles.
            TaxesOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.TaxesOpeAdminCode,
                IsPrimary = false,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "TVA",
                Description = "Ajouter, modifier ou supprimer les taux de TVA",
                AccessRole = Role.User,
                ForeColor = HomeForeground,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "TVA64"
            };
            // The Code is SiteOpeAdminCode, which differs from the field name
            // BusinessEntityOpeAdmin.
            BusinessEntityOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ReferentialAdmin,
                Code = TouchApplication.SiteOpeAdminCode,
                UserApplication = EUserApplication.BusinessManagement,
                IsPrimary = false,
                Name = "ÉTABLISSEMENT",
                Description = "Modifier les informations de l'établissement",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "ChezMoiC64",
                ForeColor = TechAdminForeground
            };
            // Same gates, role and machine as BusinessEntityOpeAdmin, and listed right after it in
            // the candidate array. The two are therefore adjacent in a ReferentialAdmin result.
            FiscalConfigurationAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ReferentialAdmin,
                Code = TouchApplication.FiscalConfigurationAdminCode,
                UserApplication = EUserApplication.BusinessManagement,
                IsPrimary = false,
                Name = "CONFIGURATION FISCALE",
                Description = "Valider le régime de TVA, la devise, la catégorie des ventes et les types de vente sur place",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "TileFiscalConfiguration",
                ForeColor = TechAdminForeground
            };
            // A LocalAdmin Admin tile that sets MachineRole BackOffice. PosMachineOpeAdmin,
            // FullBackupAdmin and HealthStatusAdmin, built next to it, leave MachineRole at the
            // default.
            GoogleAccountAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.GoogleAccountAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "MAILING ET COMPTE SMTP",
                Description = "Modifier le compte Google et les paramètres d'envoi",
                AccessRole = Role.Admin,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "MailingC64",
                ForeColor = TechAdminForeground,
            };
            // Admin-only, with no configuration, option or MachineRole. It is listed in the
            // candidate array between PointOfSale and ScoringManager.
            PosMachineOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.PosMachineOpeAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "MACHINE",
                Description = "Modifier les options de la machine",
                AccessRole = Role.Admin,
                ImageSource = "MachineC64",
                ForeColor = TechAdminForeground,
            };
            // Listed before HealthStatusAdmin in the candidate array, so the two are adjacent in a
            // LocalAdmin result. Both are basic Admin tiles with no MachineRole.
            FullBackupAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.FullBackupAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "SAUVEGARDE COMPLÈTE",
                Description = "Lancer une sauvegarde complète de la base de données",
                AccessRole = Role.Admin,
                ImageSource = "SauvegardeBDDC64",
                ForeColor = TechAdminForeground,
            };
            // A basic Admin LocalAdmin tile with no configuration or option, identified by
            // HealthStatusAdminCode. It shares the TechAdmin module with the tiles around it.
            HealthStatusAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.HealthStatusAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "ETAT DE LA CAISSE",
                Description = "Voir si la caisse est en etat de servir et refaire le bilan",
                AccessRole = Role.Admin,
                ImageSource = "TileHealthStatus",
                ForeColor = TechAdminForeground,
            };
            // The Code is ReceiptPrinterAdminCode, and this LocalAdmin tile is open to the User
            // role.
            ReceiptPrinterOpeAdmin = new TouchApplication
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.ReceiptPrinterAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "IMPRIMANTE TICKET",
                Description = "Paramétrage de l'imprimante et du ticket de caisse",
                AccessRole = Role.User,
                ImageSource = "ImprimanteC64",
                ForeColor = TechAdminForeground
            };
            // A ReferentialAdmin tile gated on the Map configuration with no option, for Role.User
            // on a BackOffice machine. In the candidate array it comes right before
            // DashBoardStatistic.
            SalesMapOpeAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Map,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ReferentialAdmin,
                Code = TouchApplication.SalesMapOpeAdminCode,
                IsPrimary = false,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "PLAN DE SALLE",
                Description = "Paramétrage des plans de salle",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "PlanSalleC64",
                ForeColor = TechAdminForeground
            };
            // Needs both KitchenPrinter gates, like the PreparationScreen home tile, but only
            // Role.User and no MachineRole. It sets IsPrimary to false explicitly.
            KitchenPrinterOpeAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.KitchenPrinter,
                SystemOption=ESystemOption.KitchenPrinter,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.KitchenPrinterOpeAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "IMPRIMANTES DE PRÉPARATION",
                Description = "Paramétrage des produits à envoyer aux points de préparation",
                AccessRole = Role.User,
                ImageSource = "ImprimanteCuisineC64",
                ForeColor= TechAdminForeground
            };
            // Sets no ForeColor. It is the only LocalAdmin tile here that does not set
            // TechAdminForeground, so it keeps the TouchApplication default. It needs both Tpe
            // gates.
            TpeOpeAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Tpe,
                SystemOption = ESystemOption.Tpe,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.TpeOpeAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "TPE BANCAIRE",
                Description = "Paramétrage de la communication avec le TPE",
                AccessRole = Role.User,
                ImageSource = "TPEC64"
            };
            // Gated on the CashDrawer configuration, like the CashDrawer home tile, with no
            // option. Its Code is CashDrawerAdminCode, which differs from the field name.
            CashDrawerOpeAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.CashDrawer,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.CashDrawerAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "TIROIR-CAISSE",
                Description = "Paramétrage du tiroir-caisse",
                AccessRole= Role.User,
                ImageSource = "TiroirC64",
                ForeColor = TechAdminForeground
            };
            // CustomerDisplay configuration with no option, for Role.User. The candidate array
            // lists it between Treasury and DallasSystemOpeAdmin.
            CustomerDisplayOpeAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.CustomerDisplay,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.CustomerDisplayOpeAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "AFFICHEUR CLIENT",
                Description = "Paramétrage de l'afficheur client",
                AccessRole = Role.User,
                ImageSource = "AfficheurC64",
                ForeColor = TechAdminForeground
            };
            // A LocalAdmin tile under ProductManagement rather than TechAdmin, like
            // BalanceOpeAdmin. It needs both BarCodeReader gates.
            BarCodeReaderOpeAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.BarCodeReader,
                SystemOption = ESystemOption.BarCodeReader,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.BarCodeReaderOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "LECTEUR CODE-BARRES",
                Description = "Paramétrage du lecteur de codes-barres",
                AccessRole = Role.User,
                ImageSource = "CodeBarreC64",
                ForeColor = TechAdminForeground
            };
            // Needs both Balance gates. In the candidate array it comes after BackOffice and
            // before the four bar screens, ahead of BarCodeReaderOpeAdmin.
            BalanceOpeAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Balance,
                SystemOption = ESystemOption.Balance,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.BalanceOpeAdminCode,
                UserApplication = EUserApplication.ProductManagement,
                IsPrimary = false,
                Name = "BALANCE",
                Description = "Paramétrage de la balance",
                AccessRole = Role.User,
                ImageSource = "BalanceC64",
                ForeColor = TechAdminForeground
            };

            // The Code is spelled DallasSytemOpeAdminCode. Use it exactly as written.
            DallasSystemOpeAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.DallasSystem,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.DallasSytemOpeAdminCode,
                IsPrimary = false,
                UserApplication = EUserApplication.UserManagement,
                Name = "SYSTÈME DALLAS",
                ForeColor = HomeForeground,
                Description = "Paramétrage des clés Dallas",
                AccessRole= Role.User,
                ImageSource = "Dallas64",
            };
            // The configuration member SpecialOffers and the option member SpecialOffersSystem
            // have different names. It is an IsPrimary App tile on a BackOffice machine, open to
            // Role.User.
            FidelityAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.SpecialOffers,
                SystemOption = ESystemOption.SpecialOffersSystem,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.FidelityAdminCode,
                UserApplication = EUserApplication.BusinessManagement,
                IsPrimary = true,
                ForeColor = HomeForeground,
                Name = "PROGRAMMES FIDÉLITÉ",
                MachineRole = EMachineRole.BackOffice,
                Description = "Gestion des programmes de fidélité",
                AccessRole = Role.User,
                ImageSource = "Fidelite64"
            };

            // A ReferentialAdmin tile for the TechAdmin module. BarDistributionManagement shares
            // both gates but sits in App under BusinessManagement.
            BarDistributionAdmin = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.BarDistribution,
                SystemOption = ESystemOption.BarDistribution,
                SystemSection = ESystemSection.ReferentialAdmin,
                Code = TouchApplication.BarDistributionAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "CONTRÔLEUR DE BOISSONS",
                Description = "Paramétrage du contrôle de boissons",
                AccessRole = Role.User,
                ImageSource = "DoseurC64",
                ForeColor = TechAdminForeground
            };
            // Listed right after BarDistributionAdmin in the candidate array, although the two
            // fall in different sections and so never share one single-section result.
            BarDistributionManagement = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.BarDistribution,
                SystemOption = ESystemOption.BarDistribution,
                SystemSection = ESystemSection.App,
                Code = TouchApplication.BarDistributionManagementCode,
                UserApplication = EUserApplication.BusinessManagement,
                IsPrimary = false,
                Name = "CONTRÔLE DE BOISSONS",
                Description = "Gestion du contrôle de boissons",
                AccessRole = Role.User,
                ForeColor = HomeForeground,
                ImageSource = "BarDistributionApp"

            };
            // Written as new TouchApplication() with an initializer. This builds the object the
            // same way as the form without parentheses used above, since both call the
            // parameterless constructor.
            SalesTypeTechAdmin = new TouchApplication()
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ReferentialAdmin,
                Code = TouchApplication.SalesTypeTechAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "TYPES DE VENTE",
                Description = "Paramétrage des types de vente : SP, EMP, BAR, CAISSE etc.",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "TypesVentesC64",
                ForeColor = TechAdminForeground
            };
            // Same gates, role and machine as SalesTypeTechAdmin. Only Code, Name, Description and
            // icon differ, and the candidate array lists this tile before PointOfSale.
            PaymentTypeAdmin = new TouchApplication()
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ReferentialAdmin,
                Code = TouchApplication.PaymentTypeAdminCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "TYPES DE PAIEMENT",
                Description = "Paramétrage des types de paiement : CB, CH, ESP, TR etc.",
                AccessRole = Role.User,
                MachineRole = EMachineRole.BackOffice,
                ImageSource = "PaiementsC64",
                ForeColor = TechAdminForeground
            };
            // A ReferentialAdmin tile needing Role.Admin and a BackOffice machine. It is built
            // with the same parenthesised initializer form as the two tiles before it.
            FunctionSecuritySystem = new TouchApplication()
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.ReferentialAdmin,
                Code = TouchApplication.FunctionSecuritySystemCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "FONCTIONS SÉCURITÉ",
                MachineRole = EMachineRole.BackOffice,
                Description = "Paramétrage des codes d'accès pour tiroir, réductions et administration",
                AccessRole = Role.Admin,
                ImageSource = "SecureC64",
                ForeColor = TechAdminForeground
            };
            // The LocalAdmin counterpart of FunctionSecuritySystem. It is Admin-only with no
            // MachineRole, and the candidate array lists it right after InstancesManagement.
            LocalFunctionSecuritySystem = new TouchApplication()
            {
                IsBasic = true,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.LocalFunctionSecuritySystemCode,
                UserApplication = EUserApplication.TechAdmin,
                IsPrimary = false,
                Name = "FONCTIONS SÉCURITÉ LOCALE",
                Description = "Gestion de la déconnexion utilisateur",
                AccessRole = Role.Admin,
                ImageSource = "SecureLC64",
                ForeColor= TechAdminForeground
            };
            // The five data-control tiles sit in the DataControl section and need Manager.
            // DataControlHome and ArchivedPeriod, in LocalAdmin, are not in the candidate list.
            PisteAuditDataControl = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.DataControl,
                Code = TouchApplication.PisteAuditDataControlCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "PISTE D'AUDIT",
                Description = "Consultation des journaux d'événements et d'audit",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource = "FILE"
            };
            // The Code is spelled ReceipDataControlCode. Use it exactly as written.
            ReceiptDataControl = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.DataControl,
                Code = TouchApplication.ReceipDataControlCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "TICKETS",
                Description = "Consultation et historique des tickets de caisse",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource="FILE"
            };
            // Same gates, role and module as PisteAuditDataControl. The DataControl tiles all use
            // the "FILE" icon key, so a single resource change affects every one of them.
            NoteDataControl = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration= ESystemConfiguration.Null,
                SystemOption=ESystemOption.Null,
                SystemSection = ESystemSection.DataControl,
                Code = TouchApplication.NoteDataControlCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "NOTES",
                Description = "Consultation des notes",
                ForeColor = TechAdminForeground,
                AccessRole=Role.Manager,
                ImageSource = "FILE"
            };
            // A DataControl result follows the candidate array, not the order the tiles are built
            // in here: ReceiptDataControl, NoteDataControl, DuplicataDataControl,
            // GrandTotalDataControl, this tile, then PisteAuditDataControl.
            BillDataControl = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.DataControl,
                Code = TouchApplication.BillDataControlCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "FACTURES",
                Description = "Gestion et consultation des factures",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource = "FILE"
            };
            // Same gates and Role.Manager as the other DataControl tiles. Only Code, Name and
            // Description distinguish it.
            GrandTotalDataControl = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.DataControl,
                Code = TouchApplication.GrandTotalDataControlCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "GRANDS TOTAUX",
                Description = "Consultation des grands totaux",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource = "FILE"
            };
            // Same gates and role as the other DataControl tiles. It is listed third among them in
            // the candidate array.
            DuplicataDataControl = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.DataControl,
                Code = TouchApplication.DuplicataDataControlCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "DUPLICATA",
                Description = "Consultation des duplicata",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource = "FILE"
            };
            // Uses the BusinessManagement module and Role.Manager like the DataControl tiles and
            // sets no MachineRole. It also uses the shared "FILE" icon key.
            DataControlHome = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration=ESystemConfiguration.Null,
                SystemOption=ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.DataControlHomeCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "PIÈCES JUSTIFICATIVES",
                Description = "Accès aux pièces justificatives",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource = "FILE"
            };
            // Like DataControlHome, it is a LocalAdmin Manager tile with no gates. Its icon key
            // "PagesN32" differs from the "FILE" key used by the data-control group.
            ArchivedPeriod = new TouchApplication
            {
                IsBasic = false,
                SystemConfiguration = ESystemConfiguration.Null,
                SystemOption = ESystemOption.Null,
                SystemSection = ESystemSection.LocalAdmin,
                Code = TouchApplication.ArchivedPeriodCode,
                UserApplication = EUserApplication.BusinessManagement,
                Name = "CLÔTURES PÉRIODIQUES",
                Description = "Consultation des clôtures mensuelles/annuelles",
                ForeColor = TechAdminForeground,
                AccessRole = Role.Manager,
                ImageSource = "PagesN32"
            };
        }
    }
}
