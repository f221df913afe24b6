/*
 * Holds the address, port and format settings of a cash tracer, stored as JSON through
 * ObjectHelper. Deserialize returns a fresh instance with the constructor defaults when the text
 * is null or empty. Each setting raises PropertyChanged and then forwards NotifyInfoChanged to the
 * attached CashTracerManager when one is set. ToString returns the serialized form, and
 * GetConfigurationAsString formats the address and port.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CashTracerOptions : BaseObject
    {
        private const string Date = "Date";
        private const string Trace = "Trace";
        private const string Utilisateur = "Utilisateur";
        private const string Caisse = "Caisse";
        private const string Commande = "Commande";
        private const string IdTicket = "IdTicket";

        public static string[] GetDefaultColumns()
        {
            // A new array is built on each call, so a caller may change it without affecting later
            // calls.
            return new string[] { Date, Trace, Utilisateur, Caisse, Commande, IdTicket };
        }

        public static CashTracerOptions Deserialize(string optionsInJson)
        {
            if (!String.IsNullOrEmpty(optionsInJson))
            {
                return ObjectHelper.DeserializeObject<CashTracerOptions>(optionsInJson, true);
            }
            return new CashTracerOptions();
        }
        public static string Serialize(CashTracerOptions options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        public CashTracerOptions()
        {
            _IpPort = 80;
            _Ip = "0.0.0.0";
            _Format = "{1}";
        }

        /// <summary>
        /// Not a [DataMember]; while it is null, NotifyInfoChanged does nothing.
        /// </summary>
        public CashTracerSystemConfigurationStateManager CashTracerManager { get; set; }

        public void NotifyInfoChanged()
        {
            if (CashTracerManager != null)
                CashTracerManager.NotifyInfoChanged();
        }

        private string _Ip;
        /// <summary>
        /// Compared before assigning, so an unchanged value triggers neither notification.
        /// </summary>
        [DataMember] public string Ip { get { return _Ip; } set { if (_Ip != value) { _Ip = value; NotifyPropertyChanged("Ip"); NotifyInfoChanged(); } } }

        private int _IpPort;
        [DataMember] public int IpPort { get { return _IpPort; } set { if (_IpPort != value) { _IpPort = value; NotifyPropertyChanged("IpPort"); NotifyInfoChanged(); } } }

        private string _Format;
        [DataMember] public string Format { get { return _Format; } set { if (_Format != value) { _Format = value; NotifyPropertyChanged("Format"); NotifyInfoChanged(); } } }

        public override string ToString()
        {
            return Serialize(this);
        }

        public string GetConfigurationAsString()
        {
            // A null, empty or whitespace Ip gives null rather than a string such as ":80".
            if (string.IsNullOrWhiteSpace(Ip))
            {
                return null;
            }
            return String.Format("{0}:{1}", Ip, IpPort);
        }
    }
}
