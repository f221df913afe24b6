/*
 * Serializable adjective line tied to a sales order detail through SalesOrderDetailId. The
 * constructor stamps xModifiedDate with the current time, so a freshly built instance always
 * carries a date. Name, Qty, Index and IsCancelled raise a change notification through BaseObject
 * only when their value changes. The id and date properties notify nothing.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderDetailAdjective: BaseObject
    {
        /// <summary>
        /// DateTime.Now is local time. A DataContractSerializer does not run constructors, so a
        /// deserialized instance takes xModifiedDate from the data instead.
        /// </summary>
        public SalesOrderDetailAdjective()
        {
            this.xModifiedDate = DateTime.Now;
        }


        [DataMember]
        public Guid SalesOrderDetailId { get; set; }

        [DataMember]
        public DateTime xModifiedDate { get; set; }

        [DataMember]
        public Guid SalesOrderDetailAdjectiveId { get; set; }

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
                    this.NotifyPropertyChanged("Name");
                }
            }
        }
        
        /// <summary>
        /// Qty is a whole number here, unlike the double quantities on details; callers that sum it
        /// with detail quantities widen it.
        /// </summary>
        private int _Qty;
        [DataMember]
        public int Qty
        {
            get
            {
                return _Qty;
            }
            set
            {
                if (_Qty != value)
                {
                    _Qty = value;
                    this.NotifyPropertyChanged("Qty");
                }
            }
        }
        
        private int _Index;
        [DataMember]
        public int Index
        {
            get
            {
                return _Index;
            }
            set
            {
                if (_Index != value)
                {
                    _Index = value;
                    this.NotifyPropertyChanged("Index");
                }
            }
        }
        
        private bool _IsCancelled;
        [DataMember]
        public bool IsCancelled
        {
            get
            {
                return _IsCancelled;
            }
            set
            {
                if (_IsCancelled != value)
                {
                    _IsCancelled = value;
                    this.NotifyPropertyChanged("IsCancelled");
                }
            }
        }

        /// <summary>
        /// Static, so it is not part of an instance's data contract and is never serialized with
        /// one.
        /// </summary>
        public static readonly string FilePrefix = "SODA";
    }
}
