/*
 * Requests a correction of an order's payments by cancelling existing ones by id and adding
 * FixedPayment entries, each a type and an amount, together with cash drawer, user and machine.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class FixSalesOrderPaymentsRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        /// <summary>
        /// Either array may be null; FixPaymentRules treats null as empty.
        /// </summary>
        [DataMember]
        public Guid[]? CancelledPaymentIds { get; set; }

        [DataMember]
        public FixedPayment[]? AddedPayments { get; set; }

        [DataMember]
        public string? CashDrawerCode { get; set; }

        [DataMember]
        public string? UserLogin { get; set; }

        [DataMember]
        public string? PosMachineName { get; set; }
    }

    [DataContract]
    public class FixedPayment
    {
        [DataMember]
        public string? Type { get; set; }

        [DataMember]
        public decimal Value { get; set; }
    }
}
