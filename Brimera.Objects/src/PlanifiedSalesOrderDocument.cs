using System.Collections.Generic;
using System.Runtime.Serialization;
using Brimera.Objects.api.DTO;

namespace Brimera.Objects
{
    /// <summary>
    /// A planned sales order sent for preparation (/PlanifiedSalesOrderDocument/PlanifiedSalesOrderDocuments):
    /// the order, its store, the lines to prepare and the id of the printer document.
    /// </summary>
    [DataContract]
    public class PlanifiedSalesOrderDocument
    {
        [DataMember]
        public string DocumentId { get; set; }
        [DataMember]
        public SalesOrder SalesOrder { get; set; }
        [DataMember]
        public UserStore UserStore { get; set; }
        [DataMember]
        public List<SalesOrderDetail> SalesOrderDetails { get; set; } = new List<SalesOrderDetail>();
    }
}
