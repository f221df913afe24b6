/*
 * Holds eight string arrays, L1 to L4 and a matching L1Map to L4Map, as a serializable settings
 * object whose JSON form is what ToString returns. Deserialize and Serialize both go through
 * ObjectHelper. Each property setter calls NotifyPropertyChanged with its own name only when the
 * stored reference changes.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderFunctionsOptions : BaseObject
    {
        /// <summary>
        /// All eight arrays start as null and nothing here creates them, so readers must handle a
        /// null array.
        /// </summary>
        string[] _L1;
        string[] _L2;
        string[] _L3;
        string[] _L4;
        /// <summary>
        /// Each Map array is stored independently of its L counterpart; this class keeps no length
        /// or content link between them.
        /// </summary>
        string[] _L1Map;
        string[] _L2Map;
        string[] _L3Map;
        string[] _L4Map;

        public SalesOrderFunctionsOptions()
        {
        }

        public static SalesOrderFunctionsOptions Deserialize(string optionsInJson)
        {
            // Null or empty input gives a fresh object with every array null.
            if (!string.IsNullOrEmpty(optionsInJson))
            {
                return ObjectHelper.DeserializeObject<SalesOrderFunctionsOptions>(optionsInJson, true);
            }
            return new SalesOrderFunctionsOptions();
        }

        /// <summary>
        /// Serialization goes through ObjectHelper with the same true flag that Deserialize passes.
        /// </summary>
        public static string Serialize(SalesOrderFunctionsOptions options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        #region Properties

        [DataMember]
        public string[] L1
        {
            get
            {
                return _L1;
            }
            set
            {
                // Arrays compare by reference here. Assigning a new array with identical contents
                // still counts as a change and notifies, while editing elements of the current
                // array in place notifies nothing.
                if (_L1 != value)
                {
                    _L1 = value;
                    NotifyPropertyChanged("L1");
                }
            }
        }

        [DataMember]
        public string[] L2
        {
            get
            {
                return _L2;
            }
            set
            {
                if (_L2 != value)
                {
                    _L2 = value;
                    NotifyPropertyChanged("L2");
                }
            }
        }

        [DataMember]
        public string[] L3
        {
            get
            {
                return _L3;
            }
            set
            {
                if (_L3 != value)
                {
                    _L3 = value;
                    NotifyPropertyChanged("L3");
                }
            }
        }

        [DataMember]
        public string[] L4
        {
            get
            {
                return _L4;
            }
            set
            {
                if (_L4 != value)
                {
                    _L4 = value;
                    NotifyPropertyChanged("L4");
                }
            }
        }

        [DataMember]
        public string[] L1Map
        {
            get
            {
                return _L1Map;
            }
            set
            {
                // This is the same reference check as in the L properties: only a different array
                // instance triggers a notification.
                if (_L1Map != value)
                {
                    _L1Map = value;
                    NotifyPropertyChanged("L1Map");
                }
            }
        }

        [DataMember]
        public string[] L2Map
        {
            get
            {
                return _L2Map;
            }
            set
            {
                if (_L2Map != value)
                {
                    _L2Map = value;
                    NotifyPropertyChanged("L2Map");
                }
            }
        }

        [DataMember]
        public string[] L3Map
        {
            get
            {
                return _L3Map;
            }
            set
            {
                if (_L3Map != value)
                {
                    _L3Map = value;
                    NotifyPropertyChanged("L3Map");
                }
            }
        }

        [DataMember]
        public string[] L4Map
        {
            get
            {
                return _L4Map;
            }
            set
            {
                if (_L4Map != value)
                {
                    _L4Map = value;
                    NotifyPropertyChanged("L4Map");
                }
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Returns the JSON form that SalesOrderFunctionsSystemConfigurationStateManager writes
        /// into OpeConfig during Synchronize.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }

        #endregion Public Methods
    }
}
