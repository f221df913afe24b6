/*
 * Bindable, serializable view of a gift card entry on a sales order line. It joins order facts
 * (receipt, report, document type, negative-order flags) with the card's extend data: dates,
 * status code, bar code and value. RemainindDays and OverallStatus are read-only and computed on
 * first read, then cached in private nullable fields. The ExtendEndDate and ExtendStatus setters
 * clear both caches and send notifications so bindings re-read them. IsObsolete reads
 * RemainindDays and OverallStatus reads IsObsolete, so all three change together.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class GiftCardSalesOrderDetail : BaseObject
    {
        [DataMember]
        public Guid SalesOrderDetailId { get; set; }
        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public string ReceiptNumber { get; set; }
        /// <summary>
        /// These order flags are plain auto-properties. Changing IsNegativeSalesOrder or
        /// IsNegativeSalesOrderCreated after OverallStatus has been read does not clear its cached
        /// value.
        /// </summary>
        [DataMember]
        public bool IsNegativeSalesOrder { get; set; }
        [DataMember]
        public bool IsNegativeSalesOrderCreated { get; set; }
        [DataMember]
        public bool IsSalesOrderCanceled { get; set; }
        [DataMember]
        public string SalesOrderDocumentType { get; set; }
        [DataMember]
        public string ReportNumber { get; set; }


        [DataMember]
        public string ProductCode { get; set; }


        [DataMember]
        public string AffectedGuestName { get; set; }

        [DataMember]
        public DateTime? ExtendStartDate { get; set; }

        private DateTime? _ExtendEndDate;
        [DataMember]
        public DateTime? ExtendEndDate
        {
            get
            {
                return _ExtendEndDate;
            }
            set
            {
                if (_ExtendEndDate != value)
                {
                    _ExtendEndDate = value;

                    NotifyPropertyChanged("ExtendEndDate");

                    // Clearing both caches makes the next read recompute them from the new end
                    // date. The notifications use the property names exactly as declared,
                    // RemainindDays included.
                    _RemainingDays = null;//reset
                    NotifyPropertyChanged("RemainindDays");
                    _OverallStatus = null;//reset
                    NotifyPropertyChanged("OverallStatus");
                }
            }
        }

        private DateTime? _ExtendClosedDate;
        [DataMember]
        public DateTime? ExtendClosedDate
        {
            get
            {
                return _ExtendClosedDate;
            }
            // ExtendClosedDate takes no part in either cached value, so it notifies only itself.
            set
            {
                if (_ExtendClosedDate != value)
                {
                    _ExtendClosedDate = value;

                    NotifyPropertyChanged("ExtendClosedDate");
                }
            }
        }


        [DataMember]
        public string ExtendConditionRef { get; set; }

        private int? _ExtendStatus;
        [DataMember]
        public int? ExtendStatus
        {
            get
            {
                return _ExtendStatus;
            }
            set
            {
                if (_ExtendStatus != value)
                {
                    _ExtendStatus = value;

                    NotifyPropertyChanged("ExtendStatus");

                    // ExtendStatus feeds OverallStatus directly, and RemainindDays is cleared as
                    // well, so both are recomputed on the next read.
                    _RemainingDays = null;//reset
                    NotifyPropertyChanged("RemainindDays");
                    _OverallStatus = null;//reset
                    NotifyPropertyChanged("OverallStatus");
                }
            }
        }

        /// <summary>
        /// Codes stored in ExtendStatus. ExtendStatus_Canceled (4) has no branch of its own in
        /// OverallStatus, and ExtendStatus_ToSales (99) maps to ToSales.
        /// </summary>
        public readonly static int ExtendStatus_Valid = 1;
        public readonly static int ExtendStatus_InvalidedManually = 2;
        public readonly static int ExtendStatus_Used = 3;
        public readonly static int ExtendStatus_Canceled = 4;
        public readonly static int ExtendStatus_ToSales = 99;
        /// <summary>
        /// Returns four codes in this order: Valid, Used, InvalidedManually and Canceled.
        /// ExtendStatus_ToSales is not included. A new array is built on each call, so a caller can
        /// modify it without affecting others.
        /// </summary>
        public static int[] GetExtendStatuses()
        {
            return new int[]{ExtendStatus_Valid,
                            ExtendStatus_Used,
                            ExtendStatus_InvalidedManually,
                            ExtendStatus_Canceled};
        }

        [DataMember]
        public string ExtendBarCode { get; set; }


        private decimal? _ExtendValue;
        [DataMember]
        public decimal? ExtendValue
        {
            get { return _ExtendValue; }
            set
            {
                if (_ExtendValue != value)
                {
                    _ExtendValue = value;
                    NotifyPropertyChanged("ExtendValue");
                }
            }
        }


        private string _Name;
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }



        private double _Qty = 0;
        [DataMember]
        public double Qty
        {
            get { return _Qty; }
            set
            {
                if (_Qty != value)
                {
                    _Qty = value;
                    NotifyPropertyChanged("Qty");
                }
            }
        }

        private decimal _UnitPrice = 0;
        [DataMember]
        public decimal UnitPrice
        {//HT unit
            get { return _UnitPrice; }
            set
            {
                if (_UnitPrice != value)
                {
                    _UnitPrice = value;
                    NotifyPropertyChanged("UnitPrice");
                }
            }
        }

        private decimal _SubTotal = 0;
        [DataMember]
        public decimal SubTotal
        {
            get { return _SubTotal; }
            set
            {
                if (_SubTotal != value)
                {
                    _SubTotal = value;
                    NotifyPropertyChanged("SubTotal");
                }
            }
        }

        private decimal _TotalDue = 0;
        [DataMember]
        public decimal TotalDue
        {
            get { return _TotalDue; }
            set
            {
                if (_TotalDue != value)
                {
                    _TotalDue = value;
                    NotifyPropertyChanged("TotalDue");
                }
            }
        }

        private int _xFlags = 0;
        [DataMember]
        public int xFlags
        {
            get { return _xFlags; }
            set
            {
                if (_xFlags != value)
                {
                    _xFlags = value;
                    NotifyPropertyChanged("xFlags");
                }
            }
        }


        /// <summary>
        /// Cache for RemainindDays; null means the value has not been computed yet.
        /// </summary>
        int? _RemainingDays = null;
        public int RemainindDays
        {
            get
            {
                if (_RemainingDays == null)
                {
                    // Counts days from today's midnight to ExtendEndDate; the int cast truncates
                    // toward zero, and a missing end date yields 0. An end date three days ahead
                    // at 18:00 gives 3.75, stored as 3; one yesterday at 12:00 gives -0.5, stored
                    // as 0. The value is fixed at first read and does not change at midnight until
                    // a setter clears it.
                    _RemainingDays = (int)((ExtendEndDate ?? DateTime.Now.Date) - DateTime.Now.Date).TotalDays;
                }

                return _RemainingDays.Value;
            }
        }

        public bool IsObsolete
        {
            get
            {
                // True for any end date earlier than tomorrow's midnight, and also when there is
                // no end date at all.
                return RemainindDays <= 0;
            }
        }

        /// <summary>
        /// Cache for OverallStatus; only the ExtendEndDate and ExtendStatus setters clear it.
        /// </summary>
        EGiftCardSalesOrderDetailStatus? _OverallStatus = null;
        public EGiftCardSalesOrderDetailStatus OverallStatus
        {
            get
            {
                if (_OverallStatus == null)
                {
                    // The checks run in a fixed priority. Negative-order flags win over any
                    // status, then the explicit ToSales, InvalidedManually and Used codes, and
                    // only then expiry, so an expired card marked Used stays Used. A Valid code on
                    // an expired card gives Obsolete. Any other code, including
                    // ExtendStatus_Canceled or null, gives Obsolete if the card has expired and
                    // Unknown if it has not.
                    if (IsNegativeSalesOrder || IsNegativeSalesOrderCreated)
                        _OverallStatus = EGiftCardSalesOrderDetailStatus.Canceled;
                    else
                    {
                        if (ExtendStatus == GiftCardSalesOrderDetail.ExtendStatus_ToSales)
                            _OverallStatus = EGiftCardSalesOrderDetailStatus.ToSales;
                        else if (ExtendStatus == GiftCardSalesOrderDetail.ExtendStatus_InvalidedManually)
                            _OverallStatus = EGiftCardSalesOrderDetailStatus.Invalided;
                        else if (ExtendStatus == GiftCardSalesOrderDetail.ExtendStatus_Used)
                            _OverallStatus = EGiftCardSalesOrderDetailStatus.Used;
                        else if(IsObsolete)
                            _OverallStatus = EGiftCardSalesOrderDetailStatus.Obsolete;
                        else if (ExtendStatus == GiftCardSalesOrderDetail.ExtendStatus_Valid)
                            _OverallStatus = EGiftCardSalesOrderDetailStatus.Valid;
                        else
                            _OverallStatus = EGiftCardSalesOrderDetailStatus.Unknown;
                    }
                }

                return _OverallStatus.Value;
            }
        }

    }

}
