/*
 * Holds a persisted on/off switch, an API key and a store id, serialized through ObjectHelper.
 * Null or empty input yields a fresh instance. Each setter notifies only when its value actually
 * changes.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
    [DataContract]
    public class LittleBillConfig : BaseObject
    {
        private bool _Active;

        public static LittleBillConfig Deserialize(string dataInJson)
        {
            return string.IsNullOrEmpty(dataInJson)
                ? new LittleBillConfig()
                : ObjectHelper.DeserializeObject<LittleBillConfig>(dataInJson)!;
        }

        public static string Serialize(LittleBillConfig config)
        {
            return ObjectHelper.SerializeObject(config);
        }

        public override string ToString() => Serialize(this);

        [DataMember]
        public bool Active
        {
            get => _Active;
            set
            {
                if (_Active != value)
                {
                    _Active = value;
                    NotifyPropertyChanged(nameof(Active));
                }
            }
        }

        /// <summary>
        /// The key is converted through SecretStringConverter when this property is serialized to
        /// or from JSON.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string? ApiKey
        {
            get => _apiKey;
            set
            {
                if (_apiKey != value)
                {
                    _apiKey = value;
                    NotifyPropertyChanged(nameof(ApiKey));
                }
            }
        }

        [DataMember]
        public string? StoreId
        {
            get => _storeId;
            set
            {
                if (_storeId != value)
                {
                    _storeId = value;
                    NotifyPropertyChanged(nameof(StoreId));
                }
            }
        }

        /// <summary>
        /// Both start as empty strings rather than null, so a new instance reads back "" from
        /// ApiKey and StoreId until they are set.
        /// </summary>
        private string? _apiKey = string.Empty;
        private string? _storeId = string.Empty;
    }
}
