namespace SelvoLio.ViewModels;

/// <summary>Affectation d'un paiement vers une part : (id paiement, montant rattaché).</summary>
public sealed record SplitPlanAllocation(Guid PaymentId, decimal Amount);

/// <summary>Une part du plan.</summary>
public sealed record SplitPlanPart(decimal Amount, bool IsFixed, List<SplitPlanAllocation> Allocations);

/// <summary>Plan de division persisté, attaché à une commande impayée.</summary>
public sealed record SplitPlan(
    Guid SalesOrderId,
    decimal TotalAmount,
    int NumberOfParts,
    DateTime SavedAtUtc,
    List<SplitPlanPart> Parts);

/// <summary>
/// Cohérence du plan au chargement : aucune affectation ne crée d'argent fantôme.
///
/// <see cref="Reconcile"/> : une affectation persistée n'alimente sa part que dans la limite de ce
/// qui reste du paiement en base et de ce qui reste à couvrir sur la part ; au-delà, elle est oubliée.
/// Si le reste non couvert du plan est différent du reste dû, le plan est jugé périmé.
/// </summary>
public static class SplitPlanReconciler {
    /// <summary>
    /// Returns null and sets reason when the plan cannot be kept; otherwise reason stays null.
    /// </summary>
    public static SplitPlan? Reconcile(SplitPlan stored, IReadOnlyDictionary<Guid, decimal> livePayments, decimal remainingDueNow, out string reason) {
        reason = null;
        // A non-positive part would let Divide-style shares and allocations go negative, so the
        // plan is rejected.
        if (stored.Parts is null || stored.Parts.Count <= 0 || stored.Parts.Any(p => p.Amount <= 0m)) {
            reason = "plan vide ou illisible";
            return null;
        }
        // Compared in cents so decimal residue below a cent does not reject a valid plan.
        if (SplitAmountCalculator.ToCents(stored.Parts.Sum(p => p.Amount)) != SplitAmountCalculator.ToCents(stored.TotalAmount)) {
            reason = "somme des parts différente du montant réparti";
            return null;
        }
        // Borne d'affectation : un même paiement ne peut pas être consommé au-delà de son montant,
        // ni une part couverte au-delà de son montant.
        var consumed = new Dictionary<Guid, decimal>();
        var rebuilt = new List<SplitPlanPart>();
        foreach (var part in stored.Parts) {
            var kept = new List<SplitPlanAllocation>();
            var used = 0m;
            // Allocations are honoured in stored order; earlier parts and earlier allocations take
            // a shared payment first.
            foreach (var allocation in part.Allocations ?? []) {
                // Allocations to payments no longer recorded are dropped.
                if (allocation.Amount <= 0m || !livePayments.TryGetValue(allocation.PaymentId, out var real)) continue;
                // E.g. payment 30, of which 20 already went to an earlier part, on a part of 25
                // with 10 covered: take is min(allocation, 10, 15).
                var take = Math.Min(allocation.Amount, Math.Min(real - consumed.GetValueOrDefault(allocation.PaymentId), part.Amount - used));
                if (take <= 0m) continue;
                kept.Add(allocation with { Amount = take });
                consumed[allocation.PaymentId] = consumed.GetValueOrDefault(allocation.PaymentId) + take;
                used += take;
            }
            // Toujours créée, tronquée de ce qui ne peut plus être honoré.
            rebuilt.Add(part with { Allocations = kept });
        }
        // Uncovered total of the rebuilt plan must equal what the order still owes, to the cent.
        if (SplitAmountCalculator.ToCents(rebuilt.Sum(p => p.Amount) - rebuilt.Sum(p => p.Allocations.Sum(a => a.Amount)))
            != SplitAmountCalculator.ToCents(remainingDueNow)) {
            reason = "le reste dû de la commande a changé";
            return null;
        }
        return stored with { Parts = rebuilt };
    }
}
