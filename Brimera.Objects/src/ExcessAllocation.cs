using System;

namespace Brimera.Objects
{
    /// <summary>
    /// What becomes of the surplus, over the due amount, of a payment of a point of sale sale:
    /// left as a tip, put back as a credit note, paid as a money back, deposited on the customer
    /// account or kept with the order, following the payment method and the settings. Shared by
    /// the tablet and the smartphone till dialogs, it is a pure function, no database and no UI,
    /// so it can run under a plain unit test project.
    /// </summary>
    public sealed class ExcessAllocation
    {
        public decimal Tip { get; private set; }

        /// <summary>
        /// The surplus put back as a credit note.
        /// </summary>
        public decimal CreditNote { get; private set; }

        /// <summary>
        /// The surplus left with the order, when the payment method has no money back, the
        /// emission of a credit note is disabled and no deposit on the account is asked.
        /// </summary>
        public decimal KeptExcess { get; private set; }

        /// <summary>
        /// The surplus paid as a money back, when the payment method allows it.
        /// </summary>
        public decimal MoneyBack { get; private set; }

        /// <summary>
        /// The surplus deposited on the customer account.
        /// </summary>
        public decimal AccountDeposit { get; private set; }

        /// <summary>
        /// The card payment methods for which the surplus can become a tip.
        /// </summary>
        public static bool IsCardPayment(string paymentType)
        {
            // The comparison is exact and case sensitive, so "cb" is not a card payment.
            return paymentType == "CB"
                || paymentType == "AMEX"
                || paymentType == "CB AUTO"
                || paymentType == "CB BORNE";
        }

        /// <summary>
        /// The payment methods which allow a money back: all but the transfer and the gift card.
        /// </summary>
        public static bool CanMoneyBack(string paymentType)
        {
            // Any other type, even an unknown one or null, allows a money back.
            return paymentType != "TR" && paymentType != "CARTE KDO";
        }

        /// <summary>
        /// The payment methods paid through a gift card, only a credit note can be given back on the surplus.
        /// </summary>
        public static bool IsCreditNoteOnly(string paymentType)
        {
            return paymentType == "CARTE KDO";
        }

        /// <summary>
        /// The surplus of a value put on a gift card, the card value higher than the amount to
        /// pay, which becomes a credit note on the order. Zero without card value or without amount to pay.
        /// </summary>
        public static decimal GiftCardSurplus(decimal cardValue, decimal amountToPay)
        {
            // E.g. a card value of 50 on 30 to pay gives 20. With nothing to pay, or a card value
            // at or under the amount, the surplus is 0.
            if (amountToPay <= 0m || cardValue <= amountToPay)
            {
                return 0m;
            }

            return cardValue - amountToPay;
        }

        /// <summary>
        /// The attention message when a card value covers more than the remaining amount to pay.
        /// </summary>
        public static string GiftCardSurplusWarning(string amountToPay, string surplus, bool french)
        {
            return french
                ? "RESTE À PAYER = " + amountToPay + ".\nLE SURPLUS DE " + surplus + " SERA REMIS EN BON D'AVOIR."
                : "AMOUNT DUE = " + amountToPay + ".\nTHE SURPLUS OF " + surplus + " WILL BE GIVEN AS A CREDIT NOTE.";
        }

        /// <summary>
        /// The default tip: all the surplus of a card payment when the tip region is visible,
        /// zero otherwise.
        /// </summary>
        public static decimal DefaultTip(decimal excess, bool isCardPayment, bool isTipVisible)
        {
            // The tip defaults to the whole surplus only when all three conditions hold, e.g. a
            // surplus of 4.50 on "CB" gives a 4.50 tip.
            if (!isTipVisible || !isCardPayment || excess <= 0m)
            {
                return 0m;
            }

            return excess;
        }

        /// <summary>
        /// Allocates the surplus of a payment. The tip is taken first, bounded by the surplus;
        /// the rest goes to a credit note when one is emitted, otherwise to the customer account
        /// when a deposit is asked, otherwise to a money back when the payment method allows it,
        /// otherwise it is kept with the order. The allocation conserves the surplus.
        /// </summary>
        public static ExcessAllocation Allocate(decimal excess, bool canMoneyBack, decimal tip, bool emitCreditNote, bool depositOnAccount = false)
        {
            ExcessAllocation result = new ExcessAllocation();
            // A zero or negative surplus gives an allocation with every share at zero.
            if (excess <= 0m)
            {
                return result;
            }

            // A negative tip counts as zero and a tip above the surplus is cut to it. E.g. a
            // surplus of 10 with a tip of 15 gives a tip of 10 and nothing left to allocate.
            result.Tip = Math.Min(tip < 0m ? 0m : tip, excess);
            decimal remaining = excess - result.Tip;

            // The order of these tests sets the priority: credit note, then account deposit, then
            // money back, then kept. Exactly one of them gets the rest, so tip plus that share
            // always equals the surplus.
            if (emitCreditNote)
            {
                result.CreditNote = remaining;
            }
            else if (depositOnAccount)
            {
                result.AccountDeposit = remaining;
            }
            else if (canMoneyBack)
            {
                result.MoneyBack = remaining;
            }
            else
            {
                result.KeptExcess = remaining;
            }

            return result;
        }
    }
}
