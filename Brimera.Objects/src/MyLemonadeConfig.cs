/*
 * Holds a single API key as a persisted settings object, with a state manager that stores it in
 * SystemConfigurationState.OpeConfig. The key is serialized through SecretStringConverter. The
 * manager parses the stored text on first access and caches the instance. Synchronize writes it
 * back while clearing TechConfig, and CancelChanges drops the cache.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
    [DataContract]
    public class MyLemonadeConfig : BaseObject
    {
        public const string TokenName = "MyLemonade";

        private string? _ApiKey;


        /// <summary>
        /// The test is inverted compared with the sibling configs, but the outcome is the same:
        /// non-empty text is parsed, and null or empty text gives a new instance whose ApiKey is
        /// null.
        /// </summary>
        public static MyLemonadeConfig Deserialize(string dataInJson)
        {
            return !string.IsNullOrEmpty(dataInJson)
                ? ObjectHelper.DeserializeObject<MyLemonadeConfig>(dataInJson)!
                : new MyLemonadeConfig();
        }

        public static string Serialize(MyLemonadeConfig data)
        {
            return ObjectHelper.SerializeObject(data);
        }

        public override string ToString() => Serialize(this);


        /// <summary>
        /// The setter notifies only when the key actually changes.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string? ApiKey
        {
            get => _ApiKey;
            set
            {
                if (_ApiKey != value)
                {
                    _ApiKey = value;
                    NotifyPropertyChanged(nameof(ApiKey));
                }
            }
        }
    }

    public class MyLemonadeConfigurationStateManager : SystemConfigurationStateManager
    {
        private MyLemonadeConfig? _Config;

        public MyLemonadeConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // TechConfig is cleared on each save, so only OpeConfig holds this configuration.
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        /// <summary>
        /// Unsaved edits are discarded, and the next Config read re-parses OpeConfig.
        /// </summary>
        public void CancelChanges()
        {
            _Config = null;
        }

        public MyLemonadeConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // Empty text skips parsing, and a null result is replaced by a new instance.
                    _Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig)
                        ? null : MyLemonadeConfig.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_Config == null)
                        _Config = new MyLemonadeConfig();
                }
                return _Config;
            }
        }

        public override string? Info => null;
    }
}
