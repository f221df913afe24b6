using System;
using System.Linq;
using System.Collections.Generic;

namespace Brimera.Objects;

// Règles pures des lignes de commande : maths décimales et arrondi
// des parts, sous-totaux et remises.
public static class SalesOrderDetailRules
{
    /// <summary>
    /// Each refusal message holds a French line and an English line, separated by a newline.
    /// </summary>
    public const string DiscountNoPriceMessage = "IMPOSSIBLE SUR ARTICLE SANS PRIX\nNOT ALLOWED ON AN ITEM WITHOUT A PRICE";
    public const string DiscountFreeMessage = "IMPOSSIBLE SUR ARTICLE OFFERT\nNOT ALLOWED ON A FREE ITEM";
    public const string DiscountAboveLineMessage = "REMISE SUPÉRIEURE AU PRIX DE LA LIGNE\nDISCOUNT ABOVE THE PRICE OF THE LINE";

    // Part de quantité d'une ligne pour un nombre de parts ; 3 décimales arrondi
    // AwayFromZero.
    public static double Share(double qty, double count)
    {
        return Math.Round(qty / count, 3, MidpointRounding.AwayFromZero);
    }

    // Quantité résiduelle = total - part ; 3 décimales.
    public static double Remainder(double qty, double part)
    {
        return Math.Round(qty - part, 3, MidpointRounding.AwayFromZero);
    }

    // Prix unitaire d'une part : 2 décimales AwayFromZero.
    public static decimal UnitPrice(decimal entered)
    {
        return Math.Round(entered, 2, MidpointRounding.AwayFromZero);
    }

    // Sous-total d'une ligne : Abs(qty) * unitPrice, arrondi à 2, signe conservé.
    public static decimal LineSubTotal(double qty, decimal unitPrice)
    {
        // Convert.ToDecimal throws OverflowException for NaN, infinity or out-of-range doubles.
        decimal positiveQty = Convert.ToDecimal(qty);
        decimal value = Math.Round(Math.Abs(positiveQty) * unitPrice, 2, MidpointRounding.AwayFromZero);
        return positiveQty < decimal.Zero ? -value : value;
    }

    // Montant d'une remise en pourcentage : percent * unitPrice * qty, arrondi à 2.
    public static decimal PercentDiscount(double percent, decimal unitPrice, double qty)
    {
        return Math.Round(Convert.ToDecimal(percent) * unitPrice * Convert.ToDecimal(qty), 2, MidpointRounding.AwayFromZero);
    }

    // Contrôles de remise sur une ligne. Null = autorisé.
    public static string DiscountRefusal(decimal unitPrice, bool isFree, decimal subTotal, decimal discountAmount)
    {
        if (unitPrice == decimal.Zero)
        {
            return DiscountNoPriceMessage;
        }
        if (isFree)
        {
            return DiscountFreeMessage;
        }
        // Absolute values let credit lines with negative amounts pass the same test.
        if (Math.Abs(discountAmount) > Math.Abs(subTotal))
        {
            return DiscountAboveLineMessage;
        }
        return null;
    }

    // Remise absorbée par la dernière part au renvoi : total d'origine
    // - somme des autres totaux - sous-total, arrondi à 2.
    public static decimal LastPartDiscount(decimal originalTotalDue, IEnumerable<decimal> otherPartsTotalDue, decimal lastPartSubTotal)
    {
        return Math.Round(originalTotalDue - otherPartsTotalDue.Sum() - lastPartSubTotal, 2, MidpointRounding.AwayFromZero);
    }
}
