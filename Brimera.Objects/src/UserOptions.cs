/*
 * Per-user preferences with change notification, turned into text and back through ObjectHelper. A
 * new instance, including the one Deserialize returns for null or empty text, starts with CanSale
 * true and every other option unset.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class UserOptions : BaseObject
    {
        public UserOptions()
        {
            _CanSale = true;
        }

        private bool _StartOnPointOfSales;
        private int? _Kb;
        private int? _MaxPendingSalesOrderCount;
        private bool _CanSale;

        [DataMember]
        public bool StartOnPointOfSales
        {
            get { return _StartOnPointOfSales; }
            set
            {
                if (_StartOnPointOfSales != value)
                {
                    _StartOnPointOfSales = value;
                    NotifyPropertyChanged("StartOnPointOfSales");
                }
            }
        }

        /// <summary>
        /// Keyboard page
        /// </summary>
        [DataMember]
        public int? Kb
        {
            get { return _Kb; }
            set
            {
                if (_Kb != value)
                {
                    _Kb = value;
                    NotifyPropertyChanged("Kb");
                    // KbEnum is computed from Kb, so its notification is raised here as well to
                    // refresh anything bound to it.
                    NotifyPropertyChanged("KbEnum");
                }
            }
        }
        /// <summary>
        /// A null Kb maps to -1 cast to EProductPageType. An enum cast succeeds even when -1 is not
        /// a named member, so callers get that raw value.
        /// </summary>
        public EProductPageType KbEnum => (EProductPageType)(Kb ?? -1);

        [DataMember]
        public int? MaxPendingSalesOrderCount
        {
            get { return _MaxPendingSalesOrderCount; }
            set
            {
                if (_MaxPendingSalesOrderCount != value)
                {
                    _MaxPendingSalesOrderCount = value;
                    NotifyPropertyChanged("MaxPendingSalesOrderCount");
                }
            }
        }

        [DataMember]
        public bool CanSale
        {
            get { return _CanSale; }
            set
            {
                if (_CanSale != value)
                {
                    _CanSale = value;
                    NotifyPropertyChanged("CanSale");
                }
            }
        }

        /// <summary>
        /// Null or empty text returns defaults without calling ObjectHelper; any other text is
        /// handed to ObjectHelper with the flag set to true.
        /// </summary>
        public static UserOptions Deserialize(string optionsInJson)
        {

            if (!string.IsNullOrEmpty(optionsInJson))
            {
                return ObjectHelper.DeserializeObject<UserOptions>(optionsInJson, true);
            }
            else
            {
                return new UserOptions();
            }
        }
        public static string Serialize(UserOptions userOption)
        {
            // Passes true to ObjectHelper, as Deserialize does, while UserPlanning passes false to
            // both; keep each pair in step when changing either.
            return ObjectHelper.SerializeObject(userOption, true);
        }
    }
}
