using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    ///   Config data for BrimeraWebApp
    /// </summary>
    [DataContract]
    public class BrimeraWebAppConfig : BaseObject
    {
        private string _Token;
        /// <summary>
        /// MinValue stands for no token known; compared with any current time it is already
        /// expired.
        /// </summary>
        private DateTime _TokenExpiration;

        /// <summary>
        /// Constructor
        /// </summary>
        public BrimeraWebAppConfig()
        {
            _Token = string.Empty;
            _TokenExpiration = DateTime.MinValue;
        }

        /// <summary>
        ///   Deserialisation d'un objet a partir d'un string
        ///   containnant la version serialisee.
        /// </summary>
        /// <param name="dataInJson">
        ///   DataObject serialise ou null
        /// </param>
        /// <returns>
        ///   DataObject deserialise
        /// </returns>
        public static BrimeraWebAppConfig Deserialize(String dataInJson)
        {
            if (!String.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<BrimeraWebAppConfig>(dataInJson, true);
            }
            else
            {
                return new BrimeraWebAppConfig();
            }
        }

        /// <summary>
        ///   Serialisation d'un data-object dans un object String.
        /// </summary>
        /// <param name="data">
        ///   DataObject a serialiser.
        /// </param>
        /// <returns>
        ///   Version serialisee du DataObject.
        /// </returns>
        public static string Serialize(BrimeraWebAppConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        /// <summary>
        /// Secret Token read from BrimeraWebApp
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string Token
        {
            get
            {
                return _Token;
            }
            // Unlike the other configs, notifies on every set, even when the value is unchanged.
            set
            {
                _Token = value;
                NotifyPropertyChanged("Token");
            }
        }

        /// <summary>
        /// Token Expiration read from BrimeraWebApp
        /// </summary>
        [DataMember]
        public DateTime TokenExpiration
        {
            get
            {
                return _TokenExpiration;
            }
            // Notifies even when the same date is assigned again.
            set
            {
                _TokenExpiration = value;
                NotifyPropertyChanged("TokenExpiration");
            }
        }

        /// <summary>
        ///   Forme courte.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
