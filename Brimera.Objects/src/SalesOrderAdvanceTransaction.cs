/*
 * Data contract carrying the inputs of an advance transaction: a product and amount, the starting
 * payment list, the user, the POS machine, the business entity code, a reference string and a name
 * for the order.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderAdvanceTransaction
    {
        [DataMember]
        public Guid ProductId { get; set; }
        [DataMember]
        public decimal Amount { get; set; }
        [DataMember]
        public List<SalesOrderPayment> InitSalesOrderPayments { get; set; }
        [DataMember]
        public string UserLogin {  get; set; }
        [DataMember]
        public string RefData { get; set; }
        [DataMember]
        public string SalesOrderName { get; set; }
        [DataMember]
        public string PosMachineName {  get; set; }
        [DataMember]
        public string BusinessEntityBrimeraCode { get; set; }
    }
}
