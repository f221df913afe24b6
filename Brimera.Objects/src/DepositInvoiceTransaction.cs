/*
 * Bundles the values tied to one source sales order id: a user login, a PosMachineName, an
 * optional planification date and a customer name, all serialized as data members.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class DepositInvoiceTransaction : BaseObject
    {
        public DepositInvoiceTransaction()
        {
            ;
        }

        [DataMember]
        public Guid SourcesSalesOrderId { get; set; }
        
        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }
        
        [DataMember]
        public DateTime? PlanificationDate { get; set; }

        [DataMember]
        public String CustomerName { get; set; } 
    }
}
