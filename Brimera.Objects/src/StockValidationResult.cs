/*
 * Gathers the lines whose stock is short and turns them into one French message. GetErrorMessage
 * checks IsValid first and only then reads InvalidItems.
 */
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class StockValidationResult
    {
        /// <summary>
        /// InvalidItems starts as an empty list, so GetErrorMessage can loop over it on a fresh
        /// instance.
        /// </summary>
        public StockValidationResult()
        {
            InvalidItems = new List<StockValidationItem>();
        }

        [DataMember]
        public bool IsValid { get; set; }

        [DataMember]
        public List<StockValidationItem> InvalidItems { get; set; }

        /// <summary>
        /// Returns null whenever IsValid is true, whatever InvalidItems holds. Otherwise it returns
        /// a header, a blank line and one bullet per item, so an empty list yields only the header.
        /// </summary>
        public string GetErrorMessage()
        {
            if (IsValid)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("STOCK INSUFFISANT :");
            sb.AppendLine();

            foreach (var item in InvalidItems)
            {
                // A negative AvailableQty prints as 0: requested 5 with available -2 gives
                // "demandé 5, disponible 0". Decimals are formatted with the current culture.
                sb.AppendLine(
                    "  • " +
                    item.ProductName +
                    " : demandé " +
                    item.RequestedQty +
                    ", disponible " +
                    (item.AvailableQty < 0
                        ? 0
                        : item.AvailableQty));
            }

            return sb.ToString();
        }
    }
}
