/*
 * Static table that maps each listed gesture to its GestureRight. It also resolves a lock kind
 * against an establishment's FunctionSecurityOptions. Of finds a gesture's row and throws when the
 * gesture has none. LockOf turns a GestureLock, such as the Lock of a row returned by Of, into a
 * GestureLockState by reading the matching secured flag, check mode and code from the options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.ApplicationObjects;

namespace Brimera.Objects.Permissions;

/// <summary>Droits de chaque geste, sans interface graphique.</summary>
public static class GestureRights
{
    /// <summary>
    /// Of takes the first matching row, so a repeated gesture would hide the later rows; each
    /// gesture appears once here. Six gestures share the Discount lock, so securing discounts
    /// guards line free, line discount, unit price, negative price, free line and price-type change
    /// together. Register is only read by callers; nothing in this class uses it.
    /// </summary>
    private static readonly GestureRight[] S_All = new[]
    {
        // Prise de commande.
        new GestureRight(Gesture.CashIn, ESalesTypeRoleFlag1.SalesOrderViewCash, null, GestureLock.None, false, true,
            "SalesOrder0000ViewModel (encaisser)"),
        new GestureRight(Gesture.SplitSalesOrder, ESalesTypeRoleFlag1.SalesOrderViewSplit, null, GestureLock.None, false, true,
            "SalesOrder0000ViewModel.CheckSplitSecurityByRoleStep"),
        new GestureRight(Gesture.PrintNote, ESalesTypeRoleFlag1.SalesOrderPrintNote, null, GestureLock.PrintNote, false, true,
            "impression de la note (seuil MaxNoteCount)"),

        // Lignes.
        new GestureRight(Gesture.LineFree, ESalesTypeRoleFlag1.SalesOrderDetailChangeFreeViewTicket, null, GestureLock.Discount, false, false,
            "_FreeSalesOrderDetailViewModel"),
        new GestureRight(Gesture.LineDiscount, ESalesTypeRoleFlag1.SalesOrderDetailChangeDiscountViewPercent, null, GestureLock.Discount, false, false,
            "_DiscountSalesOrderDetailViewModel"),
        new GestureRight(Gesture.LineUnitPrice, ESalesTypeRoleFlag1.SalesOrderDetailChangeDiscountViewPercent, null, GestureLock.Discount, false, false,
            "_ChangeUnitPriceSalesOrderDetailViewModel (prix positif)"),
        new GestureRight(Gesture.LineNegativePrice, ESalesTypeRoleFlag1.SalesOrderDetailChangeDiscountViewCash, null, GestureLock.Discount, false, false,
            "_ChangeUnitPriceSalesOrderDetailViewModel (prix négatif)"),

        // Produits.
        new GestureRight(Gesture.FreeLine, ESalesTypeRoleFlag1.SalesOrderDetailChangeDiscountViewPercent, null, GestureLock.Discount, false, false,
            "SalesOrder0000ViewModel.ExecuteFreeLine, par _CheckUnitPriceSecurityViewModel"),

        // Tarif.
        new GestureRight(Gesture.PriceTypeChange, null, null, GestureLock.Discount, false, false,
            "_CheckDiscountSecurityViewModel (changer de tarif)"),

        // Tiroir-caisse.
        new GestureRight(Gesture.OpenCashDrawer, null, null, GestureLock.OpenDrawer, false, false,
            "CashDrawerViewModel.CheckSecurityStep (le droit de profil se lit par UserPermission.CanOpenCashDrawer)"),

        // Annulation de la commande, perte et retour produit.
        new GestureRight(Gesture.CancelSalesOrder, ESalesTypeRoleFlag1.SalesOrderDeleteAll, null, GestureLock.CancelSalesOrder, false, false,
            "_CancelSalesOrderViewModel"),
        new GestureRight(Gesture.DeclareLost, null, ERoleFlag1.SalesOrderVoid, GestureLock.CancelSalesOrder, true, false,
            "_CancelSalesOrderViewModel.CheckSecurityByRoleStep (mode perte), DeclareLostFromRequest"),
        new GestureRight(Gesture.ProductReturn, null, null, GestureLock.CancelSalesOrder, false, false,
            "_CheckCancelSalesOrderSecurityViewModel (retour produit)"),

        // Quantité. Après la note, aucun verrou.
        new GestureRight(Gesture.ReduceQuantityBeforeSend, ESalesTypeRoleFlag1.SalesOrderDetailReduceBeforeSend, null, GestureLock.ChangeQty, false, false,
            "_ChangeQtySalesOrderDetailViewModel (avant l'envoi)"),
        new GestureRight(Gesture.ReduceQuantityAfterSend, ESalesTypeRoleFlag1.SalesOrderDetailReduceAfterSend, null, GestureLock.ChangePreparingQty, false, false,
            "_ChangeQtySalesOrderDetailViewModel (après l'envoi)"),
        new GestureRight(Gesture.ReduceQuantityAfterNote, ESalesTypeRoleFlag1.SalesOrderDetailReduceAfterPrint, null, GestureLock.None, false, false,
            "_ChangeQtySalesOrderDetailViewModel (après la note)")
    };

    /// <summary>Droits de tous les gestes.</summary>
    public static IReadOnlyList<GestureRight> All => Array.AsReadOnly(S_All);

    /// <summary>Lit les droits d'un geste. Throw si le geste n'a pas de ligne : une ligne oubliée est une erreur de conception.</summary>
    public static GestureRight Of(Gesture gesture)
    {
        // Linear scan over the table; the first row whose Gesture matches wins.
        var row = S_All.FirstOrDefault(it => it.Gesture == gesture);
        // A gesture with no row throws instead of returning null, so a caller never receives
        // rights that were never declared.
        if (row == null)
        {
            throw new ArgumentOutOfRangeException(nameof(gesture), gesture, "Geste sans ligne dans GestureRights.");
        }
        return row;
    }

    /// <summary>Résout un verrou contre les réglages de l'établissement. printedNoteCount n'est utilisé que par PrintNote.</summary>
    public static GestureLockState LockOf(GestureLock lockKind, FunctionSecurityOptions? options, int? printedNoteCount = null)
    {
        // The null check comes before the switch, so null options throw even for GestureLock.None.
        if (options == null)
        {
            throw new ArgumentNullException(nameof(options));
        }
        switch (lockKind)
        {
            case GestureLock.None:
                // None is never secured, needs no code and carries no specific code.
                return new GestureLockState(false, ESecurityCodeCheck.NoCode, null);
            case GestureLock.CancelSalesOrder:
                return new GestureLockState(options.IsCancelSalesOrderSecured, options.CancelSalesOrderCheckEnum, options.CancelSalesOrderCode);
            case GestureLock.Discount:
                return new GestureLockState(options.IsDiscountSecured, options.DiscountCheckEnum, options.DiscountCode);
            case GestureLock.OpenDrawer:
                return new GestureLockState(options.IsOpenDrawerSecured, options.OpenDrawerCheckEnum, options.OpenDrawerCode);
            case GestureLock.ChangeQty:
                // The options hold no specific code for the quantity locks, so SpecificCode is
                // null for ChangeQty and ChangePreparingQty.
                return new GestureLockState(options.IsChangeQtySecured, options.ChangeQtyCheckEnum, null);
            case GestureLock.ChangePreparingQty:
                return new GestureLockState(options.IsChangePreparingQtySecured, options.ChangePreparingQtyCheckEnum, null);
            case GestureLock.PrintNote:
                // PrintNote is secured only when MaxNoteCount is set and not negative, and the
                // printed count exceeds it. A null printedNoteCount counts as 0. Example: with
                // MaxNoteCount 1, two printed notes give secured and one gives not secured. With
                // MaxNoteCount 0 and no count, 0 > 0 is false, so the lock is open. A negative
                // MaxNoteCount turns the lock off.
                return new GestureLockState(
                    options.MaxNoteCount != null && options.MaxNoteCount >= 0 && (printedNoteCount ?? 0) > options.MaxNoteCount,
                    options.PrintNoteCheckEnum,
                    options.PrintNoteCode);
            default:
                // Every named GestureLock has a case above, so only undefined values cast from an
                // int reach this throw.
                throw new ArgumentOutOfRangeException(nameof(lockKind), lockKind, "Verrou inconnu.");
        }
    }
}
