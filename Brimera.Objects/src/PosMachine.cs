/*
 * Holds one point-of-sale machine's record as a serializable object that raises change
 * notifications, plus a static catalogue of screen device types in the second namespace block.
 * Stored members carry DataMember, and most of their setters call NotifyPropertyChanged only when
 * the value really differs. Computed members such as the module switches, the flag views and the
 * licence countdowns carry no DataMember and derive everything from stored fields. All module
 * switches share one int, SystemConfigurationValue, which is read and written through the enum
 * view SystemConfiguration, and the Map and OrderFirst setters write each other to keep those two
 * opposite. Device predicates such as IsMobile and IsTab compare the stored DeviceType code and
 * DeviceName against catalogue codes and fixed names.
 */
using Brimera.ApplicationObjects;
using System;
using System.Collections.Generic;


using System.Runtime.Serialization;
using Brimera.Common;


        

namespace Brimera.Objects
{
     /// <summary>
     /// With DataContract on the class, only members marked DataMember are serialized, so the bool
     /// module switches further down never travel on their own; only the int they read does.
     /// </summary>
     [DataContract]
    public class PosMachine : BaseObject 
    {
        public static readonly String FilePrefix = "MAC_";
        public static readonly Guid GlobalPosMachineId = Guid.Empty;

        /// <summary>
        /// These are typed as double so that they can go straight into DateTime.AddDays when the
        /// remaining days are computed.
        /// </summary>
        public const double MaxFailedCountBeforeLocking = 30;
        /// <summary>
        /// Both constants are read only as day counts in the code shown: the alert countdown adds
        /// 20 days and the locking countdown adds 30 days to LicenceGetDate, so the alert point
        /// always falls 10 days before the locking point.
        /// </summary>
        public const double MaxFailedCountBeforeAlert = 20;

        /// <summary>
        /// The two parts are joined with "|". For example, "AB" and "POS1" give "AB|POS1". Neither
        /// part should contain "|" if the id is meant to be split back apart.
        /// </summary>
        public static string GetPosId(string brimeraCode, string serverPosMachineName)
        {
            // String concatenation turns a null part into an empty one, so GetPosId(null, "POS1")
            // gives "|POS1". Neither argument is checked.
            return brimeraCode + "|" + serverPosMachineName;
        }

        #region Constructors
        /// <summary>
        /// The constructor sets nothing, so every backing field keeps its default: null strings,
        /// zero ints, false bools and null nullable values. With SystemConfigurationValue at 0, Map
        /// and OrderFirst both read false until one of their setters runs.
        /// </summary>
        public PosMachine () 
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// This and the next two members are auto-properties, so unlike the backed properties
        /// below, assigning them raises no change notification.
        /// </summary>
        [DataMember]
        public Guid PosMachineId
        {
            get;
            set;
        }
        
		[DataMember]
        public DateTime xModifiedDate
        {
            get;
            set;
        }

		/// <summary>
		/// Stores the EPosMachineFlags bits as a nullable int. PosMachineFlags and IsSuspended map
		/// null to 0 when reading it, and GiftCardEgcMigrationDone and PrintsThroughMainMachine
		/// read it through PosMachineFlags.
		/// </summary>
		[DataMember]
        public Nullable<int> xFlags
        {
            get;
            set;
        }

        /// <summary>
        /// A null xFlags is read as 0, meaning no flags set. Assigning here always stores a
        /// non-null int.
        /// </summary>
        public EPosMachineFlags PosMachineFlags
        {
            get
            {
                // The cast keeps every bit of the stored int. For example, a null xFlags gives the
                // enum value 0, and 5 gives the enum value with bits 1 and 4 set.
                return (EPosMachineFlags)(xFlags ?? 0);
            }
            set
            {
                // Because xFlags is an auto-property, writing flags here raises no notification
                // for PosMachineFlags or for anything derived from it, such as IsSuspended.
                xFlags = (int)value;
            }
        }

		
		/// <summary>
		/// String != is ordinal value equality, so assigning an equal string that was built
		/// elsewhere does not notify. Null and empty are different values, so switching between
		/// them does notify.
		/// </summary>
		private string _Name;
		[DataMember]
        public string Name
        { 
			get 
			{
			    return _Name;
            }
            set 
			{
                // Notification fires only on a real change. The same pattern is used by the other
                // backed properties.
                if (_Name != value)
				{
				    _Name = value;
				    this.NotifyPropertyChanged("Name");
                }
            }
        }
		
		/// <summary>
		/// The device predicates near the end of the class compare this value with fixed literal
		/// names, so its exact spelling and case decide IsSmartphone, IsTab, IsKiosk and
		/// IsDeviceLicence.
		/// </summary>
		private string _DeviceName;
		[DataMember]
        public string DeviceName
        { 
			get 
			{
			    return _DeviceName;
            }
            set 
			{
                if (_DeviceName != value)
				{
				    _DeviceName = value;
				    this.NotifyPropertyChanged("DeviceName");
                }
            }
        }

        /// <summary>
        /// This holds a code string, not a DeviceType object. IsMobile, IsTab and IsKiosk compare
        /// it with catalogue codes such as "Mobile", "Tab" and "Kiosk".
        /// </summary>
        private string _DeviceType;
        [DataMember]
        public string DeviceType
        {
            get
            {
                return _DeviceType;
            }
            set
            {
                if (_DeviceType != value)
                {
                    _DeviceType = value;
                    this.NotifyPropertyChanged("DeviceType");
                }
            }
        }

		
		private string _ServiceId;
		[DataMember]
        public string ServiceId
        { 
			get 
			{
			    return _ServiceId;
            }
            set 
			{
                if (_ServiceId != value)
				{
				    _ServiceId = value;
				    this.NotifyPropertyChanged("ServiceId");
                }
            }
        }
		
		/// <summary>
		/// No parsing or format check happens here. Any string, including null or empty, is stored
		/// as given.
		/// </summary>
		private string _LocalIp;
		[DataMember]
        public string LocalIp
        { 
			get 
			{
			    return _LocalIp;
            }
            set 
			{
                if (_LocalIp != value)
				{
				    _LocalIp = value;
				    this.NotifyPropertyChanged("LocalIp");
                }
            }
        }
		
		private string _ImageSource;
		[DataMember]
        public string ImageSource
        { 
			get 
			{
			    return _ImageSource;
            }
            set 
			{
                if (_ImageSource != value)
				{
				    _ImageSource = value;
				    this.NotifyPropertyChanged("ImageSource");
                }
            }
        }
		
		/// <summary>
		/// Top, Left, Width and Height accept any int, negative included, with no range check.
		/// </summary>
		private int _Top;
		[DataMember]
        public int Top
        { 
			get 
			{
			    return _Top;
            }
            set 
			{
                if (_Top != value)
				{
				    _Top = value;
				    this.NotifyPropertyChanged("Top");
                }
            }
        }
		
		private int _Left;
		[DataMember]
        public int Left
        { 
			get 
			{
			    return _Left;
            }
            set 
			{
                if (_Left != value)
				{
				    _Left = value;
				    this.NotifyPropertyChanged("Left");
                }
            }
        }
		
		private int _Width;
		[DataMember]
        public int Width
        { 
			get 
			{
			    return _Width;
            }
            set 
			{
                if (_Width != value)
				{
				    _Width = value;
				    this.NotifyPropertyChanged("Width");
                }
            }
        }
		
		private int _Height;
		[DataMember]
        public int Height
        { 
			get 
			{
			    return _Height;
            }
            set 
			{
                if (_Height != value)
				{
				    _Height = value;
				    this.NotifyPropertyChanged("Height");
                }
            }
        }
		
		/// <summary>
		/// Colours are stored as plain strings. Nothing in this class parses them, so their format
		/// is whatever callers write.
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
                if (_BackColor != value)
				{
				    _BackColor = value;
				    this.NotifyPropertyChanged("BackColor");
                }
            }
        }
		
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
                if (_ForeColor != value)
				{
				    _ForeColor = value;
				    this.NotifyPropertyChanged("ForeColor");
                }
            }
        }
		
		/// <summary>
		/// IsActive and IsActivated are independent fields, and neither setter touches the other.
		/// </summary>
		private bool _IsActive;
		[DataMember]
        public bool IsActive
        { 
			get 
			{
			    return _IsActive;
            }
            set 
			{
                if (_IsActive != value)
				{
				    _IsActive = value;
				    this.NotifyPropertyChanged("IsActive");
                }
            }
        }
		
		private bool _IsActivated;
		[DataMember]
        public bool IsActivated
        { 
			get 
			{
			    return _IsActivated;
            }
            set 
			{
                if (_IsActivated != value)
				{
				    _IsActivated = value;
				    this.NotifyPropertyChanged("IsActivated");
                }
            }
        }
		
		private Guid _BusinessEntityId;
		[DataMember]
        public Guid BusinessEntityId
        { 
			get 
			{
			    return _BusinessEntityId;
            }
            set 
			{
                if (_BusinessEntityId != value)
				{
				    _BusinessEntityId = value;
				    this.NotifyPropertyChanged("BusinessEntityId");
                }
            }
        }
		
		/// <summary>
		/// LicenceKey controls HasLicenceKey and gates RemainingDayBeforeAlert: a null or empty key
		/// makes the alert countdown null even when LicenceGetDate is set. Its setter raises no
		/// notification for those computed properties.
		/// </summary>
		private string _LicenceKey;
		[DataMember]
        public string LicenceKey
        { 
			get 
			{
			    return _LicenceKey;
            }
            set 
			{
                if (_LicenceKey != value)
				{
				    _LicenceKey = value;
				    this.NotifyPropertyChanged("LicenceKey");
                }
            }
        }
		
		private string _LicenceKeyExtension;
		[DataMember]
        public string LicenceKeyExtension
        { 
			get 
			{
			    return _LicenceKeyExtension;
            }
            set 
			{
                if (_LicenceKeyExtension != value)
				{
				    _LicenceKeyExtension = value;
				    this.NotifyPropertyChanged("LicenceKeyExtension");
                }
            }
        }

        /// <summary>
        /// This is the typed view of SystemConfigurationValue. Every module flag below reads and
        /// writes through it, so one int holds all module switches.
        /// </summary>
        public ESystemConfiguration SystemConfiguration
        {
            // The getter casts the raw int directly, so bits that match no named
            // ESystemConfiguration member are kept and passed through unchanged.
            get
            {
                return (ESystemConfiguration)this.SystemConfigurationValue;
            }
            set
            {
                // This setter raises no notification of its own. It relies on the
                // SystemConfigurationValue setter, which raises both names and stays silent when
                // the new int equals the old one.
                this.SystemConfigurationValue = (int)value;
            }
        }

		/// <summary>
		/// Every bool module switch in the Computed region is one bit of this single int, and this
		/// int is the only serialized form of those switches.
		/// </summary>
		private int _SystemConfigurationValue;
		[DataMember]
        public int SystemConfigurationValue
        { 
			get 
			{
			    return _SystemConfigurationValue;
            }
            set 
			{
                if (_SystemConfigurationValue != value)
				{
				    _SystemConfigurationValue = value;
				    this.NotifyPropertyChanged("SystemConfigurationValue");
                    // The enum-typed SystemConfiguration is only a view over this int. Both names
                    // are raised so that bindings to either one refresh.
                    this.NotifyPropertyChanged("SystemConfiguration");
                }
            }
        }
		
		private string _Area;
		[DataMember]
        public string Area
        { 
			get 
			{
			    return _Area;
            }
            set 
			{
                if (_Area != value)
				{
				    _Area = value;
				    this.NotifyPropertyChanged("Area");
                }
            }
        }

        #region ServerConfiguration
        
		private string _ExtraS1;
        [DataMember]
        public string ExtraS1 
        { 
			get 
			{
			    return _ExtraS1;
            }
			// Unlike most properties here, this setter raises no change notification.
			set
			{
			    _ExtraS1 = value;
			}
        }

		
		/// <summary>
		/// The early return gives the same change-only rule as the other backed properties: an
		/// equal value leaves both the field and the notifications untouched.
		/// </summary>
		private string _BusinessDeviceId;
		[DataMember]
        public string BusinessDeviceId
        { 
			get 
			{
			    return _BusinessDeviceId;
            }
            set 
			{
                if ( _BusinessDeviceId == value )
				{
				    return;
                }

				
				this._BusinessDeviceId = value;
				
				this.NotifyPropertyChanged("BusinessDeviceId" );
            }
        }
		
		/// <summary>
		/// Nullable equality treats two nulls as equal and a null and a number as different.
		/// Clearing a set passkey therefore notifies, while assigning null to one that is already
		/// null does not.
		/// </summary>
		private Nullable<int> _Passkey;
		[DataMember]
        public Nullable<int> Passkey
        { 
			get 
			{
			    return _Passkey;
            }
            set 
			{
                if ( _Passkey == value )
				{
				    return;
                }

				
				this._Passkey = value;
				
				this.NotifyPropertyChanged("Passkey" );
            }
        }
		
		private Nullable<DateTime> _ExtraDate1;
		[DataMember]
        public Nullable<DateTime> ExtraDate1
        { 
			get 
			{
			    return _ExtraDate1;
            }
			// No change notification is raised here.
			set
			{
			    _ExtraDate1 = value;
			}
        }

		/// <summary>
		/// This date is the starting point of both countdowns below. While it is null, both of them
		/// return null.
		/// </summary>
		private Nullable<DateTime> _LicenceGetDate;
		[DataMember]
        public Nullable<DateTime> LicenceGetDate
        { 
			get 
			{
			    return _LicenceGetDate;
            }
			// No change notification is raised here either, so views showing the remaining-day
			// values do not refresh when this date changes.
			set
			{
			    _LicenceGetDate = value;
			}
        }

        
        #endregion
        #region Computed
            

        /// <summary>
        /// The value is recomputed from DateTime.Now on every read, so it shrinks continuously and
        /// has a fractional part. For example, a licence obtained 12.5 days ago gives 7.5.
        /// </summary>
        public double? RemainingDayBeforeAlert
        {
            get
            {
				// IsNullOrEmpty treats null and "" alike, so either one returns null here before
				// the date is checked.
				if (!string.IsNullOrEmpty(LicenceKey))
				{
					if (LicenceGetDate.HasValue)
					{
						// Days left before the alert threshold, counted from the day the licence
						// was obtained. For example, a licence obtained 12 days ago gives 20 - 12
						// = 8. The value goes negative once the threshold has passed. It is null
						// when there is no licence key or no licence date.
						return (LicenceGetDate.Value.AddDays(PosMachine.MaxFailedCountBeforeAlert) - DateTime.Now).TotalDays;
					}
				}
                return null;
            }
        }

        /// <summary>
        /// Like the alert countdown, this has no backing field and raises no notification, so a
        /// view sees a new value only when it reads the property again.
        /// </summary>
        public double? RemainingDayBeforeLocking
        {
            get
            {
                if (LicenceGetDate.HasValue)
                {
                    // Unlike the alert countdown, this one does not require a licence key, only a
                    // licence date. For example, a licence obtained 12 days ago gives 30 - 12 = 18
                    // days left.
                    return (LicenceGetDate.Value.AddDays(PosMachine.MaxFailedCountBeforeLocking) - DateTime.Now).TotalDays;
                }
                return null;
            }
        }

        public bool IsSuspended
        {
            get
            {
                // This reads xFlags the same way as PosMachineFlags, with null treated as 0, so a
                // machine with no stored flags is not suspended.
                return PosMachineFlagHelper.GetIsSuspended((EPosMachineFlags)xFlags.GetValueOrDefault());
            }
        }

        /// <summary>
        /// The flag decoding is done in PosMachineFlagHelper. This getter and
        /// PrintsThroughMainMachine only pass the typed flags through and have no setters, so their
        /// results change only when xFlags is written.
        /// </summary>
        public bool GiftCardEgcMigrationDone
        {
            get
            {
                return PosMachineFlagHelper.GetGiftCardEgcMigrationDone(this.PosMachineFlags);
            }
        }

        public bool PrintsThroughMainMachine
        {
            get
            {
                return PosMachineFlagHelper.GetPrintsThroughMainMachine(this.PosMachineFlags);
            }
        }

        
		
        
        public bool StockManagement
        {
            get
            {
                // Each switch getter checks that all bits of its mask are present in
                // SystemConfiguration. For a one-bit mask, that just means the bit is set.
                return (this.SystemConfiguration & ESystemConfiguration.StockManagement) == ESystemConfiguration.StockManagement;
            }
            set
            {
                // If the new int equals the old one, for example when true is assigned to a bit
                // that is already set, SystemConfigurationValue stays silent, but the
                // StockManagement notification at the end still fires.
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.StockManagement;
                }
                else
                {
                    // Clearing with &= ~ removes the bit whether or not it was set, so assigning
                    // false twice leaves it cleared.
                    this.SystemConfiguration &= ~ESystemConfiguration.StockManagement;
                }

                // The SystemConfiguration assignment above has already raised its own
                // notifications; this one refreshes bindings that use the flag's own name.
                this.NotifyPropertyChanged("StockManagement");
            }
        }

        public bool BackOffice
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.BackOffice) == ESystemConfiguration.BackOffice;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.BackOffice;
                }
                else
                {
                    // This is the same pattern as StockManagement: set with |=, remove with &= ~,
                    // then raise the switch's own name.
                    this.SystemConfiguration &= ~ESystemConfiguration.BackOffice;
                }

                this.NotifyPropertyChanged("BackOffice");
            }
        }

        /// <summary>
        /// This switch is the CashDrawer bit of SystemConfiguration. It does not read or write
        /// CashDrawerCode or PosMachineIndex, which are what GetCurrentCashDrawerCode uses.
        /// </summary>
        public bool CashDrawer
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.CashDrawer) == ESystemConfiguration.CashDrawer;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.CashDrawer;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.CashDrawer;
                }

                // This notification fires on every assignment, even when the bit was already in
                // the requested state and the int did not change.
                this.NotifyPropertyChanged("CashDrawer");
            }
        }

        public bool ClientServer
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.ClientServer) == ESystemConfiguration.ClientServer;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.ClientServer;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.ClientServer;
                }

                this.NotifyPropertyChanged("ClientServer");
            }
        }

        public bool CustomerDisplay
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.CustomerDisplay) == ESystemConfiguration.CustomerDisplay;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.CustomerDisplay;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.CustomerDisplay;
                }

                this.NotifyPropertyChanged("CustomerDisplay");
            }
        }

        public bool AdvancedProduct
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.AdvancedProduct) == ESystemConfiguration.AdvancedProduct;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.AdvancedProduct;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.AdvancedProduct;
                }

                this.NotifyPropertyChanged("AdvancedProduct");
            }
        }

        public bool DallasSystem
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.DallasSystem) == ESystemConfiguration.DallasSystem;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.DallasSystem;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.DallasSystem;
                }

                this.NotifyPropertyChanged("DallasSystem");
            }
        }
        
        /// <summary>
        /// As a worked trace, with Map set and OrderFirst clear, assigning Map = false clears the
        /// Map bit and then assigns OrderFirst = true. That setter sets its bit and assigns Map =
        /// false, which returns at the guard. On a fresh machine, assigning Map = true sets the
        /// bit, and the nested OrderFirst = false returns at once because OrderFirst is already
        /// false.
        /// </summary>
        public bool Map
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.Map) == ESystemConfiguration.Map;
            }
            set
            {
                // This guard is needed for the same reason as in OrderFirst. It ends the mutual
                // update between Map and OrderFirst.
                if (this.Map == value)
                {
                    return;
                }

                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.Map;
                }
                else
                {
                    // The guard above means this branch runs only while the Map bit is set, so the
                    // XOR here clears that bit.
                    this.SystemConfiguration ^= ESystemConfiguration.Map;
                }


                // Map and OrderFirst are kept opposite to each other. Each setter writes the other
                // one. The early return above stops the mutual calls after one round, because the
                // second setter finds its value already matches.
                this.OrderFirst = !this.Map;

                // When Map is assigned directly, the nested OrderFirst setter finishes first, so
                // OrderFirst is notified before Map.
                this.NotifyPropertyChanged("Map");
            }
        }

        public bool Tpe
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.Tpe) == ESystemConfiguration.Tpe;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.Tpe;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.Tpe;
                }

                this.NotifyPropertyChanged("Tpe");
            }
        }

        public bool Balance
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.Balance) == ESystemConfiguration.Balance;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.Balance;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.Balance;
                }

                this.NotifyPropertyChanged("Balance");
            }
        }

        public bool BarCodeReader
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.BarCodeReader) == ESystemConfiguration.BarCodeReader;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.BarCodeReader;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.BarCodeReader;
                }

                this.NotifyPropertyChanged("BarCodeReader");
            }
        }

        public bool BarDistribution
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.BarDistribution) == ESystemConfiguration.BarDistribution;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.BarDistribution;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.BarDistribution;
                }

                this.NotifyPropertyChanged("BarDistribution");
            }
        }
        
        public bool BookingSystem
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.BookingSystem) == ESystemConfiguration.BookingSystem;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.BookingSystem;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.BookingSystem;
                }

                this.NotifyPropertyChanged("BookingSystem");
            }
        }

        public bool CashCounter
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.CashCounter) == ESystemConfiguration.CashCounter;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.CashCounter;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.CashCounter;
                }

                this.NotifyPropertyChanged("CashCounter");
            }
        }

        public bool CustomerAccountSystem
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.CustomerAccountSystem) == ESystemConfiguration.CustomerAccountSystem;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.CustomerAccountSystem;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.CustomerAccountSystem;
                }

                this.NotifyPropertyChanged("CustomerAccountSystem");
            }
        }

        /// <summary>
        /// Log uses the same set and clear steps as StockManagement and does not touch any other
        /// bit.
        /// </summary>
        public bool Log
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.Log) == ESystemConfiguration.Log;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.Log;
                }
                else
                {
                    this.SystemConfiguration &= ~ESystemConfiguration.Log;
                }

                this.NotifyPropertyChanged("Log");
            }
        }

        public bool SpecialOffers
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.SpecialOffers) == ESystemConfiguration.SpecialOffers;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.SpecialOffers;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.SpecialOffers;
                }

                this.NotifyPropertyChanged("SpecialOffers");
            }
        }

        public bool VoucherSystem
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.VoucherSystem) == ESystemConfiguration.VoucherSystem;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.VoucherSystem;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.VoucherSystem;
                }

                this.NotifyPropertyChanged("VoucherSystem");
            }
        }
        
        /// <summary>
        /// Assigning OrderFirst = false while both bits are clear, as after construction, returns
        /// at the guard and leaves Map unchanged. The opposite pairing only takes effect once one
        /// of the two actually flips.
        /// </summary>
        public bool OrderFirst
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.OrderFirst) == ESystemConfiguration.OrderFirst;
            }
            set
            {

                // This guard does more than skip redundant notifications. It is what terminates
                // the Map/OrderFirst cross-update; without it the two setters would keep calling
                // each other.
                if (this.OrderFirst == value)
                {
                    return;
                }

				

                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.OrderFirst;
                }
                else
                {
                    // After the guard, this branch runs only while the OrderFirst bit is set, so
                    // the XOR clears it.
                    this.SystemConfiguration ^= ESystemConfiguration.OrderFirst;
                }

				// This mirrors the Map setter. Map gets the opposite of OrderFirst, and Map's own
				// early-return guard ends the back-and-forth.
				this.Map = !this.OrderFirst;

                // When OrderFirst is assigned directly, the nested Map assignment has already
                // updated and notified Map before this line runs.
                this.NotifyPropertyChanged("OrderFirst");
            }
        }

        public bool InstancesManagement
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.InstancesManagement) == ESystemConfiguration.InstancesManagement;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.InstancesManagement;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.InstancesManagement;
                }

                this.NotifyPropertyChanged("InstancesManagement");
            }
        }


        public bool MultiBusiness
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.MultiBusiness) == ESystemConfiguration.MultiBusiness;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.MultiBusiness;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.MultiBusiness;
                }

                this.NotifyPropertyChanged("MultiBusiness");
            }
        }

        public bool CashBook
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.CashBook) == ESystemConfiguration.CashBook;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.CashBook;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.CashBook;
                }

                this.NotifyPropertyChanged("CashBook");
            }
        }
        
        /// <summary>
        /// GiftCard is a bit of SystemConfigurationValue, while GiftCardEgcMigrationDone is read
        /// from xFlags. The two live in different ints and do not affect each other.
        /// </summary>
        public bool GiftCard
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.GiftCard) == ESystemConfiguration.GiftCard;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.GiftCard;
                }
                else
                {
                    this.SystemConfiguration &= ~ESystemConfiguration.GiftCard;
                }

                this.NotifyPropertyChanged("GiftCard");
            }
        }
        

        public bool WebStat
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.WebStat) == ESystemConfiguration.WebStat;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.WebStat;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.WebStat;
                }

                this.NotifyPropertyChanged("WebStat");
            }
        }


        
        public bool Cloud
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.Cloud) == ESystemConfiguration.Cloud;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.Cloud;
                }
                else
                {
                    // This is cleared with &= ~, so the Cloud bit ends cleared whatever its prior
                    // state.
                    this.SystemConfiguration &= ~ESystemConfiguration.Cloud;
                }

                this.NotifyPropertyChanged("Cloud");
            }
        }
        
        public bool PricingPlanning
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.PricingPlanning) == ESystemConfiguration.PricingPlanning;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.PricingPlanning;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.PricingPlanning;
                }

                this.NotifyPropertyChanged("PricingPlanning");
            }
        }
        
        public bool CashOut
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.CashOut) == ESystemConfiguration.CashOut;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.CashOut;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.CashOut;
                }

                this.NotifyPropertyChanged("CashOut");
            }
        }

        public bool KitchenPrinter
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.KitchenPrinter) == ESystemConfiguration.KitchenPrinter;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.KitchenPrinter;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.KitchenPrinter;
                }

                this.NotifyPropertyChanged("KitchenPrinter");
            }
        }

        public bool WebApi
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.WebApi) == ESystemConfiguration.WebApi;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.WebApi;
                }
                else
                {
                    this.SystemConfiguration &= ~ESystemConfiguration.WebApi;
                }

                this.NotifyPropertyChanged("WebApi");
            }
        }

        public bool CashAutomate
        {
            get
            {
                return (this.SystemConfiguration & ESystemConfiguration.CashAutomate) == ESystemConfiguration.CashAutomate;
            }
            set
            {
                if (value)
                {
                    this.SystemConfiguration |= ESystemConfiguration.CashAutomate;
                }
                else
                {
                    this.SystemConfiguration ^= ESystemConfiguration.CashAutomate;
                }

                this.NotifyPropertyChanged("CashAutomate");
            }
        }

        #endregion

        /// <summary>
        /// This index decides what GetCurrentCashDrawerCode returns: 0 selects CashDrawerCode, and
        /// any other value is turned into the code itself.
        /// </summary>
        private int _PosMachineIndex;
        [DataMember]
        public int PosMachineIndex
        {
            get
            {
                return this._PosMachineIndex;
            }
            set
            {
                if (this._PosMachineIndex != value)
                {
                    this._PosMachineIndex = value;
                    this.NotifyPropertyChanged("PosMachineIndex");
                }
            }
        }


        /// <summary>
        /// GetCurrentCashDrawerCode reads this only when PosMachineIndex is 0 and ignores it for
        /// any other index.
        /// </summary>
        private string _CashDrawerCode;
        [DataMember]
        public string CashDrawerCode
        {
            get
            {
                return this._CashDrawerCode;
            }
            set
            {
                if (this._CashDrawerCode != value)
                {
                    this._CashDrawerCode = value;
                    this.NotifyPropertyChanged("CashDrawerCode");
                }
            }
        }

        /// <summary>
        /// This is an auto-property, so assigning it raises no change notification.
        /// </summary>
        [DataMember]
        public Guid PosMachineProfilId { get; set; }

        /// <summary>
        /// An index of 0 means the machine has no numbered drawer, so the configured CashDrawerCode
        /// is used instead. Any other index is returned as text; for example, index 3 gives "3".
        /// </summary>
        public string GetCurrentCashDrawerCode()
        {
            if (this.PosMachineIndex == 0)
            {
                return this.CashDrawerCode;
            }

            return this.PosMachineIndex.ToString();
        }

        
        #endregion

        /// <summary>
        /// IsSmartphone looks only at DeviceName and ignores DeviceType, so a machine whose type is
        /// Mobile counts as a smartphone only if its name is one of these three.
        /// </summary>
        public bool IsSmartphone
        {
            get
            {
                // The comparison is exact and case-sensitive. Only these three device names count.
                return this.DeviceName == "TELECOMMANDE" || this.DeviceName == "TELECOMMANDE_I" || this.DeviceName == "TELECOMMANDE_PAY";
            }
        }

        /// <summary>
        /// The string property DeviceType has the same name as the class DeviceType, so the class
        /// is written in full as Brimera.Objects.DeviceType to reach its static Mobile entry.
        /// </summary>
        public bool IsMobile
        {
            get { return this.DeviceType == Brimera.Objects.DeviceType.Mobile.Code; }
        }

        public bool IsTab
        {
            // Mobile takes precedence. A device whose type is Mobile is never a tab, even if its
            // name is "TAB".
            get { return !IsMobile && (this.DeviceName == "TAB" || this.DeviceType == Brimera.Objects.DeviceType.Tab.Code); }
        }

		/// <summary>
		/// IsTab already excludes mobile devices, so at most one of IsTab and IsMobile is true, and
		/// this is true when either one is.
		/// </summary>
		public bool IsTabOrMobile
        {
			get { return IsTab || IsMobile; }
		}

        /// <summary>
        /// Nothing here excludes tabs or mobiles. A machine named "BORNE" whose type is "Tab" is
        /// both a kiosk and a tab.
        /// </summary>
        public bool IsKiosk
        {
            // Either the legacy device name or the Kiosk type code is enough.
            get { return this.DeviceName == "BORNE" || this.DeviceType == Brimera.Objects.DeviceType.Kiosk.Code; }
        }

        /// <summary>
        /// "TELECOMMANDE_I" is also one of the IsSmartphone names, so every machine with a device
        /// licence is also a smartphone.
        /// </summary>
        public bool IsDeviceLicence
        {
            get
            {
                return this.DeviceName == "TELECOMMANDE_I";
            }
        }

        /// <summary>
        /// IsNullOrEmpty does not trim, so a key made only of spaces counts as present here and
        /// also passes the alert countdown's key check.
        /// </summary>
        public bool HasLicenceKey
        {
            get
            {
                return !String.IsNullOrEmpty(this.LicenceKey);
            }
        }        

        #region SpecificApp
        /// <summary>
        /// This int is the serialized form of the first application settings. The
        /// PosMachineApplication1 wrapper below is only a cached view built from it.
        /// </summary>
        private int _PosMachineApplication1Value;
        [DataMember]
        public int PosMachineApplication1Value
        {
            get
            {
                return this._PosMachineApplication1Value;
            }
            set
            {
                if (this._PosMachineApplication1Value != value)
                {
                    this._PosMachineApplication1Value = value;
                    // Dropping the cached wrapper makes the next read rebuild it from the new
                    // value. That way the wrapper and the stored int never disagree.
                    this._PosMachineApplication1 = null;
                    this.NotifyPropertyChanged("PosMachineApplication1Value");
                    // The wrapper's name is raised too, so bindings read the property again and
                    // get a wrapper rebuilt from the new int instead of the dropped one.
                    this.NotifyPropertyChanged("PosMachineApplication1");
                }
            }
        }

        /// <summary>
        /// Null means the wrapper has not been built yet or was dropped by the Value setter; the
        /// getter rebuilds it on demand.
        /// </summary>
        private PosMachineApplication1 _PosMachineApplication1;

        /// <summary>
        /// The wrapper is built lazily from the stored int. Whenever the wrapper changes, it writes
        /// its value back into PosMachineApplication1Value, so that int stays the form that gets
        /// serialized.
        /// </summary>
        public PosMachineApplication1 PosMachineApplication1
        {
            get
            {
                if (this._PosMachineApplication1 == null)
                {
                    this._PosMachineApplication1 = new PosMachineApplication1(this.PosMachineApplication1Value);
                    // The handler is attached once, right after construction, so each wrapper
                    // instance writes back through one subscription. When a write-back changes the
                    // int, the Value setter drops this cached wrapper, so the next read returns a
                    // new instance.
                    this._PosMachineApplication1.PropertyChanged += (s, e) =>
                    {
                        // This write-back reaches the setter above. If the value is unchanged, the
                        // inequality check there stops it, so no notification loop starts.
                        this.PosMachineApplication1Value = this._PosMachineApplication1.PosMachineApplications1Value;
                    };
                }

                return this._PosMachineApplication1;
            }
        }


        
        /// <summary>
        /// Unlike PosMachineApplication1Value, this int has no wrapper property over it, so it is
        /// read and written only as a raw number.
        /// </summary>
        private int _PosMachineApplication2Value;
        /// <summary>
        /// Propriété servant de base pour le stockage des parametres specifique au applications
        /// </summary>
        [DataMember]
        public int PosMachineApplication2Value
        {
            get
            {
                return this._PosMachineApplication2Value;
            }
            set
            {
                if (this._PosMachineApplication2Value != value)
                {
                    this._PosMachineApplication2Value = value;
                    this.NotifyPropertyChanged("PosMachineApplication2Value");
                }
            }
        }


        /// <summary>
        /// Like the second value, this has no wrapper and no link to the other application ints.
        /// </summary>
        private int _PosMachineApplication3Value;
        /// <summary>
        /// Propriété servant de base pour le stockage des parametres specifique au applications
        /// </summary>
        [DataMember]
        public int PosMachineApplication3Value
        {
            get
            {
                return this._PosMachineApplication3Value;
            }
            set
            {
                if (this._PosMachineApplication3Value != value)
                {
                    this._PosMachineApplication3Value = value;
                    this.NotifyPropertyChanged("PosMachineApplication3Value");
                }
            }
        }

        #endregion
    }

}

namespace Brimera.Objects
{
    /// <summary>
    /// Describes a screen layout by code, display name, size and enum id, and exposes the known
    /// layouts as shared static instances. GetByCode and GetByName scan the lazily built
    /// DeviceTypes list and fall back to PC_1024_768, while PosMachine compares its DeviceType
    /// string against the Code of some of these instances.
    /// </summary>
    public class DeviceType
    {
        /// <summary>
        /// Both caches start null and are filled on the first read of DeviceTypes or
        /// UsualDeviceTypes. Once filled, they hold references to the same static instances
        /// declared below.
        /// </summary>
        private static List<DeviceType> S_DeviceTypes;
        private static List<DeviceType> S_UsualDeviceTypes;

        /// <summary>
        /// Lookups return these shared instances themselves, so the Code and Name set here are
        /// exactly what GetByCode and GetByName compare.
        /// </summary>
        public static DeviceType PC_1024_768 = new DeviceType { Code = "PC_1024_768", Name = "4/3-1024X768", Width = 1024, Height = 768, IdEnum = EDeviceType.PC_1024_768 };
        public static DeviceType PC_1366_768 = new DeviceType { Code = "PC_1366_768", Name = "16/9-1366X768", Width = 1366, Height = 768, IdEnum = EDeviceType.PC_1366_768 };
        public static DeviceType TB_1280_800 = new DeviceType { Code = "TB_1280_800", Name = "16/10-1280X800", Width = 1280, Height = 800, IdEnum = EDeviceType.TB_1280_800 };
        public static DeviceType TC_360_640 = new DeviceType { Code = "TC_360_640", Name = "TELEPHONE-360X640", Width = 360, Height = 640, IdEnum = EDeviceType.TC_360_640 };
        /// <summary>
        /// Tab has the same 1280x800 size as TB_1280_800 but its own code, "Tab", which is what
        /// IsTab in PosMachine matches.
        /// </summary>
        public static DeviceType Tab = new DeviceType { Code = "Tab", Name = "CarréTab", Width = 1280, Height = 800, IdEnum = EDeviceType.Tab };
        /// <summary>
        /// Kiosk turns the 1280x800 size into portrait, 800 wide by 1280 high, and IsKiosk matches
        /// its code "Kiosk".
        /// </summary>
        public static DeviceType Kiosk = new DeviceType { Code = "Kiosk", Name = "CarréBorne", Width = 800, Height = 1280, IdEnum = EDeviceType.Kiosk };
        public static DeviceType Peltarix = new DeviceType { Code = "Peltarix", Name = "Peltarix", Width = 1280, Height = 800, IdEnum = EDeviceType.Peltarix };
        /// <summary>
        /// This shares IdEnum Peltarix with the entry above, so IdEnum alone does not distinguish the
        /// two types.
        /// </summary>
        public static DeviceType TimeTracker = new DeviceType { Code = "TimeTracker", Name = "TimeTracker", Width = 1280, Height = 800, IdEnum = EDeviceType.Peltarix };
        /// <summary>
        /// Sat is not added to DeviceTypes, so GetByCode and GetByName never return it; they fall
        /// back to PC_1024_768.
        /// </summary>
        public static DeviceType Sat = new DeviceType { Code = "Sat", Name = "CarréSat", Width = 1280, Height = 800, IdEnum = EDeviceType.Sat };
        /// <summary>
        /// Mobile has the same 360x640 size as TC_360_640, and IsMobile matches its code "Mobile".
        /// </summary>
        public static DeviceType Mobile = new DeviceType { Code = "Mobile", Name = "CarréMobile", Width = 360, Height = 640, IdEnum = EDeviceType.Mobile };

        /// <summary>
        /// An unknown or null code falls back to PC_1024_768 instead of returning null, so callers
        /// always get a usable layout.
        /// </summary>
        public static DeviceType GetByCode(string code)
        {
            foreach (var deviceType in DeviceTypes)
            {
                // The comparison is ordinal and case-sensitive, so "tab" does not match "Tab" and
                // ends at the PC_1024_768 fallback. The first match in list order wins.
                if (deviceType.Code == code)
                {
                    return deviceType;
                }
            }

            return PC_1024_768;
        }

        /// <summary>
        /// This matches on the display name. It uses the same PC_1024_768 fallback as GetByCode.
        /// </summary>
        public static DeviceType GetByName(string name)
        {
            foreach (var deviceType in DeviceTypes)
            {
                // Names contain accented letters, as in CarréTab, so a caller must pass exactly
                // the same characters to get a match.
                if (deviceType.Name == name)
                {
                    return deviceType;
                }
            }

            return PC_1024_768;
        }
        

        /// <summary>
        /// The list is built on first access and reused afterwards. Its order is the order in which
        /// the lookups scan it.
        /// </summary>
        public static IEnumerable<DeviceType> DeviceTypes
        {
            get
            {
                if (S_DeviceTypes == null)
                {
                    // TimeTracker is added after Peltarix. Lookups match Code or Name, not IdEnum,
                    // so the IdEnum the two share does not affect which one is returned.
                    S_DeviceTypes = new List<DeviceType>();
                    S_DeviceTypes.Add(DeviceType.PC_1024_768);
                    S_DeviceTypes.Add(DeviceType.PC_1366_768);
                    S_DeviceTypes.Add(DeviceType.TB_1280_800);
                    S_DeviceTypes.Add(DeviceType.TC_360_640);
                    S_DeviceTypes.Add(DeviceType.Tab);
                    S_DeviceTypes.Add(DeviceType.Kiosk);
                    S_DeviceTypes.Add(DeviceType.Peltarix);
                    S_DeviceTypes.Add(DeviceType.TimeTracker);
                    S_DeviceTypes.Add(DeviceType.Mobile);
                }

                return S_DeviceTypes;
            }
        }

        /// <summary>
        /// This is a subset of DeviceTypes, limited to the two PC resolutions.
        /// </summary>
        public static IEnumerable<DeviceType> UsualDeviceTypes
        {
            get
            {
                if (S_UsualDeviceTypes == null)
                {
                    // These are the same instances that DeviceTypes holds, so a result from either
                    // list refers to the same object.
                    S_UsualDeviceTypes = new List<DeviceType>();
                    S_UsualDeviceTypes.Add(DeviceType.PC_1024_768);
                    S_UsualDeviceTypes.Add(DeviceType.PC_1366_768);
                }

                return S_UsualDeviceTypes;
            }
        }

        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Width and Height are doubles that hold whole pixel sizes such as 1024 and 768.
        /// </summary>
        public double Width { get; set; }
        public double Height { get; set; }
        /// <summary>
        /// IdEnum is not unique: Peltarix and TimeTracker share it, so code that maps back from
        /// IdEnum cannot assume one entry per value.
        /// </summary>
        public EDeviceType IdEnum { get; set; }
    }
}
