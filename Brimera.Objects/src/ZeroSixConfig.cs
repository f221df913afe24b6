/*
 * Holds ZeroSix settings, an on/off switch and a token, as a change-notifying object that converts
 * to and from JSON through ObjectHelper. An empty or null string gives a fresh instance.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class ZeroSixConfig : BaseObject
    {
        private bool _Active;
        /// <summary>
        /// Starts as an empty string rather than null, so a fresh instance reports Token as empty.
        /// </summary>
        private string _token = string.Empty;

        public static ZeroSixConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new ZeroSixConfig();
            }

            return ObjectHelper.DeserializeObject<ZeroSixConfig>(dataInJson, true);
        }

        public static string Serialize(ZeroSixConfig config)
        {
            return ObjectHelper.SerializeObject(config, true);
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

        /// <summary>
        /// The token goes through SecretStringConverter, instead of the default string handling,
        /// whenever it is converted to or from JSON.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string Token
        {
            get { return _token; }
            set
            {
                if (_token != value)
                {
                    _token = value;
                    NotifyPropertyChanged("Token");
                }
            }
        }
    }
}
