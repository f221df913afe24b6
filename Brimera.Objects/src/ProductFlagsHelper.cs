/*
 * Reads and writes single bits of an EProductFlags value through pairs of static getters and
 * setters. Every boolean getter tests whether all bits of one flag are present. Every setter takes
 * the current value and returns a new one without touching its argument, so callers must store the
 * result back. The tax-mode pair is different: two bits encode a nullable PromoTaxMode, and its
 * setter clears both bits before setting at most one. Each pair touches only its own bits, so the
 * calls can be made in any order.
 */
using Brimera.Objects.Promotions;

namespace Brimera.Objects;

/// <summary>
/// Has no fields; every member is static and depends only on its arguments.
/// </summary>
public class ProductFlagsHelper
{
    /// <summary>
    /// Decodes the two tax bits into a mode: only SetTaxRatio gives Ratio, only SetTaxProrata gives
    /// Prorata, and neither or both give null.
    /// </summary>
    public static PromoTaxMode? GetSetTaxMode(EProductFlags xFlags)
    {
        var setTaxRatio = (xFlags & EProductFlags.SetTaxRatio) == EProductFlags.SetTaxRatio;
        var setTaxProrata = (xFlags & EProductFlags.SetTaxProrata) == EProductFlags.SetTaxProrata;
        // Equal booleans mean both bits are set or both are clear. A value with both bits set
        // returns null rather than picking one, so that inconsistent value reads as no mode.
        if (setTaxRatio == setTaxProrata)
        {
            return null;
        }

        // Exactly one bit is set at this point, so checking setTaxRatio alone is enough.
        return setTaxRatio ? PromoTaxMode.Ratio : PromoTaxMode.Prorata;
    }

    /// <summary>
    /// Encodes a mode into the two tax bits and keeps every other bit as it was. A null mode leaves
    /// both bits clear, which GetSetTaxMode reads back as null.
    /// </summary>
    public static EProductFlags SetSetTaxMode(EProductFlags xFlags, PromoTaxMode? mode)
    {
        // Clearing both bits first keeps the pair exclusive. Without it, switching from Ratio to
        // Prorata would leave both bits set, which decodes as null.
        xFlags &= ~(EProductFlags.SetTaxRatio | EProductFlags.SetTaxProrata);
        // Any mode other than Ratio or Prorata, including null, falls through with both bits
        // cleared.
        if (mode == PromoTaxMode.Ratio)
        {
            xFlags |= EProductFlags.SetTaxRatio;
        }
        else if (mode == PromoTaxMode.Prorata)
        {
            xFlags |= EProductFlags.SetTaxProrata;
        }

        return xFlags;
    }
	
	/// <summary>
	/// True only when every bit of IsBlobImage is present in xFlags; the other bits do not matter.
	/// </summary>
	public static bool GetIsBlobImage(EProductFlags xFlags)
	{
		return (xFlags & EProductFlags.IsBlobImage) == EProductFlags.IsBlobImage;
	}

	/// <summary>
	/// Setting ORs the flag in, which changes nothing if it is already present. Clearing goes
	/// through the getter first.
	/// </summary>
	public static EProductFlags SetIsBlobImage(EProductFlags xFlags, bool value)
	{
		if (value)
		{
			return xFlags | EProductFlags.IsBlobImage;
		}
		// XOR on an absent flag would set it instead of clearing it, so it only runs after the
		// getter confirms the flag is present.
		if (GetIsBlobImage(xFlags))
		{
			return xFlags ^ EProductFlags.IsBlobImage;
		}
		// Reached when clearing a flag that is already absent, so the value comes back unchanged.
		return xFlags;
	}

    public static bool GetIsOffLevel(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.IsOffLevel) == EProductFlags.IsOffLevel;
    }

    /// <summary>
    /// Works like SetIsBlobImage. For example, clearing on a value that holds only IsOffLevel
    /// returns a value with no bits set, and clearing on a value without it returns the input
    /// unchanged.
    /// </summary>
    public static EProductFlags SetIsOffLevel(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.IsOffLevel;
        }
        if (GetIsOffLevel(xFlags))
        {
            return xFlags ^ EProductFlags.IsOffLevel;
        }
        return xFlags;
    }
    
    public static bool GetIsPromptTare(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.IsPromptTare) == EProductFlags.IsPromptTare;
    }

    /// <summary>
    /// The enum is passed by value, so SetIsPromptTare(flags, true) changes nothing unless the
    /// caller assigns the returned value.
    /// </summary>
    public static EProductFlags SetIsPromptTare(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.IsPromptTare;
        }
        if (GetIsPromptTare(xFlags))
        {
            return xFlags ^ EProductFlags.IsPromptTare;
        }
        return xFlags;
    }

    /// <summary>
    /// Other bits do not affect the result, so a value that combines HasSuppliers with other flags
    /// still returns true.
    /// </summary>
    public static bool GetHasSuppliers(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.HasSuppliers) == EProductFlags.HasSuppliers;
    }

    public static EProductFlags SetHasSuppliers(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.HasSuppliers;
        }
        if (GetHasSuppliers(xFlags))
        {
            return xFlags ^ EProductFlags.HasSuppliers;
        }
        return xFlags;
    }
    
    /// <summary>
    /// The extra parentheses do not change anything; this is the same all-bits test as the other
    /// getters.
    /// </summary>
    public static bool GetUseFidCoeff (EProductFlags xFlags)
    {
        return ((xFlags & EProductFlags.UseFidCoeff) == EProductFlags.UseFidCoeff);
    }

    public static EProductFlags SetUseFidCoeff(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.UseFidCoeff;
        }
        if (GetUseFidCoeff(xFlags))
        {
            return xFlags ^ EProductFlags.UseFidCoeff;
        }
        return xFlags;
    }

    public static bool GetInvisibleForAutoKb(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.InvisibleForAutoKb) == EProductFlags.InvisibleForAutoKb;
    }
    
    /// <summary>
    /// Clearing InvisibleForAutoKb leaves every other bit in place, because XOR with the flag flips
    /// only the flag's own bits.
    /// </summary>
    public static EProductFlags SetInvisibleForAutoKb(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.InvisibleForAutoKb;
        }
        if (GetInvisibleForAutoKb(xFlags))
        {
            return xFlags ^ EProductFlags.InvisibleForAutoKb;
        }
        return xFlags;
    }

    public static bool GetPrintProductVoucher(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.PrintProductVoucher) == EProductFlags.PrintProductVoucher;
    }

    /// <summary>
    /// Reads the IsTicketRestaurant bit even though the method name leaves out the Is prefix that
    /// the enum member carries.
    /// </summary>
    public static bool GetTicketRestaurant(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.IsTicketRestaurant) == EProductFlags.IsTicketRestaurant;
    }

    /// <summary>
    /// The setters for PrintProductVoucher and TicketRestaurant come after both getters rather than
    /// next to their own, but they behave like every other pair.
    /// </summary>
    public static EProductFlags SetPrintProductVoucher(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.PrintProductVoucher;
        }
        if (GetPrintProductVoucher(xFlags))
        {
            return xFlags ^ EProductFlags.PrintProductVoucher;
        }
        return xFlags;
    }

    public static EProductFlags SetTicketRestaurant(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.IsTicketRestaurant;
        }
        if (GetTicketRestaurant(xFlags))
        {
            return xFlags ^ EProductFlags.IsTicketRestaurant;
        }
        return xFlags;
    }

    public static bool GetOffSales(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.OffSales) == EProductFlags.OffSales;
    }

    /// <summary>
    /// Setting OffSales on a value that already has it returns the same value, because OR with a
    /// bit that is already present is a no-op.
    /// </summary>
    public static EProductFlags SetOffSales(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.OffSales;
        }
        if (GetOffSales(xFlags))
        {
            return xFlags ^ EProductFlags.OffSales;
        }
        return xFlags;
    }

    public static bool GetIsModifierRequired(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.IsModifierRequired) == EProductFlags.IsModifierRequired;
    }

    /// <summary>
    /// Each setter touches only its own flag. Clearing IsModifierRequired on a value that also has
    /// IsAttachedProduct keeps IsAttachedProduct set.
    /// </summary>
    public static EProductFlags SetIsModifierRequired(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.IsModifierRequired;
        }
        if (GetIsModifierRequired(xFlags))
        {
            return xFlags ^ EProductFlags.IsModifierRequired;
        }
        return xFlags;
    }

    public static bool GetIsAttachedProduct(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.IsAttachedProduct) == EProductFlags.IsAttachedProduct;
    }

    public static EProductFlags SetIsAttachedProduct(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.IsAttachedProduct;
        }
        if (GetIsAttachedProduct(xFlags))
        {
            return xFlags ^ EProductFlags.IsAttachedProduct;
        }
        return xFlags;
    }

    public static bool GetIsSendStatusToReady(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.IsSendStatusToReady) == EProductFlags.IsSendStatusToReady;
    }

    /// <summary>
    /// Calling with false when IsSendStatusToReady is absent skips the XOR and returns xFlags
    /// unchanged.
    /// </summary>
    public static EProductFlags SetIsSendStatusToReady(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.IsSendStatusToReady;
        }
        if (GetIsSendStatusToReady(xFlags))
        {
            return xFlags ^ EProductFlags.IsSendStatusToReady;
        }
        return xFlags;
    }

    public static bool GetIsKeepPrintLocationIfSideDish(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.IsKeepPrintLocationIfSideDish) == EProductFlags.IsKeepPrintLocationIfSideDish;
    }

    public static EProductFlags SetIsKeepPrintLocationIfSideDish(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.IsKeepPrintLocationIfSideDish;
        }
        if (GetIsKeepPrintLocationIfSideDish(xFlags))
        {
            return xFlags ^ EProductFlags.IsKeepPrintLocationIfSideDish;
        }
        return xFlags;
    }

    public static bool GetIsLabelSplitQty(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.IsLabelSplitQty) == EProductFlags.IsLabelSplitQty;
    }

    /// <summary>
    /// IsLabelSplitQty and IsVoucherSplitQty are separate flags with separate pairs, so setting one
    /// never sets the other.
    /// </summary>
    public static EProductFlags SetIsLabelSplitQty(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.IsLabelSplitQty;
        }
        if (GetIsLabelSplitQty(xFlags))
        {
            return xFlags ^ EProductFlags.IsLabelSplitQty;
        }
        return xFlags;
    }

    public static bool GetIsVoucherSplitQty(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.IsVoucherSplitQty) == EProductFlags.IsVoucherSplitQty;
    }

    public static EProductFlags SetIsVoucherSplitQty(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.IsVoucherSplitQty;
        }
        if (GetIsVoucherSplitQty(xFlags))
        {
            return xFlags ^ EProductFlags.IsVoucherSplitQty;
        }
        return xFlags;
    }

    public static bool GetPrintLabel(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.PrintLabel) == EProductFlags.PrintLabel;
    }

    /// <summary>
    /// Returns a new value even when the flag is already in the requested state; that value is then
    /// equal to the input.
    /// </summary>
    public static EProductFlags SetPrintLabel(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.PrintLabel;
        }
        if (GetPrintLabel(xFlags))
        {
            return xFlags ^ EProductFlags.PrintLabel;
        }
        return xFlags;
    }

    public static bool GetIsAdjectiveProduct(EProductFlags xFlags)
    {
        return (xFlags & EProductFlags.IsAdjectiveProduct) == EProductFlags.IsAdjectiveProduct;
    }

    /// <summary>
    /// As with the other boolean setters, repeating the same call gives the same result as making
    /// it once.
    /// </summary>
    public static EProductFlags SetIsAdjectiveProduct(EProductFlags xFlags, bool value)
    {
        if (value)
        {
            return xFlags | EProductFlags.IsAdjectiveProduct;
        }
        if (GetIsAdjectiveProduct(xFlags))
        {
            return xFlags ^ EProductFlags.IsAdjectiveProduct;
        }
        return xFlags;
    }
}
