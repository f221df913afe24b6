/*
 * Report line for one dated operation with an amount, label and comment, where ValueString renders
 * the amount with an explicit sign.
 */
using System.Runtime.Serialization;
using System;

namespace Brimera.Objects
{
    [DataContract]
    public class OperationLineReportItem : ReportItem
    {
        public OperationLineReportItem()
        {

        }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public string Label { get; set; }

        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Only positive amounts get a leading "+"; negatives keep their own "-". Example: 12.5
        /// gives "+12.50", -3 gives "-3.00" and 0 gives "0.00"; the decimal separator follows the
        /// current culture.
        /// </summary>
        public string ValueString
        {
            get
            {
                if (Value > 0)
                {
                    return "+" + Value.ToString("0.00");
                }
                else
                {
                    return Value.ToString("0.00");
                }
            }
        }
    }
}
