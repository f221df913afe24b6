/*
 * Holds cash drawer settings and converts them to and from JSON through ObjectHelper; ToString
 * returns the same text as Serialize. A new instance starts with a default command string and
 * CheckClosing off. Each property assigns and announces a change only when the new value differs.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    // Paramètres du tiroir-caisse, sérialisés en JSON
    [DataContract]
    public class CashDrawerOptions : BaseObject
    {
        private string _CommandsInBytes;
        private bool _CheckClosing;
        private bool _IsCustomExe;
        private string _CustomExePath;

        public static CashDrawerOptions Deserialize(string optionsInJson)
        {
            // A null or empty string gives a fresh default instance without calling ObjectHelper,
            // so a missing setting still yields usable defaults.
            return string.IsNullOrEmpty(optionsInJson)
                ? new CashDrawerOptions()
                : ObjectHelper.DeserializeObject<CashDrawerOptions>(optionsInJson, true);
        }

        public static string Serialize(CashDrawerOptions options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        public CashDrawerOptions()
        {
            // Default comma-separated command string kept as text. Setting CheckClosing to false
            // here matches the bool default.
            CommandsInBytes = "27,112,0,50,250";
            CheckClosing = false;
        }

        public override string ToString()
        {
            // Logging or displaying an instance therefore shows its serialized settings.
            return Serialize(this);
        }

        [DataMember]
        public string CommandsInBytes
        {
            get { return _CommandsInBytes; }
            set
            {
                if (_CommandsInBytes != value)
                {
                    _CommandsInBytes = value;
                    NotifyPropertyChanged("CommandsInBytes");
                }
            }
        }

        [DataMember]
        public bool CheckClosing
        {
            get { return _CheckClosing; }
            set
            {
                if (_CheckClosing != value)
                {
                    _CheckClosing = value;
                    NotifyPropertyChanged("CheckClosing");
                }
            }
        }

        [DataMember]
        public bool IsCustomExe
        {
            get { return _IsCustomExe; }
            set
            {
                if (_IsCustomExe != value)
                {
                    _IsCustomExe = value;
                    NotifyPropertyChanged("IsCustomExe");
                }
            }
        }

        [DataMember]
        public string CustomExePath
        {
            get { return _CustomExePath; }
            set
            {
                if (_CustomExePath != value)
                {
                    _CustomExePath = value;
                    NotifyPropertyChanged("CustomExePath");
                }
            }
        }
    }
}
