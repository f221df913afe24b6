/*
 * Returns a rendered document for a sales order as raw bytes plus a name, raising a change notice
 * when the name changes.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContractAttribute()]
    public class SalesOrderPdfPrintResult : BaseObject
    {
        [DataMemberAttribute()]
        public SalesOrder SalesOrder { get; set; }

        private string _DocumentName;
        [DataMemberAttribute()]
        public string DocumentName
        {
            get { return _DocumentName; }
            set
            {
                if (_DocumentName != value)
                {
                    _DocumentName = value;
                    NotifyPropertyChanged("DocumentName");
                }
            }
        }

        /// <summary>
        /// DataContractSerializer writes this byte array as base64 text in XML.
        /// </summary>
        [DataMemberAttribute()]
        public byte[] Content { get; set; }
    }
}
