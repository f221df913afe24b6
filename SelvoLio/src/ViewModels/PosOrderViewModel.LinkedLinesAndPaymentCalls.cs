/*
 * Maintains the lines of the open POS order that carry linked sub-products, and wraps the
 * payment-preparation call made before checkout. Edits and deletions go through the order's
 * offline detail service or the cart's Delete path. Restoring a deleted line does several things:
 * it clears its cancel flag, removes the detail entries that point back to it through
 * CancelledSalesOrderDetailId, and drops its latest cancellation log. It then recomputes the order
 * and rebuilds the displayed lines. Payment calls loop until data arrives, a business refusal
 * closes the order page, or the user declines to retry.
 */
using Microsoft.Maui.Devices;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Plugin.Maui.Audio;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;

namespace SelvoLio.ViewModels;

/// <summary>
/// ViewModel pour la page POS de saisie de commande
/// </summary>
public partial class PosOrderViewModel : BasePosPageViewModel
{
    /// <summary>
    /// Modifie une ligne de panier déjà configurée avec un produit choisi dans les propositions.
    /// </summary>
    private async Task FinishLinkedModificationAsync(
        SalesOrderDetail detail,
        AddSalesOrderDetailInfo info,
        List<AddSalesOrderDetailInfo> retained,
        List<AddSalesOrderDetailInfo> choices,
        double finalQty)
    {
        // Details is rebuilt from scratch, with the chosen products first and the retained ones
        // after, so no old sub-lines survive beside the new ones. The whole configured line is
        // then replaced rather than patched.
        info.Qty = finalQty;
        info.Details.Clear();
        info.Details.AddRange(choices);
        info.Details.AddRange(retained);

        await ReplaceConfiguredLineAsync(detail, info);
    }

    /// <summary>
    /// Modifie la quantité d'une ligne (appelé depuis le popup produit)
    /// </summary>
    public async Task EditProductSet(SalesOrderDetail salesOrderDetail, AddSalesOrderDetailInfo addInfo, bool isNew)
    {
        // Only a new set that names a line to replace triggers removal. The old detail is deleted
        // offline only if it is still in the order, and a missing id is skipped without error.
        if (isNew && OpSalesOrder != null && addInfo.SalesOrderDetailIdToReplace != null)
        {
            if (OpSalesOrder.SalesOrderDetails.TryGetValue(addInfo.SalesOrderDetailIdToReplace.Value, out var sod))
                await ViewModelService.SalesOrderDetailService.DeleteSalesOrderDetailOfflineAsync(OpSalesOrder, sod);
        }
        // The stock refresh is not awaited, so this method returns before the stock figures are
        // updated.
        FireAndForget.Forget(RefreshStockProperties(false), nameof(EditProductSet));
    }

    /// <summary>
    /// Supprime une ligne de la commande en cours
    /// </summary>
    private async Task DeleteLinkedLineAsync(SalesOrderDetail salesOrderDetail)
    {
        // Lines are matched by SalesOrderDetailId. A line shown in the cart goes through the
        // cart's Delete path; otherwise it is removed straight from the context's order.
        var posSod = CartItems.FirstOrDefault(item => item.SalesOrderDetail.SalesOrderDetailId == salesOrderDetail.SalesOrderDetailId);

        if (posSod != null)
        {
            await Delete(posSod);
        }
        else if (PosContext?.OpSalesOrder != null)
        {
            await ViewModelService.SalesOrderDetailService.DeleteSalesOrderDetailOfflineAsync(PosContext.OpSalesOrder, salesOrderDetail);
        }
    }

    /// <summary>
    /// Annule la suppression d'un article de la commande en cours
    /// </summary>
    private void UnDeleteLine(SalesOrderDetail salesOrderDetail, bool? dialogResult)
    {
        // Only an explicit false answer restores the line; true and null (a dismissed dialog) both
        // leave it deleted.
        if (dialogResult != false) return;

        try
        {
            if (PosContext?.OpSalesOrder == null) return;

            salesOrderDetail.IsCancelled = false;
            // The detail is written back under its own id, which re-adds it if it had been removed
            // from the dictionary.
            PosContext.OpSalesOrder.SalesOrderDetails[salesOrderDetail.SalesOrderDetailId] = salesOrderDetail;

            // Entries whose CancelledSalesOrderDetailId points to the restored line are removed.
            // ToList collects the ids first so the dictionary is not changed while it is being
            // enumerated.
            foreach (var retainedId in PosContext.OpSalesOrder.SalesOrderDetails
                .Where(kvp => kvp.Value.CancelledSalesOrderDetailId == salesOrderDetail.SalesOrderDetailId)
                .Select(kvp => kvp.Value.SalesOrderDetailId)
                .ToList())
            {
                PosContext.OpSalesOrder.SalesOrderDetails.Remove(retainedId);
            }

            // Only the last CancelledLine log for this line is removed, so any earlier
            // cancellation entries for the same line stay in the log.
            int cancelledLogIndex = PosContext.OpSalesOrder.EventLogs.FindLastIndex(log
                => log.SourceSalesOrderDetailId == salesOrderDetail.SalesOrderDetailId
                    && log.Type == EEventLogType.CancelledLine);
            if (cancelledLogIndex >= 0)
            {
                PosContext.OpSalesOrder.EventLogs.RemoveAt(cancelledLogIndex);
            }

            if (salesOrderDetail.SalesOrderDetails != null)
            {
                // Each sub-line gets the same un-cancel and clean-up as the parent, except that no
                // log entry is removed for it.
                foreach (var subSod in salesOrderDetail.SalesOrderDetails)
                {
                    subSod.IsCancelled = false;
                    foreach (var retainedId in PosContext.OpSalesOrder.SalesOrderDetails
                        .Where(kvp => kvp.Value.CancelledSalesOrderDetailId == subSod.SalesOrderDetailId)
                        .Select(kvp => kvp.Value.SalesOrderDetailId)
                        .ToList())
                    {
                        PosContext.OpSalesOrder.SalesOrderDetails.Remove(retainedId);
                    }
                }
            }

            // Order properties are recomputed before the displayed line models are rebuilt from
            // the order.
            ViewModelService.SalesOrderService.RefreshPropertiesOffline(PosContext.OpSalesOrder);
            FireAndForget.Forget(RefreshStockProperties(false), nameof(DeleteInternalAsync));
            RefreshSalesOrderDetailModels();
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so the caller sees no failure, and changes made
            // before the exception stay in place.
            ViewModelService.Logger.LogError(ex, "Erreur lors de l'annulation de la suppression d'un article du panier", []);
        }
    }

    /// <summary>
    /// Appelle l'API de préparation du règlement, avec possibilité de réessayer.
    /// Un refus métier affiche le message puis quitte la page de commande.
    /// </summary>
    private async Task<T?> CallPaymentApiWithRetryAsync<T>(Func<Task<ApiResult<T>>> call, string title, bool french) where T : class
    {
        // Each pass calls the API once. The loop ends on returned data, on a business refusal, or
        // when the user does not choose Retry.
        while (true)
        {
            T? data = null;
            string? error = null;

            // The success and error callbacks capture the result into locals. A null data value
            // counts as a failure even when no error message came back.
            await CallApiAsync<T>(call, "PrepareCustomerOrderPaymentAsync", value => data = value, (message, _) => error = message, true, null);
            if (data != null)
                return data;

            // A refusal read from the error text is not retried: the message is shown, the order
            // page is left, and null is returned.
            string? refusal = CashInSyncSalesOrderToServerWorkflow.ReadBusinessRefusal(error);
            if (refusal != null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title, refusal, null, "OK", null, null, 0, true);
                await LeavePosOrderAsync();
                return null;
            }

            bool? retry = await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error,
                title,
                french ? "Impossible de préparer le règlement. Aucun encaissement n'a été ouvert." : "Unable to prepare payment. No payment screen has been opened.",
                error,
                french ? "Réessayer" : "Retry",
                french ? "Annuler" : "Cancel",
                null,
                0,
                true);
            // A null answer, such as a closed dialog, is treated like Cancel and returns null.
            if (!retry.GetValueOrDefault())
                return null;
        }
    }

    /// <summary>
    /// Envoie la commande au serveur avant le règlement
    /// </summary>
    private Task<ApiResult<SalesOrderMobileObject>> PostSalesOrderForPaymentAsync(SalesOrderMobileObject saveRequest)
        => ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(saveRequest, true);

    /// <summary>
    /// Prépare le règlement de la commande client
    /// </summary>
    private Task<ApiResult<PrepareOrderPaymentResult>> PrepareOrderPaymentAsync(OpSalesOrder order, SalesOrderMobileObject saveRequest)
        => ViewModelService.SalesOrderService.PrepareCustomerOrderPaymentAsync(new PrepareOrderPaymentRequest
        {
            SalesOrderId = order.SalesOrder.SalesOrderId,
            UserLogin = saveRequest.UserLogin,
            PosMachineName = saveRequest.PosMachineName
        });

    /// <summary>
    /// Remplit les pages de produits et sélectionne la première
    /// </summary>
    private void FillProductPageModels(List<ProductPage> filteredPages)
    {
        foreach (var page in filteredPages)
        {
            // Every page model shares the same touch command and is filled before it is added to
            // the collection.
            var pageModel = new PosProductPageModel(page, ProductPageModelTouchCommand);
            FillProductPageModel(pageModel);
            ProductPageModels.Add(pageModel);
        }
        // With no pages, nothing is selected. Otherwise the first page becomes current and its
        // touch handler runs as if it had been tapped.
        if (ProductPageModels.Any())
        {
            CurrentProductPageModel = ProductPageModels.First();
            ProductPageModelTouch(CurrentProductPageModel);
        }
    }

    /// <summary>
    /// Indique si la configuration (taille et couleur) du produit est créée
    /// </summary>
    private static bool IsCreatedConfigurationOf(ProductConfiguration configuration, Product product)
        => configuration.ProductId == product.ProductId
            && configuration.IsCreated
            && configuration.ProductSizeId != Guid.Empty
            && configuration.ProductColorId != Guid.Empty;

    /// <summary>
    /// Indique si le produit est une autre déclinaison active du même groupe de configuration
    /// </summary>
    private static bool IsConfigurationSibling(Product candidate, Product product)
        => candidate.ConfigurationGroupName == product.ConfigurationGroupName
            && candidate.ProductId != product.ProductId
            && candidate.IsActive == true;

    /// <summary>
    /// Crée le choix proposé pour une déclinaison de produit
    /// </summary>
    private ChoiceItem ToConfigurationChoice(Product candidate)
        => new ChoiceItem
        {
            Value = candidate.Name,
            Name = candidate.Name,
            Description = SystemConfig.FormatAmount(candidate.GetUnitPrice(CurrentPriceType.Id)),
            Tag = candidate
        };
}
