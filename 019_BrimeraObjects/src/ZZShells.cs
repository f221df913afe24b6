// Types of 019 that no file defines, declared so their users compile; members are added from their callers as files come in.
namespace Brimera.Objects
{
    public partial class AccountingPreviewAnomaly { }
    public partial class AccountOperationFact { }
    public partial class AccountingExportModelCollection { }
    public partial class AccountingJournal { }
    public partial class AllocationFact { }
    public partial class ArchiveServerCredential { }
    public partial class BrimeraInstance { }
    public partial class CancelledDetailLine { }
    public partial class CashBookMovementFact { }
    public partial class CashFundFact { }
    public partial class CustomerAccountFact { }
    public partial class DepositKeptFact { }
    public partial class FactoryProductLabelConfig { }
    public partial class FidelityProgramData { }
    public partial class FidelityProgramDataItem { }
    public partial class GiftCardOperationLine { }
    public partial class GroupInvoiceFact { }
    public partial class InvoiceFact { }
    public partial class LetteringFact { }
    public partial class MonthlyBillGroupResult { }
    public partial class OptionForCustomer { }
    public partial class OutstandingFact { }
    public partial class PlanifiedProductLine { }
    public partial class PosMachineEvent { }
    public partial class PosMachineProfil { }
    public partial class ProductStockMovementLine { }
    public partial class Recipe { }
    public partial class SalesBySalesTypeReportItem { }
    public partial class SalesDashBoardReportItem { }
    public partial class CashControlFact { }
    public partial class ExportLineDataResult { }
    public partial class InvoicePaymentFact { }
    public partial class Revenue103Fact { }
    public partial class TicketFact { }
    public partial class OperationTresorerie { }
    public partial class PlanifiedSalesOrderDocument { }
    public partial class ProductColor { }
}
namespace Brimera.Objects.Accounting
{
    public partial class AccountingConfigV4 { }

}
namespace Brimera.Objects.Models.ModelViews
{
}
namespace Brimera.Objects.Services
{
}
namespace Brimera.BookTable.DTO.Model
{
    public partial class BookingEvent { }
    public partial class Address { }
    public partial class MapLocation { }
    public partial class StoreParameter { }
}
namespace Brimera.Objects.TaskDraw
{
    public partial class BusinessEntityPropertyValue { }
}
namespace Brimera.Objects.Api.Universal.Payloads
{
    public partial class CloudAdminBucket { }
    public partial class FactoryStore { }
    public partial class FiscalConfigurationSalesType { }
    public partial class InstalledMachine { }
    public partial class InstalledService { }
    public partial class InventoryLineSkipped { }
}
namespace Brimera.Apaleo
{
    public partial class EmbeddedPropertyModel { }
    public partial class EmbeddedRatePlanModel { }
    public partial class EmbeddedUnitGroupModel { }
    public partial class EmbeddedUnitModel { }
    public partial class GuestModel { }
    public partial class MonetaryValueModel { }
    public partial class ReservationAssignedUnitModel { }
}
namespace Brimera.Objects.Analysis
{
    public partial class FieldValues { }
    public partial class PivotField { }
}
namespace Brimera.Objects.api
{
    public partial class ProductEventItem { }
}
namespace Brimera.Objects.Custom.LittleBill
{
    public partial class StoreAddress { }
}
namespace Brimera.BookTable.DTO.Request
{
    public partial class UserPersonalInfos { }
}
