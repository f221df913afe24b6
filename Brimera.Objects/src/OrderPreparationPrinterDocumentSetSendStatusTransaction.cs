using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Message that sets a send status on printer documents chosen by id or by sales order,
    /// optionally narrowed by level and detail ids.
    /// </summary>
    [DataContract]
    public class OrderPreparationPrinterDocumentSetSendStatusTransaction
    {
        // Update specific printer documents by id.
        [DataMember]
        public List<string> DocumentIds { get; set; }

        // Update preparation(s) of one order.
        [DataMember]
        public Guid? SalesOrderId { get; set; }

        /// <summary>
        /// Serialized int backing PrintLocations; the cast is unchecked in both directions.
        /// </summary>
        [DataMember]
        public int PrintLocationValues { get; set; }
        public EPrintLocation PrintLocations
        {
            get { return (EPrintLocation)this.PrintLocationValues; }
            set { this.PrintLocationValues = (int)value; }
        }

        // Optional: limit update to a hierarchical level (SalesOrderDetail.Level).
        [DataMember]
        public int? Level { get; set; }

        // Optional: limit updates to a set of details.
        [DataMember]
        public List<Guid> OnlyTheseSalesOrderDetailIds { get; set; }

        // Target value to set.
        [DataMember]
        public int TargetSendStatus { get; set; }

        // Optional guard: only update transactions whose current send status matches this value.
        [DataMember]
        public int? OriginalSendStatus { get; set; }

        // Optional planning date to set on updated transaction(s).
        [DataMember]
        public DateTime? TargetPreparingDate { get; set; }
    }
}
