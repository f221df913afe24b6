/*
 * Describes one shared printer by identifier, name and IP string, and adds a display label and a
 * shared instance that stands for no printer.
 */
namespace Brimera.Objects
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SharedPrinterItem : BaseObject
    {
        string _Id;
        [DataMember]
        public string Id //Id = null for "None" printer
        {
            get => _Id;
            set { if (_Id != value) { _Id = value; NotifyPropertyChanged("Id"); } }
        }
        string _Name;
        [DataMember]
        public string Name
        {
            get => _Name;
            set { if (_Name != value) { _Name = value; NotifyPropertyChanged("Name"); } }
        }
        string  _Ip;
        [DataMember]
        public string Ip
        {
            get => _Ip;
            set { if (_Ip != value) { _Ip = value; NotifyPropertyChanged("Ip"); } }
        }

        /// <summary>
        /// Uses Name when it is non-empty, otherwise Id, followed by the IP in parentheses;
        /// concatenation turns nulls into empty text, so PrinterNull shows " ()".
        /// </summary>
        public string DisplayName => string.IsNullOrEmpty(Name) ? Id + " (" + Ip + ")" : Name + " (" + Ip + ")";

        public SharedPrinterItem()
        {
        }

        /// <summary>
        /// This is one static instance shared by every caller, so changing its properties affects
        /// all references to it.
        /// </summary>
        public static readonly SharedPrinterItem PrinterNull = new SharedPrinterItem { Id = null, Name = string.Empty }; //Id = null for "None" printer
    }
}
