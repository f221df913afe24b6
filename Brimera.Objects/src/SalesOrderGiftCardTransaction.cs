/*
 * Describes a gift card sale on a sales order. It gives the product, amount, guest name, initial
 * payments, user, POS machine, business entity code and a free reference string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderGiftCardTransaction
    {
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        [DataMember]
        public string GuestName { get; set; }

        /// <summary>
        /// Nothing initializes this list, so it stays null unless the sender fills it.
        /// </summary>
        [DataMember]
        public List<SalesOrderPayment> InitSalesOrderPayments { get; set; }

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string RefData { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }

        [DataMember]
        public string BusinessEntityBrimeraCode { get; set; }

        [DataMember]
        public Guid SalesOrderId { get; set; }


    }
}
