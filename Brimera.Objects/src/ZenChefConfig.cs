/*
 * Holds the ZenChef integration settings as a change-notifying object that converts to and from
 * JSON through ObjectHelper. These are an on/off switch, a pre-production flag, a restaurant id, a
 * default user and a sales type. An empty or null string deserializes to a fresh instance, and
 * ToString returns the same JSON as Serialize. Each setter raises PropertyChanged only when the
 * value actually changes.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ZenChefConfig : BaseObject
    {
        /// <summary>
        /// Both constants hold the same text, ZenChef, so either name yields the same key.
        /// </summary>
        public const string TokenName = "ZenChef";
        public const string ZenChef = "ZenChef";

        private bool _Active;
        private bool _UsePreProd;
        private string _RestaurantId;
        private string _DefaultUser;
        private string _SalesType;

        public ZenChefConfig()
            : base()
        {
            // Explicitly starts outside pre-production. The other fields keep their defaults:
            // false for Active and null for the strings.
            _UsePreProd = false;
        }

        public static ZenChefConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new ZenChefConfig();
            }
            // A non-empty string goes straight to the helper, so whatever it returns is passed on.
            // If that is null, the ?? in ZenChefConfigurationStateManager replaces it with a new
            // instance.
            return ObjectHelper.DeserializeObject<ZenChefConfig>(dataInJson, true);
        }

        public static string Serialize(ZenChefConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        [DataMember]
        public bool Active
        {
            get { return _Active; }
            set
            {
                if (_Active != value)
                {
                    _Active = value;
                    NotifyPropertyChanged("Active");
                }
            }
        }

        [DataMember]
        public bool UsePreProd
        {
            get { return _UsePreProd; }
            set
            {
                if (_UsePreProd != value)
                {
                    _UsePreProd = value;
                    NotifyPropertyChanged("UsePreProd");
                }
            }
        }

        [DataMember]
        public string RestaurantId
        {
            get { return _RestaurantId; }
            set
            {
                if (_RestaurantId != value)
                {
                    _RestaurantId = value;
                    NotifyPropertyChanged("RestaurantId");
                }
            }
        }

        [DataMember]
        public string DefaultUser
        {
            get { return _DefaultUser; }
            set
            {
                if (_DefaultUser != value)
                {
                    _DefaultUser = value;
                    NotifyPropertyChanged("DefaultUser");
                }
            }
        }

        [DataMember]
        public string SalesType
        {
            get { return _SalesType; }
            set
            {
                if (_SalesType != value)
                {
                    _SalesType = value;
                    NotifyPropertyChanged("SalesType");
                }
            }
        }
    }
}
