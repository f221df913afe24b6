using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Part d'une des répartitions d'un ticket (catégorie opération + taux) avec son montant brut.
    /// </summary>
    public sealed class TicketRateShare
    {
        public TicketRateShare(int category, double taxRate, decimal grossAmount)
        {
            Category = category;
            TaxRate = taxRate;
            GrossAmount = grossAmount;
        }

        public int Category { get; }
        public double TaxRate { get; }
        public decimal GrossAmount { get; }
    }

    /// <summary>
    /// Part répartie d'un règlement sur une catégorie + taux, avec son montant attribué.
    /// </summary>
    public sealed class AllocationShare
    {
        public AllocationShare(int category, double taxRate, decimal amount)
        {
            Category = category;
            TaxRate = taxRate;
            Amount = amount;
        }

        public int Category { get; }
        public double TaxRate { get; }
        public decimal Amount { get; }
    }

    /// <summary>
    /// Calcul de la distribution TVA d'un règlement, hors DB et hors UI.
    /// </summary>
    public static class PaymentAllocationCalculator
    {
        /// <summary>
        /// Répartit <paramref name="amountTtc"/> (signé : négatif = remboursement), proportionnellement,
        /// entre les parts de tickets, groupées par catégorie + taux (somme du brut). Chaque part est
        /// arrondie à deux décimales ; la part la plus importante porte le reste. La somme des parts
        /// retournées vaut exactement <paramref name="amountTtc"/> ; les parts nulles sont omises.
        /// </summary>
        public static IReadOnlyList<AllocationShare> Allocate(IReadOnlyList<TicketRateShare> ticketShares, decimal amountTtc)
        {
            // Empty input or a zero amount yields no shares rather than zero-valued ones.
            if (ticketShares == null || ticketShares.Count == 0 || amountTtc == 0M)
                return Array.Empty<AllocationShare>();

            // Merges duplicate category and rate pairs before splitting, so each pair appears at
            // most once in the result.
            var shares = ticketShares
                .GroupBy(s => new { s.Category, s.TaxRate })
                .Select(g => new TicketRateShare(g.Key.Category, g.Key.TaxRate, g.Sum(s => s.GrossAmount)))
                .OrderBy(s => s.Category)
                .ThenBy(s => s.TaxRate)
                .ToList();
            decimal total = shares.Sum(s => s.GrossAmount);

            // Starts at the last share so that, with equal absolute gross amounts, the later one
            // after sorting takes the remainder.
            int biggest = shares.Count - 1;
            for (int i = 0; i < shares.Count; i++)
            {
                if (Math.Abs(shares[i].GrossAmount) >= Math.Abs(shares[biggest].GrossAmount))
                    biggest = i;
            }

            decimal[] amounts = new decimal[shares.Count];
            decimal allocated = 0M;
            for (int i = 0; i < shares.Count; i++)
            {
                // When the gross amounts sum to zero, no proportion exists and the whole amount
                // goes to the biggest share.
                if (i == biggest || total == 0M)
                    continue;
                // Example: 100.00 over gross 30 and 70 gives 30.00 here, and the 70 share takes
                // 100.00 minus 30.00.
                amounts[i] = Math.Round(amountTtc * shares[i].GrossAmount / total, 2, MidpointRounding.AwayFromZero);
                allocated += amounts[i];
            }
            // The remainder absorbs all rounding, so the shares add up exactly to amountTtc.
            amounts[biggest] = amountTtc - allocated;

            var result = new List<AllocationShare>();
            for (int i = 0; i < shares.Count; i++)
            {
                if (amounts[i] != 0M)
                    result.Add(new AllocationShare(shares[i].Category, shares[i].TaxRate, amounts[i]));
            }
            return result;
        }

        /// <summary>
        /// Plafonne des montants NETS à un solde de même signe : les montants positifs sont
        /// appliqués dans l'ordre jusqu'au solde, l'excédent est mis en réserve ; un montant négatif
        /// est compensé sur cette réserve. Retourne les montants plafonnés dans l'ordre d'origine.
        /// </summary>
        public static decimal[] CapToDue(IReadOnlyList<decimal> netAmounts, decimal due)
        {
            var result = new decimal[netAmounts == null ? 0 : netAmounts.Count];
            if (result.Length == 0)
                return result;

            // Works in the sign of the amount due so that refunds run through the same positive
            // logic; a zero due counts as positive.
            decimal sign = due < 0M ? -1M : 1M;
            decimal target = Math.Abs(due);
            decimal applied = 0M, reversalPool = 0M;
            for (int i = 0; i < result.Length; i++)
            {
                decimal signed = netAmounts[i] * sign;
                decimal capped;
                if (signed >= 0M)
                {
                    // Once the due is reached, later positive amounts become zero and their full
                    // value goes into the reserve.
                    capped = Math.Min(signed, Math.Max(0M, target - applied));
                    // Example: due 100, amounts 80, 50, -30 give 80, 20, 0, because the -30 is
                    // taken out of the 30 reserve.
                    reversalPool += signed - capped;
                }
                else
                {
                    // A negative amount is cancelled only as far as the reserve allows; the rest
                    // stays negative and lowers what has been applied.
                    decimal reverse = Math.Min(-signed, reversalPool);
                    reversalPool -= reverse;
                    capped = signed + reverse;
                }
                applied += capped;
                result[i] = capped * sign;
            }
            return result;
        }

        /// <summary>
        /// CapToDue appliqué après avoir reporté en fin de liste les lignes négatives qui feraient
        /// tomber le net cumulé sous zéro. Retourne les montants plafonnés dans l'ordre d'origine.
        /// </summary>
        public static decimal[] CapToDueChangeAfterPayment(IReadOnlyList<decimal> netAmounts, decimal due)
        {
            int n = netAmounts == null ? 0 : netAmounts.Count;
            decimal sign = due < 0M ? -1M : 1M;
            var changeFree = new List<int>(n);
            var depletions = new List<int>();
            decimal runningNet = 0M;
            for (int i = 0; i < n; i++)
            {
                decimal signed = netAmounts[i] * sign;
                // A negative line that would take the running net below zero is held back to the
                // end of the list.
                if (signed < 0M && runningNet + signed < 0M)
                {
                    depletions.Add(i);
                    continue;
                }
                runningNet += signed;
                changeFree.Add(i);
            }
            // Held-back lines are processed after all the others, in their original order.
            changeFree.AddRange(depletions);

            var capped = CapToDue(changeFree.Select(i => netAmounts[i]).ToList(), due);
            var result = new decimal[n];
            for (int i = 0; i < n; i++)
                result[changeFree[i]] = capped[i];
            return result;
        }
    }
}
