/*
 * Defines a serializable web API setting: an on/off switch, an initialized flag, a server index
 * and an optional auxiliary server index. The auxiliary index uses -1 to mean no auxiliary server,
 * and AuxiliaryActive is a boolean view over that same field, so AuxiliaryActive,
 * AuxiliaryServerIndex and the IsActive setter all write one shared value. Serialize, ToString and
 * Deserialize convert to and from JSON through ObjectHelper.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects {
    [DataContract]
    public class WebApiManagerConfig : BaseObject {

        private bool _IsActive;
        [DataMember]
        public bool IsActive
        {
            get { return _IsActive; }
            set {
                if (_IsActive != value) {
                    _IsActive = value;
                    // Turning the switch off clears the auxiliary index to -1, which makes
                    // AuxiliaryActive false; that is why AuxiliaryActive is announced too.
                    if (_IsActive == false) {
                        _AuxiliaryServerIndex = -1;
                    }
                    NotifyPropertyChanged("IsActive");
                    NotifyPropertyChanged("AuxiliaryActive");
                }
            }
        }

        private bool _IsInitialized;
        [DataMember]
        public bool IsInitialized
        {
            get { return _IsInitialized; }
            set {
                if (_IsInitialized != value) {
                    _IsInitialized = value;
                    NotifyPropertyChanged("IsInitialized");
                }
            }
        }

        private int _ServerIndex = 1;
        [DataMember]
        public int ServerIndex
        {
            get { return _ServerIndex; }
            set {
                if (_ServerIndex != value) {
                    _ServerIndex = value;
                    NotifyPropertyChanged("ServerIndex");
                }
            }
        }

        /// <summary>
        /// -1 is the marker for no auxiliary server; this field is not a [DataMember] itself, and
        /// its value travels through AuxiliaryServerIndex.
        /// </summary>
        private int _AuxiliaryServerIndex = -1;
        public bool AuxiliaryActive
        {
            get { return _AuxiliaryServerIndex != -1; }
            set
            {
                // true maps to index 0 and false to -1, whatever index was set before, so setting
                // true on an auxiliary already at 3 resets it to 0.
                if (value == true) {
                    _AuxiliaryServerIndex = 0;
                } else {
                    _AuxiliaryServerIndex = -1;
                }
                NotifyPropertyChanged("AuxiliaryActive");
            }
        }
        [DataMember]
        public int AuxiliaryServerIndex
        {
            get { return _AuxiliaryServerIndex; }
            set {
                if (_AuxiliaryServerIndex != value) {
                    _AuxiliaryServerIndex = value;
                    NotifyPropertyChanged("AuxiliaryServerIndex");
                }
            }
        }

        public static string Serialize(WebApiManagerConfig options) {
            return ObjectHelper.SerializeObject(options, true);
        }

        public override string ToString() {
            return Serialize(this);
        }

        public static WebApiManagerConfig Deserialize(string dataInJson) {
            if (!string.IsNullOrEmpty(dataInJson)) {
                return ObjectHelper.DeserializeObject<WebApiManagerConfig>(dataInJson, true);
            } else {
                return new WebApiManagerConfig();
            }
        }
    }
}
