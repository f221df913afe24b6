/*
 * Holds one inventory form's header as a serializable data contract: identity, reference numbers,
 * totals, line counts, and who created, closed or edited it on which machine. Most properties are
 * backed by private fields, and their setters call NotifyPropertyChanged only when the new value
 * differs from the stored one. SalesOrderId, xModifiedDate, DocumentType, CreateDate,
 * BeginEditDate and EditUserLogin are plain auto-properties that raise nothing. OrderStatusLabel
 * and Title carry no DataMember, so the data contract serializer skips them, and they are computed
 * from other properties on each read.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class InventoryForm : BaseObject
    {
        #region Fields
        /// <summary>
        /// Backing fields for the notifying properties; within this class they are assigned only
        /// inside their matching setters.
        /// </summary>
        private string _Name;
        private string _Information;
        private string _SalesOrderNumber;
        private string _RefData;
        private DateTime? _ClosedDate;
        private DateTime? _ArchivedDate;
        private decimal _SubTotal;
        private decimal _TaxAmount;
        private decimal _TotalDue;
        private decimal _TotalDueWoTax;
        private int _LineCount;
        /// <summary>
        /// A double, so it can hold fractional values such as 2.5, unlike the int LineCount above.
        /// </summary>
        private double _TotalCount;
        private string _CreateUserLogin;
        private string _CreatePosMachineName;
        private string _ClosedUserLogin;
        private string _ClosedPosMachineName;
        private string _EditPosMachineName;
        private int _OrderStatus;
        private DateTime _OrderDate;
        private DateTime? _ReservedDate;
        #endregion
        #region Constructors
        public InventoryForm()
        {
        }
        #endregion
        #region Properties
        [DataMember]
        public Guid SalesOrderId { get; set; }
        /// <summary>
        /// Plain auto-property, so assignments raise no change notification, unlike the
        /// field-backed properties.
        /// </summary>
        [DataMember]
        public  DateTime xModifiedDate { get; set; }
        [DataMember]
        public string Name
        {
            get { return _Name; }
            // The string != operator is ordinal and case-sensitive. Changing "abc" to "ABC"
            // notifies, while assigning an equal string, or null over null, does not.
            set { if (_Name != value) { _Name = value; NotifyPropertyChanged("Name"); } }
        }
        [DataMember]
        public string Information
        {
            get { return _Information; }
            set { if (_Information != value) { _Information = value; NotifyPropertyChanged("Information"); } }
        }
        [DataMember]
        public string SalesOrderNumber
        {
            get { return _SalesOrderNumber; }
            set { if (_SalesOrderNumber != value) { _SalesOrderNumber = value; NotifyPropertyChanged("SalesOrderNumber"); } }
        }
        [DataMember]
        public string DocumentType { get; set; }
        [DataMember]
        public string RefData
        {
            get { return _RefData; }
            set { if (_RefData != value) { _RefData = value; NotifyPropertyChanged("RefData"); } }
        }
        [DataMember]
        public DateTime? ClosedDate
        {
            get { return _ClosedDate; }
            // Lifted comparison on DateTime?. Null against null counts as equal and raises
            // nothing, while null to a value, or a value back to null, notifies.
            set { if (_ClosedDate != value) { _ClosedDate = value; NotifyPropertyChanged("ClosedDate"); } }
        }
        [DataMember]
        public DateTime? ArchivedDate
        {
            get { return _ArchivedDate; }
            set { if (_ArchivedDate != value) { _ArchivedDate = value; NotifyPropertyChanged("ArchivedDate"); } }
        }
        [DataMember]
        public decimal SubTotal
        {
            get { return _SubTotal; }
            // Decimal equality ignores scale. Assigning 1.00m over 1.0m counts as no change,
            // raises nothing, and keeps the stored 1.0m.
            set { if (_SubTotal != value) { _SubTotal = value; NotifyPropertyChanged("SubTotal"); } }
        }
        [DataMember]
        public decimal TaxAmount
        {
            get { return _TaxAmount; }
            set { if (_TaxAmount != value) { _TaxAmount = value; NotifyPropertyChanged("TaxAmount"); } }
        }
        [DataMember]
        public decimal TotalDue
        {
            get { return _TotalDue; }
            set { if (_TotalDue != value) { _TotalDue = value; NotifyPropertyChanged("TotalDue"); } }
        }
        [DataMember]
        public decimal TotalDueWoTax
        {
            get { return _TotalDueWoTax; }
            set { if (_TotalDueWoTax != value) { _TotalDueWoTax = value; NotifyPropertyChanged("TotalDueWoTax"); } }
        }
        [DataMember]
        public int LineCount
        {
            get { return _LineCount; }
            set { if (_LineCount != value) { _LineCount = value; NotifyPropertyChanged("LineCount"); } }
        }
        [DataMember]
        public double TotalCount
        {
            get { return _TotalCount; }
            // NaN never equals itself, so assigning NaN over a stored NaN still notifies every
            // time.
            set { if (_TotalCount != value) { _TotalCount = value; NotifyPropertyChanged("TotalCount"); } }
        }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public string CreateUserLogin
        {
            get { return _CreateUserLogin; }
            set { if (_CreateUserLogin != value) { _CreateUserLogin = value; NotifyPropertyChanged("CreateUserLogin"); } }
        }
        [DataMember]
        public string CreatePosMachineName
        {
            get { return _CreatePosMachineName; }
            set { if (_CreatePosMachineName != value) { _CreatePosMachineName = value; NotifyPropertyChanged("CreatePosMachineName"); } }
        }
        [DataMember]
        public string ClosedUserLogin
        {
            get { return _ClosedUserLogin; }
            set { if (_ClosedUserLogin != value) { _ClosedUserLogin = value; NotifyPropertyChanged("ClosedUserLogin"); } }
        }
        [DataMember]
        public string ClosedPosMachineName
        {
            get { return _ClosedPosMachineName; }
            set { if (_ClosedPosMachineName != value) { _ClosedPosMachineName = value; NotifyPropertyChanged("ClosedPosMachineName"); } }
        }
        [DataMember]
        public DateTime? BeginEditDate { get; set; }
        [DataMember]
        public string EditPosMachineName
        {
            get { return _EditPosMachineName; }
            set { if (_EditPosMachineName != value) { _EditPosMachineName = value; NotifyPropertyChanged("EditPosMachineName"); } }
        }
        [DataMember]
        public string EditUserLogin { get; set; }
        [DataMember]
        public int OrderStatus
        {
            get { return _OrderStatus; }
            set { if (_OrderStatus != value) { _OrderStatus = value; NotifyPropertyChanged("OrderStatus"); } }
        }
        [DataMember]
        public DateTime OrderDate
        {
            get { return _OrderDate; }
            // DateTime equality compares ticks and ignores Kind, so a Utc value and a Local value
            // with the same ticks count as unchanged.
            set { if (_OrderDate != value) { _OrderDate = value; NotifyPropertyChanged("OrderDate"); } }
        }
        public string OrderStatusLabel
        {
            // Computed on each read from OrderStatus through OrderStatuses.GetInventoryFormLabel.
            // Setting OrderStatus notifies only under "OrderStatus", not under this name.
            get { return OrderStatuses.GetInventoryFormLabel(OrderStatus); }
        }
        [DataMember]
        public DateTime? ReservedDate
        {
            get { return _ReservedDate; }
            set { if (_ReservedDate != value) { _ReservedDate = value; NotifyPropertyChanged("ReservedDate"); } }
        }
        public string Title
        {
            // Joins three fields with hyphens, and null parts become empty. RefData "R1", a null
            // SalesOrderNumber and Name "N" give "R1--N". Changing any of these parts raises no
            // notification under this name.
            get { return $"{RefData}-{SalesOrderNumber}-{Name}"; }
        }
        #endregion
    }
}
