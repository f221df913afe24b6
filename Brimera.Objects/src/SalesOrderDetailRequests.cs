/*
 * Data contracts sent to request one change on a single sales order detail: price, discount, free
 * quantity, shipped state, product swap, separation and splits. Each names its target by
 * SalesOrderDetailId and carries the POS machine name. All but the price and discount requests
 * also carry a user login. The classes hold data only and validate nothing.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// UnitPrice is a decimal amount, and no user login travels with this request.
    /// </summary>
    [DataContract]
    public class SetSalesOrderDetailPriceRequest
    {
        [DataMember]
        public Guid SalesOrderDetailId { get; set; }
        [DataMember]
        public decimal UnitPrice { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }
    /// <summary>
    /// DiscountPercentInfo is optional and sits beside an absolute Discount amount, so a request
    /// can carry both or only the amount.
    /// </summary>
    [DataContract]
    public class SetSalesOrderDetailDiscountRequest
    {
        [DataMember]
        public Guid SalesOrderDetailId { get; set; }
        [DataMember]
        public double? DiscountPercentInfo { get; set; }
        [DataMember]
        public decimal Discount { get; set; }
        [DataMember]
        public string Reason { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }
    /// <summary>
    /// Carries both the quantity to free and an original quantity; nothing here checks that one
    /// lies within the other.
    /// </summary>
    [DataContract]
    public class FreeSalesOrderDetailRequest
    {
        [DataMember]
        public Guid SalesOrderDetailId { get; set; }
        [DataMember]
        public double Qty { get; set; }
        [DataMember]
        public double OriginalQty { get; set; }
        [DataMember]
        public string Reason { get; set; }
        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }        
    }


    /// <summary>
    /// Unlike the other requests, this one also names the owning order through SalesOrderId.
    /// </summary>
    [DataContract]
    public class SetSalesOrderDetailShippedRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public Guid SalesOrderDetailId { get; set; }
        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }

    /// <summary>
    /// TargetProductId names the product the detail is to switch to.
    /// </summary>
    [DataContract]
    public class ChangeSalesOrderDetailProductRequest
    {
        [DataMember]
        public Guid SalesOrderDetailId { get; set; }
        [DataMember]
        public Guid TargetProductId { get; set; }
        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }

    [DataContract]
    public class SeparateSalesOrderDetailRequest
    {
        [DataMember]
        public Guid SalesOrderDetailId { get; set; }
        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }

    /// <summary>
    /// SplitCount gives the number of parts; zero or negative counts are not rejected here.
    /// </summary>
    [DataContract]
    public class SplitSalesOrderDetailRequest
    {
        [DataMember]
        public Guid SalesOrderDetailId { get; set; }
        [DataMember]
        public double OriginalQty { get; set; }
        [DataMember]
        public int SplitCount { get; set; }
        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }

    /// <summary>
    /// Carries a single quantity plus the original quantity, where SplitSalesOrderDetailRequest
    /// carries a part count instead.
    /// </summary>
    [DataContract]
    public class SplitSalesOrderDetailInTwoRequest
    {
        [DataMember]
        public Guid SalesOrderDetailId { get; set; }
        [DataMember]
        public double Qty { get; set; }
        [DataMember]
        public double OriginalQty { get; set; }
        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }
}
