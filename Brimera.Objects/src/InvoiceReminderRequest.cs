/*
 * Carries a reminder request for one customer: the customer id, sales order ids, a destination
 * email, and the login and machine name of the requester.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Demande de relance des factures d'un client.
    /// </summary>
    [DataContract]
    public class InvoiceReminderRequest
    {
        [DataMember]
        public Guid CustomerId { get; set; }
        [DataMember]
        public Guid[] SalesOrderIds { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }
}
