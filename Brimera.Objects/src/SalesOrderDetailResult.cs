/*
 * Result and view containers for sales order details. SalesOrderDetailEditResult and
 * SalesOrderDetailResult carry an order, its root detail and the affected details back to a
 * caller, and SalesOrderDetailsPerProductIdResult groups details under a product id.
 * SalesOrderDetailsPerProductCollection is a bindable grouping whose total quantity is computed on
 * each read. That total is announced only when RaiseProductQtyChanged is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderDetailEditResult
    {
        [DataMember]
        public SalesOrder SalesOrder { get; set; }
        [DataMember]
        public SalesOrderDetail RootSalesOrderDetail { get; set; }
        [DataMember]
        public SalesOrderDetail[] SalesOrderDetails { get; set; }
        /// <summary>
        /// A plain message field; its presence is how a caller can tell a failed edit here.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }
    }

    [DataContract]
    public class SalesOrderDetailsPerProductIdResult
    {
        /// <summary>
        /// The list is created for code that builds the result in memory. A DataContractSerializer
        /// skips constructors, so after deserialization the list comes only from the data.
        /// </summary>
        public SalesOrderDetailsPerProductIdResult()
        {
            this.SalesOrderDetails = new List<SalesOrderDetail>();
        }
        [DataMember]
        public Guid ProductId { get; set; }
        [DataMember]
        public List<SalesOrderDetail> SalesOrderDetails { get; set; }
    }

    public class  SalesOrderDetailsPerProductCollection : BaseObject
    {
        public SalesOrderDetailsPerProductCollection()
        {
            this.SalesOrderDetails = new ObservableCollection<SalesOrderDetail>();
        }
        public Product Product { get; set; }
        public ObservableCollection<SalesOrderDetail> SalesOrderDetails { get;set;}
        /// <summary>
        /// Follows Product, but setting Product raises no notification for it; it is null when
        /// Product is null.
        /// </summary>
        public string ProductName
        {
            get
            {
                return this.Product?.Name;
            }
        }
        /// <summary>
        /// ProductQty is computed and raises nothing on its own, so this must be called after
        /// details are added or removed, or their quantities change.
        /// </summary>
        public void RaiseProductQtyChanged()
        {
            this.NotifyPropertyChanged("ProductQty");
        }
        /// <summary>
        /// Null, not zero, when there are no details. For example, two details of Qty 2 and 1.5
        /// give 3.5.
        /// </summary>
        public double? ProductQty {
            get
            {
                if (this.SalesOrderDetails == null || this.SalesOrderDetails.Count == 0)
                {
                    return null;
                }
                return this.SalesOrderDetails.Select(it => it.Qty).DefaultIfEmpty(0).Sum();
            }
        }
    }

    [DataContract]
    public class SalesOrderDetailResult
    {
        [DataMember]
        public SalesOrder SalesOrder { get; set; }
        [DataMember]
        public SalesOrderDetail RootSalesOrderDetail { get; set; }
        [DataMember]
        public SalesOrderDetail SalesOrderDetail { get; set; }
        [DataMember]
        public CustomerOption CustomerOption { get; set; }
        [DataMember]
        public SalesOrderDetail DiscountVoucherSalesOrderDetail { get; set; }
        [DataMember]
        public Customer Customer { get; set; }
    }
}
