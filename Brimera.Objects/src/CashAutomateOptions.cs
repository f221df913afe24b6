/*
 * Holds a cash automate device's settings as a change-notifying object that is saved to and read
 * back from a JSON string. CashAutomateSystem selects which device group applies, and the eight
 * device flags are recomputed from it on each read. The other properties are per-group connection,
 * credential and collection settings, each backed by its own field whose default comes from the
 * constructor or a field initializer. Setters raise NotifyPropertyChanged only when the value
 * really changes. ToString returns the serialized form, which the cash automate state manager
 * stores as OpeConfig and later passes back to Deserialize.
 */
using Brimera.ApplicationObjects;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CashAutomateOptions : BaseObject
    {
        /// <summary>
        /// Null or empty input returns an instance with the constructor defaults and never reaches
        /// the helper. Other input goes to ObjectHelper with the same flag value that Serialize
        /// passes.
        /// </summary>
        public static CashAutomateOptions Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new CashAutomateOptions();
            }
            return ObjectHelper.DeserializeObject<CashAutomateOptions>(dataInJson, true);
        }

        /// <summary>
        /// Used by ToString; its output is the text that Deserialize reads back.
        /// </summary>
        public static string Serialize(CashAutomateOptions data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        /// <summary>
        /// The constructor does not set this, so it starts at the enum's default value.
        /// </summary>
        private ECashAutomateSystem _CashAutomateSystem;
        private string _CashDroIp;
        private string _CashDroUser;
        private string _CashDroPwd;
        private string _OverridedPosId;
        private string _OverridedPosUser;
        private ECashAutomateSystemPaymentType _DefaultPaymentType;
        private bool _IsEmvEnabled;
        private string _SaimaPayCSCertificatePath;
        /// <summary>
        /// This is the only field that gets its default from an initializer rather than the
        /// constructor. On a normal new, the initializer runs before the constructor body.
        /// </summary>
        private string _CashProtectSignature = "App";
        private string _CashProtectIp;
        private int _CashProtectPort;
        private string _GloryIp;
        private int _GloryListenPort;
        private string _GloryListenIp;
        private bool _GloryCollectCoinsInCassette;
        private bool _GloryCollectNotesInCassette;
        /// <summary>
        /// Starts as an empty array rather than null, so a fresh instance can be enumerated without
        /// a null check.
        /// </summary>
        private IEnumerable<GloryCollectThreshold> _GloryCollectThresholds = new GloryCollectThreshold[] { };
        private string _VneIp;
        private string _CashlogyIp;
        private int _CashlogyPort;
        private int _CashDevPort;
        /// <summary>
        /// Holds a comma-separated list that GetIgnoredMSGArray splits and SetIgnoredMSGArray
        /// joins. It starts null because the constructor leaves it unset.
        /// </summary>
        private string _IgnoredMSGs;

        /// <summary>
        /// Sets the connection defaults: the loopback address for the device IPs, the listed ports,
        /// a bare certificate file name and coin collection in the cassette. Fields not set here
        /// keep their type defaults, such as the CashDro* and Gallanex* credentials,
        /// DefaultPaymentType and IsEmvEnabled. GloryListenIp is read from SystemConfig.LocalIp at
        /// construction time, so each new instance takes whatever that value is at that moment.
        /// </summary>
        public CashAutomateOptions()
        {
            _SaimaPayCSCertificatePath = "SaimaPayCS_Certificate.pfx";
            _OverridedPosId = "RENRILIA";
            _OverridedPosUser = "RENRILIA";
            _CashProtectIp = "127.0.0.1";
            _CashProtectPort = 40001;
            _GloryIp = "127.0.0.1";
            _GloryListenIp = SystemConfig.LocalIp;
            _GloryListenPort = 5561;
            _GloryCollectCoinsInCassette = true;
            _VneIp = "127.0.0.1";
            _CashlogyIp = "127.0.0.1";
            _CashlogyPort = 8092;
            _CashDevPort = 4095;
        }

        /// <summary>
        /// Only members marked DataMember belong to the data contract. The Is* flags below are not
        /// stored; they are recomputed from this value on every read.
        /// </summary>
        [DataMember]
        public ECashAutomateSystem CashAutomateSystem
        {
            get => _CashAutomateSystem;
            set
            {
                // A change here also changes the derived device flags, so each of the eight is
                // announced too. Without those notifications, anything bound to a flag would keep
                // showing the old device group.
                if (_CashAutomateSystem != value)
                {
                    _CashAutomateSystem = value;
                    NotifyPropertyChanged(nameof(CashAutomateSystem));
                    NotifyPropertyChanged(nameof(IsSaimaPayCS));
                    NotifyPropertyChanged(nameof(IsCashDro));
                    NotifyPropertyChanged(nameof(IsGallanex));
                    NotifyPropertyChanged(nameof(IsCashProtect));
                    NotifyPropertyChanged(nameof(IsGlory));
                    NotifyPropertyChanged(nameof(IsVne));
                    NotifyPropertyChanged(nameof(IsCashlogy));
                    NotifyPropertyChanged(nameof(IsCashDev));
                }
            }
        }
        /// <summary>
        /// Each flag compares the single CashAutomateSystem value against one enum member. A value
        /// that matches none of the eight members leaves all of them false.
        /// </summary>
        public bool IsSaimaPayCS => CashAutomateSystem == ECashAutomateSystem.SaimaPayCS;
        public bool IsCashDro => CashAutomateSystem == ECashAutomateSystem.CashDro;
        public bool IsGallanex => CashAutomateSystem == ECashAutomateSystem.Gallanex;
        public bool IsCashProtect => CashAutomateSystem == ECashAutomateSystem.CashProtect;
        public bool IsGlory => CashAutomateSystem == ECashAutomateSystem.Glory;
        public bool IsVne => CashAutomateSystem == ECashAutomateSystem.Vne;
        public bool IsCashlogy => CashAutomateSystem == ECashAutomateSystem.Cashlogy;
        public bool IsCashDev => CashAutomateSystem == ECashAutomateSystem.CashDev;

        /// <summary>
        /// There is no constructor default, so this starts null until it is set or deserialized.
        /// </summary>
        [DataMember]
        public string CashDroIp
        {
            get => _CashDroIp;
            set
            {
                // For strings, != compares contents, so assigning an equal string raises no
                // notification; the same guard appears in every setter here.
                if (_CashDroIp != value)
                {
                    _CashDroIp = value;
                    NotifyPropertyChanged(nameof(CashDroIp));
                }
            }
        }

        [DataMember]
        public string CashDroUser
        {
            get => _CashDroUser;
            set
            {
                if (_CashDroUser != value)
                {
                    _CashDroUser = value;
                    NotifyPropertyChanged(nameof(CashDroUser));
                }
            }
        }

        /// <summary>
        /// With Newtonsoft.Json, this value is written and read through SecretStringConverter
        /// instead of as a plain string.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string CashDroPwd
        {
            get => _CashDroPwd;
            set
            {
                if (_CashDroPwd != value)
                {
                    _CashDroPwd = value;
                    NotifyPropertyChanged(nameof(CashDroPwd));
                }
            }
        }

        /// <summary>
        /// The constructor gives this the same default text as OverridedPosUser.
        /// </summary>
        [DataMember]
        public string OverridedPosId
        {
            get => _OverridedPosId;
            set
            {
                if (_OverridedPosId != value)
                {
                    _OverridedPosId = value;
                    NotifyPropertyChanged(nameof(OverridedPosId));
                }
            }
        }

        [DataMember]
        public string OverridedPosUser
        {
            get => _OverridedPosUser;
            set
            {
                if (_OverridedPosUser != value)
                {
                    _OverridedPosUser = value;
                    NotifyPropertyChanged(nameof(OverridedPosUser));
                }
            }
        }

        /// <summary>
        /// Starts at the enum's default. IsDefaultPaymentTypeNone compares this value against the
        /// None member.
        /// </summary>
        [DataMember]
        public ECashAutomateSystemPaymentType DefaultPaymentType
        {
            get => _DefaultPaymentType;
            set
            {
                if (_DefaultPaymentType != value)
                {
                    _DefaultPaymentType = value;
                    NotifyPropertyChanged(nameof(DefaultPaymentType));
                }
            }
        }

        [DataMember]
        public bool IsEmvEnabled
        {
            get => _IsEmvEnabled;
            set
            {
                if (_IsEmvEnabled != value)
                {
                    _IsEmvEnabled = value;
                    NotifyPropertyChanged(nameof(IsEmvEnabled));
                }
            }
        }

        /// <summary>
        /// The default is a bare file name with no directory part.
        /// </summary>
        [DataMember]
        public string SaimaPayCSCertificatePath
        {
            get => _SaimaPayCSCertificatePath;
            set
            {
                if (_SaimaPayCSCertificatePath != value)
                {
                    _SaimaPayCSCertificatePath = value;
                    NotifyPropertyChanged(nameof(SaimaPayCSCertificatePath));
                }
            }
        }

        /// <summary>
        /// Defaults to App through the field initializer, not the constructor.
        /// </summary>
        [DataMember]
        public string CashProtectSignature
        {
            get => _CashProtectSignature;
            set
            {
                if (_CashProtectSignature != value)
                {
                    _CashProtectSignature = value;
                    NotifyPropertyChanged(nameof(CashProtectSignature));
                }
            }
        }

        [DataMember]
        public string CashProtectIp
        {
            get => _CashProtectIp;
            set
            {
                if (_CashProtectIp != value)
                {
                    _CashProtectIp = value;
                    NotifyPropertyChanged(nameof(CashProtectIp));
                }
            }
        }

        /// <summary>
        /// Defaults to 40001 from the constructor. Any int value is accepted and stored as given.
        /// </summary>
        [DataMember]
        public int CashProtectPort
        {
            get => _CashProtectPort;
            set
            {
                if (_CashProtectPort != value)
                {
                    _CashProtectPort = value;
                    NotifyPropertyChanged(nameof(CashProtectPort));
                }
            }
        }

        /// <summary>
        /// Defaults to the loopback address 127.0.0.1.
        /// </summary>
        [DataMember]
        public string GloryIp
        {
            get => _GloryIp;
            set
            {
                if (_GloryIp != value)
                {
                    _GloryIp = value;
                    NotifyPropertyChanged(nameof(GloryIp));
                }
            }
        }

        /// <summary>
        /// Defaults to 5561. It is paired with GloryListenIp, which defaults to
        /// SystemConfig.LocalIp rather than loopback.
        /// </summary>
        [DataMember]
        public int GloryListenPort
        {
            get => _GloryListenPort;
            set
            {
                if (_GloryListenPort != value)
                {
                    _GloryListenPort = value;
                    NotifyPropertyChanged(nameof(GloryListenPort));
                }
            }
        }

        [DataMember]
        public string GloryListenIp
        {
            get => _GloryListenIp;
            set
            {
                if (_GloryListenIp != value)
                {
                    _GloryListenIp = value;
                    NotifyPropertyChanged(nameof(GloryListenIp));
                }
            }
        }
        
        /// <summary>
        /// Coins default to true and notes to false, so a fresh instance has only the coin flag
        /// set.
        /// </summary>
        [DataMember]
        public bool GloryCollectCoinsInCassette
        {
            get => _GloryCollectCoinsInCassette;
            set
            {
                if (_GloryCollectCoinsInCassette != value)
                {
                    _GloryCollectCoinsInCassette = value;
                    NotifyPropertyChanged(nameof(GloryCollectCoinsInCassette));
                }
            }
        }

        [DataMember]
        public bool GloryCollectNotesInCassette
        {
            get => _GloryCollectNotesInCassette;
            set
            {
                if (_GloryCollectNotesInCassette != value)
                {
                    _GloryCollectNotesInCassette = value;
                    NotifyPropertyChanged(nameof(GloryCollectNotesInCassette));
                }
            }
        }

        /// <summary>
        /// The guard compares references. Assigning a new sequence with equal contents still
        /// notifies, while editing Value or Count on an item already in the sequence raises
        /// nothing.
        /// </summary>
        [DataMember]
        public IEnumerable<GloryCollectThreshold> GloryCollectThresholds
        {
            get => _GloryCollectThresholds;
            set
            {
                if (_GloryCollectThresholds != value)
                {
                    _GloryCollectThresholds = value;
                    NotifyPropertyChanged(nameof(GloryCollectThresholds));
                }
            }
        }

        /// <summary>
        /// A plain pair of ints with no change notification of its own.
        /// </summary>
        public class GloryCollectThreshold
        {
            public int Value { get; set; }
            public int Count { get; set; }
        }

        [DataMember]
        public string VneIp
        {
            get => _VneIp;
            set
            {
                if (_VneIp != value)
                {
                    _VneIp = value;
                    NotifyPropertyChanged(nameof(VneIp));
                }
            }
        }

        [DataMember]
        public string CashlogyIp
        {
            get => _CashlogyIp;
            set
            {
                if (_CashlogyIp != value)
                {
                    _CashlogyIp = value;
                    NotifyPropertyChanged(nameof(CashlogyIp));
                }
            }
        }

        /// <summary>
        /// Defaults to 8092 from the constructor.
        /// </summary>
        [DataMember]
        public int CashlogyPort
        {
            get => _CashlogyPort;
            set
            {
                if (_CashlogyPort != value)
                {
                    _CashlogyPort = value;
                    NotifyPropertyChanged(nameof(CashlogyPort));
                }
            }
        }

        /// <summary>
        /// Defaults to 4095 from the constructor.
        /// </summary>
        [DataMember]
        public int CashDevPort
        {
            get => _CashDevPort;
            set
            {
                if (_CashDevPort != value)
                {
                    _CashDevPort = value;
                    NotifyPropertyChanged(nameof(CashDevPort));
                }
            }
        }

        /// <summary>
        /// Derived, and not part of the data contract. It is true when DefaultPaymentType equals
        /// None, which a fresh instance holds only if None is the enum's default value.
        /// </summary>
        public bool IsDefaultPaymentTypeNone
        {
            get => DefaultPaymentType == ECashAutomateSystemPaymentType.None;
        }

        [DataMember]
        public string IgnoredMSGs
        {
            get => _IgnoredMSGs;
            set
            {
                if (_IgnoredMSGs != value)
                {
                    _IgnoredMSGs = value;
                    NotifyPropertyChanged(nameof(IgnoredMSGs));
                }
            }
        }

        /// <summary>
        /// Splits on commas without trimming, so "A, B" gives "A" and " B". Null or empty yields an
        /// empty array instead of the single empty entry that Split would return.
        /// </summary>
        public string[] GetIgnoredMSGArray()
        {
            return !string.IsNullOrEmpty(_IgnoredMSGs) ? _IgnoredMSGs.Split(',') : new string[] { };
        }

        /// <summary>
        /// Joins with commas, so {"A","B"} becomes "A,B". An empty array becomes an empty string,
        /// which GetIgnoredMSGArray turns back into an empty array. An entry that itself contains a
        /// comma comes back as two entries. The value goes through the property setter, so a change
        /// raises the notification. A null array makes string.Join throw ArgumentNullException.
        /// </summary>
        public void SetIgnoredMSGArray(string[] msgs)
        {
            IgnoredMSGs = string.Join(",", msgs);
        }

        /// <summary>
        /// Returns the JSON from Serialize, not a readable summary; the state manager relies on
        /// this to fill OpeConfig.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
        /// <summary>
        /// Gallanex fields share the same storage and notification rules as the other brand groups.
        /// </summary>
        private string _GallanexIp;
        /// <summary>
        /// No Gallanex* field gets a constructor default, so all three start null.
        /// </summary>
        private string _GallanexUser;
        private string _GallanexPwd;

        [DataMember]
        public string GallanexIp
        {
            get => _GallanexIp;
            set
            {
                if (_GallanexIp != value)
                {
                    _GallanexIp = value;
                    NotifyPropertyChanged(nameof(GallanexIp));
                }
            }
        }

        [DataMember]
        public string GallanexUser
        {
            get => _GallanexUser;
            set
            {
                if (_GallanexUser != value)
                {
                    _GallanexUser = value;
                    NotifyPropertyChanged(nameof(GallanexUser));
                }
            }
        }

        /// <summary>
        /// With Newtonsoft.Json, this value also goes through SecretStringConverter, the same as
        /// CashDroPwd.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string GallanexPwd
        {
            get => _GallanexPwd;
            set
            {
                if (_GallanexPwd != value)
                {
                    _GallanexPwd = value;
                    NotifyPropertyChanged(nameof(GallanexPwd));
                }
            }
        }
    }
}
