/*
 * Reads and changes named bits of an ESalesOrderFlags value through pairs of static methods, one
 * group per flag. Each test masks the value with the flag and compares the result against the
 * flag. Setters OR the flag in, and the Remove methods and the Set overloads that take a bool
 * clear it. Clearing always tests first and XORs only when the flag is present, so a clear flag
 * stays clear. No state is kept between calls, so when several flags change, each returned value
 * must be passed into the next call.
 */
namespace Brimera.Objects;

/// <summary>
/// Every method is pure and returns a new flag value. Callers must assign the result back, because
/// the argument is never modified.
/// </summary>
public class SalesOrderFlagsHelper
{
    /// <summary>
    /// The test uses == against the mask, so a flag spanning several bits counts only when all its
    /// bits are set.
    /// </summary>
    public static bool IsStockProcessed(ESalesOrderFlags xFlags)
    {
        // With a one-bit flag of 4, for example, an input of 6 gives 6 & 4 = 4, which equals the
        // mask, so the result is true. An input of 3 gives 0, so the result is false.
        return (xFlags & ESalesOrderFlags.IsStockProcessed) == ESalesOrderFlags.IsStockProcessed;
    }

    /// <summary>
    /// OR is idempotent, so setting an already-set flag changes nothing.
    /// </summary>
    public static ESalesOrderFlags SetIsStockProcessed(ESalesOrderFlags xFlags)
    {
        // Every other bit of the input is kept. With the flag at 4, for example, 1 | 4 gives 5.
        return xFlags | ESalesOrderFlags.IsStockProcessed;
    }

    /// <summary>
    /// XOR toggles bits, so it runs only after the check. XOR alone would set a flag that was
    /// clear.
    /// </summary>
    public static ESalesOrderFlags RemoveIsStockProcessed(ESalesOrderFlags xFlags)
    {
        // The guard uses the same all-bits test, so a multi-bit flag with only some of its bits
        // set fails it, and those bits come back unchanged.
        if (SalesOrderFlagsHelper.IsStockProcessed(xFlags))
            return xFlags ^ ESalesOrderFlags.IsStockProcessed;
        // This is reached when the flag is absent. Removing twice therefore gives the same value
        // as removing once.
        return xFlags;
    }

    /// <summary>
    /// Same masked equality test, applied to the customer-account flag. It has a setter and a
    /// guarded remover below, as IsStockProcessed does.
    /// </summary>
    public static bool IsCustomerAccountProcessed(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.IsCustomerAccountProcessed) == ESalesOrderFlags.IsCustomerAccountProcessed;
    }

    public static ESalesOrderFlags SetIsCustomerAccountProcessed(ESalesOrderFlags xFlags)
    {
        return (xFlags | ESalesOrderFlags.IsCustomerAccountProcessed);
    }

    /// <summary>
    /// With the flag at 4, for example, an input of 5 passes the test and 5 ^ 4 gives 1, clearing
    /// only that bit.
    /// </summary>
    public static ESalesOrderFlags RemoveIsCustomerAccountProcessed(ESalesOrderFlags xFlags)
    {
        if (SalesOrderFlagsHelper.IsCustomerAccountProcessed(xFlags))
            return xFlags ^ ESalesOrderFlags.IsCustomerAccountProcessed;
        // An input without the flag is returned as is, so this remover is also safe to repeat.
        return xFlags;
    }

    /// <summary>
    /// The name reads Contains rather than Is, but the test is the same mask-and-compare against
    /// CheckPurge.
    /// </summary>
    public static bool ContainsCheckPurgeFlag(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.CheckPurge) == ESalesOrderFlags.CheckPurge;
    }

    /// <summary>
    /// Returns the input unchanged when CheckPurge is absent.
    /// </summary>
    public static ESalesOrderFlags RemoveCheckPurgeFlag(ESalesOrderFlags xFlags)
    {
        // Only CheckPurge is inspected and cleared here, so all other flags in the input pass
        // through untouched.
        if (SalesOrderFlagsHelper.ContainsCheckPurgeFlag(xFlags))
            return xFlags ^ ESalesOrderFlags.CheckPurge;
        return xFlags;
    }

    /// <summary>
    /// The method is named Pms with no verb, but it is a test like the others. This class offers
    /// only a setter for it and no remover.
    /// </summary>
    public static bool Pms(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.Pms) == ESalesOrderFlags.Pms;
    }

    public static ESalesOrderFlags SetPms(ESalesOrderFlags xFlags)
    {
        return xFlags | ESalesOrderFlags.Pms;
    }

    /// <summary>
    /// The Get prefix differs from the other tests, but the method still returns true only when
    /// every bit of IsPmsOK is set.
    /// </summary>
    public static bool GetIsPmsOK(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.IsPmsOK) == ESalesOrderFlags.IsPmsOK;
    }

    /// <summary>
    /// There is no remover for IsPmsOK here, so this helper can only turn it on.
    /// </summary>
    public static ESalesOrderFlags SetIsPmsOK(ESalesOrderFlags xFlags)
    {
        return xFlags | ESalesOrderFlags.IsPmsOK;
    }

    /// <summary>
    /// CustomerOptionsGenerated and ContainsCustomerOptions are separate bits. Testing or setting
    /// one never reads or changes the other.
    /// </summary>
    public static bool CustomerOptionsGenerated(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.CustomerOptionsGenerated) == ESalesOrderFlags.CustomerOptionsGenerated;
    }

    public static ESalesOrderFlags SetCustomerOptionsGenerated(ESalesOrderFlags xFlags)
    {
        return xFlags | ESalesOrderFlags.CustomerOptionsGenerated;
    }

    public static bool ContainsCustomerOptions(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.ContainsCustomerOptions) == ESalesOrderFlags.ContainsCustomerOptions;
    }

    public static bool ContainsWebPayment(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.ContainsWebPayment) == ESalesOrderFlags.ContainsWebPayment;
    }

    /// <summary>
    /// The name adds Contains, but the mask tested is IsWebReceiptSent, the same flag
    /// SetIsWebReceiptSent sets.
    /// </summary>
    public static bool ContainsIsWebReceiptSent(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.IsWebReceiptSent) == ESalesOrderFlags.IsWebReceiptSent;
    }

    public static ESalesOrderFlags SetContainsCustomerOptions(ESalesOrderFlags xFlags)
    {
        return xFlags | ESalesOrderFlags.ContainsCustomerOptions;
    }

    /// <summary>
    /// Only the web-payment bit is ORed in. The receipt-sent flag is left for its own setter.
    /// </summary>
    public static ESalesOrderFlags SetContainsWebPayment(ESalesOrderFlags xFlags)
    {
        return xFlags | ESalesOrderFlags.ContainsWebPayment;
    }

    public static ESalesOrderFlags SetIsWebReceiptSent(ESalesOrderFlags xFlags)
    {
        return xFlags | ESalesOrderFlags.IsWebReceiptSent;
    }

    /// <summary>
    /// Setter for the flag that RemoveIsFidProcessed clears. Its test, IsFidProcessed, follows the
    /// remover.
    /// </summary>
    public static ESalesOrderFlags SetIsFidProcessed(ESalesOrderFlags xFlags)
    {
        return xFlags | ESalesOrderFlags.IsFidProcessed;
    }

    /// <summary>
    /// Same guarded XOR as for the other removals, so calling it twice is harmless.
    /// </summary>
    public static ESalesOrderFlags RemoveIsFidProcessed(ESalesOrderFlags xFlags)
    {
        if (SalesOrderFlagsHelper.IsFidProcessed(xFlags))
            return xFlags ^ ESalesOrderFlags.IsFidProcessed;
        return xFlags;
    }

    public static bool IsFidProcessed(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.IsFidProcessed) == ESalesOrderFlags.IsFidProcessed;
    }

    public static bool ContainsGiftCard(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.ContainsGiftCard) == ESalesOrderFlags.ContainsGiftCard;
    }

    /// <summary>
    /// A value of false clears the flag. Clearing is guarded the same way as in the Remove methods.
    /// </summary>
    public static ESalesOrderFlags SetContainsGiftCard(ESalesOrderFlags xFlags, bool value)
    {
        // A true value takes the OR path without reading the current bits, so an already-set flag
        // comes back unchanged.
        if (value)
            return xFlags | ESalesOrderFlags.ContainsGiftCard;
        if (SalesOrderFlagsHelper.ContainsGiftCard(xFlags))
            return xFlags ^ ESalesOrderFlags.ContainsGiftCard;
        return xFlags;
    }

    public static bool IsGiftCardSalesOrder(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.IsGiftCardSalesOrder) == ESalesOrderFlags.IsGiftCardSalesOrder;
    }

    /// <summary>
    /// Unlike ContainsGiftCard, this flag has no bool overload and no remover here, so this setter
    /// can only add it.
    /// </summary>
    public static ESalesOrderFlags SetIsGiftCardSalesOrder(ESalesOrderFlags xFlags)
    {
        return xFlags | ESalesOrderFlags.IsGiftCardSalesOrder;
    }

    public static bool IsGiftCardEgcProcessed(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.IsGiftCardEgcProcessed) == ESalesOrderFlags.IsGiftCardEgcProcessed;
    }

    public static ESalesOrderFlags SetIsGiftCardEgcProcessed(ESalesOrderFlags xFlags)
    {
        return xFlags | ESalesOrderFlags.IsGiftCardEgcProcessed;
    }

    /// <summary>
    /// Clearing IsGiftCardEgcProcessed leaves IsGiftCardSalesOrder and ContainsGiftCard as they
    /// were.
    /// </summary>
    public static ESalesOrderFlags RemoveIsGiftCardEgcProcessed(ESalesOrderFlags xFlags)
    {
        if (SalesOrderFlagsHelper.IsGiftCardEgcProcessed(xFlags))
            return xFlags ^ ESalesOrderFlags.IsGiftCardEgcProcessed;
        return xFlags;
    }

    public static bool ContainsProductVouchers(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.ContainsProductVouchers) == ESalesOrderFlags.ContainsProductVouchers;
    }

    /// <summary>
    /// Same set-or-clear pattern, driven by the value argument.
    /// </summary>
    public static ESalesOrderFlags SetContainsProductVouchers(ESalesOrderFlags xFlags, bool value)
    {
        if (value)
            return xFlags | ESalesOrderFlags.ContainsProductVouchers;
        if (SalesOrderFlagsHelper.ContainsProductVouchers(xFlags))
            return xFlags ^ ESalesOrderFlags.ContainsProductVouchers;
        return xFlags;
    }

    public static bool ContainsPrintLabels(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.ContainsPrintLabels) == ESalesOrderFlags.ContainsPrintLabels;
    }

    /// <summary>
    /// With the flag at 8, for example, an input of 9 and false gives 9 ^ 8 = 1. An input of 1 and
    /// false fails the test and returns 1. An input of 1 and true gives 9.
    /// </summary>
    public static ESalesOrderFlags SetContainsPrintLabels(ESalesOrderFlags xFlags, bool value)
    {
        if (value)
            return xFlags | ESalesOrderFlags.ContainsPrintLabels;
        if (SalesOrderFlagsHelper.ContainsPrintLabels(xFlags))
            return xFlags ^ ESalesOrderFlags.ContainsPrintLabels;
        return xFlags;
    }

    public static bool ContainsAdvanceOnOrderSalesOrders(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.ContainsAdvanceOnOrderSalesOrders) == ESalesOrderFlags.ContainsAdvanceOnOrderSalesOrders;
    }

    /// <summary>
    /// This covers an order that contains advance-on-order sales orders. The per-order
    /// IsAdvanceOnOrderSalesOrder bit below is a different flag, and neither setter touches the
    /// other.
    /// </summary>
    public static ESalesOrderFlags SetContainsAdvanceOnOrderSalesOrders(ESalesOrderFlags xFlags, bool value)
    {
        if (value)
            return xFlags | ESalesOrderFlags.ContainsAdvanceOnOrderSalesOrders;
        if (SalesOrderFlagsHelper.ContainsAdvanceOnOrderSalesOrders(xFlags))
            return xFlags ^ ESalesOrderFlags.ContainsAdvanceOnOrderSalesOrders;
        return xFlags;
    }

    public static bool IsAdvanceOnOrderSalesOrder(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.IsAdvanceOnOrderSalesOrder) == ESalesOrderFlags.IsAdvanceOnOrderSalesOrder;
    }

    public static ESalesOrderFlags SetIsAdvanceOnOrderSalesOrder(ESalesOrderFlags xFlags, bool value)
    {
        // A true value ORs the bit in whatever ContainsAdvanceOnOrderSalesOrders holds. Keeping
        // the two flags in step is left to the caller.
        if (value)
            return xFlags | ESalesOrderFlags.IsAdvanceOnOrderSalesOrder;
        if (SalesOrderFlagsHelper.IsAdvanceOnOrderSalesOrder(xFlags))
            return xFlags ^ ESalesOrderFlags.IsAdvanceOnOrderSalesOrder;
        return xFlags;
    }

    /// <summary>
    /// ForceKeepInDb is a test, not an action. It only reports whether every bit of the flag is
    /// set.
    /// </summary>
    public static bool ForceKeepInDb(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.ForceKeepInDb) == ESalesOrderFlags.ForceKeepInDb;
    }

    /// <summary>
    /// The value argument both sets and clears the flag.
    /// </summary>
    public static ESalesOrderFlags SetForceKeepInDb(ESalesOrderFlags xFlags, bool value)
    {
        if (value)
            return xFlags | ESalesOrderFlags.ForceKeepInDb;
        if (SalesOrderFlagsHelper.ForceKeepInDb(xFlags))
            return xFlags ^ ESalesOrderFlags.ForceKeepInDb;
        return xFlags;
    }

    public static bool ContainsCreditNote(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.ContainsCreditNote) == ESalesOrderFlags.ContainsCreditNote;
    }

    /// <summary>
    /// Same set-or-clear shape as the other bool overloads. A false value on an input without
    /// ContainsCreditNote returns that input unchanged.
    /// </summary>
    public static ESalesOrderFlags SetContainsCreditNote(ESalesOrderFlags xFlags, bool value)
    {
        if (value)
            return xFlags | ESalesOrderFlags.ContainsCreditNote;
        if (SalesOrderFlagsHelper.ContainsCreditNote(xFlags))
            return xFlags ^ ESalesOrderFlags.ContainsCreditNote;
        return xFlags;
    }

    public static bool HasBeenBalancePCPrinted(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.HasBeenBalancePCPrinted) == ESalesOrderFlags.HasBeenBalancePCPrinted;
    }

    /// <summary>
    /// The value argument both sets and clears the flag.
    /// </summary>
    public static ESalesOrderFlags SetHasBeenBalancePCPrinted(ESalesOrderFlags xFlags, bool value)
    {
        // Passing true repeatedly is harmless, because OR leaves an already-set bit as it is.
        if (value)
            return xFlags | ESalesOrderFlags.HasBeenBalancePCPrinted;
        if (SalesOrderFlagsHelper.HasBeenBalancePCPrinted(xFlags))
            return xFlags ^ ESalesOrderFlags.HasBeenBalancePCPrinted;
        return xFlags;

    }
    public static bool CarreFid(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.CarreFid) == ESalesOrderFlags.CarreFid;
    }

    /// <summary>
    /// The test is CarreFid, so a false value clears the flag only when all its bits are present.
    /// </summary>
    public static ESalesOrderFlags SetCarreFid(ESalesOrderFlags xFlags, bool value)
    {
        if (value)
            return xFlags | ESalesOrderFlags.CarreFid;
        if (SalesOrderFlagsHelper.CarreFid(xFlags))
            return xFlags ^ ESalesOrderFlags.CarreFid;
        return xFlags;

    }
    public static bool CarreCentralizer(ESalesOrderFlags xFlags)
    {
        return (xFlags & ESalesOrderFlags.CarreCentralizer) == ESalesOrderFlags.CarreCentralizer;
    }

    /// <summary>
    /// Like CarreFid, a single bool drives both directions. Passing false for an absent
    /// CarreCentralizer returns the input unchanged.
    /// </summary>
    public static ESalesOrderFlags SetCarreCentralizer(ESalesOrderFlags xFlags, bool value)
    {
        if (value)
            return xFlags | ESalesOrderFlags.CarreCentralizer;
        if (SalesOrderFlagsHelper.CarreCentralizer(xFlags))
            return xFlags ^ ESalesOrderFlags.CarreCentralizer;
        return xFlags;
    }
}
