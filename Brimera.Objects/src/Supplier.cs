/*
 * Holds a supplier's contact, display and accounting details as a data contract. Most string
 * properties pass their own name to NotifyPropertyChanged, and only when the assigned value
 * differs from the stored one. xFlags stores bits, and UseMilaNor reads or writes one of them
 * through SupplierFlagsHelper, so setting UseMilaNor goes through the xFlags setter and its
 * notifications. MilaNorConfigString holds serialized config text. MilaNorConfig parses that text
 * on first read and keeps the result until the string setter clears it. Only DataMember properties
 * are serialized, so UseMilaNor and the parsed config travel only inside xFlags and the string.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class Supplier : BaseObject
    {
        /// <summary>
        /// Prefix used when building names for this type; SupplierAddress uses a different one.
        /// </summary>
        public static readonly string FilePrefix = "SPR_";

        public Supplier()
        {
            // CreateDate defaults to local time at construction; deserialization may overwrite it.
            this.CreateDate = DateTime.Now;
        }

        #region "Properties"

        /// <summary>
        /// SupplierId is an auto-property, so it raises no change notification. It stays Guid.Empty
        /// until assigned, because the constructor does not set it.
        /// </summary>
        [DataMember]
        public Guid SupplierId { get; set; }

        private string _Name;
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set
            {
                // String != compares contents, so assigning equal text does nothing and raises no
                // notification, while null and an empty string count as different values. Each
                // string property below follows this same compare, assign, notify pattern.
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        private string _ContactName;
        [DataMember]
        public string ContactName
        {
            get { return _ContactName; }
            set
            {
                if (_ContactName != value)
                {
                    _ContactName = value;
                    NotifyPropertyChanged("ContactName");
                }
            }
        }

        private string _Email;
        [DataMember]
        public string Email
        {
            get { return _Email; }
            set
            {
                if (_Email != value)
                {
                    _Email = value;
                    NotifyPropertyChanged("Email");
                }
            }
        }

        private string _AccountingCode;
        [DataMember]
        public string AccountingCode
        {
            get { return _AccountingCode; }
            set
            {
                if (_AccountingCode != value)
                {
                    _AccountingCode = value;
                    NotifyPropertyChanged("AccountingCode");
                }
            }
        }

        private string _Phone;
        [DataMember]
        public string Phone
        {
            get { return _Phone; }
            set
            {
                if (_Phone != value)
                {
                    _Phone = value;
                    NotifyPropertyChanged("Phone");
                }
            }
        }

        private string _Fax1;
        [DataMember]
        public string Fax1
        {
            get { return _Fax1; }
            set
            {
                if (_Fax1 != value)
                {
                    _Fax1 = value;
                    NotifyPropertyChanged("Fax1");
                }
            }
        }

        private string _Fax2;
        [DataMember]
        public string Fax2
        {
            get { return _Fax2; }
            set
            {
                if (_Fax2 != value)
                {
                    _Fax2 = value;
                    NotifyPropertyChanged("Fax2");
                }
            }
        }

        private string _Mobile;
        [DataMember]
        public string Mobile
        {
            get { return _Mobile; }
            set
            {
                if (_Mobile != value)
                {
                    _Mobile = value;
                    NotifyPropertyChanged("Mobile");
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

        private string _BackColor;
        [DataMember]
        public string BackColor
        {
            get { return _BackColor; }
            set
            {
                if (_BackColor != value)
                {
                    _BackColor = value;
                    NotifyPropertyChanged("BackColor");
                }
            }
        }

        private string _ForeColor;
        [DataMember]
        public string ForeColor
        {
            get { return _ForeColor; }
            set
            {
                if (_ForeColor != value)
                {
                    _ForeColor = value;
                    NotifyPropertyChanged("ForeColor");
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

        /// <summary>
        /// Like SupplierId, CreateDate raises no change notification. The constructor fills it from
        /// DateTime.Now, so a freshly built instance carries a Local DateTime.Kind.
        /// </summary>
        [DataMember]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Not raised through change notification, unlike most other properties here.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; }

        /// <summary>
        /// A new Supplier starts with xFlags at 0, and UseMilaNor is computed from that value until
        /// xFlags is assigned or deserialized.
        /// </summary>
        private int _xFlags;
        [DataMember]
        public int xFlags
        {
            get { return _xFlags; }
            set
            {
                if (_xFlags != value)
                {
                    _xFlags = value;
                    NotifyPropertyChanged("xFlags");
                    // UseMilaNor is derived from xFlags, so any flag change must also refresh
                    // bindings on that computed property.
                    NotifyPropertyChanged("UseMilaNor");
                }
            }
        }

        /// <summary>
        /// Not a data member; it only reads and writes one bit of xFlags, which is what gets
        /// serialized.
        /// </summary>
        public bool UseMilaNor
        {
            // Casting an int to an enum does not check its range, so any int stored in xFlags,
            // unnamed bit combinations included, reaches the helper unchanged.
            get { return SupplierFlagsHelper.UseMilaNor((ESupplierFlags)xFlags); }
            // Goes through the xFlags setter, so change notifications fire only when the bit
            // actually changes.
            set { xFlags = (int)SupplierFlagsHelper.SetUseMilaNor((ESupplierFlags)xFlags, value); }
        }

        /// <summary>
        /// Assigning the same text again keeps the cached parsed object, so edits made in place to
        /// MilaNorConfig survive that write.
        /// </summary>
        private string _MilaNorConfigString;
        [DataMember]
        public string MilaNorConfigString
        {
            get { return _MilaNorConfigString; }
            set 
            {
                if (_MilaNorConfigString != value)
                {
                    _MilaNorConfigString = value;
                    // Clears the cached parsed config before notifying, so the next read of
                    // MilaNorConfig, a listener's included, reparses the new string.
                    this._MilaNorConfig = null;
                    // Both notifications are raised so that bindings on the raw string and
                    // bindings on the parsed object both refresh. The cache is already null when
                    // they fire.
                    NotifyPropertyChanged("MilaNorConfigString");
                    NotifyPropertyChanged("MilaNorConfig");
                }
            }
        }

        /// <summary>
        /// A null here means "not parsed yet", and the MilaNorConfig getter takes that as the cue
        /// to call MilaNorConfig.Deserialize.
        /// </summary>
        private MilaNorConfig _MilaNorConfig;
        /// <summary>
        /// The property has no setter and no DataMember, so it can change only through
        /// MilaNorConfigString. If Deserialize returns null, the cache stays null and every later
        /// read calls Deserialize again.
        /// </summary>
        public MilaNorConfig MilaNorConfig
        {
            // Parses lazily and caches the result; edits to the returned object are not written
            // back into MilaNorConfigString unless it is reserialized and assigned.
            get { return _MilaNorConfig == null ? _MilaNorConfig = MilaNorConfig.Deserialize(MilaNorConfigString ) : _MilaNorConfig; }
        }

        #endregion
    }
}
