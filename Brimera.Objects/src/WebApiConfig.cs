/*
 * Describes a web API licence and its basic-auth credentials as a change-notifying object
 * serialized to JSON. Construction stamps a new LicenceId and the local creation time, and an
 * empty or null string deserializes to such a fresh instance. BasicToken1 is computed on demand
 * from UserName1 and Password1 and then cached. The setters of those two fields clear the cache
 * and announce BasicToken1 as changed, so the next read rebuilds it.
 */
using System;
using System.Data;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class WebApiConfig : BaseObject
    {
        public static WebApiConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new WebApiConfig();
            }
            return ObjectHelper.DeserializeObject<WebApiConfig>(dataInJson, true);
        }

        public static string Serialize(WebApiConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        private DateTime _CreateDate;
        [DataMember]
        public DateTime CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    _CreateDate = value;
                    NotifyPropertyChanged("CreateDate");
                }
            }
        }

        private Guid _LicenceId;
        [DataMember]
        public Guid LicenceId
        {
            get { return _LicenceId; }
            set
            {
                if (_LicenceId != value)
                {
                    _LicenceId = value;
                    NotifyPropertyChanged("LicenceId");
                }
            }
        }

        private bool _IsActive;
        [DataMember]
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    NotifyPropertyChanged("IsActive");
                }
            }
        }

        private string _UserName1;
        [DataMember]
        public string UserName1
        {
            get { return _UserName1; }
            set
            {
                if (_UserName1 != value)
                {
                    _UserName1 = value;
                    // Clearing the cache here keeps BasicToken1 from returning a token built from
                    // the old user name. The second notification tells listeners that the derived
                    // value has changed too.
                    _BasicToken1 = null;
                    NotifyPropertyChanged("UserName1");
                    NotifyPropertyChanged("BasicToken1");
                }
            }
        }

        private string _Password1;
        [DataMember]
        public string Password1
        {
            get { return _Password1; }
            set
            {
                if (_Password1 != value)
                {
                    _Password1 = value;
                    _BasicToken1 = null;
                    NotifyPropertyChanged("Password1");
                    NotifyPropertyChanged("BasicToken1");
                }
            }
        }

        /// <summary>
        /// Cached token, where null means stale. It has no DataMember attribute, unlike the
        /// credential fields it is derived from.
        /// </summary>
        private string _BasicToken1;
        public string BasicToken1
        {
            get
            {
                if (_BasicToken1 == null)
                {
                    _BasicToken1 = GetBasicToken(); 
                }
                return _BasicToken1;
            }
        }

        private string _LicenceKey;
        [DataMember]
        public string LicenceKey
        {
            get { return _LicenceKey; }
            set
            {
                if (_LicenceKey != value)
                {
                    _LicenceKey = value;
                    NotifyPropertyChanged("LicenceKey");
                }
            }
        }

        public WebApiConfig() : base() 
        {
            // Each constructed instance gets its own random identifier and the local clock time,
            // not UTC.
            _LicenceId = Guid.NewGuid();
            _CreateDate = DateTime.Now;
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Builds the HTTP Basic credential: the user and password are joined with a colon, encoded
        /// with Encoding.Default, then Base64-encoded. For user u and password p, the text u:p
        /// gives dTpw. A null user name formats as empty, giving :p before encoding.
        /// </summary>
        public string GetBasicToken()
        {
            return Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(string.Format("{0}:{1}", UserName1, Password1)));
        }

    }

}
