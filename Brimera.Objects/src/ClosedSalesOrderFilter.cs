/*
 * Holds search criteria for closed sales orders: the creating and closing logins, the closing POS
 * machine, a cash drawer code, an order date range and a separate payment date range. Each setter
 * compares the incoming value with the stored one. It raises BaseObject's property-changed
 * notification only when the value differs, so bound views refresh without redundant events.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    public class ClosedSalesOrderFilter : BaseObject
    {
        /// <summary>
        /// All backing fields start null, which leaves every criterion unset.
        /// </summary>
        private string _CreateUserLogin;
        private string _ClosedUserLogin;
        private string _ClosedPosMachineName;
        private string _CashDrawerCode;
        /// <summary>
        /// Nullable dates let either end of a range stay open.
        /// </summary>
        private DateTime? _BeginDate;
        private DateTime? _EndDate;
        private DateTime? _PaymentBeginDate;
        private DateTime? _PaymentEndDate;

        [DataMember]
        public string CreateUserLogin
        {
            get
            {
                return _CreateUserLogin;
            }
            set
            {
                // String != compares by value, so assigning an equal but distinct string instance
                // raises no notification.
                if (_CreateUserLogin != value)
                {
                    _CreateUserLogin = value;
                    NotifyPropertyChanged(nameof(CreateUserLogin));
                }
            }
        }

        [DataMember]
        public string ClosedUserLogin
        {
            get
            {
                return _ClosedUserLogin;
            }
            set
            {
                if (_ClosedUserLogin != value)
                {
                    _ClosedUserLogin = value;
                    NotifyPropertyChanged(nameof(ClosedUserLogin));
                }
            }
        }

        [DataMember]
        public string ClosedPosMachineName
        {
            get
            {
                return _ClosedPosMachineName;
            }
            set
            {
                if (_ClosedPosMachineName != value)
                {
                    _ClosedPosMachineName = value;
                    NotifyPropertyChanged(nameof(ClosedPosMachineName));
                }
            }
        }

        [DataMember]
        public string CashDrawerCode
        {
            get
            {
                return _CashDrawerCode;
            }
            set
            {
                if (_CashDrawerCode != value)
                {
                    _CashDrawerCode = value;
                    NotifyPropertyChanged(nameof(CashDrawerCode));
                }
            }
        }

        [DataMember]
        public DateTime? BeginDate
        {
            get
            {
                return _BeginDate;
            }

            set
            {
                // Lifted nullable comparison treats null and null as equal, so clearing an
                // already-empty date is silent. Going from null to a date, or between two
                // different dates, notifies.
                if (_BeginDate != value)
                {
                    _BeginDate = value;
                    NotifyPropertyChanged(nameof(BeginDate));
                }
            }
        }

        [DataMember]
        public DateTime? EndDate
        {
            get
            {
                return _EndDate;
            }
            set
            {
                if (_EndDate != value)
                {
                    _EndDate = value;
                    NotifyPropertyChanged(nameof(EndDate));
                }
            }
        }

        /// <summary>
        /// The payment range is independent of BeginDate/EndDate. Nothing here checks that a begin
        /// date precedes its end date.
        /// </summary>
        [DataMember]
        public DateTime? PaymentBeginDate
        {
            get
            {
                return _PaymentBeginDate;
            }
            set
            {
                if (_PaymentBeginDate != value)
                {
                    _PaymentBeginDate = value;
                    NotifyPropertyChanged(nameof(PaymentBeginDate));
                }
            }
        }

        [DataMember]
        public DateTime? PaymentEndDate
        {
            get
            {
                return _PaymentEndDate;
            }
            set
            {
                if (_PaymentEndDate != value)
                {
                    _PaymentEndDate = value;
                    NotifyPropertyChanged(nameof(PaymentEndDate));
                }
            }
        }
    }
}
