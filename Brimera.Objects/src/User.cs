/*
 * Represents an application user: identity fields, a role list, permission bits, several integer
 * role flags and a weekly planning, all raising change notifications through BaseObject.
 * Permissions live in UserApplications, whose setter masks the value and mirrors it into
 * xUserApplicationFlag. The boolean permission properties read and write single bits through it,
 * while IsSystem and the Admin role, via HasRole, grant most of them regardless of the bits. The
 * planning is stored as text in PlanningValue and exposed through UserPlanning, which deserializes
 * it on first access and writes changes back. GetPlannifiedUserList and IsGreater combine these to
 * pick planned users and to rank one user against another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    [DataContract]
    public class User : BaseObject
    {
        /// <summary>
        /// Starts with an empty role list so that HasRole and MainRoleId can read UserRoles on a
        /// newly built user.
        /// </summary>
        public User()
        {
            UserRoles = new List<string>();
        }

        private string _Login;
        [DataMember]
        public System.DateTime xModifiedDate { get ; set; }
        [DataMember]
        public string Login
        {
            get { return _Login; }
            set
            {
                if (_Login != value)
                {
                    _Login = value;
                    NotifyPropertyChanged("Login");
                }
            }
        }
        public static readonly string FilePrefix = "USR_";

        [DataMember]
        public System.Guid UserId { get; set; }

        private string _AlternateId;
        [DataMember]
        public string AlternateId
        {
            get { return _AlternateId; }
            set
            {
                if (_AlternateId != value)
                {
                    _AlternateId = value;
                    NotifyPropertyChanged("AlternateId");
                }
            }
        }
        private int? _systemId;
        [DataMember]
        public int? SystemId
        {
            get { return _systemId; }
            set
            {
                if (_systemId != value)
                {
                    _systemId = value;
                    NotifyPropertyChanged("SystemId");
                }
            }
        }
        private string _Password;
        [DataMember]
        public string Password
        {
            get { return _Password; }
            set
            {
                if (_Password != value)
                {
                    _Password = value;
                    NotifyPropertyChanged("Password");
                }
            }
        }
        private string _Description;
        [DataMember]
        public string Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        private UserOptions _Options;

        [DataMember]
        public UserOptions Options
        {
            get { return _Options; }
            set
            {
                if (_Options != value)
                {
                    _Options = value;
                    NotifyPropertyChanged("Options");
                }
            }
        }

        private string _GroupName;
        [DataMember]
        public string GroupName
        {
            get { return _GroupName; }
            set
            {
                if (_GroupName != value)
                {
                    _GroupName = value;
                    NotifyPropertyChanged("GroupName");
                }
            }
        }

        private string _ImageSource;
        [DataMember]
        public string ImageSource
        {
            get { return _ImageSource; }
            set
            {
                if (_ImageSource != value)
                {
                    _ImageSource = value;
                    NotifyPropertyChanged("ImageSource");
                }
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification. When true, every permission getter
        /// except IgnoreOutOfStockAction returns true, and HasRole returns true for any role,
        /// including Role.SysAdmin.
        /// </summary>
        [DataMember]
        public bool IsSystem { get; set; }

        private bool _IsActive;
        [DataMember]
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    NotifyPropertyChanged("IsActive");
                }
            }
        }

        [DataMember]
        public List<string> UserRoles { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public DateTime ModifiedDate { get; set; }

        private EUserApplication _UserApplications;

        /// <summary>
        /// The setter masks with 32767, keeping bits 0 to 14 and clearing every higher bit: a value
        /// of 32768 plus 1 is stored as 1. The comparison runs on the masked value, so an
        /// assignment that differs only in cleared bits raises no notification.
        /// </summary>
        [DataMember]
        public EUserApplication UserApplications
        {
            get { return _UserApplications; }
            set
            {
                //Purge obsolete flags
                value = value & (EUserApplication)32767;

                if (_UserApplications != value)
                {
                    _UserApplications = value;
                    // Mirrors the masked value into the integer property, which raises its own
                    // notification when that integer differs.
                    xUserApplicationFlag = (int)_UserApplications;
                    NotifyPropertyChanged("UserApplications");
                }
            }
        }

        /// <summary>
        /// Compatibility
        /// </summary>
        public bool IsAdmin { get { return HasRole(Role.Admin); } }
        /// <summary>
        /// Like IsAdmin above, this goes through HasRole, so it is also true for admins and for
        /// system users.
        /// </summary>
        public bool IsManager { get { return HasRole(Role.Manager); } }

        /// <summary>
        /// Each permission property from here reads one EUserApplication bit, and the getter also
        /// returns true for system users and admins, so clearing the bit on such a user still reads
        /// back true. The setter goes through UserApplications, so the mask and the
        /// xUserApplicationFlag mirror apply. It then raises this property's own notification even
        /// when nothing changed.
        /// </summary>
        public bool Quit
        {
            get { return (UserApplications & EUserApplication.Quit) == EUserApplication.Quit || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.Quit;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.Quit;
                }
                NotifyPropertyChanged("Quit");
            }
        }

        public bool SalesManagement
        {
            get { return (UserApplications & EUserApplication.SalesManagement) == EUserApplication.SalesManagement || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.SalesManagement;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.SalesManagement;
                }
                NotifyPropertyChanged("SalesManagement");
            }
        }

        public bool BusinessManagement
        {
            get { return (UserApplications & EUserApplication.BusinessManagement) == EUserApplication.BusinessManagement || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.BusinessManagement;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.BusinessManagement;
                }
                NotifyPropertyChanged("BusinessManagement");
            }
        }

        public bool CashCounter
        {
            get { return (UserApplications & EUserApplication.CashCounter) == EUserApplication.CashCounter || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.CashCounter;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.CashCounter;
                }
                NotifyPropertyChanged("CashCounter");
            }
        }

        public bool Calc
        {
            get { return (UserApplications & EUserApplication.Calc) == EUserApplication.Calc || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.Calc;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.Calc;
                }
                NotifyPropertyChanged("Calc");
            }
        }

        public bool CashDrawer
        {
            get { return (UserApplications & EUserApplication.CashDrawer) == EUserApplication.CashDrawer || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.CashDrawer;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.CashDrawer;
                }
                NotifyPropertyChanged("CashDrawer");
            }
        }

        public bool EndOfServiceManagement
        {
            get { return (UserApplications & EUserApplication.EndOfServiceManagement) == EUserApplication.EndOfServiceManagement || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.EndOfServiceManagement;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.EndOfServiceManagement;
                }
                NotifyPropertyChanged("EndOfServiceManagement");
            }
        }

        public bool LogManagement
        {
            get { return (UserApplications & EUserApplication.LogManagement) == EUserApplication.LogManagement || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.LogManagement;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.LogManagement;
                }
                NotifyPropertyChanged("LogManagement");
            }
        }

        public bool StockManagement
        {
            get { return (UserApplications & EUserApplication.StockManagement) == EUserApplication.StockManagement || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.StockManagement;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.StockManagement;
                }
                NotifyPropertyChanged("StockManagement");
            }
        }

        /// <summary>
        /// Unlike the other permission properties, this getter reads only the bit, so system users
        /// and admins get no automatic true here.
        /// </summary>
        public bool IgnoreOutOfStockAction
        {
            get { return (UserApplications & EUserApplication.IgnoreOutOfStockAction) == EUserApplication.IgnoreOutOfStockAction; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.IgnoreOutOfStockAction;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.IgnoreOutOfStockAction;
                }
                NotifyPropertyChanged("IgnoreOutOfStockAction");
            }
        }

        public bool UserManagement
        {
            get { return (UserApplications & EUserApplication.UserManagement) == EUserApplication.UserManagement || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.UserManagement;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.UserManagement;
                }
                NotifyPropertyChanged("UserManagement");
            }
        }

        public bool ProductManagement
        {
            get { return (UserApplications & EUserApplication.ProductManagement) == EUserApplication.ProductManagement || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.ProductManagement;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.ProductManagement;
                }
                NotifyPropertyChanged("ProductManagement");
            }
        }

        public bool TechAdmin
        {
            get { return (UserApplications & EUserApplication.TechAdmin) == EUserApplication.TechAdmin || IsSystem || IsAdmin; }
            set
            {
                if (value)
                {
                    this.UserApplications = this.UserApplications | EUserApplication.TechAdmin;
                }
                else
                {
                    this.UserApplications = this.UserApplications & ~EUserApplication.TechAdmin;
                }
                NotifyPropertyChanged("TechAdmin");
            }
        }

        /// <summary>
        /// Returns the active users with at least one planning entry flagged for the weekday of
        /// date, sorted by Login. The date's time of day and the entries' MinHour and MaxHour are
        /// not consulted. Reading user.UserPlanning builds and caches each active user's planning
        /// from PlanningValue on first access and subscribes to it. Inactive users are skipped
        /// before that read. A Saturday date, for example, keeps users with an entry that has Day6
        /// set.
        /// </summary>
        public static System.Collections.Generic.List<User> GetPlannifiedUserList(System.Collections.Generic.List<User> allUserList, DateTime date)
        {
            DayOfWeek dateOfTheWeek = date.DayOfWeek;
            return allUserList.Where(user => user.IsActive && user.UserPlanning?.PlanningEntries != null && user.UserPlanning.PlanningEntries.Any(entry => (dateOfTheWeek == DayOfWeek.Monday && entry.Day1) || (dateOfTheWeek == DayOfWeek.Tuesday && entry.Day2) || (dateOfTheWeek == DayOfWeek.Wednesday && entry.Day3) || (dateOfTheWeek == DayOfWeek.Thursday && entry.Day4) || (dateOfTheWeek == DayOfWeek.Friday && entry.Day5) || (dateOfTheWeek == DayOfWeek.Saturday && entry.Day6) || (dateOfTheWeek == DayOfWeek.Sunday && entry.Day7))).OrderBy(user => user.Login).ToList();
        }

        /// <summary>
        /// Decides whether this user outranks selectedUser, and a system user always does. HasRole
        /// counts admins and system users as holding every role, so selectedUser is treated as
        /// senior if it is a manager, an admin or a system user. Against such a user only an admin
        /// wins, so two plain managers do not outrank each other. Against anyone else, an admin or
        /// a manager wins.
        /// </summary>
        public bool IsGreater(User selectedUser)
        {
            if (IsSystem)
            {
                return true;
            }
            if (selectedUser.HasRole(Role.Admin) || selectedUser.HasRole(Role.Manager))
                return HasRole(Role.Admin);

            return HasRole(Role.Admin) || HasRole(Role.Manager);
        }

        /// <summary>
        /// Integer copy of UserApplications, updated by that setter after masking. Writing this
        /// property directly changes only the integer and leaves UserApplications as it was.
        /// </summary>
        [DataMember]
        public int xUserApplicationFlag
        {
            get { return _xUserApplicationFlag; }
            set
            {
                if (_xUserApplicationFlag != value)
                {
                    _xUserApplicationFlag = value;
                    NotifyPropertyChanged("xUserApplicationFlag");
                }
            }
        }
        private int _xUserApplicationFlag;


        private string _PlanningValue;

        /// <summary>
        /// Serialized form of UserPlanning. The UserPlanning getter reads it only on first access,
        /// so assigning it later does not replace the cached planning, while changes raised by the
        /// cached planning are written back here.
        /// </summary>
        [DataMember]
        public string PlanningValue
        {
            get { return _PlanningValue; }
            set
            {
                if (_PlanningValue != value)
                {
                    _PlanningValue = value;
                    NotifyPropertyChanged("PlanningValue");
                }
            }
        }
        /// <summary>
        /// selon l'userApplication : vendeur, gestionnaire, agent...
        /// </summary>               
        [DataMember]
        public int xUserApplicationRoleFlag
        {
            get { return _xUserApplicationRoleFlag; }
            set
            {
                if (_xUserApplicationRoleFlag != value)
                {
                    _xUserApplicationRoleFlag = value;
                    NotifyPropertyChanged("xUserApplicationRoleFlag");
                }
            }
        }
        private int _xUserApplicationRoleFlag;


        UserApplicationRole _UserApplicationRole;
        /// <summary>
        /// Built on first read from xUserApplicationRoleFlag and then cached; a later change of the
        /// flag leaves this object as it was.
        /// </summary>
        public UserApplicationRole UserApplicationRole => _UserApplicationRole ?? (_UserApplicationRole = new UserApplicationRole(xUserApplicationRoleFlag));


        private UserPlanning _UserPlanning;
        public UserPlanning UserPlanning
        {
            get
            {
                if (_UserPlanning == null)
                {

                    // UserPlanning.Deserialize never returns null: an empty or null PlanningValue,
                    // or text that deserializes to null, yields a new planning with an empty entry
                    // list.
                    _UserPlanning = UserPlanning.Deserialize(PlanningValue);
                    // Keeps PlanningValue in step. Whenever the planning raises PropertyChanged,
                    // for example from its ModifiedDate setter, the whole planning is serialized
                    // again into PlanningValue, which notifies this user's listeners when the text
                    // differs.
                    _UserPlanning.PropertyChanged += (s, e) =>
                    {
                        this.PlanningValue = _UserPlanning.ToString();
                    };
                }
                return _UserPlanning;
            }
        }

        public class UserCodes
        {
            public const string PLANNING = "Planning";
            
        }


        public static readonly string LOGIN_SYSADMIN = "SYSADMIN";
        public static readonly string LOGIN_ADMIN = "ADMIN";

        /// <summary>
        /// (vendeur, livreur, ...)
        /// </summary>
        [DataMember]
        public int xRoleFlag1
        {
            get { return _xRoleFlag1; }
            set
            {
                if (_xRoleFlag1 != value)
                {
                    _xRoleFlag1 = value;
                    NotifyPropertyChanged("xRoleFlag1");
                }
            }
        }
        private int _xRoleFlag1;


        UserRole1 _Role1;
        /// <summary>
        /// Same caching as UserApplicationRole, built once from xRoleFlag1 on first read.
        /// </summary>
        public UserRole1 Role1 => _Role1 ?? (_Role1 = new UserRole1(xRoleFlag1));


        [DataMember]
        public int xOther_RoleFlag
        {
            get { return _xOther_RoleFlag; }
            set
            {
                if (_xOther_RoleFlag != value)
                {
                    _xOther_RoleFlag = value;
                    NotifyPropertyChanged("xOther_RoleFlag");
                }
            }
        }
        private int _xOther_RoleFlag;

        SalesTypeRole _Other_Role;
        /// <summary>
        /// Built once from xOther_RoleFlag on first read; SP_Role below does the same from
        /// xSP_RoleFlag, and both are SalesTypeRole instances.
        /// </summary>
        public SalesTypeRole Other_Role => _Other_Role ?? (_Other_Role = new SalesTypeRole(xOther_RoleFlag));

        [DataMember]
        public int xSP_RoleFlag
        {
            get { return _xSP_RoleFlag; }
            set
            {
                if (_xSP_RoleFlag != value)
                {
                    _xSP_RoleFlag = value;
                    NotifyPropertyChanged("xSP_RoleFlag");
                }
            }
        }
        private int _xSP_RoleFlag;

        SalesTypeRole _SP_Role;
        public SalesTypeRole SP_Role => _SP_Role ?? (_SP_Role = new SalesTypeRole(xSP_RoleFlag));


        /// <summary>
        /// The first entry of UserRoles, or null when the list is empty; GetMainRoleId returns the
        /// same value. Both read UserRoles directly, so it must be non-null.
        /// </summary>
        public string MainRoleId { get { return UserRoles.FirstOrDefault(); } }
        public string GetMainRoleId()
        {
            return UserRoles.FirstOrDefault();
        }


        /// <summary>
        /// Role.SysAdmin is granted only by IsSystem, never by the role list. Any other role is
        /// held when the user is a system user, lists that role, or lists Role.Admin, so an admin
        /// passes HasRole(Role.Manager) without listing it. List Contains compares strings exactly,
        /// so case must match.
        /// </summary>
        public bool HasRole(string roleId)
        {
            if (roleId == Role.SysAdmin)
            {
                return IsSystem;
            }
            return IsSystem || UserRoles.Contains(roleId) || UserRoles.Contains(Role.Admin);
        }
    }
}
