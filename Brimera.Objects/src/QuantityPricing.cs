namespace Brimera.Objects
{
    /// <summary>
    /// Résolution des prix par quantité (tarification au seuil) : quand un produit porte des
    /// règles "à partir de qty, prix/unité = x", la première règle applicable donne le prix.
    /// </summary>
    public static class QuantityPricing
    {
        /// <summary>Prix/unité qui s'applique pour une quantité donnée. Sans règle applicable,
        /// la valeur entrante est conservée telle quelle.</summary>
        public static decimal Resolve(PricingPerQtyRule[] rules, double qty, decimal incomingUnitPrice,
            out PricingPerQtyRule matchedRule)
        {
            // Rules are tried in array order and the first match wins, so order them from the most
            // specific threshold down. Null entries are skipped.
            matchedRule = null;
            if (rules != null)
            {
                foreach (var r in rules)
                {
                    if (r != null && r.IsMatch(qty))
                    {
                        matchedRule = r;
                        return r.UnitPrice;
                    }
                }
            }
            // With no rule, no match, or a null array, the incoming price is returned and
            // matchedRule stays null.
            return incomingUnitPrice;
        }

        /// <summary>Raccourci produit : sans règles, la valeur entrante est conservée.</summary>
        public static decimal Resolve(Product product, double qty, decimal incomingUnitPrice,
            out PricingPerQtyRule matchedRule)
        {
            // HasPricingPerQty acts as a gate: rules present while it is false are ignored.
            if (product == null || !product.HasPricingPerQty)
            {
                matchedRule = null;
                return incomingUnitPrice;
            }
            return Resolve(product.PricingPerQtyRules, qty, incomingUnitPrice, out matchedRule);
        }
    }
}
