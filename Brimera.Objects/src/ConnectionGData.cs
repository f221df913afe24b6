/*
 * Holds the mail and password of one account as a JSON-serializable object. Deserialize turns
 * stored text into an instance, and Serialize and ToString turn it back into JSON. Each setter
 * raises a change notification only when the value really differs.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ConnectionGData : BaseObject
    {
        private string _Mail;
        private string _Password;

        /// <summary>
        /// Null or empty input skips ObjectHelper and returns a new instance with both fields null,
        /// so missing text never yields a null object here.
        /// </summary>
        public static ConnectionGData Deserialize(string periphericInJson)
        {
            if (!string.IsNullOrEmpty(periphericInJson))
            {
                return ObjectHelper.DeserializeObject<ConnectionGData>(periphericInJson, true);
            }
            return new ConnectionGData();
        }

        public static string Serialize(ConnectionGData peripheric)
        {
            return ObjectHelper.SerializeObject(peripheric, true);
        }

        public ConnectionGData()
        {
        }

        [DataMember]
        public string Mail
        {
            get { return _Mail; }
            set
            {
                if (_Mail != value)
                {
                    _Mail = value;
                    NotifyPropertyChanged("Mail");
                }
            }
        }

        /// <summary>
        /// Only Password goes through SecretStringConverter, so its JSON form is whatever that
        /// converter writes, not the raw string that Mail gets.
        /// </summary>
        [DataMember, JsonConverter(typeof(SecretStringConverter))]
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


        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
