/*
 * Recomputes the money totals and counters of a SalesOrder from its detail lines in one pass and
 * writes them straight onto the order. Totals, item counts, levels and guest count leave out
 * cancelled lines, and a lookup of non-cancelled children by parent id lets set and package lines
 * count their components instead of themselves. The tax-exclusive total is summed unrounded and
 * rounded once at the end, and the tax amount is derived from it. LevelCount can only grow, and
 * CartBehavioursFlags is put back to its value at entry.
 */
using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Promotions;

/// <summary>
/// Recalcule les totaux d'une commande (sous-total, TVA, TTC, compteurs de lignes)
/// après l'application des promotions.
/// </summary>
public static class PromoTicketTotals
{
    /// <summary>
    /// Recalcule les totaux de la commande à partir des lignes passées en paramètre.
    /// Pour une facture de regroupement, l'opération est un no-op.
    /// </summary>
    public static void Refresh(SalesOrder order, IList<SalesOrderDetail> lines)
    {
        // Matched by exact, case-sensitive string equality; any other DocumentType, null included,
        // is recalculated.
        if (order.DocumentType == "Facture regroupement")
        {
            return;
        }

        // Saved before any order property is written and restored as the last but one step, so
        // whatever value it holds after the writes below is replaced by the value at entry.
        var behavioursSave = order.CartBehavioursFlags;

        // Lookup enfants par parent pour matérialiser la structure Set/Compo.
        var lineByParent = lines
            .Where(l => l.ParentSalesOrderDetailId != null && !l.IsCancelled)
            .ToLookup(l => l.ParentSalesOrderDetailId!.Value);

        // Réinitialisation des compteurs et totaux globaux.
        order.SetCompletedCount = 0;
        order.SetCount = 0;
        order.SubTotal = 0;
        order.TotalDue = 0;
        order.TotalDueWoTax = 0;
        order.TaxAmount = 0;
        order.SalesOrderDetailCount = 0;
        order.SalesOrderDetailCountToSend = 0;
        // Counts each top-level line once whatever its Qty, so a set line with three children adds
        // 1.
        order.SalesOrderDetailLineCount = lines.Count(d => !d.IsCancelled && d.ParentSalesOrderDetailId == null);

        decimal giftCardValue = 0;
        decimal getOffSalesValue = 0;
        // 99 marks that no line has qualified yet; it becomes null in NextLevelToSend at the end.
        int minLevelToSend = 99;
        double guestCountRes = 0;
        // Starts from the stored LevelCount, so the value written back can only stay or grow.
        int levelCount = order.LevelCount;

        foreach (var d in lines)
        {
            // -- comptage envoi cuisine
            if (d.SendStatus == 0 && d.ParentSalesOrderDetailId != null)
            {
                // This send count and the minimum level below are computed before the
                // cancelled-line skip, so they also see cancelled lines. Quantities are added as
                // absolute values: a line with Qty -2 adds 2.
                if (SalesOrderDetail.ItemsCountHasSetElementDetailFlag(d.ItemsCount) ||
                    SalesOrderDetail.ItemsCountHasSideDishDetailFlag(d.ItemsCount) ||
                    SalesOrderDetail.ItemsCountHasCompoFlag(d.ItemsCount) ||
                    SalesOrderDetail.ItemsCountHasPackageElementDetailFlag(d.ItemsCount))
                {
                    order.SalesOrderDetailCountToSend += Math.Abs(d.Qty);
                }
            }
            else if (d.SendStatus == 0 && d.ParentSalesOrderDetailId == null
                     && !SalesOrderDetail.ItemsCountHasSetFlag(d.ItemsCount)
                     && !SalesOrderDetail.ItemsCountHasSpecialOfferSetFlag(d.ItemsCount)
                     && !SalesOrderDetail.ItemsCountHasPackageFlag(d.ItemsCount)
                     && !SalesOrderDetail.ItemsCountHasSPSetFlag(d.ItemsCount)
                     && !SalesOrderDetail.ItemsCountHasDiscountVoucherFlag(d.ItemsCount))
            {
                // A container's own line is not counted here; its unsent children with element
                // flags are counted by the branch above.
                order.SalesOrderDetailCountToSend += Math.Abs(d.Qty);
            }

            // Example: SendStatus 1 lines at levels 3 and 2 that pass these filters leave
            // minLevelToSend at 2.
            if (d.SendStatus == 1
                && !SalesOrderDetail.ItemsCountHasSetFlag(d.ItemsCount)
                && !SalesOrderDetail.ItemsCountHasSpecialOfferSetFlag(d.ItemsCount)
                && !SalesOrderDetail.ItemsCountHasPackageFlag(d.ItemsCount)
                && !SalesOrderDetail.ItemsCountHasSPSetFlag(d.ItemsCount)
                && !SalesOrderDetail.ItemsCountHasCompoElementDetailFlag(d.ItemsCount)
                && !SalesOrderDetail.ItemsCountHasSideDishDetailFlag(d.ItemsCount)
                && d.Level < minLevelToSend)
            {
                minLevelToSend = d.Level;
            }

            // Les lignes annulées ne participent pas aux totaux et compteurs.
            if (d.IsCancelled)
            {
                continue;
            }

            if (d.Level > levelCount)
            {
                levelCount = d.Level;
            }

            // A line flagged both ways adds its TotalDue to both sums.
            if (SalesOrderDetail.xFlagsGiftCard(d.xFlags))
            {
                giftCardValue += d.TotalDue;
            }
            if (SalesOrderDetail.xFlagsGetOffSales(d.xFlags))
            {
                getOffSalesValue += d.TotalDue;
            }

            // Sums stay unrounded during the loop. Example: a line with TotalDue 12.00 and TaxRate
            // 0.2 adds 12.00 / 1.2 = 10.00 to TotalDueWoTax.
            order.SubTotal += d.SubTotal;
            order.TotalDue += d.TotalDue;
            // HT par ligne = TTC / (1 + taux).
            order.TotalDueWoTax += d.TotalDue / (decimal)(1 + d.TaxRate);

            // Item and set counts come only from top-level lines; child lines are reached through
            // their parent in the lookup.
            if (d.ParentSalesOrderDetailId == null)
            {
                if (SalesOrderDetail.ItemsCountHasSetFlag(d.ItemsCount)
                    || SalesOrderDetail.ItemsCountHasSpecialOfferSetFlag(d.ItemsCount)
                    || SalesOrderDetail.ItemsCountHasSPSetFlag(d.ItemsCount)
                    || SalesOrderDetail.ItemsCountHasPackageFlag(d.ItemsCount))
                {
                    // A container counts its children instead of itself. The lookup holds only
                    // child lines that are not cancelled, so cancelled children are not counted.
                    foreach (var subD in lineByParent[d.SalesOrderDetailId])
                    {
                        // Example: a set whose non-cancelled children are two mains and one side
                        // dish, each Qty 1, adds 2.
                        if (!SalesOrderDetail.ItemsCountHasCompoElementDetailFlag(subD.ItemsCount)
                            && !SalesOrderDetail.ItemsCountHasSideDishDetailFlag(subD.ItemsCount)
                            && !SalesOrderDetail.ItemsCountHasTaxPartElementDetailFlag(subD.ItemsCount)
                            && !SalesOrderDetail.ItemsCountHasDiscountVoucherFlag(subD.ItemsCount))
                        {
                            order.SalesOrderDetailCount += BusinessQty(subD);
                        }
                    }
                }
                else if (!SalesOrderDetail.ItemsCountHasCompoElementDetailFlag(d.ItemsCount)
                         && !SalesOrderDetail.ItemsCountHasSideDishDetailFlag(d.ItemsCount)
                         && !SalesOrderDetail.ItemsCountHasTaxPartElementDetailFlag(d.ItemsCount)
                         && !SalesOrderDetail.ItemsCountHasDiscountVoucherFlag(d.ItemsCount))
                {
                    order.SalesOrderDetailCount += BusinessQty(d);
                }

                // Only set and SP set lines count here; special offer sets and packages count
                // their children above but add no set.
                if (SalesOrderDetail.ItemsCountHasSPSetFlag(d.ItemsCount)
                    || SalesOrderDetail.ItemsCountHasSetFlag(d.ItemsCount))
                {
                    order.SetCount++;
                    // A set is complete only when NbOfChoiceInSet has a value equal to
                    // SetDetailCount, e.g. 3 and 3; a null NbOfChoiceInSet never completes.
                    if ((d.NbOfChoiceInSet is int nbXfiltre)
                        && d.SetDetailCount == nbXfiltre)
                    {
                        order.SetCompletedCount++;
                    }
                }
            }

            // Child lines count too, and a negative Qty lowers the sum.
            guestCountRes += d.UnitGuestValue * d.Qty;
        }

        // Arrondit le HT cumulé, puis TaxAmount = TotalDue - HT.
        order.TotalDueWoTax = Math.Round(order.TotalDueWoTax, 2, MidpointRounding.AwayFromZero);
        // Example: two lines of 5.00 at 20% give 4.1666… each, 8.3333… summed, rounded to 8.33, so
        // TaxAmount is 10.00 − 8.33 = 1.67.
        order.TaxAmount = order.TotalDue - order.TotalDueWoTax;

        if (levelCount > order.LevelCount)
        {
            order.LevelCount = levelCount;
        }
        if (order.IsProductGuestCount)
        {
            // Floor rounds down: 2.7 gives 2 and −0.5 gives −1. Without IsProductGuestCount,
            // GuestCount keeps its stored value.
            order.GuestCount = (int)Math.Floor(guestCountRes);
        }

        // Cancelled payments are excluded; a null collection or one with no active payment gives
        // 0.
        order.TotalPaymentReceived = order.SalesOrderPayments == null
            ? 0
            : order.SalesOrderPayments.Where(it => !it.IsCancelled).Select(it => it.TotalPaymentValue).DefaultIfEmpty(0).Sum();
        order.TotalGiftCard = giftCardValue;
        order.TotalOffSale = getOffSalesValue;

        order.NextLevelToSend = minLevelToSend == 99 ? null : minLevelToSend;

        order.CartBehavioursFlags = behavioursSave;        
        order.xModifiedDate = DateTime.Now;
    }

    /// <summary>
    /// Si la ligne est marquée <c>xFlagsOneUnit</c>, on la compte pour 1,
    /// sinon on retourne la quantité réelle.
    /// </summary>
    public static double BusinessQty(SalesOrderDetail line)
    {
        // Refresh adds this to SalesOrderDetailCount; e.g. a flagged line of Qty 3 adds 1, an
        // unflagged one adds 3.
        return SalesOrderDetail.xFlagsOneUnit(line.xFlags) ? 1 : line.Qty;
    }
}
