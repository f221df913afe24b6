/*
 * Carries a sales order together with an array of SalesOrderPrintResult entries and the ids of
 * sent sales-order details, all marked for DataContract serialization.
 */
using Brimera.Objects.Extensions;
using Brimera.Common;

using System;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderPrintResults
    {
        [DataMember]
        public SalesOrder SalesOrder { get; set; }
        [DataMember]
        public SalesOrderPrintResult[] PrintResults { get; set; }
        [DataMember]
        public Guid[] SendedSalesOrderDetailIds { get; set; }
    }
}
