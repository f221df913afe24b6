/*
 * Describes one predefined tare as a serializable object holding an integer tare value, a display
 * name and an image source string; each setter stores and notifies only when the new value
 * differs.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ScaleTare : BaseObject
    {
        int _TareInG;
        [DataMember]
        public int TareInG
        {
            get { return _TareInG; }
            // There is no range check, so zero or negative values are stored as given.
            set { if (_TareInG != value) { _TareInG = value; NotifyPropertyChanged("TareInG"); } }
        }
        string _TareName;
        [DataMember]
        public string TareName
        {
            get { return _TareName; }
            set { if (_TareName != value) { _TareName = value; NotifyPropertyChanged("TareName"); } }
        }

        string _ImageSource;
        [DataMember]
        public string ImageSource
        {
            get { return _ImageSource; }
            set { if (_ImageSource != value) { _ImageSource = value; NotifyPropertyChanged("ImageSource"); } }
        }
    }
}
