/*
 * One customer's account line for listings. It holds identity and contact fields, the current
 * balance, the amount to bill with its invoice count, the overdue amount, and a last purchase date
 * that can be null.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CustomerAccountRow
    {
        [DataMember]
        public Guid CustomerId { get; set; }
        [DataMember]
        public string Login { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public decimal Balance { get; set; }
        [DataMember]
        public decimal ToBill { get; set; }
        // Nombre de factures derrière « A facturer ».
        [DataMember]
        public int ToBillTicketCount { get; set; }
        [DataMember]
        public decimal OverdueAmount { get; set; }
        [DataMember]
        public DateTime? LastPurchaseDate { get; set; }
    }
}
