/*
 * Stores gift-card settings, a single Condition text, and keeps them in a SystemConfigurationState
 * through a state manager. The manager deserializes OpeConfig on the first Config read and caches
 * the object for edits. Synchronize writes it back as JSON, and CancelChanges drops the cache so
 * the next read reloads the stored text.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{

    [DataContract]
    public class GiftCardConfig : BaseObject
    {
        private string _Condition;

        public static GiftCardConfig Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<GiftCardConfig>(dataInJson, true);
            }

            return new GiftCardConfig();
        }

        public static string Serialize(GiftCardConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        /// <summary>
        /// Assigns the field directly, so no change notification is raised during construction.
        /// </summary>
        public GiftCardConfig()
        {
            _Condition = "Tous rayons autorisés";
        }

        [DataMember]
        public string Condition
        {
            get => _Condition;
            set
            {
                if (_Condition != value)
                {
                    _Condition = value;
                    NotifyPropertyChanged(nameof(Condition));
                }
            }
        }

        public override string ToString()
        {
            return Serialize(this);
        }


    }


    public class GiftCardSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private GiftCardConfig? _Config;
        public GiftCardSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        /// <summary>
        /// Clears TechConfig and stores the serialized Config in OpeConfig. If nothing is cached,
        /// reading Config here first loads it from the state, so an untouched config is written
        /// back unchanged in content.
        /// </summary>
        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        /// <summary>
        /// Unsaved edits are lost: the next Config read rebuilds the object from OpeConfig as last
        /// synchronized.
        /// </summary>
        public void CancelChanges()
        {
            _Config = null;
        }

        public GiftCardConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // Empty OpeConfig skips deserialization. The null check below also covers a
                    // null result from Deserialize, so this getter always returns an object.
                    _Config = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? GiftCardConfig.Deserialize(SystemConfigurationState.OpeConfig!) : null;

                    if (_Config == null)
                    {
                        _Config = new GiftCardConfig();
                    }
                }
                return _Config;
            }

        }

        public override string? Info
        {
            get
            {
                return null;
            }
        }
    }
}
