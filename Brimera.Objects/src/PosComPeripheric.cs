/*
 * Holds the serializable, change-notifying configuration of a print peripheral: its code and name,
 * its connection kind, and its TCP/IP or serial port settings. Each stored property's setter
 * writes its field and calls NotifyPropertyChanged only when the new value differs, so assigning
 * the same value twice raises nothing. The connection kind is derived rather than stored:
 * PrinterType 1 is USB, 2 is app, and 0 splits into IP or COM depending on IsTcpIpPeripheric.
 * ToString and the static Serialize/Deserialize pair round-trip through ObjectHelper.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class PosComPeripheric : BaseObject
    {
        /// <summary>
        /// Null or empty text yields a new instance carrying the constructor and field-initializer
        /// defaults.
        /// </summary>
        public static PosComPeripheric Deserialize(string periphericInJson)
        {
            if (!string.IsNullOrEmpty(periphericInJson))
            {
                return ObjectHelper.DeserializeObject<PosComPeripheric>(periphericInJson, true);
            }

            return new PosComPeripheric();
        }

        public static string Serialize(PosComPeripheric peripheric)
        {
            return ObjectHelper.SerializeObject(peripheric, true);
        }

        /// <summary>
        /// TcpIpPort is set through its property, so it differs from 0 and raises a change
        /// notification during construction. The USB printer name is written straight to its field
        /// and raises none.
        /// </summary>
        public PosComPeripheric() : base()
        {
            TcpIpPort = 9100;
            _USBPrinterName = "Receipt Printer";
        }

        /// <summary>
        /// Returns the same serialized text that Serialize produces, so anything consuming ToString
        /// receives the full configuration.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }

        private string _Code;
        [DataMember]
        public string Code
        {
            get
            {
                return _Code;
            }
            set
            {
                if (_Code != value)
                {
                    _Code = value;
                    NotifyPropertyChanged("Code");
                }
            }
        }

        private string _Name;
        [DataMember]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// The default of 0 puts a new peripheral in the IP-or-COM branch of the derived properties
        /// below.
        /// </summary>
        private int _PrinterType;
        [DataMember]
        public int PrinterType
        {
            get
            {
                return _PrinterType;
            }
            set
            {
                if (_PrinterType != value)
                {
                    _PrinterType = value;
                    NotifyPropertyChanged("PrinterType");
                }
            }
        }

        /// <summary>
        /// The derived kind properties are not data members, so they are never serialized. They
        /// have no backing field and are recomputed from PrinterType and IsTcpIpPeripheric on every
        /// read.
        /// </summary>
        public bool IsUSBPrinter
        {
            get
            {
                return PrinterType == 1;
            }
        }
        public bool IsApp
        {
            get
            {
                return PrinterType == 2;
            }
        }
        public bool IsIp
        {
            get
            {
                return PrinterType == 0 && IsTcpIpPeripheric;
            }
        }
        public bool IsCOM
        {
            get
            {
                return PrinterType == 0 && !IsTcpIpPeripheric;
            }
        }
        /// <summary>
        /// Counts as configured if any one condition holds. For example, PrinterType 1 is
        /// configured even when USBPrinterName is empty. PrinterType 0 with IsTcpIpPeripheric
        /// false, IsPrintedByServer false and PortName "  " is not configured, because whitespace
        /// does not count as a port name.
        /// </summary>
        public bool IsConfigured
        {
            get
            {
                return IsPrintedByServer || IsTcpIpPeripheric || IsUSBPrinter || !string.IsNullOrWhiteSpace(PortName);
            }
        }

        private string _USBPrinterName;
        [DataMember]
        public string USBPrinterName
        {
            get
            {
                return _USBPrinterName;
            }
            set
            {
                if (_USBPrinterName != value)
                {
                    _USBPrinterName = value;
                    NotifyPropertyChanged("USBPrinterName");
                }
            }
        }

        /// <summary>
        /// The setter notifies both names because IsPrintedByClient is computed as the inverse of
        /// this value.
        /// </summary>
        private bool _IsPrintedByServer;
        [DataMember]
        public bool IsPrintedByServer
        {
            get
            {
                return _IsPrintedByServer;
            }
            set
            {
                if (_IsPrintedByServer != value)
                {
                    _IsPrintedByServer = value;
                    NotifyPropertyChanged("IsPrintedByServer");
                    NotifyPropertyChanged("IsPrintedByClient");
                }
            }
        }

        /// <summary>
        /// IsPrintedByClient has no field of its own. Its setter goes through IsPrintedByServer, so
        /// the equality check and both notifications happen there.
        /// </summary>
        public bool IsPrintedByClient
        {
            get
            {
                return !IsPrintedByServer;
            }
            set
            {
                IsPrintedByServer = !value;
            }
        }

        private bool _IsTcpIpPeripheric;
        [DataMember]
        public bool IsTcpIpPeripheric
        {
            get
            {
                return _IsTcpIpPeripheric;
            }
            set
            {
                if (_IsTcpIpPeripheric != value)
                {
                    _IsTcpIpPeripheric = value;
                    NotifyPropertyChanged("IsTcpIpPeripheric");
                }
            }
        }

        private string _FallBackIp;
        [DataMember]
        public string FallBackIp
        {
            get
            {
                return _FallBackIp;
            }
            set
            {
                if (_FallBackIp != value)
                {
                    _FallBackIp = value;
                    NotifyPropertyChanged("FallBackIp");
                }
            }
        }

        /// <summary>
        /// Nullable, so "not set" can be told apart from 0.
        /// </summary>
        private int? _RetryCountBeforeFallBack;
        [DataMember]
        public int? RetryCountBeforeFallBack
        {
            get
            {
                return _RetryCountBeforeFallBack;
            }
            set
            {
                if (_RetryCountBeforeFallBack != value)
                {
                    _RetryCountBeforeFallBack = value;
                    NotifyPropertyChanged("RetryCountBeforeFallBack");
                }
            }
        }

        private string _Ip;
        [DataMember]
        public string Ip
        {
            get
            {
                return _Ip;
            }
            set
            {
                if (_Ip != value)
                {
                    _Ip = value;
                    NotifyPropertyChanged("Ip");
                }
            }
        }

        private int _TcpIpPort;
        [DataMember]
        public int TcpIpPort
        {
            get
            {
                return _TcpIpPort;
            }
            set
            {
                if (_TcpIpPort != value)
                {
                    _TcpIpPort = value;
                    NotifyPropertyChanged("TcpIpPort");
                }
            }
        }

        private string _PortName;
        [DataMember]
        public string PortName
        {
            get
            {
                return _PortName;
            }
            set
            {
                if (_PortName != value)
                {
                    _PortName = value;
                    NotifyPropertyChanged("PortName");
                }
            }
        }

        /// <summary>
        /// Field initializers set the serial defaults: 9600 baud, 8 data bits, Parity "None" and
        /// StopBits "One". These run before the constructor body and raise no notifications.
        /// </summary>
        private int _Baudrate = 9600;
        [DataMember]
        public int Baudrate
        {
            get
            {
                return _Baudrate;
            }
            set
            {
                if (_Baudrate != value)
                {
                    _Baudrate = value;
                    NotifyPropertyChanged("Baudrate");
                }
            }
        }

        private int _DataBits = 8;
        [DataMember]
        public int DataBits
        {
            get
            {
                return _DataBits;
            }
            set
            {
                if (_DataBits != value)
                {
                    _DataBits = value;
                    NotifyPropertyChanged("DataBits");
                }
            }
        }

        /// <summary>
        /// Parity and StopBits are stored as plain strings with no check, so any text assigned to
        /// them is kept as it is.
        /// </summary>
        private string _Parity = "None";
        [DataMember]
        public string Parity
        {
            get
            {
                return _Parity;
            }
            set
            {
                if (_Parity != value)
                {
                    _Parity = value;
                    NotifyPropertyChanged("Parity");
                }
            }
        }

        private string _StopBits = "One";
        [DataMember]
        public string StopBits
        {
            get
            {
                return _StopBits;
            }
            set
            {
                if (_StopBits != value)
                {
                    _StopBits = value;
                    NotifyPropertyChanged("StopBits");
                }
            }
        }
    }
}
