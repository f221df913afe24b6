/*
 * Serializable query criteria for gift card sales order details. It holds optional begin and end
 * bounds for each of the start, end and closed extend dates, an optional bar code, a nullable
 * negative-sales-order flag and an array of extend status codes. Every member defaults to null.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class GiftCardSalesOrderDetailFilter : BaseObject
    {
        public GiftCardSalesOrderDetailFilter() { }

        [DataMember]
        public DateTime? BeginExtendStartDate  { get; set; }
        [DataMember]
        public DateTime? EndExtendStartDate { get; set; }
        [DataMember]
        public DateTime? BeginExtendEndDate { get; set; }
        [DataMember]
        public DateTime? EndExtendEndDate { get; set; }
        [DataMember]
        public DateTime? BeginExtendClosedDate { get; set; }
        [DataMember]
        public DateTime? EndExtendClosedDate { get; set; }
        [DataMember]
        public string BarCode { get; set; }
        [DataMember]
        public bool? WithNegativeSalesOrder { get; set; }
        [DataMember]
        public int[] ExtendStatuses { get; set; }
    }

}
