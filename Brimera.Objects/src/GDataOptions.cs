/*
 * Stores two document titles and, for several automatic mailings, recipient strings and on/off
 * flags, all serialized to JSON through the static Serialize and Deserialize pair. Every property
 * follows one pattern: a backing field, a [DataMember] marker so the value reaches the JSON, and a
 * setter that raises NotifyPropertyChanged with the property's own name only when the value
 * differs. Nothing here checks that an enabled flag has a non-empty address, so readers of these
 * options see each value exactly as stored.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class GDataOptions : BaseObject
    {
        /// <summary>
        /// Strings start null and every flag starts false, both in a new instance and when
        /// Deserialize receives an empty string.
        /// </summary>
        private string _ProductDocumentTitle;
        private string _CustomerDocumentTitle;
        private string _MultiCashDrawerReportMailTo;
        private bool _IsAutoSendMultiCashDrawerReport;

        private string _CashDrawerReportContentMailTemplate;
        private string _CashDrawerReportMailTo;
        private bool _IsAutoSendCashDrawerReportMailTo;
        private bool _IsAutoSendCashDrawerReportResult;
        private string _CashDrawerReportResultMailTo;

        private string _FinancialArchiveMailTo;
        private bool _IsAutoSendFinancialArchive;

        private string _AccountingExportMailTo;
        private bool _IsAutoSendAccountingExport;

        private string _AutoSendIssueReportMailTo;
        private bool _IsAutoSendIssueReport;

        /// <summary>
        /// Null or empty JSON returns a fresh instance without calling ObjectHelper, so missing
        /// text never produces a null object here.
        /// </summary>
        public static GDataOptions Deserialize(string optionsInJson)
        {
            if (!string.IsNullOrEmpty(optionsInJson))
            {
                return ObjectHelper.DeserializeObject<GDataOptions>(optionsInJson, true);
            }
            return new GDataOptions();
        }

        public static string Serialize(GDataOptions options)
        {
            return ObjectHelper.SerializeObject(options, true);
        }

        public GDataOptions()
        {
        }

        /// <summary>
        /// Renaming a data member also renames its JSON key, so stored settings would stop matching
        /// it. The string given to NotifyPropertyChanged must follow any rename as well.
        /// </summary>
        [DataMember]
        public string ProductDocumentTitle
        {
            get { return _ProductDocumentTitle; }
            set
            {
                // The != check on strings compares by value, so assigning an equal text again
                // raises no notification.
                if (_ProductDocumentTitle != value)
                {
                    _ProductDocumentTitle = value;
                    NotifyPropertyChanged("ProductDocumentTitle");
                }
            }
        }

        [DataMember]
        public string CustomerDocumentTitle
        {
            get { return _CustomerDocumentTitle; }
            set
            {
                if (_CustomerDocumentTitle != value)
                {
                    _CustomerDocumentTitle = value;
                    NotifyPropertyChanged("CustomerDocumentTitle");
                }
            }
        }

        [DataMember]
        public string MultiCashDrawerReportMailTo
        {
            get { return _MultiCashDrawerReportMailTo; }
            set
            {
                if (_MultiCashDrawerReportMailTo != value)
                {
                    _MultiCashDrawerReportMailTo = value;
                    NotifyPropertyChanged("MultiCashDrawerReportMailTo");
                }
            }
        }

        [DataMember]
        public bool IsAutoSendMultiCashDrawerReport
        {
            get { return _IsAutoSendMultiCashDrawerReport; }
            set
            {
                if (_IsAutoSendMultiCashDrawerReport != value)
                {
                    _IsAutoSendMultiCashDrawerReport = value;
                    NotifyPropertyChanged("IsAutoSendMultiCashDrawerReport");
                }
            }
        }

        /// <summary>
        /// The template text is kept exactly as given, and nothing in this class parses or
        /// validates it.
        /// </summary>
        [DataMember]
        public string CashDrawerReportContentMailTemplate
        {
            get { return _CashDrawerReportContentMailTemplate; }
            set
            {
                if (_CashDrawerReportContentMailTemplate != value)
                {
                    _CashDrawerReportContentMailTemplate = value;
                    NotifyPropertyChanged("CashDrawerReportContentMailTemplate");
                }
            }
        }

        [DataMember]
        public string CashDrawerReportMailTo
        {
            get { return _CashDrawerReportMailTo; }
            set
            {
                if (_CashDrawerReportMailTo != value)
                {
                    _CashDrawerReportMailTo = value;
                    NotifyPropertyChanged("CashDrawerReportMailTo");
                }
            }
        }

        [DataMember]
        public bool IsAutoSendCashDrawerReportMailTo
        {
            get { return _IsAutoSendCashDrawerReportMailTo; }
            set
            {
                if (_IsAutoSendCashDrawerReportMailTo != value)
                {
                    _IsAutoSendCashDrawerReportMailTo = value;
                    NotifyPropertyChanged("IsAutoSendCashDrawerReportMailTo");
                }
            }
        }

        [DataMember]
        public bool IsAutoSendCashDrawerReportResult
        {
            get { return _IsAutoSendCashDrawerReportResult; }
            set
            {
                if (_IsAutoSendCashDrawerReportResult != value)
                {
                    _IsAutoSendCashDrawerReportResult = value;
                    NotifyPropertyChanged("IsAutoSendCashDrawerReportResult");
                }
            }
        }

        [DataMember]
        public string CashDrawerReportResultMailTo
        {
            get { return _CashDrawerReportResultMailTo; }
            set
            {
                if (_CashDrawerReportResultMailTo != value)
                {
                    _CashDrawerReportResultMailTo = value;
                    NotifyPropertyChanged("CashDrawerReportResultMailTo");
                }
            }
        }

        [DataMember]
        public string FinancialArchiveMailTo
        {
            get { return _FinancialArchiveMailTo; }
            set
            {
                if (_FinancialArchiveMailTo != value)
                {
                    _FinancialArchiveMailTo = value;
                    NotifyPropertyChanged("FinancialArchiveMailTo");
                }
            }
        }

        [DataMember]
        public bool IsAutoSendFinancialArchive
        {
            get { return _IsAutoSendFinancialArchive; }
            set
            {
                if (_IsAutoSendFinancialArchive != value)
                {
                    _IsAutoSendFinancialArchive = value;
                    NotifyPropertyChanged("IsAutoSendFinancialArchive");
                }
            }
        }

        [DataMember]
        public string AccountingExportMailTo
        {
            get { return _AccountingExportMailTo; }
            set
            {
                if (_AccountingExportMailTo != value)
                {
                    _AccountingExportMailTo = value;
                    NotifyPropertyChanged("AccountingExportMailTo");
                }
            }
        }

        [DataMember]
        public bool IsAutoSendAccountingExport
        {
            get { return _IsAutoSendAccountingExport; }
            set
            {
                if (_IsAutoSendAccountingExport != value)
                {
                    _IsAutoSendAccountingExport = value;
                    NotifyPropertyChanged("IsAutoSendAccountingExport");
                }
            }
        }

        [DataMember]
        public string AutoSendIssueReportMailTo
        {
            get { return _AutoSendIssueReportMailTo; }
            set
            {
                if (_AutoSendIssueReportMailTo != value)
                {
                    _AutoSendIssueReportMailTo = value;
                    NotifyPropertyChanged("AutoSendIssueReportMailTo");
                }
            }
        }

        [DataMember]
        public bool IsAutoSendIssueReport
        {
            get { return _IsAutoSendIssueReport; }
            set
            {
                if (_IsAutoSendIssueReport != value)
                {
                    _IsAutoSendIssueReport = value;
                    NotifyPropertyChanged("IsAutoSendIssueReport");
                }
            }
        }

        /// <summary>
        /// ToString returns the JSON that GDriveConfigurationStateManager.Synchronize writes into
        /// OpeConfig.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
