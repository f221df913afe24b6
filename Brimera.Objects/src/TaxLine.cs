/*
 * Holds the totals of one tax rate: the amount including tax, the amount excluding tax and the tax
 * amount as decimals, plus the rate as a double. RefreshValuesFromAllTaxesIncluded derives the
 * other two amounts from the tax-included amount, and ComputeInfo packs a set of lines into a
 * compact text.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Brimera.Objects
{
    [DataContract]
    public class TaxLine : BaseObject
    {
        [DataMember]
        public Guid TaxId { get; set; }

        [DataMember]
        public double TaxRate { get; set; }

        [DataMember]
        public string TaxCode { get; set; }

        [DataMember]
        public decimal TaxAmount { get; set; }

        [DataMember]
        public decimal AllTaxesIncluded { get; set; }

        [DataMember]
        public decimal ExcludingTax { get; set; }

        [DataMember]
        public decimal DiscountValue { get; set; }

        /// <summary>
        /// The double accessors convert to and from the decimal members; Convert.ToDecimal throws
        /// on NaN or infinity.
        /// </summary>
        public double TaxAmountDouble
        {
            get => Convert.ToDouble(TaxAmount);
            set => TaxAmount = Convert.ToDecimal(value);
        }

        public double ExcludingTaxDouble
        {
            get => Convert.ToDouble(ExcludingTax);
            set => ExcludingTax = Convert.ToDecimal(value);
        }

        public double AllTaxesIncludedDouble
        {
            get => Convert.ToDouble(AllTaxesIncluded);
            set => AllTaxesIncluded = Convert.ToDecimal(value);
        }

        /// <summary>
        /// No rounding is applied: 12 at rate 0.2 gives ExcludingTax 12 / 1.2 = 10 and TaxAmount 2,
        /// while 10 at 0.2 gives 8.333… and 1.666….
        /// </summary>
        public void RefreshValuesFromAllTaxesIncluded()
        {
            // Compute ExcludingTax from value all taxes included and tax rate
            ExcludingTax = AllTaxesIncluded / ((decimal)(1 + TaxRate));
            // Compute TaxAmount
            TaxAmount = AllTaxesIncluded - ExcludingTax;
        }

        public TaxLine()
        {

        }

        /// <summary>
        /// Each line becomes the rate times 10000, truncated and padded to four digits, then a
        /// colon, then the tax-included amount in cents, also truncated; lines are joined with "|".
        /// Rate 0.2 with 12.34 gives "2000:1234", and an empty array gives an empty string.
        /// </summary>
        public static string ComputeInfo(TaxLine[] taxLines)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var taxLine in taxLines)
            {
                sb.Append(((long)(taxLine.TaxRate * 10000)).ToString("D4"));
                sb.Append(":");
                sb.Append(((long)(taxLine.AllTaxesIncluded * 100)).ToString());
                sb.Append("|");
            }
            if (sb.Length > 1)
                sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
    }
}
