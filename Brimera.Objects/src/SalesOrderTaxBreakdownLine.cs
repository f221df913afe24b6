/*
 * Holds one row of a VAT breakdown: the tax's id, code, name and rate, with its pre-tax, tax and
 * tax-included amounts. It is a plain data contract with no base class and no change notification.
 * Nothing here computes the amounts or checks that ExcludingTax plus TaxAmount equals
 * AllTaxesIncluded.
 */
using System;

namespace Brimera.Objects
{
    /// <summary>
    /// Une ligne de ventilation TVA.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class SalesOrderTaxBreakdownLine
    {
        [System.Runtime.Serialization.DataMember]
        public Guid TaxId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string? TaxCode { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string? TaxName { get; set; }

        [System.Runtime.Serialization.DataMember]
        public double TaxRate { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal ExcludingTax { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal TaxAmount { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal AllTaxesIncluded { get; set; }
    }
}
