/*
 * Carries one supplier order or receipt record between service and client, keyed by SalesOrderId.
 * Most properties store a private field and call NotifyPropertyChanged with their own name, but
 * only when the new value differs. SalesOrderId, xModifiedDate, DocumentType, CreateDate,
 * BeginEditDate and EditUserLogin are plain auto-properties that raise nothing. OrderStatusLabel
 * is not stored: it is computed from DocumentType and OrderStatus on every read, and the
 * OrderStatus setter announces it.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SupplierOrder : BaseObject
    {
        /// <summary>
        /// Sets nothing, so strings and nullable dates start as null and numbers and the status
        /// start at 0. OrderDate and CreateDate start at DateTime.MinValue and SalesOrderId at
        /// Guid.Empty.
        /// </summary>
        public SupplierOrder()
        {
        }

        #region "Properties"

        // Important ! => (SalesOrderId est le GUID de la table dbo.SalesOrder car la table de commande fournisseur SvcSupplierOrder se base 100% sur la table de pré-facture SalesOrder)
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public DateTime xModifiedDate { get; set; }

        /// <summary>
        /// String setters compare with ordinal, case-sensitive !=. Changing "abc" to "ABC" stores
        /// the value and notifies, while assigning the same text does nothing.
        /// </summary>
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

        private string _Information;
        [DataMember]
        public string Information
        {
            get { return _Information; }
            set
            {
                if (_Information != value)
                {
                    _Information = value;
                    NotifyPropertyChanged("Information");
                }
            }
        }

        private string _SalesOrderNumber;
        [DataMember]
        public string SalesOrderNumber
        {
            get { return _SalesOrderNumber; }
            set
            {
                if (_SalesOrderNumber != value)
                {
                    _SalesOrderNumber = value;
                    NotifyPropertyChanged("SalesOrderNumber");
                }
            }
        }

        /// <summary>
        /// Decides which OrderStatuses method OrderStatusLabel calls. It raises no notification of
        /// its own, so the label is re-announced only from OrderStatus.
        /// </summary>
        [DataMember]
        public string DocumentType { get; set; }

        private string _RefData;
        [DataMember]
        public string RefData
        {
            get { return _RefData; }
            set
            {
                if (_RefData != value)
                {
                    _RefData = value;
                    NotifyPropertyChanged("RefData");
                }
            }
        }

        /// <summary>
        /// Nullable date setters use lifted !=, so going from null to a date, or from a date to
        /// null, counts as a change. Two dates compare by ticks only, so a value that differs only
        /// in DateTimeKind is not stored.
        /// </summary>
        private DateTime? _ClosedDate;
        [DataMember]
        public DateTime? ClosedDate
        {
            get { return _ClosedDate; }
            set
            {
                if (_ClosedDate != value)
                {
                    _ClosedDate = value;
                    NotifyPropertyChanged("ClosedDate");
                }
            }
        }

        private DateTime? _ArchivedDate;
        [DataMember]
        public DateTime? ArchivedDate
        {
            get { return _ArchivedDate; }
            set
            {
                if (_ArchivedDate != value)
                {
                    _ArchivedDate = value;
                    NotifyPropertyChanged("ArchivedDate");
                }
            }
        }

        /// <summary>
        /// Decimal != ignores trailing zeros, so setting 1.00 after 1.0 counts as equal: the field
        /// keeps 1.0 and no notification is raised. TaxAmount, TotalDue and TotalDueWoTax behave
        /// the same way.
        /// </summary>
        private decimal _SubTotal;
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

        private decimal _TaxAmount;
        [DataMember]
        public decimal TaxAmount
        {
            get { return _TaxAmount; }
            set
            {
                if (_TaxAmount != value)
                {
                    _TaxAmount = value;
                    NotifyPropertyChanged("TaxAmount");
                }
            }
        }

        private decimal _TotalDue;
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

        private decimal _TotalDueWoTax;
        [DataMember]
        public decimal TotalDueWoTax
        {
            get { return _TotalDueWoTax; }
            set
            {
                if (_TotalDueWoTax != value)
                {
                    _TotalDueWoTax = value;
                    NotifyPropertyChanged("TotalDueWoTax");
                }
            }
        }

        [DataMember]
        public DateTime CreateDate { get; set; }

        private string _CreateUserLogin;
        [DataMember]
        public string CreateUserLogin
        {
            get { return _CreateUserLogin; }
            set
            {
                if (_CreateUserLogin != value)
                {
                    _CreateUserLogin = value;
                    NotifyPropertyChanged("CreateUserLogin");
                }
            }
        }

        private string _CreatePosMachineName;
        [DataMember]
        public string CreatePosMachineName
        {
            get { return _CreatePosMachineName; }
            set
            {
                if (_CreatePosMachineName != value)
                {
                    _CreatePosMachineName = value;
                    NotifyPropertyChanged("CreatePosMachineName");
                }
            }
        }

        private string _ClosedUserLogin;
        [DataMember]
        public string ClosedUserLogin
        {
            get { return _ClosedUserLogin; }
            set
            {
                if (_ClosedUserLogin != value)
                {
                    _ClosedUserLogin = value;
                    NotifyPropertyChanged("ClosedUserLogin");
                }
            }
        }

        private string _ClosedPosMachineName;
        [DataMember]
        public string ClosedPosMachineName
        {
            get { return _ClosedPosMachineName; }
            set
            {
                if (_ClosedPosMachineName != value)
                {
                    _ClosedPosMachineName = value;
                    NotifyPropertyChanged("ClosedPosMachineName");
                }
            }
        }

        [DataMember]
        public DateTime? BeginEditDate { get; set; }

        private string _EditPosMachineName;
        [DataMember]
        public string EditPosMachineName
        {
            get { return _EditPosMachineName; }
            set
            {
                if (_EditPosMachineName != value)
                {
                    _EditPosMachineName = value;
                    NotifyPropertyChanged("EditPosMachineName");
                }
            }
        }

        [DataMember]
        public string EditUserLogin { get; set; }

        /// <summary>
        /// The raw status number, whose label depends on DocumentType through OrderStatusLabel.
        /// That is why the setter announces OrderStatusLabel as well.
        /// </summary>
        private int _OrderStatus;
        [DataMember]
        public int OrderStatus
        {
            get { return _OrderStatus; }
            set
            {
                if (_OrderStatus != value)
                {
                    _OrderStatus = value;
                    NotifyPropertyChanged("OrderStatus");
                    NotifyPropertyChanged("OrderStatusLabel");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so OrderDate holds DateTime.MinValue until it is set, and it compares by
        /// ticks like the nullable dates.
        /// </summary>
        private DateTime _OrderDate;
        [DataMember]
        public DateTime OrderDate
        {
            get { return _OrderDate; }
            set
            {
                if (_OrderDate != value)
                {
                    _OrderDate = value;
                    NotifyPropertyChanged("OrderDate");
                }
            }
        }

        /// <summary>
        /// An exact, case-sensitive match on "Commande fournisseur" uses OrderStatuses.GetLabel,
        /// and any other DocumentType, including null or "commande fournisseur", uses
        /// GetReceiptLabel. It has no DataMember, so it is left out of the data contract.
        /// </summary>
        public string OrderStatusLabel
        {
            get
            {
                return this.DocumentType == "Commande fournisseur" ? OrderStatuses.GetLabel(this.OrderStatus) : OrderStatuses.GetReceiptLabel(this.OrderStatus);
            }
        }

        /// <summary>
        /// PlanificationDate and ReservedDate follow the same nullable-date comparison as
        /// ClosedDate.
        /// </summary>
        private DateTime? _PlanificationDate;
        [DataMember]
        public DateTime? PlanificationDate
        {
            get { return _PlanificationDate; }
            set
            {
                if (_PlanificationDate != value)
                {
                    _PlanificationDate = value;
                    NotifyPropertyChanged("PlanificationDate");
                }
            }
        }

        private DateTime? _ReservedDate;
        [DataMember]
        public DateTime? ReservedDate
        {
            get { return _ReservedDate; }
            set
            {
                if (_ReservedDate != value)
                {
                    _ReservedDate = value;
                    NotifyPropertyChanged("ReservedDate");
                }
            }
        }

        #endregion
    }
}
