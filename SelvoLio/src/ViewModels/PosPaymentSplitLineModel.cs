using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoLio.ViewModels;
#nullable enable


/// <summary>
/// Ligne du plan de répartition : soit une part d'un plan égalitaire (Index/TotalParts),
/// soit une saisie libre.
/// Les ventilations de chaque règlement sont mémorisées au sein de la ligne ; le reste à
/// payer de la ligne est le solde de Amount diminué des règlements non annulés.
/// </summary>
public partial class PosPaymentSplitLineModel : ObservableObject
{
    /// <summary>Règlements ventilés sur cette ligne, avec le montant mémorisé pour chacun.</summary>
    private readonly Dictionary<SalesOrderPayment, decimal> _Payments = new Dictionary<SalesOrderPayment, decimal>();

    /// <summary>Vrai si la ligne a déjà été entièrement réglée par ventilation directe d'articles.</summary>
    private bool _IsPaidByItems;

    /// <summary>
    /// Marque la ligne comme entièrement payée par ventilation directe des articles,
    /// même si les articles réglés ont un prix net de 0 €.
    /// </summary>
    public void MarkPaidByItems()
    {
        // Lets the line count as paid even when the items settled sum to zero, which the amount
        // check in IsPaid would not catch.
        _IsPaidByItems = true;
        OnPropertyChanged(nameof(IsPaid));
    }

    [ObservableProperty]
    private int index;

    [ObservableProperty]
    private int totalParts;

    [ObservableProperty]
    private decimal amount;

    /// <summary>
    /// Somme des règlements non annulés ventilés sur cette ligne.
    /// </summary>
    public decimal TotalReceived =>
        _Payments.Where(p => !p.Key.IsCancelled).Sum(p => p.Value);

    /// <summary>
    /// Ventilations des règlements non annulés sur cette ligne.
    /// </summary>
    public List<SplitPlanAllocation> Allocations =>
        _Payments.Where(p => !p.Key.IsCancelled).Select(p => new SplitPlanAllocation(p.Key.SalesOrderPaymentId, p.Value)).ToList();

    /// <summary>Montant restant à régler sur cette ligne ; jamais négatif.</summary>
    public decimal RemainingDue => Math.Max(0m, Amount - TotalReceived);

    /// <summary>Vrai quand la ligne est entièrement soldée (peut être imposé par ventilation directe des articles).</summary>
    public bool IsPaid => _IsPaidByItems || (Amount > 0m && RemainingDue == 0m);

    public string? Name { get; init; }

    /// <summary>
    /// DisplayLabel is built from Index and TotalParts, so it must be refreshed when either
    /// changes.
    /// </summary>
    partial void OnIndexChanged(int value) => OnPropertyChanged(nameof(DisplayLabel));
    partial void OnTotalPartsChanged(int value) => OnPropertyChanged(nameof(DisplayLabel));

    /// <summary>
    /// Ligne actuellement active du plan.
    /// </summary>
    [ObservableProperty]
    private bool isSelected;

    /// <summary>
    /// Vrai si la ligne est une saisie libre.
    /// </summary>
    public bool IsFixed { get; init; }

    /// <summary>Vrai dès qu'un règlement non annulé a été ventilé sur cette ligne.</summary>
    public bool IsSettled => TotalReceived > 0m;

    /// <summary>
    /// Libellé descriptif : Name si fourni,
    /// sinon "PART (Index / TotalParts)" ou "MONTANT LIBRE".
    /// </summary>
    public string DisplayLabel => Name ?? $"{(IsFixed ? "MONTANT LIBRE" : "PART")} ({Index} / {TotalParts})";

    /// <summary>
    /// Ventile le montant d'un règlement sur cette ligne, plafonné au reste à payer, et le
    /// mémorise pour permettre une annulation individuelle. Retourne le montant effectivement
    /// ventilé. Un règlement annulé n'est jamais ventilé.
    /// </summary>
    public decimal AllocatePayment(SalesOrderPayment payment, decimal amount)
    {
        // Negative amounts become zero and the total is capped at the balance, e.g. 30 offered on
        // 20 remaining allocates 20.
        var effective = Math.Min(RemainingDue, Math.Max(0m, amount));
        if (effective == 0m || payment.IsCancelled)
            return 0m;

        // A payment allocated more than once accumulates on the same entry, e.g. 5 then 3 gives 8.
        _Payments[payment] = _Payments.GetValueOrDefault(payment) + effective;
        OnPropertyChanged(nameof(TotalReceived));
        OnPropertyChanged(nameof(RemainingDue));
        OnPropertyChanged(nameof(IsPaid));
        return effective;
    }
}
