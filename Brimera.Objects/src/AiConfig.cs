using System.Runtime.Serialization;
using System;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    /// <summary>
    ///   Config data for Ai
    /// </summary>
    [DataContract]
    public class AiConfig : BaseObject
    {

        private bool _Active;
        private EAiProvider _Provider;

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
        public static AiConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new AiConfig();
            }
            else
            {
                return ObjectHelper.DeserializeObject<AiConfig>(dataInJson, true);
            }
        }

        /// <summary>
        ///   Serialisation d'un data-object dans un objet string.
        /// </summary>
        /// <param name="config">
        ///   DataObject a serialiser.
        /// </param>
        /// <returns>
        ///   Version serialisee du DataObject.
        /// </returns>
        public static string Serialize(AiConfig config)
        {
            return ObjectHelper.SerializeObject(config, true);
        }

        /// <summary>
        ///   Forme courte.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Active
        /// </summary>
        [DataMember]
        public bool Active
        {
            get
            {
                return _Active;
            }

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
        /// Empty by default rather than null, for configs that never set a key.
        /// </summary>
        private string _ApiKey = string.Empty;

       /// <summary>
       /// Secret token.
       /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string ApiKey
        {
            get
            {
                return _ApiKey;
            }

            set
            {
                if (_ApiKey != value)
                {
                    _ApiKey = value;
                    NotifyPropertyChanged("ApiKey");
                }
            }
        }

        /// <summary>
        /// AI provider.
        /// </summary>
        [DataMember]
        public EAiProvider Provider
        {
            get
            {
                return _Provider;
            }

            set
            {
                if (_Provider != value)
                {
                    _Provider = value;
                    NotifyPropertyChanged("Provider");
                }
            }
        }

        /// <summary>
        /// Empty string by default, so an unset model compares equal to an empty one.
        /// </summary>
        private string _Model = string.Empty;

        /// <summary>
        /// Model in use.
        /// </summary>
        [DataMember]
        public string Model
        {
            get
            {
                return _Model;
            }

            set
            {
                if (_Model != value)
                {
                    _Model = value;
                    NotifyPropertyChanged("Model");
                }
            }
        }
    }
}
