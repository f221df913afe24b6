/*
 * Holds a titled list of payment lines for a report and computes views over it on every read.
 * Three lookups each find the first line with one customer-account code. OverallCLPaymentLine adds
 * those three into one new line. CommonPaymentLines returns the lines outside
 * PaymentType.CLPaymentTypes. The totals add one field across every line. Nothing is cached, so
 * changing PaymentLines changes every derived value at once, and a null PaymentLines is allowed
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Payment breakdown, in which customer-account lines are merged into a single line.
    /// </summary>
    [DataContract]
    public class PaymentReportItem : ReportItem
    {
        private string _Description;
        private string _Title;
        public PaymentReportItem() { }

        /// <summary>
        /// PaymentLines stays null here until it is set, which every computed property below
        /// accepts.
        /// </summary>
        public PaymentReportItem(string title, string description)
        {
            this._Title = title;
            this._Description = description;
        }

        [DataMember]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [DataMember]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        /// <summary>
        /// Only Title, Description and this array carry DataMember, so every property below is
        /// rebuilt from it after deserialization rather than being sent.
        /// </summary>
        [DataMember]
        public PaymentLine[] PaymentLines { get; set; }

        /// <summary>
        /// Adds the CL, A FACTURER and AJUST CL lines into one synthetic CL line with Qty 1.
        /// Example: 50 + 20 + -5 gives 65. Returns null when none of the three exists.
        /// </summary>
        public PaymentLine OverallCLPaymentLine
        {
            get
            {
                // Each of these getters scans PaymentLines on its own, so one read of this
                // property walks the array up to three times.
                PaymentLine clPaymentLine = CLPaymentLine;
                PaymentLine aFacturerPaymentLine = AFacturerPaymentLine;
                PaymentLine ajust_clPaymentLine = AJUST_CLPaymentLine;

                // A line that is present with value 0 still produces a result, so null means all
                // three codes are absent, not that the sum is zero.
                if (clPaymentLine != null || aFacturerPaymentLine != null || ajust_clPaymentLine != null)
                {
                    // The result is a new object, so PaymentLines itself is left unchanged and the
                    // source lines stay in it.
                    PaymentLine clLine = new PaymentLine();
                    clLine.Code = "CL";
                    clLine.PaymentType = "OPERATIONS COMPTES CLIENTS";
                    // Qty is fixed at 1 whatever the sources hold; for example, CL with Qty 3 and
                    // A FACTURER with Qty 2 still give Qty 1.
                    clLine.Qty = 1;
                    if (clPaymentLine != null)
                    {
                        clLine.PaymentValue += clPaymentLine.PaymentValue;
                    }
                    if (aFacturerPaymentLine != null)
                    {
                        clLine.PaymentValue += aFacturerPaymentLine.PaymentValue;
                    }
                    if (ajust_clPaymentLine != null)
                    {
                        clLine.PaymentValue += ajust_clPaymentLine.PaymentValue;
                    }
                    return clLine;
                }
                return null;
            }
        }

        public PaymentLine AJUST_CLPaymentLine
        {
            get
            {
                // Only the first line with the code is used; later duplicates are ignored. The
                // same holds for the two lookups below.
                PaymentLine result = null;
                // A null array is iterated as an empty one, so the result is null rather than an
                // exception.
                foreach (PaymentLine paymentLine in PaymentLines ?? new PaymentLine[0])
                {
                    // The match is exact and case-sensitive, so a line coded "ajust cl" or "AJUST
                    // CL " is not found.
                    if (paymentLine.Code == "AJUST CL")
                    {
                        result = paymentLine;
                        break;
                    }
                }
                return result;
            }
        }

        public PaymentLine CLPaymentLine
        {
            get
            {
                PaymentLine result = null;

                foreach (PaymentLine paymentLine in PaymentLines ?? new PaymentLine[0])
                {
                    if (paymentLine.Code == "CL")
                    {
                        result = paymentLine;
                        break;
                    }
                }
                return result;
            }
        }

        public PaymentLine AFacturerPaymentLine
        {
            get
            {
                PaymentLine result = null;
                foreach (PaymentLine paymentLine in PaymentLines ?? new PaymentLine[0])
                {
                    if (paymentLine.Code == "A FACTURER")
                    {
                        result = paymentLine;
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Every line whose code is not one of the customer-account types. Null PaymentLines gives
        /// an empty list.
        /// </summary>
        public List<PaymentLine> CommonPaymentLines
        {
            get
            {
                List<PaymentLine> result = new List<PaymentLine>();
                // When PaymentLines is null, the fresh empty list is returned, and each call
                // builds a new list that callers may change without affecting this item.
                if (PaymentLines != null)
                {
                    var clPaymentTypes = PaymentType.CLPaymentTypes;
                    // Where keeps the lines in their order in PaymentLines.
                    result = PaymentLines.Where(it => clPaymentTypes.Contains(it.Code) == false).ToList();
                }
                return result;
            }
        }

        /// <summary>
        /// Sums every line, customer-account lines included.
        /// </summary>
        public decimal Total
        {
            get
            {
                // Both null and empty give 0, so the result is never undefined.
                if (PaymentLines != null && PaymentLines.Length != 0)
                {
                    return PaymentLines.Sum(it => it.PaymentValue);
                }
                return 0;
            }
        }

        public decimal TotalTip
        {
            get
            {
                if (PaymentLines != null && PaymentLines.Length != 0)
                {
                    // The same pattern as Total, applied to ValueTip across all lines,
                    // customer-account lines included.
                    return PaymentLines.Sum(it => it.ValueTip);
                }
                return 0;
            }
        }

        public decimal TotalMoneyBack
        {
            get
            {
                if (PaymentLines != null && PaymentLines.Length != 0)
                {
                    // Adds ValueMonneyBack from every line, with null or empty giving 0.
                    return PaymentLines.Sum(it => it.ValueMonneyBack);
                }
                return 0;
            }
        }

        public decimal TotalCashIn
        {
            get
            {
                if (PaymentLines != null && PaymentLines.Length != 0)
                {
                    // Adds ValueCashIn from every line, with null or empty giving 0.
                    return PaymentLines.Sum(it => it.ValueCashIn);
                }
                return 0;
            }
        }
    }
}
