/*
 * Flat, serializable view of one payment line (receipt, order name, code, operation and payment
 * types), from which a line total and a display string are derived.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract()]
    public class SalesOrderPaymentLine : BaseObject
    {
        [DataMemberAttribute()]
        public DateTime CreateDate { get; set; }

        [DataMemberAttribute()]
        public string ReceiptNumber { get; set; }

        [DataMemberAttribute()]
        public string SalesOrderName { get; set; }

        [DataMemberAttribute()]
        public string Code { get; set; }

        [DataMemberAttribute()]
        public string OperationType { get; set; }

        [DataMemberAttribute()]
        public string PaymentType { get; set; }

        [DataMemberAttribute()]
        public decimal PaymentValue { get; set; }

        [DataMemberAttribute()]
        public int Qty { get; set; }

        /// <summary>
        /// Qty converts to decimal implicitly: 3 times 12.50 is 37.50.
        /// </summary>
        public decimal TotalLine { get { return Qty * PaymentValue; } }

        public string ValueString
        {
            get
            {
                // Qty 1 shows "12.50", and any other Qty, zero included, shows a form like
                // "3x12.50"; interpolation uses the current culture, so the decimal separator may
                // be a comma.
                return Qty == 1 ? $"{PaymentValue:0.00}" : $"{Qty}x{PaymentValue:0.00}";
            }
        }
    }
}
