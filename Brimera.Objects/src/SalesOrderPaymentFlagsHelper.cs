/*
 * Reads and sets individual ESalesOrderPaymentFlags bits on a flags value passed in by value.
 * Nothing is changed in place, so a caller must keep the returned value for a change to last.
 */
namespace Brimera.Objects
{
    public class SalesOrderPaymentFlagsHelper
    {
        public static bool GetIsManualValidationForCreditCard(ESalesOrderPaymentFlags xFlags)
        {
            // The masked value must equal the whole flag, so a flag made of several bits reads
            // true only when every one of its bits is set.
            return (xFlags & ESalesOrderPaymentFlags.IsManualValidationForCreditCard) == ESalesOrderPaymentFlags.IsManualValidationForCreditCard;
        }

        /// <summary>
        /// Only adds the bit; this helper offers no way to clear it, unlike the advance-on-order
        /// setter.
        /// </summary>
        public static ESalesOrderPaymentFlags SetIsManualValidationForCreditCard(ESalesOrderPaymentFlags xFlags)
        {
            return xFlags | ESalesOrderPaymentFlags.IsManualValidationForCreditCard;
        }

        public static bool GetIsCashAutomateTransaction(ESalesOrderPaymentFlags xFlags)
        {
            return (xFlags & ESalesOrderPaymentFlags.IsCashAutomateTransaction) == ESalesOrderPaymentFlags.IsCashAutomateTransaction;
        }

        public static ESalesOrderPaymentFlags SetIsCashAutomateTransaction(ESalesOrderPaymentFlags xFlags)
        {
            return xFlags | ESalesOrderPaymentFlags.IsCashAutomateTransaction;
        }

        public static bool GetIsAdvanceOnOrderSalesOrder(ESalesOrderPaymentFlags xFlags)
        {
            return (xFlags & ESalesOrderPaymentFlags.IsAdvanceOnOrderSalesOrder) == ESalesOrderPaymentFlags.IsAdvanceOnOrderSalesOrder;
        }

        /// <summary>
        /// With value false the bit is cleared by XOR only after confirming it is set, since XOR on
        /// an unset bit would turn it on; when the flag is absent, the input comes back unchanged.
        /// </summary>
        public static ESalesOrderPaymentFlags SetIsAdvanceOnOrderSalesOrder(ESalesOrderPaymentFlags xFlags, bool value)
        {
            if (value) return xFlags | ESalesOrderPaymentFlags.IsAdvanceOnOrderSalesOrder;
            else
            {
                if (GetIsAdvanceOnOrderSalesOrder(xFlags))
                {
                    return xFlags ^ ESalesOrderPaymentFlags.IsAdvanceOnOrderSalesOrder;
                }
            }
                
            return xFlags;
        }
    }
}
