/*
 * Holds web API client credentials (user, password and server index) as a change-notifying object
 * that converts to and from JSON through ObjectHelper. An empty or null string deserializes to a
 * default instance whose SvrIndex is 1. ToString gives the same JSON as Serialize, and
 * GetWebApiBaseAddress returns the fixed WebApiUrl1 address.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;


namespace Brimera.Objects
{
    [DataContract]
    public class WebApiClientCredentialsConfig : BaseObject
    {
        public static WebApiClientCredentialsConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new WebApiClientCredentialsConfig();
            }
            return ObjectHelper.DeserializeObject<WebApiClientCredentialsConfig>(dataInJson, true);
        }

        public static string Serialize(WebApiClientCredentialsConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        public const string WebApiUrl1 = "https://api.service.example";

        private string _User;
        [DataMember]
        public string User
        {
            get { return _User; }
            set
            {
                // The setters compare first, so assigning the current value raises no
                // PropertyChanged.
                if (_User != value)
                {
                    _User = value;
                    NotifyPropertyChanged("User");
                }
            }
        }

        private string _Password;
        /// <summary>
        /// The JsonConverter attribute sends this value through SecretStringConverter, instead of
        /// the default string handling, whenever the object is written to or read from JSON.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string Password
        {
            get { return _Password; }
            set
            {
                if (_Password != value)
                {
                    _Password = value;
                    NotifyPropertyChanged("Password");
                }
            }
        }

        private int _SvrIndex;
        [DataMember]
        public int SvrIndex
        {
            get { return _SvrIndex; }
            set
            {
                if (_SvrIndex != value)
                {
                    _SvrIndex = value;
                    NotifyPropertyChanged("SvrIndex");
                }
            }
        }

        public WebApiClientCredentialsConfig()
        : base()
        {
            // New instances start at server index 1 rather than at the int default of 0.
            _SvrIndex = 1;
        }

        public string GetWebApiBaseAddress()
        {
            return WebApiUrl1;
        }

        public override string ToString()
        {
            return Serialize(this);
        }

    }

}
