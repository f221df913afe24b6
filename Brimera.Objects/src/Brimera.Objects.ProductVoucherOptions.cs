/*
 * Holds the settings for voucher printing as a serializable options object: header, footer and
 * body text, which logos, business name and dates to print, a duration in days and an occurrence
 * mode. Instances come from Deserialize or from the constructor defaults, and go back to JSON
 * through Serialize, which ToString also calls. Each property setter stores a value only when it
 * differs from the current one, then calls NotifyPropertyChanged with that property's name.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductVoucherOptions : BaseObject
    {
        /// <summary>
        /// Null or empty input yields a fresh instance with the constructor defaults; any other
        /// text is handed to ObjectHelper, and its result is returned as is.
        /// </summary>
        public static ProductVoucherOptions Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
                return ObjectHelper.DeserializeObject<ProductVoucherOptions>(dataInJson, true);

            return new ProductVoucherOptions();
        }

        public static string Serialize(ProductVoucherOptions data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }
        /// <summary>
        /// Defaults are written to the fields directly, so no change notifications fire during
        /// construction. The body format uses only placeholders {0} and {2}, the header is a single
        /// space rather than empty, and the mode starts as OneForEach; the logo and end-date flags
        /// start false, and FooterText and DurationInDay start null.
        /// </summary>
        public ProductVoucherOptions()
        {
            _BodyTextFormat = "{0} X {2}";
            _PrintBusinessName = true;
            _PrintDate = true;
            _HeaderText = " ";
            _VoucherOccurrenceModeValue = (int)EVoucherOccurrenceMode.OneForEach;

        }

        /// <summary>
        /// Returns the serialized JSON form rather than a readable summary, so anything that logs
        /// or stores ToString gets the serialized options.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
        string _HeaderText;
        [DataMember]
        public string HeaderText
        {
            get { return _HeaderText; }
            set
            {
                // Assigning the value already held is ignored, so reassigning the same string
                // raises no notification.
                if (_HeaderText != value)
                {
                    _HeaderText = value;
                    NotifyPropertyChanged("HeaderText");
                }
            }
        }
        string _FooterText;
        [DataMember]
        public string FooterText
        {
            get { return _FooterText; }
            set
            {
                if (_FooterText != value)
                {
                    _FooterText = value;
                    NotifyPropertyChanged("FooterText");
                }
            }
        }
        string _BodyTextFormat;
        [DataMember]
        public string BodyTextFormat
        {
            get { return _BodyTextFormat; }
            set
            {
                if (_BodyTextFormat != value)
                {
                    _BodyTextFormat = value;
                    NotifyPropertyChanged("BodyTextFormat");
                }
            }
        }
        bool _PrintLogo1;
        [DataMember]
        public bool PrintLogo1
        {
            get { return _PrintLogo1; }
            set
            {
                if (_PrintLogo1 != value)
                {
                    _PrintLogo1 = value;
                    NotifyPropertyChanged("PrintLogo1");
                }
            }
        }
        bool _PrintLogo2;
        [DataMember]
        public bool PrintLogo2
        {
            get { return _PrintLogo2; }
            set
            {
                if (_PrintLogo2 != value)
                {
                    _PrintLogo2 = value;
                    NotifyPropertyChanged("PrintLogo2");
                }
            }
        }
        bool _PrintLogo3;
        [DataMember]
        public bool PrintLogo3
        {
            get { return _PrintLogo3; }
            set
            {
                if (_PrintLogo3 != value)
                {
                    _PrintLogo3 = value;
                    NotifyPropertyChanged("PrintLogo3");
                }
            }
        }
        bool _PrintBusinessName;
        [DataMember]
        public bool PrintBusinessName
        {
            get { return _PrintBusinessName; }
            set
            {
                if (_PrintBusinessName != value)
                {
                    _PrintBusinessName = value;
                    NotifyPropertyChanged("PrintBusinessName");
                }
            }
        }
        bool _PrintDate;
        [DataMember]
        public bool PrintDate
        {
            get { return _PrintDate; }
            set
            {
                if (_PrintDate != value)
                {
                    _PrintDate = value;
                    NotifyPropertyChanged("PrintDate");
                }
            }
        }
        bool _PrintEndDate;
        [DataMember]
        public bool PrintEndDate
        {
            get { return _PrintEndDate; }
            set
            {
                if (_PrintEndDate != value)
                {
                    _PrintEndDate = value;
                    NotifyPropertyChanged("PrintEndDate");
                }
            }
        }
        /// <summary>
        /// Null means no duration is set, and it is the default because the constructor does not
        /// assign this field.
        /// </summary>
        int? _DurationInDay;
        [DataMember]
        public int? DurationInDay
        {
            get { return _DurationInDay; }
            set
            {
                if (_DurationInDay != value)
                {
                    _DurationInDay = value;
                    NotifyPropertyChanged("DurationInDay");
                }
            }
        }
        /// <summary>
        /// The mode is stored and serialized as a plain int, since the enum view below carries no
        /// DataMember attribute.
        /// </summary>
        int _VoucherOccurrenceModeValue;
        [DataMember]
        public int VoucherOccurrenceModeValue
        {
            get { return _VoucherOccurrenceModeValue; }
            set
            {
                if (_VoucherOccurrenceModeValue != value)
                {
                    _VoucherOccurrenceModeValue = value;
                    NotifyPropertyChanged("VoucherOccurrenceModeValue");
                    // Both names are signalled because VoucherOccurrenceMode is computed from this
                    // field and would not report the change on its own.
                    NotifyPropertyChanged("VoucherOccurrenceMode");
                }
            }
        }
        /// <summary>
        /// The getter casts without validation, so an int with no matching enum member, such as one
        /// read from JSON, comes back as an unnamed enum value. The setter goes through
        /// VoucherOccurrenceModeValue, so the equality check and both notifications still apply.
        /// </summary>
        public EVoucherOccurrenceMode VoucherOccurrenceMode
        {
            get { return (EVoucherOccurrenceMode)VoucherOccurrenceModeValue; }
            set { VoucherOccurrenceModeValue = (int)value; }
        }

    }
}
