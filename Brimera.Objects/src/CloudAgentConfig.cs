/*
 * Holds a URL, three key strings and two millisecond timings as a change-notifying object
 * serialized to JSON. Deserialize and Serialize pass the flag value false to ObjectHelper, where
 * CashAutomateOptions and CloudBackupConfig pass true. The hub client state manager caches an
 * instance and stores ToString's output as OpeConfig.
 */
using Brimera.ApplicationObjects;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CloudAgentConfig : BaseObject
    {
        private string _HubUrl;
        private string _RegisterSharedKey;
        private string _HubKey;
        /// <summary>
        /// The constructor is empty; the timing defaults come from field initializers instead.
        /// </summary>
        public CloudAgentConfig()
        {
        }
        /// <summary>
        /// Null or empty text returns a new instance with the 2000 ms and 15000 ms defaults.
        /// Otherwise the helper's result is returned as is, and the state manager replaces a null
        /// result with a default.
        /// </summary>
        public static CloudAgentConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new CloudAgentConfig();
            }
            return ObjectHelper.DeserializeObject<CloudAgentConfig>(dataInJson, false);
        }

        public static string Serialize(CloudAgentConfig data)
        {
            return ObjectHelper.SerializeObject(data, false);
        }
        [DataMember]
        public string HubUrl
        {
            get => _HubUrl;
            set
            {
                if (_HubUrl != value)
                {
                    _HubUrl = value;
                    NotifyPropertyChanged(nameof(HubUrl));
                }
            }
        }

        /// <summary>
        /// With Newtonsoft.Json, this value is written and read through SecretStringConverter, as
        /// are HubKey and HubKeyPrevious.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string RegisterSharedKey
        {
            get => _RegisterSharedKey;
            set
            {
                if (_RegisterSharedKey != value)
                {
                    _RegisterSharedKey = value;
                    NotifyPropertyChanged(nameof(RegisterSharedKey));
                }
            }
        }

        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string HubKey
        {
            get => _HubKey;
            set
            {
                if (_HubKey != value)
                {
                    _HubKey = value;
                    NotifyPropertyChanged(nameof(HubKey));
                }
            }
        }

        /// <summary>
        /// Kept apart from HubKey. Nothing in this class copies one value into the other, so
        /// callers must set each one.
        /// </summary>
        private string _HubKeyPrevious;

        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string HubKeyPrevious
        {
            get => _HubKeyPrevious;
            set
            {
                if (_HubKeyPrevious != value)
                {
                    _HubKeyPrevious = value;
                    NotifyPropertyChanged(nameof(HubKeyPrevious));
                }
            }
        }

        /// <summary>
        /// Defaults to 2000 ms, or 2 seconds, until it is set.
        /// </summary>
        private int _ReconnectDelayMs = 2000;

        [DataMember]
        public int ReconnectDelayMs
        {
            get => _ReconnectDelayMs;
            set
            {
                if (_ReconnectDelayMs != value)
                {
                    _ReconnectDelayMs = value;
                    NotifyPropertyChanged(nameof(ReconnectDelayMs));
                }
            }
        }

        /// <summary>
        /// Defaults to 15000 ms, or 15 seconds, until it is set. This setter, like the
        /// ReconnectDelayMs setter, stores any int as given.
        /// </summary>
        private int _HeartbeatIntervalMs = 15000;

        [DataMember]
        public int HeartbeatIntervalMs
        {
            get => _HeartbeatIntervalMs;
            set
            {
                if (_HeartbeatIntervalMs != value)
                {
                    _HeartbeatIntervalMs = value;
                    NotifyPropertyChanged(nameof(HeartbeatIntervalMs));
                }
            }
        }

        /// <summary>
        /// Returns the JSON form, which Synchronize in the state manager stores as OpeConfig.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
