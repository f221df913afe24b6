/*
 * Holds two optional blob codes for the main view, one for a wallpaper and one for a logo, as a
 * persisted settings object. A manager keeps it in SystemConfigurationState.OpeConfig. Deserialize
 * never returns null, so the manager's Config simply caches its result. Synchronize writes the
 * object back while clearing TechConfig, and CancelChanges discards the cache.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
    [DataContract]
    public class MainViewConfig : BaseObject
    {
        public MainViewConfig()
        {
        }

        /// <summary>
        /// A null result falls back to an empty config.
        /// </summary>
        public static MainViewConfig Deserialize(string dataInJson)
        {
            // Null or empty text does not reach ObjectHelper.
            return string.IsNullOrEmpty(dataInJson)
                ? new MainViewConfig()
                : ObjectHelper.DeserializeObject<MainViewConfig>(dataInJson) ?? new MainViewConfig();
        }

        public static string Serialize(MainViewConfig data)
        {
            return ObjectHelper.SerializeObject(data);
        }

        [DataMember]
        public string? MainWallPaperBlobCode
        {
            get => _MainWallPaperBlobCode;
            set
            {
                if (_MainWallPaperBlobCode != value)
                {
                    _MainWallPaperBlobCode = value;
                    NotifyPropertyChanged(nameof(MainWallPaperBlobCode));
                }
            }
        }

        [DataMember]
        public string? MainLogoBlobCode
        {
            get => _MainLogoBlobCode;
            set
            {
                if (_MainLogoBlobCode != value)
                {
                    _MainLogoBlobCode = value;
                    NotifyPropertyChanged(nameof(MainLogoBlobCode));
                }
            }
        }
        /// <summary>
        /// Both codes start null, so a fresh config names no blob.
        /// </summary>
        private string? _MainWallPaperBlobCode;
        private string? _MainLogoBlobCode;

        public override string ToString() => Serialize(this);
    }

    public class MainViewSystemConfigurationManager : SystemConfigurationStateManager
    {
        private MainViewConfig? _Config;

        public MainViewSystemConfigurationManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        /// <summary>
        /// Unsaved edits are dropped, and the next Config read parses OpeConfig again.
        /// </summary>
        public void CancelChanges()
        {
            _Config = null;
        }

        public MainViewConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // No empty check is needed here, because Deserialize already turns null text,
                    // empty text and a null parse result into a new config.
                    _Config = MainViewConfig.Deserialize(SystemConfigurationState.OpeConfig);
                }
                return _Config;
            }
        }

        public override string? Info => null;
    }
}
