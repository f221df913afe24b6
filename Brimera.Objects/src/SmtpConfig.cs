/*
 * Carries outgoing mail settings as one JSON object. One group covers a custom server (the
 * IsCustomSmtp flag with host, port, sender address, password and SSL flag). The other is the
 * service flag with its host. Deserialize and Serialize go through ObjectHelper, and each setter
 * raises a change notification only on a real change. The two group flags are independent
 * booleans, so nothing here stops both or neither being set. SmtpConfigurationStateManager.Info
 * consults only IsCustomSmtp.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    /// <summary>
    /// Outgoing mail settings, stored as JSON: either custom server details or the Brimera service
    /// host.
    /// </summary>
    [DataContract]
    public class SmtpConfig : BaseObject
    {
        /// <summary>
        /// All fields start at their defaults: flags false, port 0, strings null.
        /// </summary>
        private bool _IsCustomSmtp;
        private string _CustomSmtpHost;
        private int _CustomSmtpPort;
        private string _CustomSmtpEmail;
        private string _CustomSmtpPassword;
        private bool _IsCustomEnableSsl;

        private bool _UseBrimeraService;
        private string _BrimeraServiceHost;

        public static SmtpConfig Deserialize(string configInJson)
        {
            // Empty or null input gives a default instance instead of reaching ObjectHelper.
            if (!string.IsNullOrEmpty(configInJson))
            {
                return ObjectHelper.DeserializeObject<SmtpConfig>(configInJson, true);
            }
            return new SmtpConfig();
        }

        public static string Serialize(SmtpConfig config)
        {
            return ObjectHelper.SerializeObject(config, true);
        }

        public SmtpConfig()
        {
        }

        [DataMember]
        public bool IsCustomSmtp
        {
            get { return _IsCustomSmtp; }
            set
            {
                if (_IsCustomSmtp != value)
                {
                    _IsCustomSmtp = value;
                    NotifyPropertyChanged("IsCustomSmtp");
                }
            }
        }

        [DataMember]
        public string CustomSmtpHost
        {
            get { return _CustomSmtpHost; }
            set
            {
                if (_CustomSmtpHost != value)
                {
                    _CustomSmtpHost = value;
                    NotifyPropertyChanged("CustomSmtpHost");
                }
            }
        }

        /// <summary>
        /// Any int is accepted here, 0 and negative values included, because the setter only
        /// compares and stores.
        /// </summary>
        [DataMember]
        public int CustomSmtpPort
        {
            get { return _CustomSmtpPort; }
            set
            {
                if (_CustomSmtpPort != value)
                {
                    _CustomSmtpPort = value;
                    NotifyPropertyChanged("CustomSmtpPort");
                }
            }
        }

        [DataMember]
        public string CustomSmtpEmail
        {
            get { return _CustomSmtpEmail; }
            set
            {
                if (_CustomSmtpEmail != value)
                {
                    _CustomSmtpEmail = value;
                    NotifyPropertyChanged("CustomSmtpEmail");
                }
            }
        }

        /// <summary>
        /// Only this member uses SecretStringConverter, so its JSON form is whatever that converter
        /// writes rather than the raw string held in the field.
        /// </summary>
        [DataMember, JsonConverter(typeof(SecretStringConverter))]
        public string CustomSmtpPassword
        {
            get { return _CustomSmtpPassword; }
            set
            {
                if (_CustomSmtpPassword != value)
                {
                    _CustomSmtpPassword = value;
                    NotifyPropertyChanged("CustomSmtpPassword");
                }
            }
        }

        [DataMember]
        public bool IsCustomEnableSsl
        {
            get { return _IsCustomEnableSsl; }
            set
            {
                if (_IsCustomEnableSsl != value)
                {
                    _IsCustomEnableSsl = value;
                    NotifyPropertyChanged("IsCustomEnableSsl");
                }
            }
        }

        [DataMember]
        public bool UseBrimeraService
        {
            get { return _UseBrimeraService; }
            set
            {
                if (_UseBrimeraService != value)
                {
                    _UseBrimeraService = value;
                    NotifyPropertyChanged("UseBrimeraService");
                }
            }
        }

        [DataMember]
        public string BrimeraServiceHost
        {
            get { return _BrimeraServiceHost; }
            set
            {
                if (_BrimeraServiceHost != value)
                {
                    _BrimeraServiceHost = value;
                    NotifyPropertyChanged("BrimeraServiceHost");
                }
            }
        }

        /// <summary>
        /// ToString yields the JSON that SmtpConfigurationStateManager.Synchronize stores in
        /// TechConfig.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
