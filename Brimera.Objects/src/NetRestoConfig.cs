/*
 * Holds a persisted settings object for a remote web service, with a state manager that keeps it
 * in SystemConfigurationState.OpeConfig. The object carries a master switch, separate switches and
 * suffixes for a sheet send and a sales send, a comma-separated list of beverage categories, the
 * endpoint URL, credentials, a token, and domain and site ids. Defaults come from the constructor
 * and from field initializers. The object round-trips through ObjectHelper, with the password and
 * token converted by SecretStringConverter. The manager parses OpeConfig on first access and
 * caches the result; Synchronize writes it back while clearing TechConfig, and CancelChanges drops
 * the cache.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
    [DataContract]
    public class NetRestoConfig : BaseObject
    {
        /// <summary>
        /// IsActive and SendSales start false. UserName, Password, DomainId and SiteId start null.
        /// </summary>
        private bool _IsActive;
        private bool _SendSales;
        private string? _BeverageCategories;
        private string? _Url;
        private string? _UserName;
        private string? _Password;
        private string? _Token;
        private string? _DomainId;
        private string? _SiteId;

        /// <summary>
        /// For empty text the constructor runs, so the default endpoint, empty token, category
        /// list, SendSheet true and both suffixes apply.
        /// </summary>
        public static NetRestoConfig Deserialize(string dataInJson)
        {
            return string.IsNullOrEmpty(dataInJson)
                ? new NetRestoConfig()
                : ObjectHelper.DeserializeObject<NetRestoConfig>(dataInJson)!;
        }

        public static string Serialize(NetRestoConfig data)
        {
            return ObjectHelper.SerializeObject(data);
        }

        /// <summary>
        /// A new instance has the sheet send switched on, with suffixes "sheet" and "sales".
        /// </summary>
        private bool _SendSheet = true;
        private string? _SheetSuffix = "sheet";
        private string? _SalesSuffix = "sales";

        /// <summary>
        /// Sets the default endpoint, an empty token and three comma-separated beverage categories.
        /// </summary>
        public NetRestoConfig()
        {
            _Url = "https://premium.netresto.com/api/1.0/accounting/sales";
            _Token = "";
            _BeverageCategories = "LIQUIDE,BOISSON,CAVE";
        }


        [DataMember]
        public bool IsActive
        {
            get => _IsActive;
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    NotifyPropertyChanged(nameof(IsActive));
                }
            }
        }

        [DataMember]
        public bool SendSheet
        {
            get => _SendSheet;
            set
            {
                if (_SendSheet != value)
                {
                    _SendSheet = value;
                    NotifyPropertyChanged(nameof(SendSheet));
                }
            }
        }

        [DataMember]
        public string? SheetSuffix
        {
            get => _SheetSuffix;
            set
            {
                if (_SheetSuffix != value)
                {
                    _SheetSuffix = value;
                    NotifyPropertyChanged(nameof(SheetSuffix));
                }
            }
        }

        [DataMember]
        public bool SendSales
        {
            get => _SendSales;
            set
            {
                if (_SendSales != value)
                {
                    _SendSales = value;
                    NotifyPropertyChanged(nameof(SendSales));
                }
            }
        }

        [DataMember]
        public string? SalesSuffix
        {
            get => _SalesSuffix;
            set
            {
                if (_SalesSuffix != value)
                {
                    _SalesSuffix = value;
                    NotifyPropertyChanged(nameof(SalesSuffix));
                }
            }
        }

        [DataMember]
        public string? BeverageCategories
        {
            get => _BeverageCategories;
            set
            {
                if (_BeverageCategories != value)
                {
                    _BeverageCategories = value;
                    NotifyPropertyChanged(nameof(BeverageCategories));
                }
            }
        }

        /// <summary>
        /// Splits on commas and drops empty pieces without trimming: the default yields three
        /// names, "A,,B" yields A and B, and "A, B" keeps the leading space in " B". A null or
        /// empty setting gives an empty list, and each call builds a new list.
        /// </summary>
        public List<string> GetBeverageCategories()
        {
            var result = new List<string>();
            if (!string.IsNullOrEmpty(BeverageCategories))
            {
                result.AddRange(BeverageCategories.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            }
            return result;
        }

        [DataMember]
        public string? Url
        {
            get => _Url;
            set
            {
                if (_Url != value)
                {
                    _Url = value;
                    NotifyPropertyChanged(nameof(Url));
                }
            }
        }

        [DataMember]
        public string? UserName
        {
            get => _UserName;
            set
            {
                if (_UserName != value)
                {
                    _UserName = value;
                    NotifyPropertyChanged(nameof(UserName));
                }
            }
        }

        /// <summary>
        /// Converted through SecretStringConverter when serialized, like Token below.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string? Password
        {
            get => _Password;
            set
            {
                if (_Password != value)
                {
                    _Password = value;
                    NotifyPropertyChanged(nameof(Password));
                }
            }
        }

        [DataMember]
        [JsonConverter(typeof(SecretStringConverter))]
        public string? Token
        {
            get => _Token;
            set
            {
                if (_Token != value)
                {
                    _Token = value;
                    NotifyPropertyChanged(nameof(Token));

                }
            }
        }

        public override string ToString() => Serialize(this);

        [DataMember]
        public string? DomainId
        {
            get => _DomainId;
            set
            {
                if (_DomainId != value)
                {
                    _DomainId = value;
                    NotifyPropertyChanged(nameof(DomainId));

                }
            }
        }


        [DataMember]
        public string? SiteId
        {
            get => _SiteId;
            set
            {
                if (_SiteId != value)
                {
                    _SiteId = value;
                    NotifyPropertyChanged(nameof(SiteId));
                }
            }
        }
    }

    public class NetRestoSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private NetRestoConfig? _Config;

        public NetRestoSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // TechConfig is cleared on each save, so only OpeConfig holds this configuration.
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public void CancelChanges()
        {
            // Unsaved edits are discarded, and the next Config read re-parses OpeConfig.
            _Config = null;
        }

        public NetRestoConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // Empty stored text skips parsing, and a null result is replaced by a new
                    // instance with the constructor defaults.
                    _Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig)
                        ? null : NetRestoConfig.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_Config == null)
                        _Config = new NetRestoConfig();
                }
                return _Config;
            }
        }

        public override string? Info => null;
    }
}
