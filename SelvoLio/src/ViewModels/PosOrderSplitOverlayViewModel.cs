/*
 * Lets the user pick lines of an open sales order, and how much of each, to move into a new order
 * that is paid on its own. Commands change each item's IsSelected or Qty and then call
 * NotifySelection, because the totals, flags and button label are computed from Items on every
 * read and raise no change of their own. Valider either hands the whole order back to the caller
 * for cash-in, or runs the split workflow on the selection. It then takes payment for the new
 * order and, when that order is left untouched, offers to merge it back. _Callback reports the
 * outcome to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.Models;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.ViewModels;

public partial class PosOrderSplitOverlayViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// Receives false on Cancel and on a full-selection cash-in, and true only when the new part is
    /// fully paid and the origin order has nothing left to pay.
    /// </summary>
    private readonly Action<bool> _Callback;
    private readonly OpSalesOrder _OpSalesOrder;
    /// <summary>
    /// When true, selecting everything turns GO into a cash-in of the whole order. When false, the
    /// same selection is refused with a message.
    /// </summary>
    private readonly bool _CashInBehind;

    public PosContext PosContext { get; }
    public Brimera.Objects.Pos.PosAppearanceConfig PosAppearanceConfig { get; }

    [ObservableProperty] private string title;
    [ObservableProperty] private ObservableCollection<SalesOrderDetailSplitItem> items;
    [ObservableProperty] private int guestCountPart;

    /// <summary>
    /// Falls back to 0 when there is no order, so the guest counter is hidden and GuestCountPart
    /// stays at 0.
    /// </summary>
    public int MaxGuestCount => _OpSalesOrder?.SalesOrder?.GuestCount ?? 0;

    public bool HasGuestCount => Brimera.Objects.GuestCountRules.ShouldDisplay(SystemConfig.IsGuestCountVisible) && MaxGuestCount > 0;

    /// <summary>
    /// Read again on each access. For example, selected lines worth 12.50 and 7.50 give 20.00.
    /// </summary>
    public decimal TotalValue => Items.Where(it => it.IsSelected).Sum(it => it.OverallPrice);
    public bool HasSelection => Items.Any(it => it.IsSelected);
    /// <summary>
    /// With TotalDue 50 and 20 selected, the result is 30. A missing order counts as 0 due.
    /// </summary>
    public decimal RemainingValue => (_OpSalesOrder?.SalesOrder?.TotalDue ?? 0m) - TotalValue;

    // Tout est coche, quantite au solde complet : encaissement au lieu de la separation.
    public bool IsFullSelection
    {
        get
        {
            if (Items.Count == 0)
            {
                return false;
            }

            // A line counts as complete only when its selected Qty reaches the source line's Qty.
            // With source Qty 3 and item Qty 2 the result is false, so GO splits instead of
            // cashing in. A missing source line counts as complete.
            return Items.All(it => it.IsSelected && it.Qty >= (it.SourceSalesOrderDetail?.Qty ?? it.Qty));
        }
    }

    public string GoLabel
    {
        get
        {
            // Cash-in shows the order's TotalRemainDue rather than TotalValue, because the whole
            // outstanding balance is collected.
            return BusinessContext.Current.CurrentLanguage == EAppLanguage.French
                ? (IsCashInSelection ? $"ENCAISSER {SystemConfig.FormatAmount(_OpSalesOrder?.SalesOrder?.TotalRemainDue ?? 0)}" : $"SÉPARER {SystemConfig.FormatAmount(TotalValue)}")
                : (IsCashInSelection ? $"CASH IN {SystemConfig.FormatAmount(_OpSalesOrder?.SalesOrder?.TotalRemainDue ?? 0)}" : $"SPLIT {SystemConfig.FormatAmount(TotalValue)}");
        }
    }

    private bool IsCashInSelection => _CashInBehind && IsFullSelection;

    /// <summary>
    /// Must follow every change to an item's IsSelected or Qty, or to Items itself. Otherwise the
    /// bound totals, flags and GO label stay stale.
    /// </summary>
    private void NotifySelection()
    {
        OnPropertyChanged(nameof(TotalValue));
        OnPropertyChanged(nameof(HasSelection));
        OnPropertyChanged(nameof(RemainingValue));
        OnPropertyChanged(nameof(IsFullSelection));
        OnPropertyChanged(nameof(GoLabel));
    }

    public PosOrderSplitOverlayViewModel(ViewModelService viewModelService, OpSalesOrder opSalesOrder, PosContext posContext, Brimera.Objects.Pos.PosAppearanceConfig posAppearanceConfig, Action<bool> callback, bool cashInBehind = true)
        : base(viewModelService)
    {
        _CashInBehind = cashInBehind;
        _OpSalesOrder = opSalesOrder;
        PosContext = posContext;
        PosAppearanceConfig = posAppearanceConfig;
        _Callback = callback;

        // The title is French whatever the current language.
        Title = "SÉPARER LA COMMANDE";

        Items = new ObservableCollection<SalesOrderDetailSplitItem>();
        // One guest goes with the new part by default when guest counts are shown.
        GuestCountPart = HasGuestCount ? 1 : 0;
        RefreshItems();
    }

    [RelayCommand]
    private void ToggleSelect(SalesOrderDetailSplitItem item)
    {
        if (item == null)
        {
            return;
        }
        item.IsSelected = !item.IsSelected;
        NotifySelection();
    }

    // Un set, set a prix special ou set personnalise est inseparable : refuse toute division.
    private bool RefuseFractionOfSet(SalesOrderDetailSplitItem item)
    {
        var source = item.SourceSalesOrderDetail;
        // Only a set with Qty above 1 is refused. A single set can still be selected or deselected
        // whole through Increment and Decrement.
        bool isSet = source != null && source.Qty > 1 && (source.HasSetFlag || source.HasSPSetFlag);
        if (!isSet)
        {
            return false;
        }
        // The popup is not awaited: the caller stops right away while the message shows.
        ViewModelService.ShowPopupAsync(BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "LES FORMULES NE SONT PAS FRACTIONNABLES" : "SETS CANNOT BE SPLIT");
        return true;
    }

    // Divise une ligne en N parts egales : consomme 1/N de la ligne source.
    [RelayCommand]
    private async Task SplitInParts(SalesOrderDetailSplitItem item)
    {
        var source = item?.SourceSalesOrderDetail;
        if (source == null)
        {
            return;
        }
        bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        // Unlike RefuseFractionOfSet, this refuses any set, even one with Qty 1.
        if (source.HasSetFlag || source.HasSPSetFlag)
        {
            ViewModelService.ShowPopupAsync(french ? "LES FORMULES NE SONT PAS FRACTIONNABLES" : "SETS CANNOT BE SPLIT");
            return;
        }
        // Suggests 2 parts and shows the line's quantity to three decimals. A null result means
        // the prompt was dismissed.
        double? parts = await ViewModelService.AskNumberAsync(french ? "NOMBRE DE PARTS" : "NUMBER OF PARTS", $"{(french ? "Quantité" : "Quantity")} {source.Qty:0.###}", "2");
        if (!parts.HasValue)
        {
            return;
        }
        // Math.Round rounds halves to even: 2.6 becomes 3, and 2.5 becomes 2.
        int partCount = (int)System.Math.Round(parts.Value);
        if (!Brimera.Objects.SplitPartsRules.IsPartCountValid(source.Qty, partCount))
        {
            ViewModelService.ShowPopupAsync(french ? "NOMBRE DE PARTS NON VALIDE" : "INVALID NUMBER OF PARTS");
            return;
        }
        // ChangeOverallQty ajuste la quantite selectionnee de l'item (1/N de la ligne source).
        SalesOrderDetailSplitItem.ChangeOverallQty(item, Brimera.Objects.SplitPartsRules.PartQuantity(source.Qty, partCount));
        item.IsSelected = true;
        NotifySelection();
    }

    [RelayCommand]
    private async Task OfferItem(SalesOrderDetailSplitItem item)
    {
        var source = item?.SourceSalesOrderDetail;
        if (source == null)
        {
            return;
        }
        // Offering goes through the PosOrderViewModel taken from the service provider. When none
        // is registered, the command does nothing.
        var posOrderViewModel = ViewModelService.ServiceProvider.GetService<PosOrderViewModel>();
        if (posOrderViewModel == null)
        {
            return;
        }
        await posOrderViewModel.OfferSplitLineAsync(source);
        // Rebuilds Items from the order, so every current selection and quantity is lost.
        RefreshItems();
    }

    [RelayCommand]
    private void IncrementQty(SalesOrderDetailSplitItem item)
    {
        if (item?.SourceSalesOrderDetail == null || RefuseFractionOfSet(item))
        {
            return;
        }
        if (!item.IsSelected)
        {
            // The first press selects at most one unit. A source line of 0.5 gets 0.5, and a line
            // of 4 gets 1.
            double firstQty = System.Math.Min(1, item.SourceSalesOrderDetail.Qty);
            if (item.Qty != firstQty)
            {
                SalesOrderDetailSplitItem.ChangeOverallQty(item, firstQty);
            }
            item.IsSelected = true;
        }
        else if (item.Qty < item.SourceSalesOrderDetail.Qty)
        {
            // Capped at the source quantity: with source 2.5 and item 2, the result is 2.5, not 3.
            SalesOrderDetailSplitItem.ChangeOverallQty(item, System.Math.Min(item.SourceSalesOrderDetail.Qty, item.Qty + 1));
        }
        else
        {
            return; // deja au solde complet, rien a notifier
        }
        NotifySelection();
    }

    [RelayCommand]
    private void DecrementQty(SalesOrderDetailSplitItem item)
    {
        if (item == null || !item.IsSelected || RefuseFractionOfSet(item))
        {
            return;
        }
        // Qty 1.5 becomes 0.5. Qty 1 or less deselects the line instead and keeps its Qty.
        if (item.Qty > 1)
        {
            SalesOrderDetailSplitItem.ChangeOverallQty(item, item.Qty - 1);
        }
        else
        {
            item.IsSelected = false;
        }
        NotifySelection();
    }

    [RelayCommand]
    private void GuestCountPlus()
    {
        // Keeps GuestCountPart within 0..MaxGuestCount.
        if (GuestCountPart < MaxGuestCount)
        {
            GuestCountPart++;
        }
    }

    [RelayCommand]
    private void GuestCountMinus()
    {
        if (GuestCountPart > 0)
        {
            GuestCountPart--;
        }
    }

    [RelayCommand]
    private async Task Valider()
    {
        if (_OpSalesOrder?.SalesOrder == null)
        {
            return;
        }
        var selected = Items.Where(it => it.IsSelected).ToList();
        if (selected.Count == 0)
        {
            // This message is French only.
            ViewModelService.ShowPopupAsync("Choisir au moins un article à séparer.");
            return;
        }
        if (IsFullSelection)
        {
            // GO = encaissement du total.
            if (_CashInBehind)
            {
                // Nothing is split here. The caller is told to go on with paying the whole order.
                _Callback?.Invoke(false);
            }
            else
            {
                // Ticket : rien a detacher. GOLDEN RULE : rien ne s'enregistre, pas de fausse vente.
                ViewModelService.ShowPopupAsync(BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "TOUT EST SÉLECTIONNÉ : RIEN À SÉPARER" : "EVERYTHING IS SELECTED: NOTHING TO SPLIT");
            }
            return;
        }
        // The workflow reports through a callback. The TaskCompletionSource turns that into an
        // await, and TrySetResult ignores any second report.
        var workflow = new SplitSyncSalesOrderToServerWorkFlow(_OpSalesOrder, selected, GuestCountPart, this);
        var tcs = new TaskCompletionSource<bool?>();
        workflow.Run(result => tcs.TrySetResult(result));

        var res = await tcs.Task;
        // A false or null result, or no created order, leaves the overlay as it was.
        if (res == true && workflow.TargetOpSalesOrder != null)
        {
            // The origin order lost the moved lines and possibly guests, so the list and guest
            // counter are rebuilt from it.
            RefreshItems();
            OnPropertyChanged(nameof(MaxGuestCount));
            OnPropertyChanged(nameof(HasGuestCount));
            GuestCountPart = HasGuestCount ? 1 : 0;
            bool targetClosed = await HandleTargetOrderAsync(workflow.TargetOpSalesOrder);
            // Commande d'origine entierement soldee : on la ferme elle aussi (en dernier, pour
            // ne pas detruire la commande cible avant son encaissement).
            if (targetClosed && _OpSalesOrder?.SalesOrder?.TotalRemainDue <= 0)
            {
                _Callback?.Invoke(true);
            }
        }
    }

    private void RefreshItems()
    {
        IEnumerable<SalesOrderDetail> details = _OpSalesOrder?.SalesOrderDetails.Values;
        // Lists only top-level, live lines. Child lines, cancelled lines, tax-part lines and lines
        // that cancel another line are left out.
        var splitItems = SalesOrderDetailSplitItem.FromSalesOrderDetails((details ?? Enumerable.Empty<SalesOrderDetail>())
            .Where(sod => !sod.ParentSalesOrderDetailId.HasValue && !sod.IsCancelled && !sod.HasTaxPartElementDetailFlag && !sod.CancelledSalesOrderDetailId.HasValue));
        Items = new ObservableCollection<SalesOrderDetailSplitItem>(splitItems);
        NotifySelection();
    }

    // GOLDEN RULE : une commande vierge (aucun encaissement, aucun ticket, aucun numero) ne s'enregistre
    // jamais toute seule. On encaisse d'abord ; si l'utilisateur renonce sans rien encaisser, on propose
    // de fusionner la commande cree dans la commande d'origine.
    // Retourne true si la part cible a ete entierement encaissee.
    private async Task<bool> HandleTargetOrderAsync(OpSalesOrder targetOpSalesOrder)
    {
        // Read before payment, and used as the amount due for the partial payment and then for
        // PayPartialAsync.
        decimal targetAmount = targetOpSalesOrder.SalesOrder.TotalRemainDue;
        var targetContext = new PosContext { OpSalesOrder = targetOpSalesOrder };
        bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

        var (isPaid, paidAmount, partialCommercialDocumentId) = await ViewModelService.ShowPosPartialPaymentOverlayAsync(french ? "RÈGLEMENT DE LA PART" : "SHARE PAYMENT", targetAmount, targetContext, PosAppearanceConfig, false);
        if (isPaid && !string.IsNullOrEmpty(partialCommercialDocumentId))
        {
            // A payment view model is built here only to record the partial payment against the
            // returned document id, on the target context.
            var paymentViewModel = new PosPaymentOverlayViewModel(ViewModelService, Title, targetOpSalesOrder.SalesOrder.TotalDue, targetContext,
                PosAppearanceConfig, null, true);
            await paymentViewModel.PayPartialAsync(partialCommercialDocumentId, paidAmount, targetAmount);
            // Moyen de paiement refuse : rien n'est enregistre (golden rule), message explicite.
            if (targetContext.PaymentRefusal != null)
            {
                // The refusal is shown, but control goes on to the balance check and the untouched
                // test below.
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error,
                    french ? "VENTE NON ENREGISTRÉE" : "SALE NOT RECORDED", targetContext.PaymentRefusal);
            }
            // Only a fully paid target counts as closed. A partial payment falls through and
            // returns false.
            if (targetOpSalesOrder.SalesOrder.TotalRemainDue <= 0)
            {
                return true;
            }
        }

        // GOLDEN RULE : commande cible vierge, rien d'encaisse -> rien ne s'enregistre seul.
        var salesOrder = targetOpSalesOrder.SalesOrder;
        // Untouched means no payment received, no receipt number and no order number. Only such an
        // order is offered for merging back.
        bool isUntouched = salesOrder.TotalPaymentReceived == 0 && string.IsNullOrEmpty(salesOrder.ReceiptNumber)
            && string.IsNullOrEmpty(salesOrder.SalesOrderNumber);

        if (isUntouched)
        {
            await OfferToMergeBackAsync(targetOpSalesOrder);
        }

        // Reached whenever the target still has a balance, whether or not the merge-back was
        // offered.
        return false;
    }

    // Propose de reintegrer une commande cible non encaissee dans la commande d'origine :
    // options corriger / mettre en attente.
    private async Task OfferToMergeBackAsync(OpSalesOrder detached)
    {
        var source = _OpSalesOrder;
        if (source == null)
        {
            return;
        }
        bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        string title = french ? "NOUVELLE COMMANDE NON ENCAISSÉE" : "NEW ORDER NOT PAID";

        bool? correct = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Confirm, title,
            french
                ? "La nouvelle commande n'a pas été encaissée. Choisir une option."
                : "The new order has not been paid. Choose an option.",
            null,
            french ? "CORRIGER LA COMMANDE" : "CORRECT THE ORDER",
            french ? "METTRE EN ATTENTE" : "PUT ON HOLD");

        // False is the second button, put on hold, which leaves the new order as it stands. Any
        // other answer, including null, goes on toward merging.
        if (correct == false)
        {
            return;
        }

        // Une commande rattachee a un client ou planifiee est precieuse : jamais absorbee,
        // elle reste a sa place.
        if (detached.SalesOrder.CustomerId != null || detached.SalesOrder.PlanificationDate != null)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
                french ? "La commande ne peut pas être fusionnée (commande client) : elle reste en attente."
                       : "The order cannot be merged (customer order): it stays on hold.",
                null, "OK");
            return;
        }

        // Moves the detached order under the origin order's name. When the move fails, the origin
        // order's in-memory data is left unchanged.
        var workflow = new MoveSalesOrderWorkflow(detached, source.SalesOrder.Name, null, this, source);
        if (!await workflow.RunAsync())
        {
            return;
        }

        // After the move, the origin wrapper takes over the detached order's header, lines and
        // payments. Its event logs and machine events are cleared, and the list and guest counter
        // are rebuilt from it.
        source.SalesOrder = detached.SalesOrder;
        source.SalesOrderDetails = detached.SalesOrderDetails;
        source.SalesOrderPayments = detached.SalesOrderPayments;
        source.EventLogs.Clear();
        source.PosMachineEvents.Clear();
        RefreshItems();
        OnPropertyChanged(nameof(MaxGuestCount));
        OnPropertyChanged(nameof(HasGuestCount));
        GuestCountPart = HasGuestCount ? 1 : 0;
    }

    [RelayCommand]
    private void Cancel()
    {
        // False tells the caller that nothing was completed.
        _Callback?.Invoke(false);
    }
}
