/*
 * Holds backup settings for three FTP targets and an object storage option, plus a backup interval
 * in days, as a change-notifying object serialized to JSON. Each FTP target has an active flag, a
 * server index and a password. The constructor sets all three server indices and the interval to
 * 1. IsFtpInService is derived from the object storage flag and is never stored. Deserialize and
 * ToString give the JSON round trip.
 */
using Brimera.ApplicationObjects;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public  class CloudBackupConfig : BaseObject
    {
        /// <summary>
        /// Null or empty text returns an instance with the constructor defaults, so the indices and
        /// the interval start at 1 rather than 0. Other text goes to ObjectHelper with the same
        /// flag value that Serialize uses.
        /// </summary>
        public static CloudBackupConfig Deserialize(string dataInJson)
        {
            return string.IsNullOrEmpty(dataInJson) ? new CloudBackupConfig() : ObjectHelper.DeserializeObject<CloudBackupConfig>(dataInJson, true);
        }

        public static string Serialize(CloudBackupConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        /// <summary>
        /// Each active flag starts false, so a new configuration has no target switched on.
        /// </summary>
        private bool _IsFtpCloudActive;
        /// <summary>
        /// Starts at 1 rather than the int default of 0. The setter accepts any int.
        /// </summary>
        private int _FtpCloudServerIndex;
        private string _FtpCloudPassword;
        private bool _IsFtp1Active;
        private int _Ftp1ServerIndex;
        private string _Ftp1Password;
        private bool _IsFtp2Active;
        private int _Ftp2ServerIndex;
        private string _Ftp2Password;
        private bool _IsObjectStorageActive;
        private string _ObjectStorageNotifyKey;
        /// <summary>
        /// Defaults to 1 from the constructor.
        /// </summary>
        private int _BackUpIntervalInDay;

        /// <summary>
        /// Only the three indices and the interval need setting here. The flags, passwords and
        /// notify key keep false or null.
        /// </summary>
        public CloudBackupConfig()
        {
            _FtpCloudServerIndex = 1;
            _Ftp1ServerIndex = 1;
            _Ftp2ServerIndex = 1;
            _BackUpIntervalInDay = 1;
        }

        [DataMember]
        public bool IsFtpCloudActive
        {
            get => _IsFtpCloudActive;
            set
            {
                // Assigning the current value raises no notification; every setter in this class
                // uses the same guard.
                if ( _IsFtpCloudActive != value )
                {
                    _IsFtpCloudActive = value;
                    NotifyPropertyChanged(nameof(IsFtpCloudActive));
                }
            }
        }

        [DataMember]
        public int FtpCloudServerIndex
        {
            get => _FtpCloudServerIndex;
            set
            {
                if ( _FtpCloudServerIndex != value )
                {
                    _FtpCloudServerIndex = value;
                    NotifyPropertyChanged(nameof(FtpCloudServerIndex));
                }
            }
        }

        /// <summary>
        /// With Newtonsoft.Json, this value goes through SecretStringConverter; Ftp1Password,
        /// Ftp2Password and ObjectStorageNotifyKey carry the same attribute.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string FtpCloudPassword
        {
            get => _FtpCloudPassword;
            set
            {
                if ( _FtpCloudPassword != value )
                {
                    _FtpCloudPassword = value;
                    NotifyPropertyChanged(nameof(FtpCloudPassword));
                }
            }
        }

        /// <summary>
        /// The Ftp1 and Ftp2 groups mirror the FtpCloud group: an active flag, an index that starts
        /// at 1, and a password.
        /// </summary>
        [DataMember]
        public bool IsFtp1Active
        {
            get => _IsFtp1Active;
            set
            {
                if ( _IsFtp1Active != value )
                {
                    _IsFtp1Active = value;
                    NotifyPropertyChanged(nameof(IsFtp1Active));
                }
            }
        }

        [DataMember]
        public int Ftp1ServerIndex
        {
            get => _Ftp1ServerIndex;
            set
            {
                if ( _Ftp1ServerIndex != value )
                {
                    _Ftp1ServerIndex = value;
                    NotifyPropertyChanged(nameof(Ftp1ServerIndex));
                }
            }
        }

        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string Ftp1Password
        {
            get => _Ftp1Password;
            set
            {
                if ( _Ftp1Password != value )
                {
                    _Ftp1Password = value;
                    NotifyPropertyChanged(nameof(Ftp1Password));
                }
            }
        }

        [DataMember]
        public bool IsFtp2Active
        {
            get => _IsFtp2Active;
            set
            {
                if ( _IsFtp2Active != value )
                {
                    _IsFtp2Active = value;
                    NotifyPropertyChanged(nameof(IsFtp2Active));
                }
            }
        }

        [DataMember]
        public int Ftp2ServerIndex
        {
            get => _Ftp2ServerIndex;
            set
            {
                if ( _Ftp2ServerIndex != value )
                {
                    _Ftp2ServerIndex = value;
                    NotifyPropertyChanged(nameof(Ftp2ServerIndex));
                }
            }
        }

        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string Ftp2Password
        {
            get => _Ftp2Password;
            set
            {
                if ( _Ftp2Password != value )
                {
                    _Ftp2Password = value;
                    NotifyPropertyChanged(nameof(Ftp2Password));
                }
            }
        }

        /// <summary>
        /// IsFtpInService is computed from this value on each read, so switching this on makes that
        /// flag false.
        /// </summary>
        [DataMember]
        public bool IsObjectStorageActive
        {
            get => _IsObjectStorageActive;
            set
            {
                if ( _IsObjectStorageActive != value )
                {
                    _IsObjectStorageActive = value;
                    NotifyPropertyChanged(nameof(IsObjectStorageActive));
                }
            }
        }
        /// <summary>
        /// Depends only on IsObjectStorageActive, not on the three FTP active flags. With object
        /// storage off and every FTP flag false, this is still true. It has no DataMember, so it is
        /// recomputed after loading rather than stored.
        /// </summary>
        public bool IsFtpInService => !IsObjectStorageActive;

        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string ObjectStorageNotifyKey
        {
            get => _ObjectStorageNotifyKey;
            set
            {
                if ( _ObjectStorageNotifyKey != value )
                {
                    _ObjectStorageNotifyKey = value;
                    NotifyPropertyChanged(nameof(ObjectStorageNotifyKey));
                }
            }
        }

        /// <summary>
        /// Counted in days, starting at 1. Values of 0 or less are stored as given.
        /// </summary>
        [DataMember]
        public int BackUpIntervalInDay
        {
            get => _BackUpIntervalInDay;
            set
            {
                if ( _BackUpIntervalInDay != value )
                {
                    _BackUpIntervalInDay = value;
                    NotifyPropertyChanged(nameof(BackUpIntervalInDay));
                }
            }
        }

        /// <summary>
        /// Returns the JSON from Serialize, which can be passed back to Deserialize.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
