/*
 * Defines two persisted label-printer settings objects and a state manager that stores them in two
 * slots of one SystemConfigurationState. One object holds the connection (port, IP, name); the
 * other holds the print layout (method, font, margins, sizes, delay). Each object round-trips
 * through ObjectHelper via static Deserialize and Serialize, and ToString returns the serialized
 * form. The manager parses each slot on first property access and caches it, and callers edit the
 * cached objects. Synchronize writes both back, and CancelChanges drops the caches so the next
 * access re-reads the stored text.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
    [DataContract]
    public class LabelPrinterConfig : BaseObject
    {
        /// <summary>
        /// These initializers are the layout a new or empty config starts with: method 0,
        /// BlockMaxLine 1, font "A0", margins 2.5 and 8, width 50, line height 5, font sizes 4 and
        /// 3, and SleepBetweenPrintInS 3.
        /// </summary>
        private int _PrintMethodValue = 0;
        private int _BlockMaxLine = 1;
        private string _FontName = "A0";
        private double _MarginLeft = 2.5;
        private double _MarginTop = 8;
        private double _Width = 50;
        private double _LineHeight = 5;
        private double _HeaderFontSize = 4;
        private double _NormalFontSize = 3;
        private int _SleepBetweenPrintInS = 3;

        public LabelPrinterConfig()
        {
        }

        /// <summary>
        /// Null or empty text gives a fresh instance carrying the field defaults. Any other text
        /// goes to ObjectHelper, and its result is returned as is.
        /// </summary>
        public static LabelPrinterConfig Deserialize(string dataInJson)
        {
            return string.IsNullOrEmpty(dataInJson)
                ? new LabelPrinterConfig()
                : ObjectHelper.DeserializeObject<LabelPrinterConfig>(dataInJson)!;
        }

        public static string Serialize(LabelPrinterConfig data)
        {
            return ObjectHelper.SerializeObject(data);
        }



        /// <summary>
        /// Each persisted property below follows one pattern: the setter stores the value and
        /// raises a change notification only when the value differs, so assigning the current value
        /// is silent.
        /// </summary>
        [DataMember]
        public int BlockMaxLine
        {
            get => _BlockMaxLine;
            set
            {
                if (_BlockMaxLine != value)
                {
                    _BlockMaxLine = value;
                    NotifyPropertyChanged(nameof(BlockMaxLine));
                }
            }
        }

        [DataMember]
        public string FontName
        {
            get => _FontName;
            set
            {
                if (_FontName != value)
                {
                    _FontName = value;
                    NotifyPropertyChanged(nameof(FontName));
                }
            }
        }

        [DataMember]
        public double MarginLeft
        {
            get => _MarginLeft;
            set
            {
                if (_MarginLeft != value)
                {
                    _MarginLeft = value;
                    NotifyPropertyChanged(nameof(MarginLeft));
                }
            }
        }

        [DataMember]
        public double MarginTop
        {
            get => _MarginTop;
            set
            {
                if (_MarginTop != value)
                {
                    _MarginTop = value;
                    NotifyPropertyChanged(nameof(MarginTop));
                }
            }
        }

        [DataMember]
        public double Width
        {
            get => _Width;
            set
            {
                if (_Width != value)
                {
                    _Width = value;
                    NotifyPropertyChanged(nameof(Width));
                }
            }
        }


        [DataMember]
        public double LineHeight
        {
            get => _LineHeight;
            set
            {
                if (_LineHeight != value)
                {
                    _LineHeight = value;
                    NotifyPropertyChanged(nameof(LineHeight));
                }
            }
        }

        [DataMember]
        public double HeaderFontSize
        {
            get => _HeaderFontSize;
            set
            {
                if (_HeaderFontSize != value)
                {
                    _HeaderFontSize = value;
                    NotifyPropertyChanged(nameof(HeaderFontSize));
                }
            }
        }

        [DataMember]
        public double NormalFontSize
        {
            get => _NormalFontSize;
            set
            {
                if (_NormalFontSize != value)
                {
                    _NormalFontSize = value;
                    NotifyPropertyChanged(nameof(NormalFontSize));
                }
            }
        }

        /// <summary>
        /// Only this integer is persisted. PrintMethod is a cast view of it, so both names are
        /// notified here, keeping bindings to either one in step.
        /// </summary>
        [DataMember]
        public int PrintMethodValue
        {
            get => _PrintMethodValue;
            set
            {
                if (_PrintMethodValue != value)
                {
                    _PrintMethodValue = value;
                    NotifyPropertyChanged(nameof(PrintMethodValue));
                    NotifyPropertyChanged(nameof(PrintMethod));
                }
            }

        }

        /// <summary>
        /// Not a data member: the enum is recomputed from PrintMethodValue on each read. An integer
        /// with no matching enum member still casts and is kept unchanged.
        /// </summary>
        public ELabelPrintMethod PrintMethod
        {
            get { return (ELabelPrintMethod)PrintMethodValue; }
            set { PrintMethodValue = (int)value; }
        }

        [DataMember]
        public int SleepBetweenPrintInS
        {
            get => _SleepBetweenPrintInS;
            set
            {
                if (_SleepBetweenPrintInS != value)
                {
                    _SleepBetweenPrintInS = value;
                    NotifyPropertyChanged(nameof(SleepBetweenPrintInS));
                }
            }
        }

        /// <summary>
        /// This serialized form is what the manager writes into OpeConfig on Synchronize.
        /// </summary>
        public override string ToString() => Serialize(this);
    }

    [DataContract]
    public class LabelPrinterConnection : BaseObject
    {
        private int _Port = 0;
        private string _Ip = null!;
        private string _Name = null!;

        public static LabelPrinterConnection Deserialize(string dataInJson)
        {
            return string.IsNullOrEmpty(dataInJson)
                ? new LabelPrinterConnection()
                : ObjectHelper.DeserializeObject<LabelPrinterConnection>(dataInJson)!;
        }

        public static string Serialize(LabelPrinterConnection data)
        {
            return ObjectHelper.SerializeObject(data);
        }

        /// <summary>
        /// New instances, including the one Deserialize returns for empty text, start on port 9100
        /// with a null Ip and Name.
        /// </summary>
        public LabelPrinterConnection() => _Port = 9100;

        [DataMember]
        public int Port
        {
            get => _Port;
            set
            {
                if (_Port != value)
                {
                    _Port = value;
                    NotifyPropertyChanged(nameof(Port));
                }
            }
        }

        [DataMember]
        public string Ip
        {
            get => _Ip;
            set
            {
                if (_Ip != value)
                {
                    _Ip = value;
                    NotifyPropertyChanged(nameof(Ip));
                }
            }
        }

        [DataMember]
        public string Name
        {
            get => _Name;
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }

        public override string ToString() => Serialize(this);
    }

    public class LabelPrinterSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private LabelPrinterConnection? _Connection;
        private LabelPrinterConfig? _Config;

        public LabelPrinterSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        /// <summary>
        /// TechConfig receives the connection and OpeConfig the layout. Reading both properties
        /// here loads any that were not yet touched, so an empty slot is filled with defaults on
        /// save.
        /// </summary>
        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = Connection.ToString();
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        /// <summary>
        /// Discards unsaved edits: later reads re-parse the stored text. Objects handed out earlier
        /// are no longer the cached ones, and edits to them are not saved.
        /// </summary>
        public void CancelChanges()
        {
            _Connection = null;
            _Config = null;
        }

        public LabelPrinterConnection Connection
        {
            get
            {
                if (_Connection == null)
                {
                    // Empty stored text skips parsing, and a null from either branch is replaced
                    // by a new connection on port 9100.
                    _Connection = string.IsNullOrEmpty(SystemConfigurationState.TechConfig)
                        ? null : LabelPrinterConnection.Deserialize(SystemConfigurationState.TechConfig);
                    if (_Connection == null)
                        _Connection = new LabelPrinterConnection();
                }
                return _Connection;
            }
        }

        public LabelPrinterConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // Same loading rule as Connection, applied to the layout in OpeConfig.
                    _Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig)
                        ? null : LabelPrinterConfig.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_Config == null)
                        _Config = new LabelPrinterConfig();
                }
                return _Config;
            }
        }

        public override string? Info => null;
    }
}
