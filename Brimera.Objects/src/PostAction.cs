/*
 * Holds one configurable action's settings: active and deferrable flags, an identifier, a Url, a
 * user name, a password, a token and an EAuthenticationType value. Every member is a DataMember
 * backed by a private field, and each setter calls BaseObject's NotifyPropertyChanged only when
 * the new value differs, so repeated assignments of the same value stay silent. Password and Token
 * are also bound to SecretStringConverter for Newtonsoft JSON.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class PostAction : BaseObject
    {
        #region IsActive
        /// <summary>
        /// Both flags start false until they are set or read from stored data.
        /// </summary>
        private bool _IsActive;
        [DataMember]
        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    NotifyPropertyChanged(nameof(IsActive));
                }
            }
        }
        #endregion
        #region IsDeferrable
        private bool _IsDeferrable;
        [DataMember]
        public bool IsDeferrable
        {
            get
            {
                return _IsDeferrable;
            }
            set
            {
                if (_IsDeferrable != value)
                {
                    _IsDeferrable = value;
                    NotifyPropertyChanged(nameof(IsDeferrable));
                }
            }
        }
        #endregion
        #region Id
        private string _Id;
        [DataMember]
        public string Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // String != compares contents, so assigning an equal string raises nothing, while
                // null and empty count as different values.
                if (_Id != value)
                {
                    _Id = value;
                    NotifyPropertyChanged(nameof(Id));
                }
            }
        }
        #endregion
        #region Url
        private string _Url;
        [DataMember]
        public string Url
        {
            get
            {
                return _Url;
            }
            set
            {
                // Stored as given; no format or scheme check happens here.
                if (_Url != value)
                {
                    _Url = value;
                    NotifyPropertyChanged(nameof(Url));
                }
            }
        }
        #endregion
        #region UserName
        private string _UserName;
        [DataMember]
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                if (_UserName != value)
                {
                    _UserName = value;
                    NotifyPropertyChanged(nameof(UserName));
                }
            }
        }
        #endregion
        #region Password
        private string _Password;
        /// <summary>
        /// Newtonsoft reads and writes this value through SecretStringConverter instead of as a
        /// plain string, so the JSON form depends on that converter. The property itself holds
        /// whatever was assigned.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                if (_Password != value)
                {
                    _Password = value;
                    NotifyPropertyChanged(nameof(Password));
                }
            }
        }
        #endregion
        #region Token
        private string _Token;
        /// <summary>
        /// Uses the same converter as Password, so both secrets share one JSON treatment.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string Token
        {
            get
            {
                return _Token;
            }
            set
            {
                if (_Token != value)
                {
                    _Token = value;
                    NotifyPropertyChanged(nameof(Token));
                }
            }
        }
        #endregion
        #region AuthenticationType
        /// <summary>
        /// Left unset, it holds the enum's zero value.
        /// </summary>
        private EAuthenticationType _AuthenticationType;
        [DataMember]
        public EAuthenticationType AuthenticationType
        {
            get
            {
                return _AuthenticationType;
            }
            set
            {
                if (_AuthenticationType != value)
                {
                    _AuthenticationType = value;
                    NotifyPropertyChanged(nameof(AuthenticationType));
                }
            }
        }
        #endregion
    }
}
