/*
 * Represents one open customer order row, with serialized order, customer, amount, deposit and
 * cancellation data. It also has derived members that are not serialized: preparation caption and
 * readiness come from OpenCustomerOrderPreparation, and the payment state comes from
 * OpenCustomerOrderPaymentStates using Deposits and Net. The other derived members are a deposit
 * invoice caption and date tests against a today value passed in by the caller. IsChecked is a
 * selection flag that is not serialized and raises a change notification.
 */
using System;

#region using graph, states...


using Brimera.ApplicationObjects;

#endregion using graph, states...

namespace Brimera.Objects
{
    public class OpenCustomerOrderListItem : BaseObject
    {
        /// <summary>
        /// This is the age threshold in days that IsOld uses.
        /// </summary>
        public const int OldAfterDays = 30;

        /// <summary>
        /// This is the backing field for IsChecked, and it has no DataMember attribute.
        /// </summary>
        private bool _IsChecked;

        [System.Runtime.Serialization.DataMember]
        public Guid SalesOrderId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string OrderName { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string DocumentType { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime? CreateDate { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime? PlanificationDate { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string CustomerLogin { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string CustomerName { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Comment { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Gross { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Deposits { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Net { get; set; }

        /// <summary>Deposit invoice numbers billed on this order.</summary>
        [System.Runtime.Serialization.DataMember]
        public string DepositInvoiceNumbers { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal PaymentsWithoutTicket { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime? CanceledDate { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string CancelReason { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string DepositHistory { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int? PreparationStatus { get; set; }

        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                // Setting the same value returns early, so no notification is raised for a value
                // that did not change.
                if (_IsChecked == value)
                {
                    return;
                }
                _IsChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }

        public string PreparationCaption
        {
            get
            {
                return OpenCustomerOrderPreparation.GetCaption(PreparationStatus);
            }
        }

        public bool IsReady
        {
            get
            {
                return OpenCustomerOrderPreparation.IsReady(PreparationStatus);
            }
        }

        public bool IsToPrepare
        {
            get
            {
                // A null status gives false here, whatever IsReady returns for null.
                return PreparationStatus.HasValue && !IsReady;
            }
        }

        public string PaymentState
        {
            get
            {
                return OpenCustomerOrderPaymentStates.Get(Deposits, Net);
            }
        }

        public bool HasDeposit
        {
            get
            {
                // The test is strictly positive, so zero or negative deposits count as no deposit.
                return Deposits > 0M;
            }
        }

        public string DepositInvoiceCaption
        {
            get
            {
                // The caption is empty without a deposit, "NON" with a deposit but no invoice
                // numbers, and "OUI " plus the numbers otherwise.
                if (!HasDeposit)
                {
                    return "";
                }
                if (string.IsNullOrEmpty(DepositInvoiceNumbers))
                {
                    return "NON";
                }
                return "OUI " + DepositInvoiceNumbers;
            }
        }

        public bool IsToday(DateTime today)
        {
            if (!PlanificationDate.HasValue)
            {
                return false;
            }
            // Only the calendar dates are compared, so any time on the same day matches. A missing
            // planning date is never today and never past.
            return PlanificationDate.Value.Date == today.Date;
        }

        public bool IsPast(DateTime today)
        {
            if (!PlanificationDate.HasValue)
            {
                return false;
            }
            return PlanificationDate.Value.Date < today.Date;
        }

        public bool IsOld(DateTime today)
        {
            // The planning date takes priority, and the creation date is used only when there is
            // no planning date. If both are null, the order is not old.
            DateTime? referenceDate = PlanificationDate ?? CreateDate;
            // The cutoff is midnight 30 days before today's date, but the reference date keeps its
            // time. A reference exactly at that midnight is not old, and one a minute earlier is.
            DateTime oldAfter = today.Date.AddDays(-OldAfterDays);
            return referenceDate.HasValue && referenceDate.Value < oldAfter;
        }
    }
}
