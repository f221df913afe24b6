// Records that other objects carry (the configuration object, API payloads, the booking and
// Apaleo models, report items) and that no file defines. None of the code built today reads a
// member of them, so they hold no member yet: each gets its members, from its callers, when a
// file that reads it comes into the build.
namespace Brimera.Objects
{
    public class AccountingJournal { }
    public class ArchiveServerCredential { }
    public class BrimeraInstance { }
    public class CancelledDetailLine { }
    public class GiftCardOperationLine { }
    public class OptionForCustomer { public Guid OptionForCustomerId { get; set; } public string Name { get; set; } }
    public class PlanifiedProductLine { }
    public class PosMachineProfil { public Guid PosMachineProfilId { get; set; } }
    public class Recipe { }
    public class ProductColor { public Guid ProductColorId { get; set; } public string Name { get; set; } public string Description { get; set; } }
}
namespace Brimera.Objects.Accounting
{

}
namespace Brimera.BookTable.DTO.Model
{
    public class BookingEvent { }
    public class Address { }
    public class MapLocation { }
    public class StoreParameter { }
}
namespace Brimera.Objects.Api.Universal.Payloads
{
    public class CloudAdminBucket { }
    public class FactoryStore { }
    public class FiscalConfigurationSalesType { public Guid SalesTypeId { get; set; } public string Name { get; set; } public bool IsOnSite { get; set; } }
    public class InventoryLineSkipped { }
}
namespace Brimera.Apaleo
{
    public class EmbeddedPropertyModel { }
    public class EmbeddedRatePlanModel { }
    public class EmbeddedUnitGroupModel { }
    public class EmbeddedUnitModel { }
    public class GuestModel { }
    public class MonetaryValueModel { }
    public class ReservationAssignedUnitModel { }
}
namespace Brimera.Objects.api
{
    public class ProductEventItem { }
}
namespace Brimera.Objects.Custom.LittleBill
{
    public class StoreAddress { }
}
namespace Brimera.BookTable.DTO.Request
{
    public class UserPersonalInfos { }
}
