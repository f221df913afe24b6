/*
 * Holds one named preparation profile: an identifier, a display name and thirteen printer slots.
 * Each slot is a PProfiItem that pairs a location value with an optional IP address. Profiles are
 * built with default slots or read from JSON by Deserialize, and are written back by Serialize or
 * ToString through ObjectHelper. GetIpFor resolves a print location to its slot and returns that
 * slot's IP when one is set, or else the caller's fallback. Every property setter raises a change
 * notification only when the stored value changes.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class PreparationProfil : BaseObject
    {
        private string _Id;
        private string _Name;
        private PProfiItem _Receipt1;
        private PProfiItem _Kitchen1;
        private PProfiItem _Kitchen2;
        private PProfiItem _Kitchen3;
        private PProfiItem _Kitchen4;
        private PProfiItem _Bar1;
        private PProfiItem _Bar2;
        private PProfiItem _Bar3;
        private PProfiItem _Bar4;
        private PProfiItem _Prepa1;
        private PProfiItem _Prepa2;
        private PProfiItem _Prepa3;
        private PProfiItem _Prepa4;

        /// <summary>
        /// Null or empty text yields a profile with default slots and no Id or Name, without
        /// calling the deserializer.
        /// </summary>
        public static PreparationProfil Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new PreparationProfil();
            }
            else
            {
                return ObjectHelper.DeserializeObject<PreparationProfil>(dataInJson, true);
            }
        }

        /// <summary>
        /// Gives each slot a distinct single-bit Location: Receipt1 is 1, Kitchen1 to Kitchen4 are
        /// 2, 4, 8 and 16, Bar1 to Bar4 are 32 to 256, and Prepa1 to Prepa4 are 512 to 4096. No
        /// slot gets an Ip here, so GetIpFor returns the fallback until one is set.
        /// </summary>
        public PreparationProfil()
        {
            _Kitchen1 = new PProfiItem() { Location = 2 };
            _Kitchen2 = new PProfiItem() { Location = 4 };
            _Kitchen3 = new PProfiItem() { Location = 8 };
            _Kitchen4 = new PProfiItem() { Location = 16 };
            _Bar1 = new PProfiItem() { Location = 32 };
            _Bar2 = new PProfiItem() { Location = 64 };
            _Bar3 = new PProfiItem() { Location = 128 };
            _Bar4 = new PProfiItem() { Location = 256 };
            _Prepa1 = new PProfiItem() { Location = 512 };
            _Prepa2 = new PProfiItem() { Location = 1024 };
            _Prepa3 = new PProfiItem() { Location = 2048 };
            _Prepa4 = new PProfiItem() { Location = 4096 };
            _Receipt1 = new PProfiItem() { Location = 1 };
        }

        public static string Serialize(PreparationProfil options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        /// <summary>
        /// Returns the JSON form, so the text that configuration strings hold for a profile is this
        /// serialization.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }

        [DataMember]
        public string Id
        {
            get { return _Id; }
            set
            {
                if (_Id != value)
                {
                    _Id = value;
                    NotifyPropertyChanged("Id");
                }
            }
        }

        [DataMember]
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    // DisplayName and FullDisplayName are computed from Name, so their
                    // notifications are raised alongside it.
                    NotifyPropertyChanged("Name");
                    NotifyPropertyChanged("DisplayName");
                    NotifyPropertyChanged("FullDisplayName");
                }
            }
        }

        /// <summary>
        /// Falls back to Id when Name is null or empty; for example, Id "Profil2" with no Name
        /// shows "Profil2".
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(Name))
                {
                    return Id;
                }
                else
                {
                    return Name;
                }
            }
        }

        /// <summary>
        /// Combines both values when a Name exists: Id "Profil1" with Name "Grill" gives "Profil1
        /// (Grill)". Without a Name, only the Id is returned.
        /// </summary>
        public string FullDisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(Name))
                {
                    return Id;
                }
                else
                {
                    return $"{Id} ({Name})";
                }
            }
        }

        /// <summary>
        /// Slot setters compare with != before assigning, so assigning the same instance raises no
        /// notification. Edits made inside a slot notify from the PProfiItem itself.
        /// </summary>
        [DataMember]
        public PProfiItem Receipt1 { get { return _Receipt1; } set { if (_Receipt1 != value) { _Receipt1 = value; NotifyPropertyChanged("Receipt1"); } } }
        [DataMember]
        public PProfiItem Kitchen1 { get { return _Kitchen1; } set { if (_Kitchen1 != value) { _Kitchen1 = value; NotifyPropertyChanged("Kitchen1"); } } }
        [DataMember]
        public PProfiItem Kitchen2 { get { return _Kitchen2; } set { if (_Kitchen2 != value) { _Kitchen2 = value; NotifyPropertyChanged("Kitchen2"); } } }
        [DataMember]
        public PProfiItem Kitchen3 { get { return _Kitchen3; } set { if (_Kitchen3 != value) { _Kitchen3 = value; NotifyPropertyChanged("Kitchen3"); } } }
        [DataMember]
        public PProfiItem Kitchen4 { get { return _Kitchen4; } set { if (_Kitchen4 != value) { _Kitchen4 = value; NotifyPropertyChanged("Kitchen4"); } } }
        [DataMember]
        public PProfiItem Bar1 { get { return _Bar1; } set { if (_Bar1 != value) { _Bar1 = value; NotifyPropertyChanged("Bar1"); } } }
        [DataMember]
        public PProfiItem Bar2 { get { return _Bar2; } set { if (_Bar2 != value) { _Bar2 = value; NotifyPropertyChanged("Bar2"); } } }
        [DataMember]
        public PProfiItem Bar3 { get { return _Bar3; } set { if (_Bar3 != value) { _Bar3 = value; NotifyPropertyChanged("Bar3"); } } }
        [DataMember]
        public PProfiItem Bar4 { get { return _Bar4; } set { if (_Bar4 != value) { _Bar4 = value; NotifyPropertyChanged("Bar4"); } } }
        [DataMember]
        public PProfiItem Prepa1 { get { return _Prepa1; } set { if (_Prepa1 != value) { _Prepa1 = value; NotifyPropertyChanged("Prepa1"); } } }
        [DataMember]
        public PProfiItem Prepa2 { get { return _Prepa2; } set { if (_Prepa2 != value) { _Prepa2 = value; NotifyPropertyChanged("Prepa2"); } } }
        [DataMember]
        public PProfiItem Prepa3 { get { return _Prepa3; } set { if (_Prepa3 != value) { _Prepa3 = value; NotifyPropertyChanged("Prepa3"); } } }
        [DataMember]
        public PProfiItem Prepa4 { get { return _Prepa4; } set { if (_Prepa4 != value) { _Prepa4 = value; NotifyPropertyChanged("Prepa4"); } } }

        /// <summary>
        /// Maps a print location to its slot through explicit comparisons. PosPrinter gets a fresh
        /// empty item, so its Ip is always unset and GetIpFor returns the fallback. Any location
        /// not listed here falls back to the Kitchen1 slot.
        /// </summary>
        private PProfiItem GetProfilItem(EPrintLocation printLocation)
        {
            if (printLocation == EPrintLocation.BarPrinter1)
            {
                return Bar1;
            }
            else if (printLocation == EPrintLocation.BarPrinter2)
            {
                return Bar2;
            }
            else if (printLocation == EPrintLocation.BarPrinter3)
            {
                return Bar3;
            }
            else if (printLocation == EPrintLocation.BarPrinter4)
            {
                return Bar4;
            }
            else if (printLocation == EPrintLocation.PrepaPrinter1)
            {
                return Prepa1;
            }
            else if (printLocation == EPrintLocation.PrepaPrinter2)
            {
                return Prepa2;
            }
            else if (printLocation == EPrintLocation.PrepaPrinter3)
            {
                return Prepa3;
            }
            else if (printLocation == EPrintLocation.PrepaPrinter4)
            {
                return Prepa4;
            }
            else if (printLocation == EPrintLocation.KitchenPrinter4)
            {
                return Kitchen4;
            }
            else if (printLocation == EPrintLocation.KitchenPrinter3)
            {
                return Kitchen3;
            }
            else if (printLocation == EPrintLocation.KitchenPrinter2)
            {
                return Kitchen2;
            }
            else if (printLocation == EPrintLocation.KitchenPrinter1)
            {
                return Kitchen1;
            }
            else if (printLocation == EPrintLocation.PosPrinter)
            {
                return new PProfiItem();
            }
            return Kitchen1;
        }

        /// <summary>
        /// A slot whose Ip is null or empty defers to defaultIp. For example, BarPrinter2 with an
        /// empty Bar2.Ip returns defaultIp, while a set Bar2.Ip is returned unchanged.
        /// </summary>
        public string GetIpFor(EPrintLocation printLocation, string defaultIp)
        {
            PProfiItem profilItem = GetProfilItem(printLocation);

            if (string.IsNullOrEmpty(profilItem.Ip) == false)
            {
                return profilItem.Ip;
            }
            return defaultIp;
        }
    }

    /// <summary>
    /// One printer slot of a profile: Location is the numeric value assigned by the profile
    /// constructor, and Ip is the optional override address read by GetIpFor.
    /// </summary>
    [DataContract]
    public class PProfiItem : BaseObject
    {
        private int _Location;
        private string _Ip;

        [DataMember]
        public int Location { get { return _Location; } set { if (_Location != value) { _Location = value; NotifyPropertyChanged("Location"); } } }
        [DataMember]
        public string Ip { get { return _Ip; } set { if (_Ip != value) { _Ip = value; NotifyPropertyChanged("Ip"); } } }
    }
}
