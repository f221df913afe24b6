/*
 * Models a user profile whose rights are stored as plain integer bit masks and exposed as bool
 * properties and as wrapper objects kept in step with those masks. Role holds six flag integers
 * marked for data contract serialization. Four of them get a wrapper built on first read:
 * SalesTypeRole for xFlags2 and xFlags3, UserApplicationRole for xFlags4 and UserRole1 for
 * xFlags5. Each wrapper copies its integer when created, writes its whole value back on every
 * change notification, and receives the new value when the integer is assigned. RoleRights reads
 * the same kinds of masks straight from a User and lets an administrator through before any bit
 * test.
 */
using Brimera.ApplicationObjects;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

namespace Brimera.Objects
{
    /// <summary>
    /// Only members marked DataMember go through data contract serialization, so a Role carries its
    /// three strings and six flag integers. The wrapper objects are not serialized and are rebuilt
    /// from those integers on first access.
    /// </summary>
    [DataContract]
    public class Role : BaseObject {
        /// <summary>
        /// One shared instance with every field at its default: null strings and all flag integers
        /// zero, so IsHidden and CanGetSalesCommission read false on it.
        /// </summary>
        public static readonly Role RoleEmpty = new Role();
        /// <summary>
        /// SysAdmin and the Profil names are static readonly and read at run time. Admin, Manager
        /// and User are const and are copied into calling code when it compiles, so a changed const
        /// value reaches other assemblies only once they are rebuilt.
        /// </summary>
        public static readonly string SysAdmin = "SysAdmin";
        public const string Admin = "Admin";
        public const string Manager = "Manager";
        public const string User = "User";
        public static readonly string Profil01 = "Profil01";
        public static readonly string Profil02 = "Profil02";
        public static readonly string Profil03 = "Profil03";
        public static readonly string Profil04 = "Profil04";
        public static readonly string Profil05 = "Profil05";
        public static readonly string Profil06 = "Profil06";
        public static readonly string Profil07 = "Profil07";
        public static readonly string Profil08 = "Profil08";
        public static readonly string Profil09 = "Profil09";
        public static readonly string Profil10 = "Profil10";
        public static readonly string Profil11 = "Profil11";
        public static readonly string Profil12 = "Profil12";

        private string _RoleId;
        [DataMember]
        public string RoleId {
            get { return _RoleId; }
            // The setters compare before assigning, so assigning an equal string raises no
            // notification; string inequality here is an ordinal value comparison.
            set
            {
                if (_RoleId != value)
                {
                    _RoleId = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _Name;
        [DataMember]
        public string Name {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _Description;
        [DataMember]
        public string Description {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Packs several bool settings: bit 1 is IsHidden and bit 2 is CanGetSalesCommission, and
        /// the same integer is also cast as a whole to ERoleBase.
        /// </summary>
        private int _xFlags1;
        [DataMember]
        public int xFlags1 {
            get { return _xFlags1; }
            set
            {
                if (_xFlags1 != value)
                {
                    _xFlags1 = value;
                    NotifyPropertyChanged();
                    // IsHidden, IsActive and CanGetSalesCommission are computed from this integer,
                    // so their notifications are raised here; their own setters only assign
                    // xFlags1.
                    NotifyPropertyChanged(nameof(IsHidden));
                    NotifyPropertyChanged(nameof(IsActive));
                    NotifyPropertyChanged(nameof(CanGetSalesCommission));
                }
            }
        }

        /// <summary>
        /// Casts the whole xFlags1 value, bits 1 and 2 included; no notification is raised for this
        /// property when xFlags1 changes.
        /// </summary>
        public ERoleBase RoleBase {
            get { return (ERoleBase)xFlags1; }
        }
        /// <summary>
        /// Inverse of IsHidden; setting it goes through IsHidden and so through the xFlags1 setter
        /// and its notifications.
        /// </summary>
        public bool IsActive
        {
            get { return !IsHidden; }
            set { IsHidden = !value; }
        }
        public bool IsHidden {
            get { return (xFlags1 & 1) == 1; }
            set {
                // Setting ORs the bit in, and clearing XORs it out only when it is on, so the bit
                // ends cleared either way. With xFlags1 = 3, IsHidden = false gives 3 ^ 1 = 2, and
                // a second false leaves 2 instead of toggling back to 3.
                if (value) xFlags1 |= (1);
                else if (IsHidden) xFlags1 ^= (1);
            }
        }

        /// <summary>
        /// Fonction indiquant que le profil peut percevoir des commissions.
        /// </summary>
        public bool CanGetSalesCommission {
            get { return (xFlags1 & 2) == 2; }
            set {
                // Same guarded pattern on bit 2: with xFlags1 = 3, CanGetSalesCommission = false
                // gives 3 ^ 2 = 1, and setting it true again gives 1 | 2 = 3.
                if (value) xFlags1 |= (2);
                else if (CanGetSalesCommission) xFlags1 ^= (2);
            }
        }

        /// <summary>
        /// Raw bits behind SP_Role, persisted as a plain integer.
        /// </summary>
        private int _xFlags2;
        [DataMember]
        public int xFlags2 {
            get { return _xFlags2; }
            set {
                if (_xFlags2 != value) {
                    _xFlags2 = value;
                    // The wrapper notifies, its handler assigns the same value back to this
                    // property, and the inequality test above ends that round trip after one pass.
                    // When no wrapper exists yet nothing is pushed, since SP_Role reads xFlags2
                    // when it is created.
                    if (_SP_Role != null) _SP_Role.xSalesTypeFlags = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The wrapper is built once, from xFlags2 at first access. Assigning xFlags2 afterwards
        /// also updates an existing wrapper, so reads through SP_Role see the new bits.
        /// </summary>
        private SalesTypeRole _SP_Role;
        public SalesTypeRole SP_Role {
            get {
                if (_SP_Role == null) {
                    _SP_Role = new SalesTypeRole(xFlags2);
                    // Every notification from the wrapper, whatever property it names, copies its
                    // whole flag integer back into xFlags2. This is how a bool setter such as
                    // CanOrder on SP_Role reaches the persisted field.
                    _SP_Role.PropertyChanged += (s, e) => {
                        xFlags2 = _SP_Role.xSalesTypeFlags;
                    };
                }
                return _SP_Role;
            }
        }


        private int _xFlags3;
        [DataMember]
        public int xFlags3 {
            get { return _xFlags3; }
            set {
                if (_xFlags3 != value) {
                    _xFlags3 = value;
                    // Same two-way link as xFlags2 and SP_Role, applied to xFlags3 and Other_Role:
                    // an existing wrapper receives the new value, and the inequality test stops
                    // its echo back.
                    if (_Other_Role != null) _Other_Role.xSalesTypeFlags = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private SalesTypeRole _Other_Role;
        public SalesTypeRole Other_Role {
            get {
                if (_Other_Role == null) {
                    // Created on first read from the current xFlags3; until then the integer alone
                    // holds the bits.
                    _Other_Role = new SalesTypeRole(xFlags3);
                    // Copies the wrapper's whole integer back into xFlags3 on each of its
                    // notifications.
                    _Other_Role.PropertyChanged += (s, e) => {
                        xFlags3 = _Other_Role.xSalesTypeFlags;
                    };
                }
                return _Other_Role;
            }
        }


        /// <summary>
        /// Raw EUserApplication bits behind UserApplicationRole.
        /// </summary>
        private int _xFlags4;
        [DataMember]
        public int xFlags4 {
            get { return _xFlags4; }
            set {
                if (_xFlags4 != value) {
                    _xFlags4 = value;
                    // The integer is cast to EUserApplication, so any bit pattern is accepted,
                    // including bits with no named member.
                    if (_UserApplicationRole != null) _UserApplicationRole.UserApplications = (EUserApplication)value;
                    NotifyPropertyChanged();
                }
            }
        }
        private UserApplicationRole _UserApplicationRole;
        public UserApplicationRole UserApplicationRole {
            get {
                if (_UserApplicationRole == null) {
                    // Created with IsSystem and IsAdmin left false, so every getter on this
                    // wrapper reflects only the xFlags4 bits.
                    _UserApplicationRole = new UserApplicationRole(xFlags4);
                    _UserApplicationRole.PropertyChanged += (s, e) => {
                        // Reads the wrapper back through the property, which by now returns this
                        // same instance, and stores its enum value as an integer.
                        xFlags4 = (int)this.UserApplicationRole.UserApplications;
                    };
                }
                return _UserApplicationRole;
            }
        }


        /// <summary>
        /// Raw ERoleFlag1 bits behind Role1.
        /// </summary>
        private int _xFlags5;
        [DataMember]
        public int xFlags5 {
            get { return _xFlags5; }
            set {
                if (_xFlags5 != value) {
                    _xFlags5 = value;
                    // Keeps an existing UserRole1 in step: its RoleFlag1 setter notifies, the
                    // handler in Role1 assigns the same value back, and the inequality test stops
                    // there.
                    if (_Role1 != null) _Role1.RoleFlag1 = (ERoleFlag1)value;
                    NotifyPropertyChanged();
                }
            }
        }
        private UserRole1 _Role1;
        public UserRole1 Role1 {
            get {
                if (_Role1 == null) {
                    // Built from xFlags5, with IsSystem and IsAdmin false.
                    _Role1 = new UserRole1(xFlags5);
                    // On each change, the RoleFlag1 setter in UserRole1 raises notifications for
                    // several of its bool properties. Any one of them triggers this copy of the
                    // whole RoleFlag1 value into xFlags5.
                    _Role1.PropertyChanged += (s, e) => {
                        xFlags5 = (int)Role1.RoleFlag1;
                    };
                }
                return _Role1;
            }
        }

        /// <summary>
        /// Unlike the other flag integers, xFlags6 has no wrapper, and nothing in this class reads
        /// its bits.
        /// </summary>
        private int _xFlags6;
        [DataMember]
        public int xFlags6 {
            get { return _xFlags6; }
            set {
                if (_xFlags6 != value) {
                    _xFlags6 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public override string ToString() {
            // Reading Role1, UserApplicationRole, SP_Role and Other_Role here creates and
            // subscribes any wrapper not yet built. The result is the ERoleBase text followed
            // directly by xFlags5 as a number, then xFlags4, xFlags2 and xFlags3 as numbers
            // separated by hyphens.
            return RoleBase.ToString() + Role1.ToString() + "-" + UserApplicationRole.ToString() + "-" + SP_Role.ToString() + "-" + Other_Role.ToString();
        }
    }

    /// <summary>
    /// Droits par canal de vente d'un profil : SP_Role pour le canal par défaut,
    /// Other_Role pour les autres canaux de vente.
    /// </summary>
    public class SalesTypeRole : BaseObject {

        /// <summary>
        /// Holds every right of one sales channel as bits of ESalesTypeRoleFlag1; each bool
        /// property below is a mask test on this single integer.
        /// </summary>
        private int _xSalesTypeFlags;
        public int xSalesTypeFlags {
            get {
                return _xSalesTypeFlags;
            }
            set {
                if (_xSalesTypeFlags != value) {
                    _xSalesTypeFlags = value;
                    // Each derived bool reads this one integer, so a change notifies them in turn;
                    // the first notification is already enough for Role to copy the value back.
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(CanOrder));
                    NotifyPropertyChanged(nameof(CanCashIn));
                    NotifyPropertyChanged(nameof(CanPrintProof));
                    NotifyPropertyChanged(nameof(CanTransferLocation));
                    NotifyPropertyChanged(nameof(CanPrintReceipt));
                    NotifyPropertyChanged(nameof(CanDiscount));
                    NotifyPropertyChanged(nameof(CanSetNegativePrice));
                    NotifyPropertyChanged(nameof(CanCancelAfterSend));
                    NotifyPropertyChanged(nameof(CanCancelBeforeSend));
                    NotifyPropertyChanged(nameof(CanCancelAfterNote));
                    NotifyPropertyChanged(nameof(CanFree));
                    NotifyPropertyChanged(nameof(CanFixPayment));
                    NotifyPropertyChanged(nameof(CanCancelSalesOrder));
                    NotifyPropertyChanged(nameof(CanChangeSendStaus));
                    NotifyPropertyChanged(nameof(CanRePrintLastReceipt));
                    NotifyPropertyChanged(nameof(CanPrintNote));
                }
            }
        }

        /// <summary>
        /// Assigns the backing field directly, so constructing a wrapper raises no notification and
        /// writes nothing back into the owning Role.
        /// </summary>
        public SalesTypeRole(int xSalesTypeFlags) {
            _xSalesTypeFlags = xSalesTypeFlags;
        }
        public bool CanCancelAfterNote {
            // A right holds only when every bit of its enum value is set. The setter ORs the mask
            // in, or XORs it out only when the getter reads true, so clearing a right that is
            // already clear changes nothing.
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanCancelAfterNote) == (int)ESalesTypeRoleFlag1.CanCancelAfterNote; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanCancelAfterNote;
                else if (CanCancelAfterNote) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanCancelAfterNote;
            }
        }
        public bool CanCancelAfterSend {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanCancelAfterSend) == (int)ESalesTypeRoleFlag1.CanCancelAfterSend; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanCancelAfterSend;
                else if (CanCancelAfterSend) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanCancelAfterSend;
            }
        }
        public bool CanCancelBeforeSend {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanCancelBeforeSend) == (int)ESalesTypeRoleFlag1.CanCancelBeforeSend; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanCancelBeforeSend;
                else if (CanCancelBeforeSend) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanCancelBeforeSend;
            }
        }

        public bool CanFree {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanFree) == (int)ESalesTypeRoleFlag1.CanFree; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanFree;
                else if (CanFree) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanFree;
            }
        }

        public bool CanPrintNote {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanPrintNote) == (int)ESalesTypeRoleFlag1.CanPrintNote; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanPrintNote;
                else if (CanPrintNote) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanPrintNote;
            }
        }

        public bool CanFixPayment {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanFixPayment) == (int)ESalesTypeRoleFlag1.CanFixPayment; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanFixPayment;
                else if (CanFixPayment) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanFixPayment;
            }
        }

        public bool CanCancelSalesOrder {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanCancelSalesOrder) == (int)ESalesTypeRoleFlag1.CanCancelSalesOrder; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanCancelSalesOrder;
                else if (CanCancelSalesOrder) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanCancelSalesOrder;
            }
        }

        public bool CanChangeSendStaus {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanChangeSendStaus) == (int)ESalesTypeRoleFlag1.CanChangeSendStaus; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanChangeSendStaus;
                else if (CanChangeSendStaus) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanChangeSendStaus;
            }
        }

        public bool CanRePrintLastReceipt {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanRePrintLastReceipt) == (int)ESalesTypeRoleFlag1.CanRePrintLastReceipt; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanRePrintLastReceipt;
                else if (CanRePrintLastReceipt) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanRePrintLastReceipt;
            }
        }

        public bool CanOrder {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanOrder) == (int)ESalesTypeRoleFlag1.CanOrder; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanOrder;
                else if (CanOrder) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanOrder;
            }
        }

        public bool CanCashIn {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanCashIn) == (int)ESalesTypeRoleFlag1.CanCashIn; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanCashIn;
                else if (CanCashIn) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanCashIn;
            }
        }

        public bool CanPrintProof {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanPrintProof) == (int)ESalesTypeRoleFlag1.CanPrintProof; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanPrintProof;
                else if (CanPrintProof) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanPrintProof;
            }
        }

        public bool CanPrintReceipt {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanPrintReceipt) == (int)ESalesTypeRoleFlag1.CanPrintReceipt; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanPrintReceipt;
                else if (CanPrintReceipt) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanPrintReceipt;
            }
        }

        public bool CanDiscount {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanDiscount) == (int)ESalesTypeRoleFlag1.CanDiscount; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanDiscount;
                else if (CanDiscount) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanDiscount;
            }
        }

        public bool CanTransferLocation {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanTransferLocation) == (int)ESalesTypeRoleFlag1.CanTransferLocation; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanTransferLocation;
                else if (CanTransferLocation) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanTransferLocation;
            }
        }

        public bool CanSetNegativePrice {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanSetNegativePrice) == (int)ESalesTypeRoleFlag1.CanSetNegativePrice; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanSetNegativePrice;
                else if (CanSetNegativePrice) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanSetNegativePrice;
            }
        }
        public bool CanSplitSalesOrder {
            get { return (xSalesTypeFlags & (int)ESalesTypeRoleFlag1.CanSplitSalesOrder) == (int)ESalesTypeRoleFlag1.CanSplitSalesOrder; }
            set {
                if (value) xSalesTypeFlags |= (int)ESalesTypeRoleFlag1.CanSplitSalesOrder;
                else if (CanSplitSalesOrder) xSalesTypeFlags ^= (int)ESalesTypeRoleFlag1.CanSplitSalesOrder;
            }
        }


        /// <summary>
        /// Outputs the raw integer in decimal, the form Role.ToString joins into its summary.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.Append(xSalesTypeFlags);

            return sb.ToString();
        }
    }

    /// <summary>
    /// Droits applicatifs agrégés ; un profil système ou administrateur dispose de toutes les applications,
    /// sauf <see cref="IgnoreOutOfStockAction"/>.
    /// </summary>
    public class UserApplicationRole : BaseObject {

        /// <summary>
        /// Role passes only the flag integer and leaves both switches false; a caller passing true
        /// makes most getters read true whatever the bits.
        /// </summary>
        public UserApplicationRole(int xUserApplicationFlags, bool isSystem = false, bool isAdmin = false) {
            _UserApplications = (EUserApplication)xUserApplicationFlags;
            IsSystem = isSystem;
            IsAdmin = isAdmin;
        }

        /// <summary>
        /// Set only through the constructor, so an instance's system or administrator status cannot
        /// change after creation.
        /// </summary>
        public bool IsSystem { get; private set; }
        public bool IsAdmin { get; private set; }

        private EUserApplication _UserApplications;
        public EUserApplication UserApplications {
            get { return _UserApplications; }
            set {
                // Each named right is derived from this one value, so a change notifies all of
                // them, IgnoreOutOfStockAction included even though its getter ignores IsSystem
                // and IsAdmin.
                if (_UserApplications != value) {
                    _UserApplications = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(Quit));
                    NotifyPropertyChanged(nameof(SalesManagement));
                    NotifyPropertyChanged(nameof(BusinessManagement));
                    NotifyPropertyChanged(nameof(CashCounter));
                    NotifyPropertyChanged(nameof(Calc));
                    NotifyPropertyChanged(nameof(CashDrawer));
                    NotifyPropertyChanged(nameof(EndOfServiceManagement));
                    NotifyPropertyChanged(nameof(LogManagement));
                    NotifyPropertyChanged(nameof(StockManagement));
                    NotifyPropertyChanged(nameof(IgnoreOutOfStockAction));
                    NotifyPropertyChanged(nameof(UserManagement));
                    NotifyPropertyChanged(nameof(ProductManagement));
                    NotifyPropertyChanged(nameof(TechAdmin));
                }
            }
        }

        public bool Quit {
            // Reads true when the bit is set or the instance is system or administrator. Clearing
            // ANDs with the complement, which leaves the bit off whether or not it was on, yet the
            // getter keeps reading true while IsSystem or IsAdmin holds.
            get { return ((int)UserApplications & (int)EUserApplication.Quit) == (int)EUserApplication.Quit || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.Quit;
                else UserApplications &= ~EUserApplication.Quit;
            }
        }

        public bool SalesManagement {
            // Same rule as Quit for the SalesManagement bit; RoleRights.HasSalesManagement tests
            // the enum value directly rather than calling this getter.
            get { return ((int)UserApplications & (int)EUserApplication.SalesManagement) == (int)EUserApplication.SalesManagement || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.SalesManagement;
                else UserApplications &= ~EUserApplication.SalesManagement;
            }
        }

        public bool BusinessManagement {
            get { return ((int)UserApplications & (int)EUserApplication.BusinessManagement) == (int)EUserApplication.BusinessManagement || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.BusinessManagement;
                else UserApplications ^= EUserApplication.BusinessManagement;
            }
        }

        public bool CashCounter {
            get { return ((int)UserApplications & (int)EUserApplication.CashCounter) == (int)EUserApplication.CashCounter || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.CashCounter;
                else UserApplications ^= EUserApplication.CashCounter;
            }
        }

        public bool Calc {
            get { return ((int)UserApplications & (int)EUserApplication.Calc) == (int)EUserApplication.Calc || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.Calc;
                else UserApplications ^= EUserApplication.Calc;
            }
        }

        public bool CashDrawer {
            get { return ((int)UserApplications & (int)EUserApplication.CashDrawer) == (int)EUserApplication.CashDrawer || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.CashDrawer;
                else UserApplications ^= EUserApplication.CashDrawer;
            }
        }

        public bool EndOfServiceManagement {
            get { return ((int)UserApplications & (int)EUserApplication.EndOfServiceManagement) == (int)EUserApplication.EndOfServiceManagement || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.EndOfServiceManagement;
                else UserApplications ^= EUserApplication.EndOfServiceManagement;
            }
        }

        public bool LogManagement {
            get { return ((int)UserApplications & (int)EUserApplication.LogManagement) == (int)EUserApplication.LogManagement || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.LogManagement;
                else UserApplications ^= EUserApplication.LogManagement;
            }
        }

        public bool StockManagement {
            get { return ((int)UserApplications & (int)EUserApplication.StockManagement) == (int)EUserApplication.StockManagement || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.StockManagement;
                else UserApplications ^= EUserApplication.StockManagement;
            }
        }

        public bool IgnoreOutOfStockAction {
            // The only right here with no system or administrator shortcut: it reads true only
            // when its own bit is set.
            get { return ((int)UserApplications & (int)EUserApplication.IgnoreOutOfStockAction) == (int)EUserApplication.IgnoreOutOfStockAction; }
            set {
                if (value)
                    UserApplications |= EUserApplication.IgnoreOutOfStockAction;
                else UserApplications &= ~EUserApplication.IgnoreOutOfStockAction;
                // This extra notification runs after every assignment, even when the
                // UserApplications setter found no change and raised nothing.
                NotifyPropertyChanged();
            }
        }

        public bool UserManagement {
            get { return ((int)UserApplications & (int)EUserApplication.UserManagement) == (int)EUserApplication.UserManagement || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.UserManagement;
                else UserApplications ^= EUserApplication.UserManagement;
            }
        }

        public bool ProductManagement {
            get { return ((int)UserApplications & (int)EUserApplication.ProductManagement) == (int)EUserApplication.ProductManagement || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.ProductManagement;
                else UserApplications ^= EUserApplication.ProductManagement;
            }
        }

        public bool TechAdmin {
            // Cleared with AND of the complement, like Quit, so assigning false twice keeps the
            // bit off.
            get { return ((int)UserApplications & (int)EUserApplication.TechAdmin) == (int)EUserApplication.TechAdmin || IsSystem || IsAdmin; }
            set {
                if (value)
                    UserApplications |= EUserApplication.TechAdmin;
                else UserApplications &= ~EUserApplication.TechAdmin;
            }
        }

        public override string ToString() {
            // Decimal text of the whole enum value; IsSystem and IsAdmin are not reflected in it.
            return ((int)UserApplications).ToString();
        }
    }

    /// <summary>
    /// Droits agrégés RoleFlag1 d'un profil.
    /// </summary>
    public class UserRole1 : BaseObject {

        /// <summary>
        /// Role passes only xFlags5 here; IsSystem and IsAdmin are stored, but none of the getters
        /// below consult them.
        /// </summary>
        public UserRole1(int roleFlags1, bool isSystem = false, bool isAdmin = false) {
            _RoleFlag1 = (ERoleFlag1)roleFlags1;
            IsSystem = isSystem;
            IsAdmin = isAdmin;
        }

        public bool IsSystem { get; private set; }
        public bool IsAdmin { get; private set; }

        private ERoleFlag1 _RoleFlag1;
        public ERoleFlag1 RoleFlag1 {
            get { return _RoleFlag1; }
            set {
                if (_RoleFlag1 != value) {
                    // Stores the new value first, then notifies the derived rights; a notification
                    // for any of them makes Role copy RoleFlag1 into xFlags5.
                    _RoleFlag1 = value;
                    NotifyPropertyChanged(nameof(CanDoEndOfService));
                    NotifyPropertyChanged(nameof(CanCancelSalesOrder));
                    NotifyPropertyChanged(nameof(CanAccessToUserReport));
                    NotifyPropertyChanged(nameof(CanAccessToStatisticApp));
                    NotifyPropertyChanged(nameof(CanAccessToArchiveApp));
                    NotifyPropertyChanged(nameof(CanCreateLost));
                }
            }
        }

        public bool CanDoEndOfService {
            // Mask test requiring every bit of the enum value. The setter ORs it in, or XORs it
            // out only when it reads true, so clearing twice leaves it clear.
            get { return ((int)RoleFlag1 & (int)ERoleFlag1.CanDoEndOfService) == (int)ERoleFlag1.CanDoEndOfService; }
            set {
                if (value)
                    RoleFlag1 |= ERoleFlag1.CanDoEndOfService;
                else if (CanDoEndOfService)
                    RoleFlag1 ^= ERoleFlag1.CanDoEndOfService;
            }
        }

        public bool CanCancelSalesOrder {
            get { return ((int)RoleFlag1 & (int)ERoleFlag1.CanCancelSalesOrder) == (int)ERoleFlag1.CanCancelSalesOrder; }
            set {
                if (value)
                    RoleFlag1 |= ERoleFlag1.CanCancelSalesOrder;
                else if (CanCancelSalesOrder) 
                    RoleFlag1 ^= ERoleFlag1.CanCancelSalesOrder;
            }
        }

        public bool CanAccessToUserReport {
            get { return ((int)RoleFlag1 & (int)ERoleFlag1.CanAccessToUserReport) == (int)ERoleFlag1.CanAccessToUserReport; }
            set {
                if (value)
                    RoleFlag1 |= ERoleFlag1.CanAccessToUserReport;
                else if (CanAccessToUserReport)
                    RoleFlag1 ^= ERoleFlag1.CanAccessToUserReport;
            }
        }

        public bool CanAccessToStatisticApp {
            get { return ((int)RoleFlag1 & (int)ERoleFlag1.CanAccessToStatisticApp) == (int)ERoleFlag1.CanAccessToStatisticApp; }
            set {
                if (value)
                    RoleFlag1 |= ERoleFlag1.CanAccessToStatisticApp;
                else if (CanAccessToStatisticApp)
                    RoleFlag1 ^= ERoleFlag1.CanAccessToStatisticApp;
            }
        }

        public bool CanAccessToArchiveApp {
            get { return ((int)RoleFlag1 & (int)ERoleFlag1.CanAccessToArchiveApp) == (int)ERoleFlag1.CanAccessToArchiveApp; }
            set {
                if (value)
                    RoleFlag1 |= ERoleFlag1.CanAccessToArchiveApp;
                else if (CanAccessToArchiveApp)
                    RoleFlag1 ^= ERoleFlag1.CanAccessToArchiveApp;
            }
        }

        public bool CanAccessToSalesApp {
            get { return ((int)RoleFlag1 & (int)ERoleFlag1.CanAccessToSalesApp) == (int)ERoleFlag1.CanAccessToSalesApp; }
            set {
                if (value)
                    RoleFlag1 |= ERoleFlag1.CanAccessToSalesApp;
                else if (CanAccessToSalesApp)
                    RoleFlag1 ^= ERoleFlag1.CanAccessToSalesApp;
            }
        }

        public bool CanAccessClosedSalesOrdersApp {
            get { return ((int)RoleFlag1 & (int)ERoleFlag1.CanAccessClosedSalesOrdersApp) == (int)ERoleFlag1.CanAccessClosedSalesOrdersApp; }
            set {
                if (value)
                    RoleFlag1 |= ERoleFlag1.CanAccessClosedSalesOrdersApp;
                else if (CanAccessClosedSalesOrdersApp)
                    RoleFlag1 ^= ERoleFlag1.CanAccessClosedSalesOrdersApp;
            }
        }

        public bool CanAccessToCustomers {
            get { return ((int)RoleFlag1 & (int)ERoleFlag1.CanAccessToCustomers) == (int)ERoleFlag1.CanAccessToCustomers; }
            set {
                if (value)
                    RoleFlag1 |= ERoleFlag1.CanAccessToCustomers;
                else if (CanAccessToCustomers)
                    RoleFlag1 ^= ERoleFlag1.CanAccessToCustomers;
            }
        }

        public bool CanCreateLost {
            get { return ((int)RoleFlag1 & (int)ERoleFlag1.CanCreateLost) == (int)ERoleFlag1.CanCreateLost; }
            set {
                if (value)
                    RoleFlag1 |= ERoleFlag1.CanCreateLost;
                else if (CanCreateLost) 
                    RoleFlag1 ^= ERoleFlag1.CanCreateLost;
            }
        }

        public override string ToString() {
            // Decimal text of the whole RoleFlag1 value.
            return ((int)RoleFlag1).ToString();
        }
    }

    /// <summary>
    /// Centralise les tests « l'utilisateur a-t-il ce droit ».
    /// </summary>
    public static class RoleRights {

        /// <summary>
        /// Droit RoleFlag1 de l'utilisateur ; un administrateur passe toujours.
        /// </summary>
        public static bool HasRole1(User user, ERoleFlag1 role1) {
            // A null user has no right.
            if (user == null)
                return false;
            // Administrators skip the bit test entirely.
            if (user.IsAdmin)
                return true;
            // All bits of role1 must be set: with xRoleFlag1 = 6 and role1 = 2, 6 & 2 = 2 passes,
            // while role1 = 3 gives 6 & 3 = 2 and fails. A role1 of zero always passes, because
            // any value AND 0 equals 0.
            return (user.xRoleFlag1 & (int)role1) == (int)role1;
        }

        /// <summary>
        /// Droit par canal de vente de l'utilisateur : xSP_RoleFlag pour le canal par défaut,
        /// xOther_RoleFlag pour les autres canaux. Un administrateur passe toujours.
        /// </summary>
        public static bool HasSalesTypeRole1(User user, SalesType salesType, ESalesTypeRoleFlag1 salesTypeRoleFlag1) {
            // Forwards the channel's id; a null salesType throws NullReferenceException before the
            // user is checked.
            return HasSalesTypeRole1(user, salesType.SalesTypeId, salesTypeRoleFlag1);
        }
        public static bool HasSalesTypeRole1(User user, Guid salesTypeId, ESalesTypeRoleFlag1 salesTypeRoleFlag1) {
            if (user == null)
                return false;
            if (user.IsAdmin)
                return true;
            // Only the channel whose id equals SalesType.SP_Id uses xSP_RoleFlag; every other id
            // falls to xOther_RoleFlag.
            var flags = salesTypeId == SalesType.SP_Id ? user.xSP_RoleFlag : user.xOther_RoleFlag;
            // Same all-bits rule as HasRole1, applied to the chosen integer.
            return (flags & (int)salesTypeRoleFlag1) == (int)salesTypeRoleFlag1;
        }

        /// <summary>
        /// Droit de gestion des ventes de l'utilisateur ; un administrateur ou l'utilisateur système
        /// passent toujours.
        /// </summary>
        public static bool HasSalesManagement(User user, bool useRoleSecurity) {
            if (user == null)
                return false;
            // System users pass here, unlike in HasRole1 and HasSalesTypeRole1, where only IsAdmin
            // is checked.
            if (user.IsAdmin || user.IsSystem)
                return true;
            // With useRoleSecurity, the SalesManagement bit of the user's application role
            // decides. It is tested on the enum value itself, so the wrapper's IsSystem and
            // IsAdmin shortcut plays no part. Otherwise the user's own SalesManagement value
            // decides.
            return useRoleSecurity
                ? (user.UserApplicationRole.UserApplications & EUserApplication.SalesManagement) == EUserApplication.SalesManagement
                : user.SalesManagement;
        }
    }
}
