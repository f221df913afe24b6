/*
 * Holds a serializable summary of sales over a service window for one POS machine name: start and
 * end times, ticket and guest counts, totals with and without tax, tax amount, payments received,
 * and per-tax and per-payment line arrays. The constructor sets nothing, so PosMachineName,
 * TaxLines and PaymentLines stay null until assigned. Nothing here derives the totals from the
 * lines or checks that they agree.
 */
using System;

namespace Brimera.Objects
{
    [System.Runtime.Serialization.DataContract]
    public class SalesOrdersResumee
    {
        public SalesOrdersResumee()
        {

        }

        [System.Runtime.Serialization.DataMember]
        public string PosMachineName { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime ServiceStartDateTime { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime ServiceEndDateTime { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int SalesOrderCount { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int SalesOrderGuestCount { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal SalesOrdersTotalDueWithTax { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal SalesOrdersTotalExcludingTax { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal SalesOrdersTotalTaxAmount { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal SalesOrdersTotalPaymentReceived { get; set; }

        [System.Runtime.Serialization.DataMember]
        public TaxLine[] TaxLines { get; set; }

        [System.Runtime.Serialization.DataMember]
        public PaymentLine[] PaymentLines { get; set; }
    }
}
