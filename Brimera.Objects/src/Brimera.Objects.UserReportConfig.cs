/*
 * Stores nine print switches for user reports as one JSON-serializable object; it is read through
 * Deserialize, which returns defaults for empty text, and written through Serialize or ToString.
 * Eight switches are plain bools that default to true, five set in the constructor and three by
 * field initializers. The gift-card switch is a nullable bool left at null. Each setter stores and
 * notifies only on a real change.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class UserReportConfig : BaseObject
    {
        /// <summary>
        /// Null or empty input returns a new instance with every default; other text goes to
        /// ObjectHelper.
        /// </summary>
        public static UserReportConfig Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
                return new UserReportConfig();

            return ObjectHelper.DeserializeObject<UserReportConfig>(dataInJson, true);
        }

        public static string Serialize(UserReportConfig data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }
        /// <summary>
        /// These assignments go to the fields, so no change notifications fire while the defaults
        /// are set.
        /// </summary>
        public UserReportConfig()
        {
            _PrintUserCashInSalesOrderPaymentReport = true;
            _PrintUserCashInSalesOrderReport = true;
            _PrintUserCreateSalesOrderPaymentReport = true;
            _PrintUserCreateSalesOrderReport = true;
            _PrintUserCreateSalesOrderDetailReport = true;
        }

        bool _PrintUserCashInSalesOrderReport;
        [DataMember]
        public bool PrintUserCashInSalesOrderReport
        {
            get { return _PrintUserCashInSalesOrderReport; }
            set
            {
                // Setting the value already held does nothing and sends no notification.
                if (_PrintUserCashInSalesOrderReport != value)
                {
                    _PrintUserCashInSalesOrderReport = value;
                    NotifyPropertyChanged("PrintUserCashInSalesOrderReport");
                }
            }
        }

        bool _PrintUserCashInSalesOrderPaymentReport;
        [DataMember]
        public bool PrintUserCashInSalesOrderPaymentReport
        {
            get { return _PrintUserCashInSalesOrderPaymentReport; }
            set
            {
                if (_PrintUserCashInSalesOrderPaymentReport != value)
                {
                    _PrintUserCashInSalesOrderPaymentReport = value;
                    NotifyPropertyChanged("PrintUserCashInSalesOrderPaymentReport");
                }
            }
        }

        bool _PrintUserCreateSalesOrderReport;
        [DataMember]
        public bool PrintUserCreateSalesOrderReport
        {
            get { return _PrintUserCreateSalesOrderReport; }
            set
            {
                if (_PrintUserCreateSalesOrderReport != value)
                {
                    _PrintUserCreateSalesOrderReport = value;
                    NotifyPropertyChanged("PrintUserCreateSalesOrderReport");
                }
            }
        }

        bool _PrintUserCreateSalesOrderPaymentReport;
        [DataMember]
        public bool PrintUserCreateSalesOrderPaymentReport
        {
            get { return _PrintUserCreateSalesOrderPaymentReport; }
            set
            {
                if (_PrintUserCreateSalesOrderPaymentReport != value)
                {
                    _PrintUserCreateSalesOrderPaymentReport = value;
                    NotifyPropertyChanged("PrintUserCreateSalesOrderPaymentReport");
                }
            }
        }

        /// <summary>
        /// Defaults to true through the constructor, together with the other four cash-in and
        /// create report switches.
        /// </summary>
        bool _PrintUserCreateSalesOrderDetailReport;
        [DataMember]
        public bool PrintUserCreateSalesOrderDetailReport
        {
            get { return _PrintUserCreateSalesOrderDetailReport; }
            set
            {
                if (_PrintUserCreateSalesOrderDetailReport != value)
                {
                    _PrintUserCreateSalesOrderDetailReport = value;
                    NotifyPropertyChanged("PrintUserCreateSalesOrderDetailReport");
                }
            }
        }

        /// <summary>
        /// Initialized at declaration, so the true default is in place before the constructor body
        /// runs.
        /// </summary>
        bool _PrintMyCashInPaymentsReport = true;
        [DataMember]
        public bool PrintMyCashInPaymentsReport
        {
            get { return _PrintMyCashInPaymentsReport; }
            set
            {
                if(_PrintMyCashInPaymentsReport != value)
                {
                    _PrintMyCashInPaymentsReport = value;
                    NotifyPropertyChanged("PrintMyCashInPaymentsReport");
                }
            }
        }

        /// <summary>
        /// Defaults to true by its initializer, since no constructor assignment covers it.
        /// </summary>
        bool _PrintMyCashInCreditNotesReport = true;
        [DataMember]
        public bool PrintMyCashInCreditNotesReport
        {
            get { return _PrintMyCashInCreditNotesReport; }
            set
            {
                if (_PrintMyCashInCreditNotesReport != value)
                {
                    _PrintMyCashInCreditNotesReport = value;
                    NotifyPropertyChanged("PrintMyCashInCreditNotesReport");
                }
            }
        }

        /// <summary>
        /// Has three states, true, false and null; null is the default and stays distinct from
        /// false, so code reading it must handle null separately.
        /// </summary>
        bool? _PrintMyCashInGiftCardsReport;
        [DataMember]
        public bool? PrintMyCashInGiftCardsReport
        {
            get { return _PrintMyCashInGiftCardsReport; }
            set
            {
                // Uses lifted bool? comparison: null to false counts as a change and notifies,
                // while null to null does not.
                if (_PrintMyCashInGiftCardsReport != value)
                {
                    _PrintMyCashInGiftCardsReport = value;
                    NotifyPropertyChanged("PrintMyCashInGiftCardsReport");
                }
            }
        }

        bool _PrintMyCashInAccountsReport = true;
        [DataMember]
        public bool PrintMyCashInAccountsReport
        {
            get { return _PrintMyCashInAccountsReport; }
            set
            {
                if (_PrintMyCashInAccountsReport != value)
                {
                    _PrintMyCashInAccountsReport = value;
                    NotifyPropertyChanged("PrintMyCashInAccountsReport");
                }
            }
        }

        /// <summary>
        /// Returns the serialized JSON rather than a readable summary.
        /// </summary>
        public override string ToString()
        {
            return Serialize(this);
        }
    }
}
