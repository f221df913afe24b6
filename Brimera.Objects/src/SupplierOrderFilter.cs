/*
 * Query criteria for supplier orders: a Guid, text fields, a create-date range, a document type
 * and a status range. Every criterion is nullable or a reference type, so a new filter holds null
 * throughout. SalesOrderId and RefData are plain auto-properties, while the rest call
 * NotifyPropertyChanged only when their value changes.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SupplierOrderFilter : BaseObject
    {
        public SupplierOrderFilter()
        {
        }

        #region "Properties"

        // Filter SalesOrderId
        [DataMember]
        public Guid? SalesOrderId { get; set; }

        // Filter Name
        private string _Name;
        /// <summary>
        /// String criteria compare ordinally, so a change of case alone counts as a new value and
        /// notifies.
        /// </summary>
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

        // Filter SalesOrderNumber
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

        // Filter RefData
        [DataMember]
        public string RefData { get; set; }

        // Filter BeginCreateDate
        private DateTime? _BeginCreateDate;
        /// <summary>
        /// Nullable setters use lifted comparison, so null to a value is a change, and dates
        /// compare by ticks only.
        /// </summary>
        [DataMember]
        public DateTime? BeginCreateDate
        {
            get { return _BeginCreateDate; }
            set
            {
                if (_BeginCreateDate != value)
                {
                    _BeginCreateDate = value;
                    NotifyPropertyChanged("BeginCreateDate");
                }
            }
        }

        // Filter EndCreateDate
        private DateTime? _EndCreateDate;
        /// <summary>
        /// Stored as given; nothing here checks it against BeginCreateDate.
        /// </summary>
        [DataMember]
        public DateTime? EndCreateDate
        {
            get { return _EndCreateDate; }
            set
            {
                if (_EndCreateDate != value)
                {
                    _EndCreateDate = value;
                    NotifyPropertyChanged("EndCreateDate");
                }
            }
        }

        // Filter DocumentType
        private string _DocumentType;
        [DataMember]
        public string DocumentType
        {
            get { return _DocumentType; }
            set
            {
                if (_DocumentType != value)
                {
                    _DocumentType = value;
                    NotifyPropertyChanged("DocumentType");
                }
            }
        }

        // Filter MaxStatus
        private int? _MaxStatus;
        /// <summary>
        /// MinStatus and MaxStatus are independent: nothing here checks that MinStatus is at most
        /// MaxStatus, and 0 counts as different from null.
        /// </summary>
        [DataMember]
        public int? MaxStatus
        {
            get { return _MaxStatus; }
            set
            {
                if (_MaxStatus != value)
                {
                    _MaxStatus = value;
                    NotifyPropertyChanged("MaxStatus");
                }
            }
        }

        // Filter MinStatus
        private int? _MinStatus;
        [DataMember]
        public int? MinStatus
        {
            get { return _MinStatus; }
            set
            {
                if (_MinStatus != value)
                {
                    _MinStatus = value;
                    NotifyPropertyChanged("MinStatus");
                }
            }
        }
        #endregion
    }
}
