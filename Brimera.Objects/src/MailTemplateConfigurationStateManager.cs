/*
 * Holds three optional strings, a merchant code, a web service URL and a store id, as a persisted
 * settings object, with a state manager that keeps it in SystemConfigurationState.OpeConfig. The
 * object round-trips through ObjectHelper, and empty text yields an instance with all three values
 * null. The manager parses the stored text on first access of Config and caches the result.
 * Callers edit that cached instance; Synchronize writes it back while setting TechConfig to null,
 * and CancelChanges drops the cache so the next access re-reads the stored text.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
    [DataContract]
    public class NeptingConfig : BaseObject
    {
        private string? _MerchantCode;
        private string? _WebServiceUrl;
        private string? _StoreId;

        /// <summary>
        /// Null or empty text returns a new instance whose three values are null.
        /// </summary>
        public static NeptingConfig Deserialize(string dataInJson)
        {
            return string.IsNullOrEmpty(dataInJson)
                ? new NeptingConfig()
                : ObjectHelper.DeserializeObject<NeptingConfig>(dataInJson)!;
        }

        public static string Serialize(NeptingConfig data)
        {
            return ObjectHelper.SerializeObject(data);
        }

        /// <summary>
        /// Like the two properties after it, this setter notifies only when the value actually
        /// changes.
        /// </summary>
        [DataMember]
        public string? MerchantCode
        {
            get => _MerchantCode;
            set
            {
                if (_MerchantCode != value)
                {
                    _MerchantCode = value;
                    NotifyPropertyChanged(nameof(MerchantCode));
                }
            }
        }

        [DataMember]
        public string? WebServiceUrl
        {
            get => _WebServiceUrl;
            set
            {
                if (_WebServiceUrl != value)
                {
                    _WebServiceUrl = value;
                    NotifyPropertyChanged(nameof(WebServiceUrl));
                }
            }
        }

        public override string ToString() => Serialize(this);

        [DataMember]
        public string? StoreId
        {
            get => _StoreId;
            set
            {
                if (_StoreId != value)
                {
                    _StoreId = value;
                    NotifyPropertyChanged(nameof(StoreId));
                }
            }
        }
    }

    public class NeptingSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private NeptingConfig? _Config;

        public NeptingSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // After a save only OpeConfig carries this configuration, because TechConfig is
            // cleared.
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        /// <summary>
        /// Unsaved edits to the cached instance are lost. References obtained before the call keep
        /// pointing at the old object.
        /// </summary>
        public void CancelChanges()
        {
            _Config = null;
        }

        public NeptingConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // Empty stored text skips parsing, and a null result from Deserialize is
                    // replaced by a fresh instance.
                    _Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig)
                        ? null : NeptingConfig.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_Config == null)
                        _Config = new NeptingConfig();
                }
                return _Config;
            }
        }

        public override string? Info => null;
    }
}
