/*
 * Result of printing a report: a title, the report items, a command string, a print type, a
 * document name and raw content bytes. Three string constants name the expected type values.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ReportPrintResult : BaseObject
    {
        /// <summary>
        /// Type is a plain string, so these constants are conventions; nothing here rejects other
        /// values.
        /// </summary>
        public const string PRINT_TYPE_POS = "POS";
        public const string PRINT_TYPE_NONE = "NONE";
        public const string PRINT_TYPE_PDF = "PDF";

        private string _Title;
        [DataMember]
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    NotifyPropertyChanged(nameof(Title));
                }
            }
        }

        /// <summary>
        /// Json.NET writes a type name for each item whose runtime type differs from ReportItem, so
        /// subclasses such as TotalSalesReportItem are read back as themselves.
        /// </summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty(ItemTypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto)]
        public ReportItem[] ReportItems { get; set; }

        [DataMember]
        public string Commands { get; set; }


        private string _Type;
        [DataMember]
        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {
                if (_Type != value)
                {
                    _Type = value;
                    NotifyPropertyChanged(nameof(Type));
                }
            }
        }

        private string _DocumentName;
        [DataMember]
        public string DocumentName
        {
            get { return _DocumentName; }
            set
            {
                if (_DocumentName != value)
                {
                    _DocumentName = value;
                    NotifyPropertyChanged(nameof(DocumentName));
                }
            }
        }

        [DataMember]
        public byte[] Content { get; set; }
    }
}
