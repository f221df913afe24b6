/*
 * Holds the API's URL paths as string constants grouped by resource, plus a lookup over a fixed
 * list of paths. Each route class pairs a Scope of the form "/Name/" with members built as Scope
 * plus a segment, so ApiTaxRoutes.Taxes is "/Tax/Taxes". ApiOrphanRoutes is the only class with
 * behavior. Its array lists paths, a hash set built from that array answers Contains, and Urls
 * returns the array itself. Nothing links the two halves except equal strings, so a route constant
 * counts as listed only when its full text matches an array entry exactly.
 */
using System;
using System.Collections.Generic;

namespace Brimera.Objects.Api.Universal.Routes
{
	/// <summary>
	/// Outil d'inventaire : indique si une url publique de l'API est orpheline
	/// (aucun client ne l'appelle).
	/// </summary>
	public static class ApiOrphanRoutes
	{
		/// <summary>
		/// Returns the array itself, not a copy, typed as IReadOnlyList, with entries in
		/// declaration order. For membership tests, use Contains, which does one hash lookup
		/// instead of scanning the 19 entries.
		/// </summary>
		public static IReadOnlyList<string> Urls => S_Urls;
		/// <summary>
		/// Answers whether a path is one of the listed entries with a single lookup in S_Set. It
		/// never reads Urls and allocates nothing.
		/// </summary>
		public static bool Contains(string url)
		{
			// The null check short-circuits, so Contains(null) returns false without touching the
			// set. The match is ordinal, so case, slashes and every character must agree:
			// "/Stock/ValueReport" is true, but "/stock/valuereport" and "/Stock/ValueReport/" are
			// false. No trimming or query-string removal is done, so callers must pass the bare
			// path.
			return url != null && S_Set.Contains(url);
		}
		/// <summary>
		/// Each entry is a full path with a leading slash and no trailing slash. Entries must stay
		/// unique, because the set would collapse a duplicate while Urls would still show it twice,
		/// and the two would then disagree on the count. All 19 entries are distinct. The numbered
		/// comments are labels only, and no code reads them.
		/// </summary>
		private static readonly string[] S_Urls = new[] {
    	/*  2 */ "/AccountingMapping/Validate"
  	/*  3 */,"/AccountingMapping/Activate"
  	/*  4 */,"/Billing/AllocatedAmounts"
  	/*  5 */,"/Billing/OrdersWithAdvance"
  	/*  6 */,"/ZalneRex/WebAppSwitches"
  	/*  7 */,"/DbSplit/CheckSplits"
  	/*  8 */,"/OrderPreparationPrinterDocument/OrderPreparationPrinterDocument"
  	/*  9 */,"/Stock/ProductConfigurations"
  	/* 10 */,"/Stock/ConfigurationLines"
  	/* 11 */,"/Stock/MovementReasons"
  	/* 12 */,"/Stock/ValueReport"
		/* 13 */,"/Document/OrderDocument"
		/* 14 */,"/Document/CheckOrderDocument"
		/* 15 */,"/Document/UpdateOrderDocument"
		/* 16 */,"/Document/ReceiptDocument"
		/* 17 */,"/Document/GetReceiptDocument"
		/* 18 */,"/Export/ExportLineData"
		/* 19 */,"/GroupData/GetGroupData"
		/* 20 */,"/Stat/StatData"
		};
		/// <summary>
		/// Must stay below S_Urls. Static field initializers run in textual order, so if this were
		/// declared first it would receive a null array, the HashSet constructor would throw
		/// ArgumentNullException, and the type initializer would fail on first use of the class.
		/// The Ordinal comparer is what makes Contains exact and case-sensitive.
		/// </summary>
		private static readonly HashSet<string> S_Set = new HashSet<string>(S_Urls, StringComparer.Ordinal);
	}

	/// <summary>
	/// The route classes hold only const strings, so each value is fixed at compile time and copied
	/// into every assembly that reads it. Changing a path means rebuilding those callers as well,
	/// or they keep sending the old text. Unlike ApiOrphanRoutes these classes are not static, but
	/// they are read through the type name, as in ApiPingRoutes.Ping, which resolves to
	/// "/Ping/Ping".
	/// </summary>
	public class ApiPingRoutes
	{
		/// <summary>
		/// Scope both starts and ends with a slash, which is why members append a bare segment.
		/// Adding another slash to a member would yield a double slash such as "/Ping//Ping".
		/// </summary>
		public const string Scope = "/Ping/";
		public const string Ping = Scope + "Ping";
	}

	public class ApiPlanifiedSalesOrderDocumentRoutes
	{
		public const string Scope = "/PlanifiedSalesOrderDocument/";
		public const string PlanifiedSalesOrderDocuments = Scope + "PlanifiedSalesOrderDocuments";
	}

	public class ApiPosMachineProfilRoutes
	{
		public const string Scope = "/PosMachineProfil/";
		public const string PosMachineProfil = Scope + "PosMachineProfil";
		public const string PosMachineProfils = Scope + "PosMachineProfils";
	}

	public class ApiPosMachineRoutes
	{
		public const string Scope = "/PosMachine/";
		public const string PosMachine = Scope + "PosMachine";
		public const string PosMachines = Scope + "PosMachines";

		public const string Register = Scope + "Register";
		public const string PairingToken = Scope + "PairingToken";
		public const string PairDevice = Scope + "PairDevice";

		public const string LicenceRequestForm = Scope + "LicenceRequestForm";
		public const string GetLicence = Scope + "GetLicence";
		public const string GetVendor = Scope + "GetVendor";
		public const string AppVersion = Scope + "AppVersion";

		public const string Diagnostics = Scope + "Diagnostics";
		public const string ConnectedServices = Scope + "ConnectedServices";
		public const string LicenceOptions = Scope + "LicenceOptions";
		public const string InstalledSystem = Scope + "InstalledSystem";

		public const string ShrinkDatabase = Scope + "ShrinkDatabase";
		public const string RepairDatabase = Scope + "RepairDatabase";
	}

	public class ApiPrintRoutes
	{
		public const string Scope = "/Print/";
		public const string ServerPrint = Scope + "ServerPrint";
	}

	public class ApiProductCategoryRoutes
	{
		public const string Scope = "/ProductCategory/";
		public const string ProductCategory = Scope + "ProductCategory";
		public const string ProductCategories = Scope + "ProductCategories";
	}

	public class ApiProductCleanupRoutes
	{
		public const string Scope = "/ProductCleanup/";
		public const string Candidates = Scope + "Candidates";
		public const string Delete = Scope + "Delete";
	}

	public class ApiProductCodeRoutes
	{
		public const string Scope = "/ProductCode/";
		public const string Preview = Scope + "Preview";
		public const string Apply = Scope + "Apply";
	}

	/// <summary>
	/// These paths live under "/ProductConfiguration/", a different scope from
	/// ApiStockRoutes.ProductConfigurations, which is "/Stock/ProductConfigurations". Only the
	/// latter appears in the orphan list, and Contains tells them apart by the full string.
	/// </summary>
	public class ApiProductConfigurationRoutes
	{
		public const string Scope = "/ProductConfiguration/";
		public const string Matrix = Scope + "Matrix";
		public const string Sizes = Scope + "Sizes";
		public const string Colors = Scope + "Colors";
		public const string Cell = Scope + "Cell";
		public const string Bulk = Scope + "Bulk";
		public const string BarCodes = Scope + "BarCodes";
		public const string Copy = Scope + "Copy";
	}

	public class ApiProductHistoryRoutes
	{
		public const string Scope = "/ProductHistory/";
		public const string List = Scope + "List";
		public const string Update = Scope + "Update";
		public const string SetCurrent = Scope + "SetCurrent";
		public const string AttachLines = Scope + "AttachLines";
	}

	public class ApiProductItemRoutes
	{
		public const string Scope = "/ProductItem/";
		public const string ProductItem = Scope + "ProductItem";
		public const string ProductItems = Scope + "ProductItems";
		public const string ProductItemsWithStock = Scope + "ProductItemsWithStock";
	}

	public class ApiProductPageRoutes
	{
		public const string Scope = "/ProductPage/";
		public const string ProductPage = Scope + "ProductPage";
		public const string DeleteRefusal = Scope + "DeleteRefusal";
		public const string ProductPages = Scope + "ProductPages";
	}

	public class ApiProductRoutes
	{
		public const string Scope = "/Product/";
		public const string ProductLines = Scope + "ProductLines";
		public const string Product = Scope + "Product";

		/// <summary>
		/// Unlike its neighbours, this value is not prefixed with Scope and has no slash, so it is
		/// a literal token rather than a path under "/Product/".
		/// </summary>
		public const string WithdrawStockToken = "SORTIR-STOCK";

		public const string CreateProduct = Scope + "CreateProduct";
		public const string UpdateProducts = Scope + "UpdateProducts";
		public const string ProductSuppliers = Scope + "ProductSuppliers";
		public const string ProductLinesInKeyboard = Scope + "ProductLinesInKeyboard";
		public const string Products = Scope + "Products";
		public const string ProductExport = Scope + "ProductExport";
		public const string WebProduct = Scope + "WebProduct";
		public const string Taxes = Scope + "Taxes";
		public const string Adjectives = Scope + "Adjectives";
		/// <summary>
		/// This member has the same name as one in ApiProductCategoryRoutes but a different path:
		/// this one is "/Product/ProductCategories" and the other is
		/// "/ProductCategory/ProductCategories". Reference the constant through its class so the
		/// intended scope stays clear.
		/// </summary>
		public const string ProductCategories = Scope + "ProductCategories";
		public const string Keyboards = Scope + "Keyboards";
		public const string SideDishes = Scope + "SideDishes";
		public const string ProductSet = Scope + "ProductSet";
		public const string Brands = Scope + "Brands";
		public const string Suppliers = Scope + "Suppliers";
		public const string ModifiedProducts = Scope + "ModifiedProducts";
		public const string ProductWebLines = Scope + "ProductWebLines";
	}

	public class ApiProductSubCategoryRoutes
	{
		public const string Scope = "/ProductSubCategory/";
		public const string ProductSubCategory = Scope + "ProductSubCategory";
		public const string ProductSubCategories = Scope + "ProductSubCategories";
	}

	public class ApiProductSupplierRoutes
	{
		public const string Scope = "/ProductSupplier/";
		public const string ProductSuppliers = Scope + "ProductSuppliers";
	}

	public class ApiQuotationRoutes
	{
		public const string Scope = "/Quotation/";
		public const string Quotations = Scope + "Quotations";
		public const string Settings = Scope + "Settings";
		public const string SetReminderDays = Scope + "SetReminderDays";
		public const string Terms = Scope + "Terms";
		public const string SetTerms = Scope + "SetTerms";
		public const string Deliveries = Scope + "Deliveries";
		public const string Deliver = Scope + "Deliver";
		/// <summary>
		/// Duplicate also exists in ApiSalesLocationItemRoutes and ApiSupplierOrderRoutes. Each
		/// resolves under its own scope, giving "/Quotation/Duplicate",
		/// "/SalesLocationItem/Duplicate" and "/SupplierOrder/Duplicate", so the member name alone
		/// does not identify an endpoint.
		/// </summary>
		public const string Duplicate = Scope + "Duplicate";
		public const string Accept = Scope + "Accept";
	}

	public class ApiRealTimeDataRoutes
	{
		public const string Scope = "/RealTimeData/";
		public const string RealTimeData = Scope + "RealTimeData";
	}

	public class ApiRecipeRoutes
	{
		public const string Scope = "/Recipe/";
		public const string Sheet = Scope + "Sheet";
		public const string Line = Scope + "Line";
		public const string Portions = Scope + "Portions";
		public const string Pdf = Scope + "Pdf";
	}

	public class ApiProductColorRoutes
	{
		/// <summary>
		/// This singular scope gives "/ProductColor/ProductColor", which is distinct from
		/// ApiProductConfigurationRoutes.Colors ("/ProductConfiguration/Colors"). ProductSize and
		/// Sizes below follow the same split.
		/// </summary>
		public const string Scope = "/ProductColor/";
		public const string ProductColor = Scope + "ProductColor";
	}

	public class ApiProductSizeRoutes
	{
		public const string Scope = "/ProductSize/";
		public const string ProductSize = Scope + "ProductSize";
	}

	public class ApiPreparedMessageRoutes
	{
		public const string Scope = "/PreparedMessage/";
		public const string PreparedMessage = Scope + "PreparedMessage";
	}

	public class ApiSalesLocationDecorationRoutes
	{
		public const string Scope = "/SalesLocationDecoration/";
		public const string SalesLocationDecoration = Scope + "SalesLocationDecoration";
	}

	public class ApiPaymentTypeRoutes
	{
		public const string Scope = "/PaymentType/";
		public const string PaymentType = Scope + "PaymentType";
		public const string Selection = Scope + "Selection";
	}

	public class ApiRoleRoutes
	{
		public const string Scope = "/Role/";
		public const string Role = Scope + "Role";
		public const string Roles = Scope + "Roles";
	}

	public class ApiSalesDataRoutes
	{
		public const string Scope = "/SalesData/";
		public const string Current = Scope + "Current";
		public const string CashInPerUser = Scope + "CashInPerUser";
		public const string Pending = Scope + "Pending";

		/// <summary>
		/// This is an int, not a path, and it is not built from Scope. Like the strings, it is a
		/// const, so the number 31 is inlined into every caller at compile time.
		/// </summary>
		public const int MaxWindowDays = 31;
	}

	public class ApiSalesLocationItemRoutes
	{
		public const string Scope = "/SalesLocationItem/";
		public const string SalesLocationItem = Scope + "SalesLocationItem";
		public const string Duplicate = Scope + "Duplicate";
		public const string Move = Scope + "Move";
		public const string SavePlan = Scope + "SavePlan";
		public const string RestorePlan = Scope + "RestorePlan";
		public const string PlanSaves = Scope + "PlanSaves";
		public const string SalesLocationItems = Scope + "SalesLocationItems";
	}

	public class ApiSalesLocationRoutes
	{
		public const string Scope = "/SalesLocation/";
		public const string SalesLocation = Scope + "SalesLocation";
		public const string SalesLocations = Scope + "SalesLocations";
	}

	public class ApiSalesLockRoutes
	{
		public const string Scope = "/SalesLock/";
		public const string Banner = Scope + "Banner";
		public const string State = Scope + "State";
	}

	public class ApiSalesOrderDetailRoutes
	{
		public const string Scope = "/SalesOrderDetail/";
		public const string SalesOrderDetails = Scope + "SalesOrderDetails";
		public const string SetUnitPrice = Scope + "SetUnitPrice";
		/// <summary>
		/// SetDiscount also appears in ApiSalesOrderRoutes, where it is "/SalesOrder/SetDiscount"
		/// against "/SalesOrderDetail/SetDiscount" here. Likewise Split and SplitInTwo are separate
		/// paths, and an ordinal comparison never treats "/SalesOrderDetail/Split" as a match for
		/// the longer one.
		/// </summary>
		public const string SetDiscount = Scope + "SetDiscount";
		public const string ChangeSet = Scope + "ChangeSet";
		public const string SeparateSet = Scope + "SeparateSet";
		public const string Split = Scope + "Split";
		public const string Free = Scope + "Free";
		public const string SetShipped = Scope + "SetShipped";
		public const string SplitInTwo = Scope + "SplitInTwo";
	}

	public class ApiSalesOrderGestureRoutes
	{
		public const string Scope = "/SalesOrderGesture/";
		public const string FreeSalesLocationItems = Scope + "FreeSalesLocationItems";
		public const string ReOrderSalesOrder = Scope + "ReOrderSalesOrder";
		public const string TransferLimToTable = Scope + "TransferLimToTable";
		public const string ChangeSalesOrderUser = Scope + "ChangeSalesOrderUser";
		public const string FixSalesOrderPayments = Scope + "FixSalesOrderPayments";
		public const string ChangeGuestCount = Scope + "ChangeGuestCount";
	}

	public class ApiSalesOrderPaymentRoutes
	{
		public const string Scope = "/SalesOrderPayment/";
		public const string SalesOrderPayments = Scope + "SalesOrderPayments";
		public const string SalesOrderPayment = Scope + "SalesOrderPayment";
		public const string ClosedSalesOrderPayments = Scope + "ClosedSalesOrderPayments";
		public const string CheckCreditNote = Scope + "CheckCreditNote";
	}

	public class ApiSalesOrderPrintRoutes
	{
		public const string Scope = "/SalesOrderPrint/";
		public const string Transaction = Scope + "Transaction";
	}

	public class ApiSalesOrderRoutes
	{
		public const string Scope = "/SalesOrder/";
		public const string SalesOrders = Scope + "SalesOrders";
		public const string ArchivedSalesOrders = Scope + "ArchivedSalesOrders";
		public const string ActiveSalesOrders = Scope + "ActiveSalesOrders";
		public const string ActiveSalesOrdersForMobile = Scope + "ActiveSalesOrdersForMobile";
		public const string SalesOrder = Scope + "SalesOrder";

		public const string BeginEditSalesOrder = Scope + "BeginEditSalesOrder";
		public const string EndEditSalesOrder = Scope + "EndEditSalesOrder";
		public const string SalesOrderMobileObject = Scope + "SalesOrderMobileObject";
		public const string CheckSalesOrderMobileObject = Scope + "CheckSalesOrderMobileObject";
		public const string NewSalesOrder = Scope + "NewSalesOrder";
		public const string SalesOrderMobileSplitObject = Scope + "SalesOrderMobileSplitObject";
		public const string AbortEditSalesOrderMobileObject = Scope + "AbortEditSalesOrderMobileObject";

		public const string ClosedSalesOrders = Scope + "ClosedSalesOrders";

		public const string SalesOrderMobileActionObject = Scope + "SalesOrderMobileActionObject";
		public const string ClosedReportMobileActionObject = Scope + "ClosedReportMobileActionObject";

		public const string SalesOrderObjectData = Scope + "SalesOrderObjectData";
		public const string ClientPrintReceipt = Scope + "ClientPrintReceipt";
		public const string CreateSalesOrderBill = Scope + "CreateSalesOrderBill";
		public const string IssueBill = Scope + "IssueBill";
		public const string CancellationPlan = Scope + "CancellationPlan";
		public const string OpenCustomerOrders = Scope + "OpenCustomerOrders";
		public const string OpenCustomerOrderBatch = Scope + "OpenCustomerOrderBatch";
		public const string SetDiscount = Scope + "SetDiscount";
		public const string FreeSalesOrder = Scope + "FreeSalesOrder";
		public const string DeclareLost = Scope + "DeclareLost";
		public const string ReturnProduct = Scope + "ReturnProduct";
		public const string ChangeSalesType = Scope + "ChangeSalesType";
		public const string TransformSalesOrder = Scope + "TransformSalesOrder";
		public const string TransformToCustomerOrder = Scope + "TransformToCustomerOrder";
		public const string ComputeOffers = Scope + "ComputeOffers";
		public const string CancelOffers = Scope + "CancelOffers";
		public const string PrintLost = Scope + "PrintLost";
		public const string PrintCreditNote = Scope + "PrintCreditNote";
		public const string Timeline = Scope + "Timeline";
		public const string CreateDeposit = Scope + "CreateDeposit";
		public const string PrepareCustomerOrderPayment = Scope + "PrepareCustomerOrderPayment";
		public const string CreateNegativeSalesOrder = Scope + "CreateNegativeSalesOrder";
		public const string CustomerOrderCancellationPlan = Scope + "CustomerOrderCancellationPlan";
		public const string RefundDepositsAndCancel = Scope + "RefundDepositsAndCancel";
		public const string KeepDepositsAndCancel = Scope + "KeepDepositsAndCancel";
		public const string UpdateSalesOrderInformation = Scope + "UpdateSalesOrderInformation";
		public const string ChangeSalesOrderCustomer = Scope + "ChangeSalesOrderCustomer";
		public const string CancelSalesOrder = Scope + "CancelSalesOrder";
		public const string PmsStatus = Scope + "PmsStatus";
		public const string ApaleoReservations = Scope + "ApaleoReservations";
		public const string ApaleoTransfer = Scope + "ApaleoTransfer";
		public const string GeHoInvoices = Scope + "GeHoInvoices";
		public const string GeHoTransfer = Scope + "GeHoTransfer";
		public const string CreateSalesOrderProof = Scope + "CreateSalesOrderProof";
		public const string SetxFlagToSalesOrdersFromFilter = Scope + "SetxFlagToSalesOrdersFromFilter";
		public const string OrderList = Scope + "OrderList";
		public const string PendingOrderDocuments = Scope + "PendingOrderDocuments";
		public const string CurrentOpenedOrderDocuments = Scope + "CurrentOpenedOrderDocuments";
		/// <summary>
		/// Several members here share a last segment with orphan-list entries under other scopes.
		/// OrderDocument is "/SalesOrder/OrderDocument" while the list holds
		/// "/Document/OrderDocument". StatData here is "/SalesOrder/StatData" while the list holds
		/// "/Stat/StatData". GroupData is "/SalesOrder/GroupData" against
		/// "/GroupData/GetGroupData". Because matching is on the whole path, none of this class's
		/// paths is in the list.
		/// </summary>
		public const string OrderDocument = Scope + "OrderDocument";
		public const string ReceiptPaymentTransaction = Scope + "ReceiptPaymentTransaction";

		public const string OrderExternalEditionStart = Scope + "OrderExternalEditionStart";
		public const string OrderExternalEditionAddLine = Scope + "OrderExternalEditionAddLine";
		public const string OrderExternalEditionEnd = Scope + "OrderExternalEditionEnd";
		public const string ReceiptDocument = Scope + "ReceiptDocument";
		public const string PdfReceipt = Scope + "PdfReceipt";
		public const string StatData = Scope + "StatData";
		public const string CartDocument = Scope + "CartDocument";
		public const string PendingCartDocuments = Scope + "PendingCartDocuments";
		public const string ExportLineDataResult = Scope + "ExportLineDataResult";
		public const string UnarchivedSalesOrderLines = Scope + "UnarchivedSalesOrderLines";
		public const string OrderSlotResult = Scope + "OrderSlotResult";
		public const string SalesGroupData = Scope + "SalesGroupData";
		public const string GroupData = Scope + "GroupData";
		public const string SalesData = Scope + "SalesData";
		public const string ReceiptDeliver = Scope + "ReceiptDeliver";
		public const string ProofPdf = Scope + "ProofPdf";
		public const string SendToPreparation = Scope + "SendToPreparation";
		public const string FreeReceiptPdf = Scope + "FreeReceiptPdf";
	}

	public class ApiSalesTypeRoutes
	{
		public const string Scope = "/SalesType/";
		public const string SalesType = Scope + "SalesType";
		public const string SalesTypes = Scope + "SalesTypes";
	}

	public class ApiSignedSalesOrderRoutes
	{
		public const string Scope = "/SignedSalesOrder/";
		/// <summary>
		/// This value ends with a slash, unlike most members, so the full value is
		/// "/SignedSalesOrder/Import/". Code that appends a further segment or compares paths must
		/// account for that trailing slash.
		/// </summary>
		public const string Import = Scope + "Import/";
	}

	public class ApiStatRoutes
	{
		public const string Scope = "/Stat/";
		/// <summary>
		/// Resolves to "/Stat/StatData", which is exactly the last entry in ApiOrphanRoutes, so
		/// ApiOrphanRoutes.Contains(ApiStatRoutes.StatData) is true.
		/// </summary>
		public const string StatData = Scope + "StatData";
		public const string MonthSummaries = Scope + "MonthSummaries";
		public const string MonthSummaryLines = Scope + "MonthSummaryLines";
		/// <summary>
		/// This path has two segments below the scope: Scope plus "MonthSummaries/Rebuild" gives
		/// "/Stat/MonthSummaries/Rebuild", sharing the MonthSummaries prefix with the member above.
		/// Purge follows the same shape.
		/// </summary>
		public const string MonthSummariesRebuild = Scope + "MonthSummaries/Rebuild";
		public const string MonthSummariesPurge = Scope + "MonthSummaries/Purge";
	}

	/// <summary>
	/// Four members of this class produce paths listed in ApiOrphanRoutes: ProductConfigurations,
	/// ConfigurationLines, MovementReasons and ValueReport, so Contains returns true for each of
	/// them. ProductStock, Movements, ProductMovements, AddMovement and CloseInventory are not
	/// listed and return false.
	/// </summary>
	public class ApiStockRoutes
	{
		public const string Scope = "/Stock/";
		public const string ProductStock = Scope + "ProductStock";
		public const string ProductConfigurations = Scope + "ProductConfigurations";
		public const string ConfigurationLines = Scope + "ConfigurationLines";
		public const string Movements = Scope + "Movements";
		public const string ProductMovements = Scope + "ProductMovements";
		public const string MovementReasons = Scope + "MovementReasons";
		public const string ValueReport = Scope + "ValueReport";
		public const string AddMovement = Scope + "AddMovement";
		public const string CloseInventory = Scope + "CloseInventory";
	}

	public class ApiSupplierOrderRoutes
	{
		public const string Scope = "/SupplierOrder/";
		public const string SupplierOrders = Scope + "SupplierOrders";
		public const string SupplierReceipts = Scope + "SupplierReceipts";
		public const string SupplierOrderLines = Scope + "SupplierOrderLines";
		public const string NewOrder = Scope + "NewOrder";
		public const string Save = Scope + "Save";
		public const string NewReceipt = Scope + "NewReceipt";
		public const string ValidateReceipt = Scope + "ValidateReceipt";
		public const string Delete = Scope + "Delete";
		public const string Finalize = Scope + "Finalize";
		public const string Duplicate = Scope + "Duplicate";
		public const string Pdf = Scope + "Pdf";
	}

	public class ApiSupplierRoutes
	{
		public const string Scope = "/Supplier/";
		public const string Suppliers = Scope + "Suppliers";
		public const string Supplier = Scope + "Supplier";
	}

	public class ApiSystemConfigurationStateRoutes
	{
		public const string Scope = "/SystemConfigurationState/";
		public const string SystemConfigurationState = Scope + "SystemConfigurationState";
		/// <summary>
		/// The plural and singular members differ only by a final "s", as in
		/// "/SystemConfigurationState/BusinessEntitySystemConfigurationStates" against the next
		/// line. The ordinal comparison in Contains keeps such pairs apart.
		/// </summary>
		public const string BusinessEntitySystemConfigurationStates = Scope + "BusinessEntitySystemConfigurationStates";
		public const string BusinessEntitySystemConfigurationState = Scope + "BusinessEntitySystemConfigurationState";
		public const string PosMachineSystemConfigurationStates = Scope + "PosMachineSystemConfigurationStates";
	}

	public class ApiSystemRoutes
	{
		public const string Scope = "/System/";
		public const string SystemConfig = Scope + "SystemConfig";
		public const string LastOpRowVersion = Scope + "LastOpRowVersion";
		public const string CatalogVersion = Scope + "CatalogVersion";
		public const string LicenceInfo = Scope + "LicenceInfo";
		public const string PricingPlanning = Scope + "PricingPlanning";
		/// <summary>
		/// SalesLocations and PaymentTypes here sit under "/System/", separate from
		/// "/SalesLocation/SalesLocations" and the "/PaymentType/" scope. ApiProductRoutes and
		/// ApiTaxRoutes likewise both define Taxes, as "/Product/Taxes" and "/Tax/Taxes".
		/// </summary>
		public const string SalesLocations = Scope + "SalesLocations";
		public const string PaymentTypes = Scope + "PaymentTypes";
		public const string SalesArea = Scope + "SalesArea";
	}

	public class ApiTaxRoutes
	{
		public const string Scope = "/Tax/";
		public const string Tax = Scope + "Tax";
		public const string Taxes = Scope + "Taxes";
	}

	public class ApiFranchiseVatRoutes
	{
		public const string Scope = "/FranchiseVat/";
		public const string Rates = Scope + "Rates";
		public const string SetToZero = Scope + "SetToZero";
	}

	public class ApiUserRoutes
	{
		public const string Scope = "/User/";
		public const string User = Scope + "User";
		public const string Users = Scope + "Users";
		public const string CashDrawerOpened = Scope + "CashDrawerOpened";
	}

	public class ApiUserTaskRoutes
	{
		public const string Scope = "/UserTask/";
		/// <summary>
		/// Like UserTasks, this value ends with a slash, giving "/UserTask/UserTask/". An ordinal
		/// comparison against "/UserTask/UserTask" without the slash would not match.
		/// </summary>
		public const string UserTask = Scope + "UserTask/";
		public const string UserTasks = Scope + "UserTasks/";
	}

	public class ApiZReportRoutes
	{
		public const string Scope = "/ZReport/";
		public const string CashDrawerReports = Scope + "CashDrawerReports";
		/// <summary>
		/// Here member names and path segments differ: ZReportSections is "/ZReport/Sections" and
		/// ZReportPdfExport is "/ZReport/ExportPdf". When tracing an endpoint, search by the string
		/// value rather than by the constant name.
		/// </summary>
		public const string ZReportSections = Scope + "Sections";
		public const string ZReportPdfExport = Scope + "ExportPdf";
		public const string CurrentCashDrawerReport = Scope + "CurrentCashDrawerReport";
		public const string ArchivedCashDrawerReport = Scope + "ArchivedCashDrawerReport";
		public const string UpdateCashDrawerControlItem = Scope + "UpdateCashDrawerControlItem";
		public const string UpdateArchivedCashDrawerControlItem = Scope + "UpdateArchivedCashDrawerControlItem";
		public const string DeleteArchivedCashDrawerControlItem = Scope + "DeleteArchivedCashDrawerControlItem";
		public const string CloseCashDrawerReport = Scope + "CloseCashDrawerReport";
		public const string SalesOrderIssues = Scope + "SalesOrderIssues";
		public const string SalesOrderIssueDetail = Scope + "SalesOrderIssueDetail";
		public const string ValidationState = Scope + "ValidationState";
		public const string Print = Scope + "Print";
		public const string UpdateCashDrawerReport = Scope + "UpdateCashDrawerReport";
		public const string UserDashboard = Scope + "UserDashboard";
		public const string PosMachineReports = Scope + "PosMachineReports";
		public const string CurrentPosMachineReport = Scope + "CurrentPosMachineReport";
		public const string CloseTime = Scope + "CloseTime";
		public const string TransferToHotel = Scope + "TransferToHotel";
		public const string ControlStrip = Scope + "ControlStrip";
	}
}
