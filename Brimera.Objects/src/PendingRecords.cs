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
    /// <summary>
    /// A machine profile: its name and description, and the applications its machines may open,
    /// stored as the int PosMachineApplication1Value and edited through the PosMachineApplication1
    /// wrapper, as on PosMachine (the int is what gets serialized).
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class PosMachineProfil : BaseObject
    {
        [System.Runtime.Serialization.DataMember]
        public Guid PosMachineProfilId { get; set; }

        private string _Name;
        [System.Runtime.Serialization.DataMember]
        public string Name { get => _Name; set { if (_Name != value) { _Name = value; NotifyPropertyChanged(nameof(Name)); } } }

        private string _Description;
        [System.Runtime.Serialization.DataMember]
        public string Description { get => _Description; set { if (_Description != value) { _Description = value; NotifyPropertyChanged(nameof(Description)); } } }

        private int _PosMachineApplication1Value;
        [System.Runtime.Serialization.DataMember]
        public int PosMachineApplication1Value
        {
            get => _PosMachineApplication1Value;
            set
            {
                if (_PosMachineApplication1Value != value)
                {
                    _PosMachineApplication1Value = value;
                    // The wrapper is rebuilt from the new value on the next read.
                    _PosMachineApplication1 = null;
                    NotifyPropertyChanged(nameof(PosMachineApplication1Value));
                    NotifyPropertyChanged(nameof(PosMachineApplication1));
                }
            }
        }

        private PosMachineApplication1 _PosMachineApplication1;
        public PosMachineApplication1 PosMachineApplication1
        {
            get
            {
                if (_PosMachineApplication1 == null)
                {
                    var application = new PosMachineApplication1(PosMachineApplication1Value);
                    application.PropertyChanged += (s, e) => PosMachineApplication1Value = application.PosMachineApplications1Value;
                    _PosMachineApplication1 = application;
                }
                return _PosMachineApplication1;
            }
        }
    }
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
