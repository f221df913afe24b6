/*
 * Drives the split-payment overlay: it divides what is still due on an order into parts, lets the
 * cashier select parts and encash them, and remembers the division per order so it can be resumed
 * later. The constructor first tries to restore a stored plan, reconciled against the order's live
 * payments. If that fails, it divides the amount into the requested number of parts. Each change
 * to the part list goes through Rebuild, which renumbers the parts, clears the selection, raises
 * notifications and saves the plan. An article-by-article mode replaces the parts with one line
 * per article or unit and is never saved. While a payment runs, IsPaymentExecuting disables the
 * commands that change parts. The callback receives true once nothing remains due.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Pos;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Services;
using Brimera.ApplicationObjects;
using SelvoLio.Models;
using SelvoLio.Views;

namespace SelvoLio.ViewModels;

public partial class PosPaymentSplitOverlayViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// Lowest number of parts in a division. It bounds the entered count, sets the default the
    /// calculator proposes, and decides whether a mismatched stored plan's count is reused.
    /// </summary>
    private const int MinParts = 2;

    [ObservableProperty] private string _Title = "ENCAISSEMENT SÉPARÉ";
    [ObservableProperty] private decimal _TotalAmount;
    [ObservableProperty] private decimal _TotalReceived;
    [ObservableProperty] private bool _ShowPaidParts = true;

    [ObservableProperty] private ObservableCollection<PosPaymentSplitLineModel> _Parts = new();
    [ObservableProperty] private int _NumberOfParts;
    /// <summary>
    /// Set for the whole of PaySelectedPart. Each change refreshes CanPaySelectedPart and re-checks
    /// CanExecute of the listed commands, so they are disabled while a payment runs.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanPaySelectedPart))]
    [NotifyCanExecuteChangedFor(nameof(CloseCommand),
        nameof(EditNumberOfPartsCommand), nameof(SelectAllCommand), nameof(SelectPartCommand),
        nameof(SelectByArticlesModeCommand), nameof(AddFreeAmountCommand), nameof(SplitByGuestsCommand))]
    private bool _IsPaymentExecuting;
    /// <summary>
    /// May be null. It receives true when the order is fully settled, or on Close whether it is.
    /// </summary>
    private readonly Action<bool> _Callback;
    public PosContext PosContext { get; }
    public PosAppearanceConfig PosAppearanceConfig { get; }
    /// <summary>
    /// Null when there is no order or its id is Guid.Empty; in that case no plan is loaded, saved
    /// or deleted.
    /// </summary>
    private readonly Guid? _OrderId;
    /// <summary>
    /// Stays false during construction, so the Rebuild calls that build or restore the initial
    /// parts do not save them. Only later changes are persisted.
    /// </summary>
    private bool _IsPersisting;
    [ObservableProperty] private string? _Notice;
    /// <summary>
    /// True while the article lines are shown. It stops Persist and changes how PaySelectedPart
    /// books a payment.
    /// </summary>
    private bool _IsByItems;

    /// <summary>True while no payment is running, so that the parts may change.</summary>
    private bool CanChangeParts() => !IsPaymentExecuting;

    /// <summary>Amount still due on the order.</summary>
    public decimal RemainingDue => Math.Max(0m, TotalAmount - TotalReceived);

    /// <summary>Guest count of the order, for a division per guest.</summary>
    public int GuestCount => PosContext?.OpSalesOrder?.SalesOrder?.GuestCount ?? 0;

    /// <summary>True when the division per guest applies to the office's configuration.</summary>
    public bool CanSplitByGuests => GuestCountRules.ShouldDisplay(SystemConfig.IsGuestCountVisible) && GuestCount >= 2;

    public PosPaymentSplitOverlayViewModel(ViewModelService viewModelService, string title,
        decimal totalAmount, int numberOfParts,
        PosContext? posContext = null, PosAppearanceConfig? posAppearanceConfig = null,
        Action<bool>? callback = null)
        : base(viewModelService)
    {
        Title = title;
        TotalAmount = totalAmount;
        PosContext = posContext;
        PosAppearanceConfig = posAppearanceConfig;
        _Callback = callback;
        _OrderId = (posContext?.OpSalesOrder?.SalesOrder?.SalesOrderId is { } id && id != Guid.Empty) ? id : null;

        // Lets the store drop the plans it considers due for purging before this order's plan is
        // looked up.
        SplitPlanStore.PurgeIfDue();
        // When no plan is restored, the count from a mismatched plan wins over numberOfParts,
        // capped by MaxParts. For example, a stale 4-part plan gives 4 parts, unless MaxParts of
        // the amount is lower.
        if (!TryRestorePlan(totalAmount, out var rebuiltParts))
            GenerateParts(Math.Min(rebuiltParts ?? numberOfParts, SplitAmountCalculator.MaxParts(totalAmount)), false);
        // Enabled only now, after the initial parts exist.
        _IsPersisting = true;
    }

    /// <summary>Restores the split remembered for this order and reconciles it with the
    /// payments already made against it.</summary>
    /// <remarks>Returns false when nothing could be restored. <paramref name="rebuiltParts"/>
    /// carries the previous number of parts when the stored plan no longer matches the order:
    /// the plan is deleted and the balance is divided again into that number of parts.</remarks>
    private bool TryRestorePlan(decimal remainingDueNow, out int? rebuiltParts)
    {
        rebuiltParts = null;
        if (_OrderId is not { } orderId) return false;

        var plan = SplitPlanStore.Load(orderId);
        if (plan is null) return false;

        var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
        // Only non-cancelled payments with a positive value count. ToDictionary needs each
        // SalesOrderPaymentId to be unique.
        var livePayments = (PosContext?.OpSalesOrder?.SalesOrderPayments ?? [])
            .Where(p => !p.IsCancelled && p.TotalPaymentValue > 0m)
            .ToDictionary(p => p.SalesOrderPaymentId);

        // The reconciler sees only each payment's id and value plus the current remaining due; a
        // null result means the stored plan cannot be matched.
        var reconciled = SplitPlanReconciler.Reconcile(plan,
            livePayments.ToDictionary(p => p.Key, p => p.Value.TotalPaymentValue),
            remainingDueNow, out var notice);

        if (reconciled is null)
        {
            SplitPlanStore.Delete(orderId);
            // The old count is reused only if it was a real division of at least MinParts;
            // otherwise the caller falls back to its own count.
            rebuiltParts = plan.NumberOfParts >= MinParts ? plan.NumberOfParts : null;
            Notice = french
                ? "La division précédente ne correspond plus à la commande (reste dû modifié) : elle est abandonnée et le reste dû est de nouveau divisé."
                : "The previous split no longer matches the order (balance changed): it is dropped and the balance is split again.";
            return false;
        }

        // The total comes from the reconciled plan, not from the amount passed to the constructor.
        TotalAmount = reconciled.TotalAmount;
        var parts = reconciled.Parts.Select(part =>
        {
            var model = new PosPaymentSplitLineModel { Amount = part.Amount, IsFixed = part.IsFixed };
            foreach (var allocation in part.Allocations)
                model.AllocatePayment(livePayments[allocation.PaymentId], allocation.Amount);
            return model;
        }).ToList();

        // No new amounts are added, so Rebuild sets NumberOfParts to 0; the next line replaces it
        // with the count of free, unsettled parts.
        Rebuild(parts, []);
        NumberOfParts = Parts.Count(p => !p.IsFixed && !p.IsSettled);
        TotalReceived = Parts.Sum(p => p.TotalReceived);
        // Raised again because TotalReceived changed after Rebuild's own notification.
        NotifyAmountsChanged();

        var paid = Parts.Count(p => p.IsPaid);
        Notice = french
            ? $"Division reprise : {Parts.Count} part(s), {paid} réglée(s)."
            : $"Split restored: {Parts.Count} part(s), {paid} paid.";
        return true;
    }

    /// <summary>Saves the division so that it can be taken up again once left.</summary>
    private void Persist()
    {
        // Skipped during construction, in article mode, and when there is no order id.
        if (!_IsPersisting || _IsByItems || _OrderId is not { } orderId) return;

        // A fully paid order keeps no plan, so it is deleted instead of saved.
        if (RemainingDue <= 0m)
        {
            SplitPlanStore.Delete(orderId);
            return;
        }

        // Each part keeps its amount, fixed flag and payment allocations; this is what
        // TryRestorePlan later reconciles against live payments.
        var parts = Parts.Select(p => new SplitPlanPart(p.Amount, p.IsFixed, p.Allocations)).ToList();
        SplitPlanStore.Save(new SplitPlan(orderId, TotalAmount, NumberOfParts, DateTime.UtcNow, parts));
    }

    [RelayCommand(CanExecute = nameof(CanChangeParts))]
    private void EditNumberOfParts()
    {
        AskNumberOfParts(NumberOfParts, false);
    }

    /// <summary>Divides the remainder into one part per guest.</summary>
    [RelayCommand(CanExecute = nameof(CanChangeParts))]
    private void SplitByGuests()
    {
        AskNumberOfParts(GuestCount, true);
    }

    /// <summary>Asks the number of parts to divide the remainder into.</summary>
    private void AskNumberOfParts(int proposed, bool byGuests)
    {
        if (!CanChangeParts()) return;
        var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
        ViewModelService.ShowCalculatorOverlayAsync(
            byGuests
                ? (french ? "PARTS PAR CONVIVE" : "PARTS PER GUEST")
                : (french ? "NOMBRE DE PARTS" : "NUMBER OF PARTS"),
            byGuests
                ? (french ? "Nombre de convives entre qui répartir le reste" : "Number of guests to share the balance")
                : (french ? "Saisir le nombre de parts pour la division" : "Enter the number of parts"),
            Math.Max(proposed, MinParts).ToString(System.Globalization.CultureInfo.InvariantCulture),
            async (result, value) =>
            {
                if (result != true || value is null) return;
                // Leaving article mode first turns the remaining due back into one ordinary part,
                // so the amount divided below is the amount still due.
                LeaveByItems();
                // Fixed parts are not kept (false), so a new count redistributes everything except
                // settled parts. For example, with 100 due and a fixed part of 30, all 100 is
                // divided.
                if (await CheckNumberOfPartsAsync(ViewModelService, value.Value,
                        UnsettledAmount(false)) is { } parts)
                    GenerateParts(parts, false);
            });
    }

    /// <summary>Checks a number of parts; tells the cashier when it is impossible.</summary>
    public static async Task<int?> CheckNumberOfPartsAsync(ViewModelService viewModelService,
        double value, decimal amount)
    {
        var maxParts = SplitAmountCalculator.MaxParts(amount);
        // Only whole values from MinParts to MaxParts(amount) pass. For example, 3.5 or 1 is
        // rejected with the warning, and 3 is accepted when MaxParts is at least 3.
        if (value == Math.Floor(value) && value >= MinParts && value <= maxParts)
            return (int)value;

        var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
        await viewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning,
            french ? "Nombre de parts impossible" : "Invalid number of parts",
            french ? $"Choisir un nombre entier de parts entre {MinParts} et {maxParts}."
                : $"Choose a whole number of parts between {MinParts} and {maxParts}.");
        return null;
    }

    /// <summary>Adds a part of a fixed amount, the free parts sharing the rest.</summary>
    [RelayCommand(CanExecute = nameof(CanChangeParts))]
    private void AddFreeAmount()
    {
        if (!CanChangeParts()) return;
        var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
        // Computed before the dialog only to show the maximum in the prompt.
        var available = UnsettledAmount(true);
        ViewModelService.ShowCalculatorOverlayAsync(
            french ? "MONTANT LIBRE" : "CUSTOM AMOUNT",
            french ? "Montant de la part (au plus " + SystemConfig.FormatAmount(available) + ")"
                : "Part amount (at most " + SystemConfig.FormatAmount(available) + ")",
            "",
            async (result, value) =>
            {
                if (result != true || value is null) return;
                var amount = (decimal)value.Value;
                LeaveByItems();
                // Recomputed after LeaveByItems, because leaving article mode resets TotalAmount
                // and the parts.
                available = UnsettledAmount(true);
                // The warning text states the rule: strictly positive, whole cents, and at most
                // the amount left once settled and fixed parts are set aside.
                if (!SplitAmountCalculator.IsValidFreeAmount(amount, available))
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning,
                        french ? "Montant libre impossible" : "Invalid custom amount",
                        french
                            ? "Le montant doit être strictement positif, au centime, et ne pas dépasser " + SystemConfig.FormatAmount(available) + "."
                            : "The amount must be positive, to the cent, and at most " + SystemConfig.FormatAmount(available) + ".");
                    return;
                }
                AddFixedPart(amount);
            });
    }

    /// <summary>Selects all unpaid parts, or none when they are all.</summary>
    [RelayCommand(CanExecute = nameof(CanChangeParts))]
    private void SelectAll()
    {
        if (!CanChangeParts()) return;
        var parts = Parts.Where(p => !p.IsPaid).ToList();
        if (parts.Count == 0) return;
        // Works as a toggle. If every unpaid part is already selected, all are cleared; otherwise
        // all are selected.
        var allSelected = parts.All(p => p.IsSelected);
        foreach (var part in parts)
            part.IsSelected = !allSelected;
        OnPropertyChanged(nameof(SelectedAmount));
        OnPropertyChanged(nameof(CanPaySelectedPart));
    }

    /// <summary>Divides the order article by article, the payments already made being listed
    /// against the articles.</summary>
    [RelayCommand(CanExecute = nameof(CanChangeParts))]
    private void SelectByArticlesMode()
    {
        // Does nothing while a payment runs, when article mode is already on, or when there is no
        // order.
        if (!CanChangeParts() || _IsByItems || PosContext?.OpSalesOrder is not { SalesOrder: not null } order) return;
        var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
        var items = new System.Collections.Generic.List<PosPaymentSplitLineModel>();
        // Keeps top-level lines that are not cancelled, not tax elements, not cancellations and
        // not zero, ordered by creation date.
        foreach (var detail in order.SalesOrderDetails.Values
                     .Where(sod => sod.ParentSalesOrderDetailId is null && !sod.IsCancelled
                         && !sod.HasTaxPartElementDetailFlag
                         && sod.CancelledSalesOrderDetailId is null
                         && sod.OverallTotalDue != 0m)
                     .OrderBy(sod => sod.CreateDate))
        {
            var quantity = (int)detail.Qty;
            // Only a whole quantity above 1 is split into one line per unit. For example, 3 ×
            // 10.00 becomes three single-unit lines whose amounts come from Divide, while 1.5 or 1
            // stays as a single line.
            var shares = quantity > 1 && quantity == detail.Qty
                ? SplitAmountCalculator.Divide(detail.OverallTotalDue, quantity)
                : Array.Empty<decimal>();
            if (shares.Count == 0)
            {
                items.Add(new PosPaymentSplitLineModel
                { Name = $"{detail.Qty:0.###} " + detail.Name, Amount = detail.OverallTotalDue });
                continue;
            }
            items.AddRange(shares.Select(amount
                => new PosPaymentSplitLineModel { Name = "1 " + detail.Name, Amount = amount }));
        }
        // Each live payment is listed as a negative line; SelectedAmount adds negative amounts as
        // they are, so selecting a payment line lowers the amount to collect.
        items.AddRange(order.SalesOrderPayments
            .Where(p => !p.IsCancelled && p.TotalPaymentValue > 0m)
            .Select(p => new PosPaymentSplitLineModel
            { Name = (french ? "RÈGLEMENT" : "PAYMENT") + " " + p.PaymentLabel, Amount = -p.TotalPaymentValue }));
        _IsByItems = true;
        // Article mode is never saved, so a stored plan is dropped here.
        if (_OrderId is { } orderId) SplitPlanStore.Delete(orderId);
        // What remains due now is what is divided, and no payment counted so far is
        // credited again.
        TotalAmount = RemainingDue;
        TotalReceived = 0m;
        Rebuild(items, []);
    }

    /// <summary>Reopens the division on the amount still due once a by-item session ends.</summary>
    private void LeaveByItems()
    {
        if (!_IsByItems) return;
        _IsByItems = false;
        TotalAmount = RemainingDue;
        TotalReceived = 0m;
        // Clearing first leaves KeptParts nothing to keep, so one part covers the whole remaining
        // due; _IsByItems is already false, so this plan is saved.
        Parts.Clear();
        GenerateParts(1, false);
    }

    /// <summary>Parts whose amount is settled or, when wanted, fixed: they keep their amount
    /// and are left out of the division.</summary>
    private System.Collections.Generic.List<PosPaymentSplitLineModel> KeptParts(bool keepFixed)
        => Parts.Where(p => p.IsSettled || (keepFixed && p.IsFixed)).ToList();

    /// <summary>Amount still due once the given parts are set aside.</summary>
    private decimal UnsettledAmount(bool keepFixed)
        => RemainingDue - KeptParts(keepFixed).Sum(p => p.RemainingDue);

    /// <summary>Divides what remains due into <paramref name="n"/> equal parts, keeping the
    /// settled parts and, when <paramref name="keepFixed"/>, the fixed parts too.</summary>
    private void GenerateParts(int n, bool keepFixed)
    {
        var kept = KeptParts(keepFixed);
        // Kept parts are taken out through their RemainingDue; Divide splits the rest into n
        // amounts.
        var amounts = SplitAmountCalculator.Divide(RemainingDue - kept.Sum(p => p.RemainingDue), n);
        Rebuild(kept, amounts);
    }

    /// <summary>Adds a fixed part, the free parts dividing what remains.</summary>
    private void AddFixedPart(decimal amount)
    {
        var kept = KeptParts(true);
        // The free parts are counted before the new fixed part is added, and one of them makes way
        // for it (at least 1, capped by MaxParts). For example, with 100 due, 3 free parts and a
        // fixed part of 40, the remaining 60 goes into 2 parts.
        var freeParts = Parts.Count(p => !p.IsSettled && !p.IsFixed);
        var available = RemainingDue - kept.Sum(p => p.RemainingDue) - amount;
        kept.Add(new PosPaymentSplitLineModel { Amount = amount, IsFixed = true });
        Rebuild(kept, SplitAmountCalculator.Divide(
            available, Math.Min(Math.Max(1, freeParts - 1), SplitAmountCalculator.MaxParts(available))));
    }

    /// <summary>Lists the kept parts followed by the given amounts.</summary>
    private void Rebuild(List<PosPaymentSplitLineModel> kept, IReadOnlyList<decimal> amounts)
    {
        // Kept parts come first, followed by new free parts for the given amounts.
        var parts = kept.Concat(amounts.Select(a => new PosPaymentSplitLineModel { Amount = a })).ToList();
        Parts.Clear();
        foreach (var (part, index) in parts.Select((p, i) => (p, i)))
        {
            // Indexes start at 1; each part also gets the new total, and its selection is reset.
            part.Index = index + 1;
            part.TotalParts = parts.Count;
            part.IsSelected = false;
            Parts.Add(part);
        }
        // Counts only the newly generated free parts, not the kept ones.
        NumberOfParts = amounts.Count;
        NotifyAmountsChanged();
        Persist();
    }

    [RelayCommand(CanExecute = nameof(CanChangeParts))]
    private void SelectPart(PosPaymentSplitLineModel part)
    {
        // Paid parts cannot be toggled.
        if (!CanChangeParts() || part is null || part.IsPaid) return;
        part.IsSelected = !part.IsSelected;
        OnPropertyChanged(nameof(SelectedAmount));
        OnPropertyChanged(nameof(CanPaySelectedPart));
    }

    /// <summary>
    /// Negative lines (payments in article mode) add their amount; other parts add what they still
    /// owe. For example, an article of 30 selected with a payment line of −10 gives 20.
    /// </summary>
    public decimal SelectedAmount
        => Parts.Where(p => p.IsSelected && !p.IsPaid).Sum(p => p.Amount < 0 ? p.Amount : p.RemainingDue);

    public bool CanPaySelectedPart => !IsPaymentExecuting && SelectedAmount > 0;

    [RelayCommand]
    private async Task PaySelectedPart()
    {
        // The selection and amount are captured before the overlay opens, so the booking matches
        // what was offered.
        var selectedParts = Parts.Where(p => p.IsSelected && !p.IsPaid).ToList();
        var amount = SelectedAmount;
        if (IsPaymentExecuting || selectedParts.Count == 0 || amount <= 0) return;
        var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
        var title = selectedParts.Count == 1
            ? $"PART {selectedParts[0].Index}/{selectedParts[0].TotalParts}"
            : $"{selectedParts.Count} PARTS";

        IsPaymentExecuting = true;
        try
        {
            var (confirmed, received, methodCode) =
                await ViewModelService.ShowPosPartialPaymentOverlayAsync(title, amount,
                    PosContext, PosAppearanceConfig, true);
            // Stops unless the cashier confirmed, chose a method, and received at least the
            // target. The early return skips the completion callback after finally.
            if (!confirmed || string.IsNullOrEmpty(methodCode) || !SplitAmountCalculator.CoversTarget(received, amount)) return;

            // The received amount is passed as the amount to pay, and the selected amount as the
            // remaining due.
            var settled = await SettleSelectedPartsAsync(methodCode, received, amount);
            // Only the non-cancelled payments count as paid.
            var paid = settled.Where(p => !p.IsCancelled).Sum(p => p.TotalPaymentValue);
            if (_IsByItems)
            {
                // Only the amounts actually encashed add to what is received, and the
                // selected articles count as paid only when the payment covers them.
                TotalReceived += paid;
                if (SplitAmountCalculator.CoversTarget(paid, amount))
                    foreach (var p in selectedParts)
                        p.MarkPaidByItems();
            }
            else
            {
                // The payments just made are allocated over the selected parts, so that the
                // per-payment reconciliation knows exactly what each part has received.
                var toAllocate = Math.Min(amount, paid);
                foreach (var payment in settled.Where(p => !p.IsCancelled && p.TotalPaymentValue > 0m))
                {
                    // Only the amount taken off the remaining due is allocated, which is the
                    // whole paid amount except when the cashier received more than was due.
                    var remaining = Math.Min(toAllocate, payment.TotalPaymentValue);
                    foreach (var part in selectedParts)
                        remaining -= part.AllocatePayment(payment, remaining);
                    toAllocate -= Math.Min(toAllocate, payment.TotalPaymentValue);
                }
                TotalReceived = Parts.Sum(p => p.TotalReceived);
            }
            // Only parts that are now paid are deselected; a part left partly paid stays selected.
            foreach (var p in selectedParts.Where(p => p.IsPaid))
                p.IsSelected = false;
            NotifyAmountsChanged();
            Persist();
            // Warns only when something was encashed but less than the target; nothing paid means
            // no warning.
            if (paid > 0m && !SplitAmountCalculator.CoversTarget(paid, amount))
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning,
                    french ? "Encaissement partiel" : "Partial payment",
                    french
                        ? SystemConfig.FormatAmount(paid) + " encaissés sur " + SystemConfig.FormatAmount(amount)
                        + " : le reliquat de " + SystemConfig.FormatAmount(amount - paid) + " reste à régler."
                        : SystemConfig.FormatAmount(paid) + " received out of " + SystemConfig.FormatAmount(amount)
                        + ": the remaining " + SystemConfig.FormatAmount(amount - paid) + " is still due.");
            }
        }
        finally
        {
            // Runs even on the early return, so the commands are re-enabled in every case.
            IsPaymentExecuting = false;
        }

        // Reached only when the payment path finished; closes the overlay as settled once nothing
        // remains due.
        if (RemainingDue <= 0) _Callback?.Invoke(true);
    }

    private void NotifyAmountsChanged()
    {
        // Grouped because any change to parts or receipts can affect all three values.
        OnPropertyChanged(nameof(SelectedAmount));
        OnPropertyChanged(nameof(RemainingDue));
        OnPropertyChanged(nameof(CanPaySelectedPart));
    }

    private async Task<SalesOrderPayment[]> SettleSelectedPartsAsync(string paymentTypeCode,
        decimal amount, decimal remainingDue)
    {
        var order = PosContext?.OpSalesOrder;
        // Returns no payments when there is no order or nothing to pay, so the caller books
        // nothing.
        if (order?.SalesOrder is null || amount <= 0)
        {
            var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error,
                french ? "Encaissement impossible" : "Payment unavailable",
                french ? "La commande à régler est indisponible." : "The order to settle is unavailable.");
            return [];
        }

        // Payment is handed to a payment overlay view model built on the order's total due; its
        // PayPartialAsync returns the payments it made.
        var paymentOverlayViewModel = new PosPaymentOverlayViewModel(ViewModelService, Title, order.SalesOrder.TotalDue,
            PosContext!, PosAppearanceConfig!, null, true);
        return await paymentOverlayViewModel.PayPartialAsync(paymentTypeCode, amount, remainingDue);
    }

    [RelayCommand(CanExecute = nameof(CanChangeParts))]
    private void Close()
    {
        if (!CanChangeParts()) return;
        // Blocked while a payment runs; reports whether the order is fully settled.
        _Callback?.Invoke(RemainingDue <= 0);
    }
}
