using System.Runtime.Serialization;
using System;

namespace Brimera.Objects
{
    /// <summary>
    ///   Config data for Alert System
    /// </summary>
    [DataContract]
    public class AlertConfig : BaseObject
    {
        /// <summary>
        /// Null until set; the constructor gives no default.
        /// </summary>
        private string _TargetPosMachineName;

        /// <summary>
        /// Constructor
        /// </summary>
        public AlertConfig()
        {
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
        public static AlertConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new AlertConfig();
            }
            else
            {
                return ObjectHelper.DeserializeObject<AlertConfig>(dataInJson, true);
            }
        }

        /// <summary>
        ///   Serialisation d'un data-object dans un objet string.
        /// </summary>
        /// <param name="data">
        ///   DataObject a serialiser.
        /// </param>
        /// <returns>
        ///   Version serialisee du DataObject.
        /// </returns>
        public static string Serialize(AlertConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        /// <summary>
        /// Machine name of POS that have to receive alert
        /// </summary>
        [DataMember]
        public string TargetPosMachineName
        {
            // Null when no machine has been chosen.
            get
            {
                return _TargetPosMachineName;
            }

            set
            {
                if (_TargetPosMachineName != value)
                {
                    _TargetPosMachineName = value;
                    NotifyPropertyChanged("TargetPosMachineName");
                }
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
