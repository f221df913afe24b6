/*
 * Holds search criteria for inventory forms as a serializable data contract: name, sales order
 * number or id, reference, a creation date range, a document type and a status range. Every
 * criterion can be left null. Most setters call NotifyPropertyChanged only when the value actually
 * changes, while SalesOrderId and RefData are auto-properties that raise nothing.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class InventoryFormFilter : BaseObject
    {
        #region Fields
        private string _Name;
        private string _SalesOrderNumber;
        private DateTime? _BeginCreateDate;
        private DateTime? _EndCreateDate;
        private string _DocumentType;
        
        /// <summary>
        /// Nullable&lt;int&gt; is the same type as int?, and its != is lifted. Assigning null over
        /// null raises nothing, while going from null to 3, or from 3 to null, notifies.
        /// </summary>
        private Nullable<int> _MaxStatus;
        private Nullable<int> _MinStatus;
        #endregion
        #region Constructors
        public InventoryFormFilter()
        {
        }
        #endregion
        #region Properties
        /// <summary>
        /// Guid? so the id can stay unset as null.
        /// </summary>
        [DataMember]
        public Guid? SalesOrderId { get; set; }
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set { if (_Name != value) { _Name = value; NotifyPropertyChanged("Name"); } }
        }
        [DataMember]
        public string SalesOrderNumber
        {
            get { return _SalesOrderNumber; }
            set { if (_SalesOrderNumber != value) { _SalesOrderNumber = value; NotifyPropertyChanged("SalesOrderNumber"); } }
        }
        [DataMember]
        public string RefData { get; set; }
        [DataMember]
        public DateTime? BeginCreateDate
        {
            get { return _BeginCreateDate; }
            set { if (_BeginCreateDate != value) { _BeginCreateDate = value; NotifyPropertyChanged("BeginCreateDate"); } }
        }
        [DataMember]
        public DateTime? EndCreateDate
        {
            get { return _EndCreateDate; }
            set { if (_EndCreateDate != value) { _EndCreateDate = value; NotifyPropertyChanged("EndCreateDate"); } }
        }
        [DataMember]
        public string DocumentType
        {
            get { return _DocumentType; }
            set { if (_DocumentType != value) { _DocumentType = value; NotifyPropertyChanged("DocumentType"); } }
        }
        [DataMember]
        public Nullable<int> MaxStatus
        {
            get { return _MaxStatus; }
            set { if (_MaxStatus != value) { _MaxStatus = value; NotifyPropertyChanged("MaxStatus"); } }
        }
        [DataMember]
        public Nullable<int> MinStatus
        {
            get { return _MinStatus; }
            set { if (_MinStatus != value) { _MinStatus = value; NotifyPropertyChanged("MinStatus"); } }
        }
        #endregion
    }
}
