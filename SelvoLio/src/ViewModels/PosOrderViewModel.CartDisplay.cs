using Brimera.ApplicationObjects;
using Brimera.Dtos;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System.Windows.Input;

namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel : BasePosPageViewModel
{
    public decimal TotalDiscount => PosContext?.OpSalesOrder?.SalesOrder?.TotalDiscount ?? 0;
    public decimal TotalDue => PosContext?.OpSalesOrder?.SalesOrder?.TotalDue ?? 0;

    public decimal TotalRemainDue => PosContext?.OpSalesOrder?.SalesOrder?.TotalRemainDue ?? 0;

    /// <summary>Valeur affichee pour la remise : Math.Abs(TotalDiscount). La valeur est stockee negative mais l'UI affiche la remise positive.</summary>
    public decimal DisplayDiscount => Math.Abs(TotalDiscount);

    /// <summary>
    /// Reconcilie CartItems avec les lignes de PosContext.OpSalesOrder : retire les lignes
    /// disparues, met a jour ou ajoute les autres avec leur quantite effective (quantite de
    /// la ligne + lignes d'annulation qui la visent), puis rafraichit les totaux, les taxes
    /// et l'affichage du panier.
    /// </summary>
    public void RefreshSalesOrderDetailModels()
    {
        var updated = PosContext?.OpSalesOrder?.SalesOrderDetails
                      ?? new Dictionary<Guid, SalesOrderDetail>();

        // Cumul des quantites des lignes d'annulation (sans parent, non annulees),
        // indexe par l'ID de la ligne annulee.
        var cancelQtyByParentSodId = updated
            .Where(kvp => kvp.Value.CancelledSalesOrderDetailId.HasValue &&
                          !kvp.Value.ParentSalesOrderDetailId.HasValue &&
                          !kvp.Value.IsCancelled)
            .GroupBy(kvp => kvp.Value.CancelledSalesOrderDetailId!.Value)
            .ToDictionary(g => g.Key, g => g.Sum(kvp => kvp.Value.Qty));

        // Lignes meres : sans parent, non annulees, hors element de taxe et hors annulation.
        var sourceRowsWithQty = updated
            .Where(kvp => !kvp.Value.ParentSalesOrderDetailId.HasValue && !kvp.Value.IsCancelled && !kvp.Value.HasTaxPartElementDetailFlag && !kvp.Value.CancelledSalesOrderDetailId.HasValue)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

        // Lignes enfants regroupees par l'ID de leur mere.
        var sourceDetailGroup = updated
            .Where(kvp => kvp.Value.ParentSalesOrderDetailId.HasValue && !kvp.Value.IsCancelled && !kvp.Value.HasTaxPartElementDetailFlag)
            .GroupBy(kvp => kvp.Value.ParentSalesOrderDetailId!.Value)
            .ToDictionary(g => g.Key, g => g.Select(k => k.Value).ToArray());

        // Supprimer les lignes de la mere qui n existent plus dans le snapshot.
        for (int i = CartItems.Count - 1; i >= 0; i--)
        {
            var m = CartItems[i];
            if (!sourceRowsWithQty.ContainsKey(m.SalesOrderDetail.SalesOrderDetailId))
            {
                CartItems.RemoveAt(i);
            }
        }

        // Mise a jour ou ajout des lignes, avec leurs details enfants.
        foreach (var sodEntry in sourceRowsWithQty)
        {
            if (sourceDetailGroup.TryGetValue(sodEntry.Key, out var sods))
            {
                // Children found in the snapshot replace the stored list. A row with no children
                // keeps an existing list and only gets an empty array when it has none, so
                // SalesOrderDetails is never null afterwards.
                sodEntry.Value.SalesOrderDetails = sods;
            }
            else if (sodEntry.Value.SalesOrderDetails == null)
            {
                sodEntry.Value.SalesOrderDetails = Array.Empty<SalesOrderDetail>();
            }

            // Quantite effective = quantite de la ligne + cumul des lignes d'annulation.
            var effectiveQty = cancelQtyByParentSodId.TryGetValue(sodEntry.Key, out var cumQty)
                ? sodEntry.Value.Qty + cumQty
                : sodEntry.Value.Qty;

            var existingDetailModel = CartItems.FirstOrDefault(m => m.SalesOrderDetail.SalesOrderDetailId == sodEntry.Key);
            if (existingDetailModel != null)
            {
                existingDetailModel.SalesOrderDetail = sodEntry.Value;
                existingDetailModel.EffectiveQty = effectiveQty;
                existingDetailModel.RefreshDetailModels();
            }
            else
            {
                // Only newly added rows move the selection; updated rows leave it where it was.
                var newDetailModel = new PosSalesOrderDetailModel(sodEntry.Value, this.PlusCommand, this.MinusCommand, this.DeleteCommand, this.EditItemCommand, PosAppearanceConfig);
                newDetailModel.EffectiveQty = effectiveQty;
                CartItems.Add(newDetailModel);
                // SelectedCartItem est type PosSalesOrderItemModel (ligne affichee) : on enveloppe le detail.
                SelectedCartItem = new PosSalesOrderItemModel(newDetailModel, false);
            }
        }

        // Totals are notified before RefreshTaxLines and RefreshCartDisplayItems. The level
        // properties below are notified after the display rebuild, which also sets the present
        // levels.
        OnPropertyChanged(nameof(TotalQuantity));
        OnPropertyChanged(nameof(SubTotal));
        OnPropertyChanged(nameof(TotalDiscount));
        OnPropertyChanged(nameof(TotalDue));
        OnPropertyChanged(nameof(TotalRemainDue));
        OnPropertyChanged(nameof(DisplayDiscount));
        OnPropertyChanged(nameof(IsAddLevelVisible));
        OnPropertyChanged(nameof(CurrentLevelLabel));
        RefreshTaxLines();
        RefreshCartDisplayItems();
        OnPropertyChanged(nameof(IsNextLevelToRequest));
        OnPropertyChanged(nameof(NextLevelToRequest));
        WarmUpAddPath();
    }

    /// <summary>Reconstruit CartDisplayItems a partir de CartItems et restaure la selection
    /// sur la ligne equivalente (IsSameCartRow), sinon sur la ligne a l index precedent.</summary>
    private void RefreshCartDisplayItems()
    {
        // The old list is copied before Clear so the previous index of the selection can still be
        // found afterwards.
        var previousDisplayList = CartDisplayItems.ToList();
        int previousSelectedIndex = SelectedCartItem == null
            ? -1
            : previousDisplayList.FindIndex(d => d.IsSameCartRow(SelectedCartItem));

        CartDisplayItems.Clear();
        // Commande dont les suites ont ete recalculees : on informe le caissier une fois par commande.
        var semanticOrder = PosContext?.OpSalesOrder;
        var semanticSalesOrder = semanticOrder?.SalesOrder;
        // The notice is shown once per order: _SemanticNoticeOrderId remembers the last order
        // warned, so later refreshes of the same order stay silent until another order carries
        // this bit of xFlags.
        if (semanticSalesOrder is not null && (semanticSalesOrder.xFlags & 67108864) != 0)
        {
            var noticeOrderId = _SemanticNoticeOrderId;
            var salesOrderId = semanticSalesOrder.SalesOrderId;
            if (noticeOrderId is null || noticeOrderId.GetValueOrDefault() != salesOrderId)
            {
                _SemanticNoticeOrderId = salesOrderId;
                FireAndForget.Forget(ViewModelService.ShowToastAsync(
                    Tr("SUITES RECALCULÉES : VÉRIFIEZ LA COMMANDE AVANT L'ENVOI", "COURSES RECOMPUTED: CHECK THE ORDER BEFORE SENDING"),
                    4000, "#323232", "White"), nameof(RefreshCartDisplayItems));
            }
        }
        if (CartItems.Count > 0)
        {
            // Aplati avec marquage des enfants (IsSubDetail=true) : les lignes qui
            // viennent de <see cref="PosSalesOrderDetailModel.DetailModels"/>.
            var flattenedCartRows = CartItems
                .SelectMany(item => FlattenWithDetailModels(item, isSubDetail: false))
                .ToList();

            // Niveaux presents dans le panier, calcules sur toutes les lignes aplaties.
            Brimera.Objects.SemanticLevelRules.SetPresentLevels(flattenedCartRows.Select(item => item.Model.SalesOrderDetail));

            if (semanticSalesOrder?.IsLevelSales != true)
            {
                // Sans niveaux : les lignes dans l ordre du panier.
                foreach (var cartRow in flattenedCartRows)
                {
                    foreach (var displayItem in ExpandCartRows(cartRow.Model, cartRow.IsSubDetail))
                    {
                        CartDisplayItems.Add(displayItem);
                    }
                }
            }
            else
            {
                // Prochain niveau a demander, mis en evidence dans son en-tete.
                var linearSalesOrderDetails = semanticOrder!.GetLinearSalesOrderDetails();
                var nextLevelToRequest = ViewModelService.SalesOrderDetailService
                    .GetNextLevelToRequest(linearSalesOrderDetails, true);

                // En mode semantique, le niveau d entree reste visible meme vide ;
                // les autres niveaux vides sont masques.
                var semanticEntryLevel = IsSemanticLevels ? SemanticEntryLevel : -1;
                // The level range must cover the entry level (or OffsetLevel) even when LevelCount
                // is lower, or a row at that level would have no dictionary key. With LevelCount 2
                // and entry level 3, keys 0 to 3 are created.
                var maximumLevel = Math.Max(semanticSalesOrder.LevelCount, IsSemanticLevels ? semanticEntryLevel : semanticSalesOrder.OffsetLevel);
                var rowsByLevel = Enumerable.Range(0, maximumLevel + 1)
                    .ToDictionary(level => level, _ => (IEnumerable<CartRowSource>)new List<CartRowSource>());
                foreach (var levelGroup in flattenedCartRows.GroupBy(item => GetGroupLevel(item.Model)))
                {
                    // Grouping replaces the empty list for that level, so every level from 0 to
                    // maximumLevel exists and empty ones can still show a header. A group level
                    // above maximumLevel is added as a new key, and the OrderBy below still places
                    // it.
                    rowsByLevel[levelGroup.Key] = levelGroup;
                }

                foreach (var computedLevel in rowsByLevel.Keys.OrderBy(level => level))
                {
                    // In semantic mode empty levels are skipped, except the entry level, which
                    // stays visible so items can be added to it.
                    if (IsSemanticLevels && computedLevel != semanticEntryLevel && !rowsByLevel[computedLevel].Any())
                    {
                        continue;
                    }
                    // Level 0 rows are listed without a header; every other level shown gets one,
                    // highlighted when it is the next level to request.
                    if (computedLevel != 0)
                    {
                        CartDisplayItems.Add(new PosSalesOrderItemModel(new PosSalesOrderDetailLevelModel(
                            computedLevel, nextLevelToRequest.HasValue && computedLevel == nextLevelToRequest.Value)));
                    }
                    foreach (var cartRow in rowsByLevel[computedLevel])
                    {
                        foreach (var displayItem in ExpandCartRows(cartRow.Model, cartRow.IsSubDetail))
                        {
                            CartDisplayItems.Add(displayItem);
                        }
                    }
                }
            }
        }

        // Restaure la selection par identite de ligne (IsSameCartRow), sinon par index.
        SelectedCartItem = CartDisplayItems.FirstOrDefault(d => d.IsSameCartRow(SelectedCartItem))
            ?? NearestDisplayItemAt(previousSelectedIndex);

        ApplySelection();
    }

    /// <summary>Fallback : quand la row selectionnee disparait, on retombe sur la row
    /// a l index precedent si encore dispo, sinon sur la derniere.</summary>
    private PosSalesOrderItemModel? NearestDisplayItemAt(int lastKnownIndex)
    {
        // If the list shrank, the index drops to the last valid row. An index of 5 in a list of 3
        // returns the row at index 2.
        while (lastKnownIndex >= 0 && CartDisplayItems.Count <= lastKnownIndex)
        {
            lastKnownIndex--;
        }

        return lastKnownIndex < 0 ? null : CartDisplayItems[lastKnownIndex];
    }

    /// <summary>Aplati recursive d'un PosSalesOrderDetailModel et de ses DetailModels
    /// imbriques, en trackant pour chaque row produite si elle vient d'un DetailModel.</summary>
    private static IEnumerable<CartRowSource> FlattenWithDetailModels(PosSalesOrderDetailModel model, bool isSubDetail)
    {
        // The parent comes before its children, depth first, so the children follow it in cart
        // order.
        yield return new CartRowSource(model, isSubDetail);

        foreach (var sub in model.DetailModels)
        {
            foreach (var row in FlattenWithDetailModels(sub, isSubDetail: true))
            {
                yield return row;
            }
        }
    }

    /// <summary>Lignes affichees pour une SalesOrderDetail : la ligne produit, une ligne
    /// de remise si une remise est appliquee, puis ses adjectifs tries par index.</summary>
    private static IEnumerable<PosSalesOrderItemModel> ExpandCartRows(PosSalesOrderDetailModel model, bool isSubDetail)
    {
        yield return new PosSalesOrderItemModel(model, isSubDetail);

        // Ligne de remise (lecture seule) affichee sous le produit auquel elle se rattache.
        var soDetail = model.SalesOrderDetail;
        // The discount row only appears when DiscountValue is not zero. It is read-only and tied
        // to the same model.
        if (soDetail is not null && soDetail.DiscountValue != 0m)
        {
            yield return new PosSalesOrderItemModel(model, new SalesOrderDetailSpecialOffer(soDetail));
        }

        // Adjectifs derriere la ligne mere.
        var adjectives = model.SalesOrderDetail?.SalesOrderDetailAdjectives;
        if (adjectives is null) yield break;

        // Adjectives are sorted by Index so their display order does not depend on how they are
        // stored.
        foreach (var adj in adjectives.OrderBy(a => a.Index))
        {
            yield return new PosSalesOrderItemModel(
                model,
                AdjectiveTranslationService.GetTranslatedNameByOriginalName(adj.Name),
                adj.Index);
        }
    }

    /// <summary>Plus bas niveau demande par le produit ou ses enfants.</summary>
    private static int GetGroupLevel(PosSalesOrderDetailModel model)
    {
        if (model.DetailModels.Count == 0)
        {
            return model.SalesOrderDetail.ComputedLevel;
        }

        // A parent is placed at the lowest level among itself and all nested children. A parent at
        // level 3 with a child at level 1 is grouped under level 1, so its children are never
        // split from it.
        return model.DetailModels
            .Select(GetGroupLevel)
            .Prepend(model.SalesOrderDetail.ComputedLevel)
            .Min();
    }

    private void RefreshTaxLines()
    {
        TaxLines.Clear();

        // TaxLines is cleared before this check, so a missing order leaves the list empty instead
        // of stale.
        if (OpSalesOrder == null) return;
        var salesOrderDetails = OpSalesOrder.GetLinearSalesOrderDetails();
        if (salesOrderDetails == null) return;

        // Tax lines are grouped by rate in ascending order. A rate whose TaxAmount sum is zero is
        // left out, so zero-rated items add no line.
        var taxDetails = salesOrderDetails
            .GroupBy(d => d.TaxRate)
            .OrderBy(g => g.Key);
        foreach (var group in taxDetails)
        {
            var rate = (double)group.Key;
            var taxableSubTotal = group.Sum(d => d.TaxAmount);
            if (taxableSubTotal == 0) continue;
            TaxLines.Add(new TaxLine
            {
                TaxRate = rate,
                TaxAmount = taxableSubTotal
            });
        }
    }

    /// <summary>VRAI quand la demande de panier rattachee a la commande courante est en lecture seule.</summary>
    public bool IsCartRequestReadOnly => CartRequestOf(OpSalesOrder) is var request && request != null && request.IsReadOnly;

    private CartRequestOrigin? CartRequestOf(Brimera.Objects.OpSalesOrder? order)
    {
        var request = PosContext?.CartRequest;
        // A cart request only counts when it belongs to the current order; a request for another
        // order is treated as absent.
        return request is not null && request.SalesOrderId == order?.SalesOrder?.SalesOrderId
            ? request
            : null;
    }

    /// <summary>Propose de remettre en attente la demande dont la commande n'a pas ete envoyee ;
    /// en cas d'echec, la raison est affichee.</summary>
    private async Task ProposeCartRestoreAsync(CartRequestOrigin origin)
    {
        // IsBusy is reset before the dialog so the screen is not locked while it waits for the
        // cashier.
        IsBusy = false;
        var title = "DEMANDE " + origin.CartName;
        var confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Warning, title,
            "LA COMMANDE N'A PAS ÉTÉ ENVOYÉE.\nREMETTRE LA DEMANDE EN ATTENTE\u00A0?",
            null, AppRes.Yes, AppRes.No, PosAppearanceConfig.General.Palette);
        // Only an explicit Yes restores the cart; No or a dismissed dialog does nothing.
        if (confirmed != true) return;

        var result = await ViewModelService.SalesOrderService.RestoreCartAsync(
            new CartInfoTransaction
            {
                SalesOrderId = origin.CartId,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty,
                MachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty
            });
        // A failed restore shows the server message, or a default text when the server sends none.
        if (!result.IsSuccess)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error, title,
                result.ErrorMessage ?? "LA DEMANDE N'A PAS PU ÊTRE REMISE EN ATTENTE.",
                null, "OK", null);
        }
    }

    /// <summary>Un tiroir-caisse est configure pour cette tablette
    /// (<see cref="CashDrawerPulse.IsConfigured"/>).</summary>
    public bool IsCashDrawerConfigured => CashDrawerPulse.IsConfigured(ViewModelService);

    /// <summary>Ouvre le tiroir-caisse depuis la tablette ; toute erreur est journalisee
    /// et affichee au caissier.</summary>
    [RelayCommand]
    private async Task OpenCashDrawer()
    {
        // Any exception from the whole sequence ends up here and is logged and shown, so the
        // command never fails silently.
        try
        {
            await OpenCashDrawerCoreAsync();
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogError(ex, "Ouverture du tiroir-caisse");
            var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error,
                french ? "TIROIR CAISSE" : "CASH DRAWER",
                (french ? "PROBLEME TIROIR CAISSE\n" : "CASH DRAWER PROBLEM\n") + ex.Message,
                null, "OK", null);
        }
    }

    private async Task OpenCashDrawerCoreAsync()
    {
        var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        var title = french ? "TIROIR CAISSE" : "CASH DRAWER";

        // Hors configuration, le bouton n'aurait pas du apparaitre : refus net, sans essai.
        if (!IsCashDrawerConfigured)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning, title,
                french ? "Aucun tiroir-caisse n'est configuré pour cette tablette."
                       : "No cash drawer is set up for this tablet.",
                null, "OK", null);
            return;
        }

        // Ouvrir le tiroir exige d'etre administrateur ou d'avoir le droit OpenDrawer.
        if (!IsAdmin && !ViewModelService.UserPermissions.Can(Brimera.Objects.Permissions.UserPermission.OpenDrawer))
        {
            await SecurityCheckWorkflow.ShowAccessDeniedAsync(ViewModelService);
            return;
        }

        var drawer = CashDrawerPulse.Read(ViewModelService);
        // Only network or USB ESC/POS printers can pulse the drawer; any other setup is refused
        // with an explanation.
        if (!drawer.CanPulse)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning, title,
                french
                    ? "Ce tiroir ne s'ouvre pas depuis la tablette : seule l'imprimante ESC/POS en réseau ou en USB est prise en charge."
                    : "This drawer cannot be opened from the tablet: only a network or USB ESC/POS printer is supported.",
                null, "OK", null);
            return;
        }

        // Controle de securite avant l'envoi de l'impulsion.
        if (!await SecurityCheckWorkflow.ForOpenDrawer(this, IsAdmin).RunAsync()) return;

        var result = await CashDrawerPulse.SendAsync(ViewModelService, drawer);
        // A null result counts as a failure; in that case the message adds nothing after the
        // prefix.
        if (result is null || result.Code != 0)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error, title,
                (french ? "PROBLEME TIROIR CAISSE\n" : "CASH DRAWER PROBLEM\n") + result?.Message,
                null, "OK", null);
            return;
        }

        // Trace de l'ouverture du tiroir cote caisse.
        var cashDrawerLogin = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty;
        var cashDrawerMachine = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty;
        var logResult = await ViewModelService.UserService.LogCashDrawerOpenedApiAsync(cashDrawerLogin, cashDrawerMachine);
        // A null logResult is passed over silently. Only an explicit failure is logged, and the
        // cashier still sees the success toast.
        if (logResult is not null && !logResult.IsSuccess)
        {
            // Le tiroir s'est ouvert : l'echec de la trace ne vaut pas un avertissement au caissier.
            ViewModelService.Logger.LogWarning("Tiroir ouvert, trace refusée par la caisse : {Message}", logResult.ErrorMessage);
        }

        await ViewModelService.ShowToastAsync(french ? "TIROIR OUVERT" : "DRAWER OPENED", 1500, "#323232", "White");
    }

    public IEnumerable<PosProductItemModel> FilteredProductItemModels
    {
        get
        {
            // Blank or whitespace search text shows every product. Otherwise names are matched as
            // a case-insensitive substring.
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                return ProductItemModels.Where(p => p.Name.Contains(SearchText, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                return ProductItemModels;
            }
        }
    }

    private void UpdateSelectedProductPageModel(PosProductPageModel selected)
    {
        foreach (var page in ProductPageModels)
        {
            // Exactly one page is marked selected, compared by reference, so two equal pages are
            // not both marked.
            page.IsSelected = ReferenceEquals(page, selected);
        }
    }

    public void RefreshExternalUpSellProductPage()
    {
        var categories = ViewModelService.ProductCategoryService.GetProductCategories();
        var externalProductUpSellpage = new List<String>();
        externalProductUpSellpage.Clear();
        foreach (var cat in categories)
        {
            externalProductUpSellpage.AddRange(ViewModelService.ProductSubCategoryService.GetProductSubCategories(cat.ProductCategoryId).Select(it => it.ExternalUpSellProductPageName)
                .Where(it => (!String.IsNullOrEmpty(it))));
        }
    }
}
