/*
 * Carries a date range and a loss-reason text used as criteria for lost sales order detail lines.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class LostSalesOrderDetailFilter : BaseObject
    {
        public LostSalesOrderDetailFilter()
        {
        }

        /// <summary>
        /// Holds DateTime.MinValue until it is set; the same holds for the end date.
        /// </summary>
        private DateTime _BeginDate;
        [DataMember]
        public DateTime BeginDate
        {
            get
            {
                return _BeginDate;
            }
            set
            {
                if (_BeginDate != value)
                {
                    _BeginDate = value;
                    NotifyPropertyChanged("BeginDate");
                }
            }
        }

        private DateTime _EndDate;
        [DataMember]
        public DateTime EndDate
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
                    NotifyPropertyChanged("EndDate");
                }
            }
        }

        /// <summary>
        /// Unlike the two dates, this is an auto-property and raises no change notification when
        /// set.
        /// </summary>
        [DataMember]
        public string LostReason { get; set; }
    }
}
