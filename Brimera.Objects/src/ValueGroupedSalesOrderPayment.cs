/*
 * Holds one group of payments with the same value as a serializable data contract that raises
 * property-change notifications. Each stored property's setter assigns and notifies only when the
 * new value differs from the current one. Setting TipValue or FinalExcessValue also notifies
 * InitialExcessValue, which is computed from both on every read. Label and TotalValue are also
 * computed on each read, from Type and from Qty and Value. No method depends on another being
 * called first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	/// <summary>
	/// Payments grouped by value, carrying a date, operation details and tip and excess amounts for
	/// each group.
	/// </summary>
	[DataContractAttribute()]
	public class ValueGroupedSalesOrderPayment : BaseObject
	{
        private DateTime _Date;
        [DataMemberAttribute()]
        public DateTime Date
        {
            get { return _Date; }
            set
            {
                // The inequality check means that assigning the same date again raises no
                // notification.
                if (_Date != value)
                {
                    _Date = value;
                    NotifyPropertyChanged("Date");
                }
            }
        }

		private string _Type;
		[DataMemberAttribute()]
		public string Type
        {
            get { return _Type; }
			set
            {
				if(_Type != value)
                {
					_Type = value;
					NotifyPropertyChanged("Type");
				}
			}
		}
        /// <summary>
        /// Label is not a data member, so it is not serialized and is rebuilt from Type on every
        /// read; the Type setter notifies only "Type", so listeners get no separate "Label"
        /// notification.
        /// </summary>
        public string Label
        {
            get
            {
                return PaymentType.GetPaymentTypeLabel(Type);
            }
        }

		private string _BarCode;
		[DataMemberAttribute()]
		public string BarCode
        {
            get { return _BarCode; }
			set
            {
				if(_BarCode != value)
                {
					_BarCode = value;
					NotifyPropertyChanged("BarCode");
				}
			}
		}

        private string _OperationType;
        [DataMemberAttribute()]
        public string OperationType
        {
            get { return _OperationType; }
            set
            {
                if (_OperationType != value)
                {
                    _OperationType = value;
                    NotifyPropertyChanged("OperationType");
                }
            }
        }

        /// <summary>
        /// The value is kept and notified as given; nothing in this class interprets it.
        /// </summary>
        private string _AdditionalInfo;
		[DataMemberAttribute()]
		public string AdditionalInfo
        {
            get { return _AdditionalInfo; }
			set
            {
				if(_AdditionalInfo != value)
                {
					_AdditionalInfo = value;
					NotifyPropertyChanged("AdditionalInfo");
				}
			}
		}

        private string _TransactionReceiptCmds;
        [DataMemberAttribute()]
        public string TransactionReceiptCmds
        {
            get { return _TransactionReceiptCmds; }
            set
            {
                if (_TransactionReceiptCmds != value)
                {
                    _TransactionReceiptCmds = value;
                    NotifyPropertyChanged("TransactionReceiptCmds");
                }
            }
        }

        private decimal _Value;
		[DataMemberAttribute()]
		public decimal Value
        {
            get { return _Value; }
			set
            {
				if(_Value != value)
                {
					_Value = value;
					NotifyPropertyChanged("Value");
				}
			}
		}
		
        /// <summary>
        /// Qty is an int and is converted to decimal only inside TotalValue.
        /// </summary>
        private int _Qty;
		[DataMemberAttribute()]
		public int Qty
        {
            get { return _Qty; }
			set
            {
				if(_Qty != value)
                {
					_Qty = value;
					NotifyPropertyChanged("Qty");
				}
			}
		}

        private decimal? _TipValue;
        [DataMemberAttribute()]
        public decimal? TipValue
        {
            get { return _TipValue; }
            set
            {
                if (_TipValue != value)
                {
                    _TipValue = value;
                    NotifyPropertyChanged("TipValue");
                    // Raised so that bindings on the excess values refresh when the tip changes.
                    NotifyPropertyChanged("FinalExcessValue");
                    NotifyPropertyChanged("InitialExcessValue");
                }
            }
        }

        /// <summary>
        /// FinalExcessValue is the base of InitialExcessValue; while it is null, InitialExcessValue
        /// stays null whatever the tip is.
        /// </summary>
        private decimal? _FinalExcessValue;
        [DataMemberAttribute()]
        public decimal? FinalExcessValue
        {
            get { return _FinalExcessValue; }
            set
            {
                if (_FinalExcessValue != value)
                {
                    // Both notifications follow the assignment, so listeners that read
                    // InitialExcessValue see the new excess.
                    _FinalExcessValue = value;
                    NotifyPropertyChanged("FinalExcessValue");
                    NotifyPropertyChanged("InitialExcessValue");
                }
            }
        }

        public decimal? InitialExcessValue
        {
            // Here the tip is added to the final excess, for example final 5 and tip 2 give 7.
            // Null when no final excess is set.
            get { return FinalExcessValue.HasValue ? FinalExcessValue.Value + TipValue.GetValueOrDefault() : null; }
        }

        /// <summary>
        /// Qty times Value only; the tip is not included.
        /// </summary>
        public decimal TotalValue
        {
            // Converting an int to decimal is exact, so the product keeps the decimal precision of
            // Value. For example, Qty 3 and Value 2.50 give 7.50. A negative Qty gives a negative
            // total.
            get { return Convert.ToDecimal(_Qty) * Value; }
        }
	}
}
