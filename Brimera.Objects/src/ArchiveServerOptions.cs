using Brimera.ApplicationObjects;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Représente les options pour la synchronisation d'archives
    /// </summary>
    [DataContract]
    public sealed class ArchiveServerOptions : BaseObject
    {
        /// <summary>
        /// Contrôle automatique présent
        /// </summary>
        private bool _AutoCheck;          
        /// <summary>
        /// Envoi de données temps réel vers l'archive server
        /// </summary>
        private bool _SendRealTimeData;
        /// <summary>
        /// Jeton d'accès WebStat
        /// </summary>
        private string _WebStatAccessToken;
        /// <summary>
        /// Envoi des données temps réel
        /// </summary>
        private bool _SendRealTimeDataToWebStat;
        /// <summary>
        /// Envoyer les commandes de vente clôturées
        /// </summary>
        private bool _SendSalesOrderAfterClose;
        /// <summary>
        /// la récurrence de contrôle
        /// </summary>
        private int _RecurrenceValue;
        /// <summary>
        /// Les options de récupération des donénes
        /// </summary>
        private int _GetDataOptions;

        /// <summary>
        /// Deserialisation
        /// </summary>
        /// <param name="optionsInJson"></param>
        /// <returns></returns>
        public static ArchiveServerOptions Deserialize(string optionsInJson)
        {
            // An empty or null string yields a fresh default instance instead of going through the
            // deserializer, so callers always receive a non-null object for missing settings.
            return string.IsNullOrEmpty(optionsInJson) ? new ArchiveServerOptions() : ObjectHelper.DeserializeObject<ArchiveServerOptions>(optionsInJson, true);
        }
        /// <summary>
        /// Sérialisation
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        public static string Serialize(ArchiveServerOptions options)
        {
            // The same flag is passed as in Deserialize so that both directions use matching
            // serializer settings and a round trip stays symmetric.
            return ObjectHelper.SerializeObject(options, true);
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        public ArchiveServerOptions()
        {
        }

        /// <summary>
        /// Contrôle automatique présent 
        /// </summary>
        [DataMember]
        public bool AutoCheck
        {
            get { return _AutoCheck; }
            set
            {
                // Raising the notification only on a real change keeps bound views from refreshing
                // when the same value is assigned again.
                if (_AutoCheck != value)
                {
                    _AutoCheck = value;
                    NotifyPropertyChanged("AutoCheck");
                }
            }
        }
        /// <summary>
        /// Envoi de données temps réel vers l'archive server
        /// </summary>
        [DataMember]
        public bool SendRealTimeData
        {
            get { return _SendRealTimeData; }
            set
            {
                if (_SendRealTimeData != value)
                {
                    _SendRealTimeData = value;
                    NotifyPropertyChanged("SendRealTimeData");
                }
            }
        }
        /// <summary>
        /// Jeton d'accès WebStat
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string WebStatAccessToken
        {
            get { return _WebStatAccessToken; }
            set
            {
                // The comparison is ordinal string equality, so null and an empty string count as
                // different values and both raise a notification.
                if (_WebStatAccessToken != value)
                {
                    _WebStatAccessToken = value;
                    NotifyPropertyChanged("WebStatAccessToken");
                }
            }
        }
        /// <summary>
        /// Envoi de données temps réel vers le service WebStat
        /// </summary>
        [DataMember]
        public bool SendRealTimeDataToWebStat
        {
            get { return _SendRealTimeDataToWebStat; }
            set
            {
                if (_SendRealTimeDataToWebStat != value)
                {
                    _SendRealTimeDataToWebStat = value;
                    NotifyPropertyChanged("SendRealTimeDataToWebStat");
                }
            }
        }
        /// <summary>
        /// Envoyer les commandes de vente clôturées
        /// </summary>
        [DataMember]
        public bool SendSalesOrderAfterClose
        {
            get { return _SendSalesOrderAfterClose; }
            set
            {
                if (_SendSalesOrderAfterClose != value)
                {
                    _SendSalesOrderAfterClose = value;
                    NotifyPropertyChanged("SendSalesOrderAfterClose");
                }
            }
        }
        /// <summary>
        /// Valeur de récurrence
        /// </summary>
        [DataMember]
        public int RecurrenceValue
        {
            get { return _RecurrenceValue; }
            set
            {
                // This raw id is what gets persisted; the Recurrence property is only a typed view
                // over it and has no DataMember of its own.
                if(_RecurrenceValue != value)
                {
                    _RecurrenceValue = value;
                    NotifyPropertyChanged("RecurrenceValue");
                }
            }
        }
        /// <summary>
        /// Les options de récupération des données et traitements opérés sur le serveur 
        /// </summary>
        [DataMember]
        public int GetDataOptions
        {
            get { return _GetDataOptions; }
            set
            {
                if (_GetDataOptions != value)
                {
                    _GetDataOptions = value;
                    NotifyPropertyChanged("GetDataOptions");
                }
            }
        }
        /// <summary>
        /// Récurrence
        /// </summary>
        public Recurrence Recurrence
        {
            // Not serialized; it is recomputed from RecurrenceValue on every read, so it cannot
            // drift from the stored id.
            get
            {
                return Recurrence.GetById(RecurrenceValue);
            }
            set
            {
                // This is a reference comparison, so it relies on GetById returning the same
                // instance for a given id; a separate but equal instance would still trigger an
                // update.
                if (Recurrence != value)
                {
                    // Assigning null is stored as the id of Recurrence.None rather than rejected,
                    // so the persisted value always names a defined recurrence.
                    RecurrenceValue = value == null ? Recurrence.None.Id : value.Id;
                    // Setting RecurrenceValue already notifies for "RecurrenceValue"; this second
                    // notification is for bindings attached to the typed property.
                    NotifyPropertyChanged("Recurrence");
                }
            }
        }

        /// <summary>
        /// Retourne un objet de type <see cref="ETransferConfigDataFlag"/> à partir des options de transfert contenues
        /// dans le présent objet de type <see cref="ArchiveServerOptions"/>
        /// </summary>
        public ETransferConfigDataFlag TransferConfigDataFlags
        {
            get
            {
                // This is a plain cast of the stored integer, so bits with no named flag pass
                // through unchanged and nothing validates them here.
                return (ETransferConfigDataFlag)GetDataOptions;
            }
        }

        /// <summary>
        /// Retourne la représentation JSON de l'objet
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // ToString returns the JSON form, so anything that logs or displays this object gets
            // the whole serialized payload, including the token as processed by its converter.
            return Serialize(this);
        }
    }
}
