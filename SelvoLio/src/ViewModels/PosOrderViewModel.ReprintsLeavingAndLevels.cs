/*
 * Handles targeted kitchen reprints, leaving or abandoning an order entry, whole-order
 * cancellation, and the entry level shown for level-based sales in this POS order view model. A
 * kitchen reprint first posts the whole order back to the register as an edit, with printing and
 * preparation switched off. It then adopts the register's copy of the order, and only after that
 * saves a message asking the server machine to send the chosen lines to preparation. Leaving goes
 * through SaveAndLeaveAsync, with either ShowActionsAsync or ExitCashRegisterAsync as the next
 * step, and ShowActionsAsync falls back to a full exit when the host cannot show the actions. The
 * level properties are recomputed from PosContext and the cart selection on every read.
 */
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using SelvoLio;
using Brimera.ApplicationObjects;
using Brimera.Objects.Models;
using Brimera.Objects.Services;
using Brimera.Objects;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Diagnostics;



namespace SelvoLio.ViewModels
{
    public partial class PosOrderViewModel : BasePosPageViewModel
    {
        /// <summary>
        /// Synchronise la commande avec la caisse puis demande la réimpression
        /// en cuisine des seules lignes indiquées.
        /// </summary>

        private async Task SendKitchenLineReprintAsync(OpSalesOrder order, KitchenLineReprint reprint)
        {
            // The language is read once here, and every title and message in this method follows
            // it.
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            string title = french ? "Réimpression cuisine" : "Kitchen reprint";
            string target = BusinessContext.Current.ServerMachineName;
            // Nothing is sent when there is no server machine name to target or no line to
            // reprint. The warning is logged and shown, and IsBusy is never set on this path.
            if (string.IsNullOrWhiteSpace(target) || reprint.DetailIds.Length == 0)
            {
                ViewModelService.Logger.LogWarning(
                    "Renvoi cuisine impossible : serveur {Server}, lignes {Count}", target, reprint.DetailIds.Length);
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
                    french ? "Renvoi impossible : serveur ou ligne cuisine indisponible."
                           : "Cannot resend: kitchen server or line unavailable.");
                return;
            }
            IsBusy = true;
            try
            {
                // The whole order is posted as an edit so the register holds the current lines
                // before the reprint is requested. Receipt, card-transaction printing and
                // preparation are switched off, so this post only synchronises the order; the
                // reprint is requested separately below.
                var request = order.ToSalesOrderMobileObject();
                request.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
                request.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName();
                request.EditSalesOrder = true;
                request.PrintReceipt = false;
                request.PrintCBTransactions = false;
                request.SendToPreparation = false;
                request.ProfilId = ViewModelService.PosMachineService.GetPreparationProfilId(order.SalesOrder);

                var result = await ViewModelService.SalesOrderService
                    .PostSalesOrderMobileObjectApiAsync(request);
                // A failed call or an empty payload asks the user whether to retry. Only an
                // explicit true from the dialog posts the same request again; false or null leaves
                // the method, and the finally block still clears IsBusy.
                while (!result.IsSuccess || result.Data == null)
                {
                    if (await RetryKitchenLineReprintAsync(result.ErrorMessage) != true) return;
                    result = await ViewModelService.SalesOrderService
                        .PostSalesOrderMobileObjectApiAsync(request);
                }

                int check = result.Data.Result;
                // Only result codes 0 and 1 count as an accepted change. Any other code stops the
                // method before the local order is touched, so the order on screen is left as it
                // was.
                if (check is not (0 or 1))
                {
                    ViewModelService.Logger.LogWarning(
                        "Synchronisation cuisine refusée : code {Result}, {Error}",
                        result.Data.Result, result.Data.ErrorMessage);
                    await ViewModelService.ShowMessageBoxOverlayAsync(
                        MessageBoxType.Error, title,
                        french
                            ? $"Modification refusée par la caisse (code {result.Data.Result}). Aucun renvoi cuisine demandé."
                            : $"Change rejected by the register (code {result.Data.Result}). No kitchen resend requested.",
                        result.Data.ErrorMessage);
                    return;
                }

                var serverSalesOrder = result.Data.SalesOrder;
                var serverDetails = result.Data.SalesOrderDetails;
                // The response must carry the same SalesOrderId and a detail list. Otherwise the
                // local order is not replaced, because adopting another order's data would point
                // the reprint at the wrong lines.
                if (serverSalesOrder == null || serverSalesOrder.SalesOrderId != order.SalesOrder.SalesOrderId ||
                    serverDetails == null)
                {
                    ViewModelService.Logger.LogWarning("Réponse incomplète ou commande incorrecte lors de la synchronisation cuisine");
                    await ViewModelService.ShowMessageBoxOverlayAsync(
                        MessageBoxType.Error, title,
                        french
                            ? "Réponse de synchronisation incomplète. Aucun renvoi cuisine demandé."
                            : "Incomplete synchronization response. No kitchen resend requested.");
                    return;
                }

                // From here the register's copy replaces the local order. The details are re-keyed
                // by SalesOrderDetailId, and a duplicate id makes ToDictionary throw, which ends
                // in the catch block. Payments are replaced only when the response includes them.
                order.SalesOrder = serverSalesOrder;
                order.SalesOrderDetails = serverDetails.ToDictionary(line => line.SalesOrderDetailId);
                if (result.Data.SalesOrderPayments != null)
                    order.SalesOrderPayments = result.Data.SalesOrderPayments.ToList();
                ViewModelService.SalesOrderService.RefreshPropertiesOffline(order);
                RefreshSalesOrderDetailModels();

                var confirmedIds = order.GetLinearSalesOrderDetails().Select(line => line.SalesOrderDetailId).ToHashSet();
                if (reprint.DetailIds.Any(id => !confirmedIds.Contains(id)))
                {
                    ViewModelService.Logger.LogWarning("Ligne cuisine absente après synchronisation : {DetailIds}", reprint.DetailIds);
                    await ViewModelService.ShowMessageBoxOverlayAsync(
                        MessageBoxType.Error, title,
                        french
                            ? "La caisse n'a pas confirmé toutes les lignes modifiées. Aucun renvoi cuisine demandé."
                            : "The register did not confirm all changed lines. No kitchen resend requested.");
                    return;
                }

                // The message is built only when the reprint has none yet. After the user chooses
                // to retry, or on a later call after choosing Later, the same Message object with
                // the same MessageId is saved again instead of a new one. The message has a
                // one-day limit and targets the server machine named above.
                reprint.Message ??= new Message
                {
                    MessageId = Guid.NewGuid(),
                    CreateDate = DateTime.Now,
                    LimitDate = DateTime.Now.AddDays(1),
                    Action = "RequestSalesOrderDetailsToPreparation",
                    Type = "OnlyOnce",
                    TargetPosMachine = target,
                    SourcePosMachine = request.PosMachineName,
                    SourceUserLogin = request.UserLogin,
                    Content = new RequestSalesOrderDetailsToPreparationContent
                    {
                        SalesOrderId = order.SalesOrder.SalesOrderId,
                        SalesOrderDetailIds = reprint.DetailIds,
                        PrintLocations = EPrintLocation.All,
                        UserLogin = request.UserLogin,
                        PosMachineName = request.PosMachineName,
                        ProfilId = request.ProfilId
                    }.ToString()
                };
                var messageResult = await ViewModelService.MessageService.SaveMessageApiAsync(reprint.Message);
                // The same retry rule as the order post applies, with Retry saving the same
                // message again. Choosing Later leaves reprint.IsPending and reprint.Message as
                // they are, so the reprint can be attempted again.
                while (!messageResult.IsSuccess || messageResult.Data == null)
                {
                    if (await RetryKitchenLineReprintAsync(messageResult.ErrorMessage) != true) return;
                    messageResult = await ViewModelService.MessageService.SaveMessageApiAsync(reprint.Message);
                }

                // The pending flag and the message are cleared only after the save succeeds.
                // HasPendingKitchenReprints is raised so bindings that depend on pending reprints
                // refresh.
                reprint.IsPending = false;
                reprint.Message = null;
                OnPropertyChanged(nameof(HasPendingKitchenReprints));
                await ViewModelService.ShowToastAsync(
                    french
                        ? "Demande de réimpression transmise : cette ligne uniquement. Vérifier la sortie cuisine."
                        : "Reprint request submitted: this line only. Check the kitchen printout.");
            }
            catch (Exception exc)
            {
                ViewModelService.Logger.LogError(exc, "Échec du renvoi ciblé en cuisine");
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                    french
                        ? "Renvoi cuisine non confirmé. Réessayer depuis la ligne ou les fonctions de caisse."
                        : "Kitchen resend not confirmed. Retry from the line or cash register functions.", exc.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Logs the error and shows a Retry/Later warning. Callers treat only a true result as
        /// Retry.
        /// </summary>
        private Task<bool?> RetryKitchenLineReprintAsync(string error)
        {
            ViewModelService.Logger.LogWarning("Renvoi cuisine non confirmé : {Error}", error);
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            return ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning,
                french ? "Cuisine : envoi non confirmé" : "Kitchen: send not confirmed",
                french ? "La réimpression n'est pas confirmée. La modification reste conservée."
                       : "The reprint is not confirmed. The change is retained.",
                error, french ? "Réessayer" : "Retry", french ? "Plus tard" : "Later");
        }

        /// <summary>
        /// Picks the French or English text according to the current application language at the
        /// time of the call.
        /// </summary>
        private static string Tr(string french, string english) =>
            BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? french : english;

        /// <summary>
        /// Holding the order follows the same save-and-leave path as returning to the actions.
        /// </summary>
        [RelayCommand]
        private Task HoldOrder()
        {
            return GoBackwardToActions();
        }

        /// <summary>
        /// Trace l'abandon de la saisie : si la file locale est disponible, la
        /// trace y est ajoutée puis rejouée ; sinon elle est transmise
        /// immédiatement à la caisse. En cas d'échec, un avertissement s'affiche.
        /// </summary>
        private async Task TraceAbandonAsync(OpSalesOrder order, string authorizedBy)
        {
            try
            {
                // The SalesOrder is deep-copied through a serialize and deserialize round trip, so
                // writing the authorising text into AdditionalInfo changes only the request and
                // not the order held in memory.
                var request = order.ToSalesOrderMobileObject();
                request.SalesOrder = ObjectHelper.DeserializeObject<SalesOrder>(
                    ObjectHelper.SerializeObject(order.SalesOrder));
                request.SalesOrder.AdditionalInfo = authorizedBy;
                request.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
                request.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName();

                // The local queue is used only when it is supported, can be resolved from the MAUI
                // service provider, and accepts the request. If any of these fails, the trace goes
                // straight to the register below.
                if (AbandonTraceQueue.IsSupported &&
                    Microsoft.Maui.IPlatformApplication.Current?.Services.GetService<AbandonTraceQueue>() is { } queue &&
                    queue.Add(request))
                {
                    // The queue is replayed at once. A non-zero count afterwards means the trace
                    // is still waiting, so the user is told it will leave at the next sync. The
                    // method then returns without the failure warning.
                    await queue.ReplayAsync();
                    if (queue.Count > 0)
                        await ViewModelService.ShowToastAsync(Tr("Trace de l'abandon gardée : elle partira à la synchro",
                            "Abandon trace kept: it will be sent at the next sync"), 4000);
                    return;
                }

                // Direct path: a successful call returns. A failure is logged and then falls
                // through to the warning at the end of the method, as an exception does.
                var traced = await ViewModelService.SalesOrderService.AbortEditSalesOrderApiAsync(request);
                if (traced.IsSuccess) return;
                ViewModelService.Logger.LogWarning(
                    "Abandon de la saisie {SalesOrderId} : la caisse n'a pas enregistré la trace ({Error})",
                    order.SalesOrder.SalesOrderId, traced.ErrorMessage);
            }
            catch (Exception exc)
            {
                ViewModelService.Logger.LogError(exc, "Abandon de la saisie {SalesOrderId} : trace en échec", order.SalesOrder.SalesOrderId);
            }
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "ABANDON",
                "LA CAISSE N'A PAS PU ENREGISTRER LA TRACE DE L'ABANDON",
                confirmButtonText: "OK", colorPalette: PosAppearanceConfig.General.Palette);
        }

        /// <summary>
        /// Annule la commande en cours sur la caisse après le contrôle de
        /// sécurité et la saisie du motif, puis revient aux actions.
        /// </summary>
        [RelayCommand]
        private async Task CancelWholeOrder()
        {
            // The order is captured once, so every later step works on the same instance even if
            // OpSalesOrder changes during the awaited dialogs.
            var order = OpSalesOrder;
            // Only an order opened from the server (SalesOrder mode) can be cancelled here; for any
            // other, or no order at all, the user is told to abandon the entry instead.
            if (order == null || order.MergeMode != EMergeMode.SalesOrder)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, CancelTitle,
                    "Cette commande n'est pas encore sur la caisse : abandonnez la saisie.", confirmButtonText: "OK");
                return;
            }
            // The security workflow runs first. Its EnteredCode and AuthorizedByText are used
            // later in the cancel request and the reason.
            var security = SecurityCheckWorkflow.ForCancelSalesOrder(this, order.SalesOrder, IsAdmin);
            if (!await security.RunAsync()) return;
            // Une commande déjà validée exige la confirmation explicite de l'utilisateur.
            if (order.SalesOrder.IsSalesOrderValidated)
            {
                bool? confirm = await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Warning, CancelTitle,
                    "LA COMMANDE A ÉTÉ VALIDÉE.\nCONFIRMEZ-VOUS L'ABANDON ?",
                    confirmButtonText: AppRes.Yes, cancelButtonText: AppRes.No, colorPalette: PosAppearanceConfig.General.Palette);
                if (confirm != true) return;
            }
            // A customer order with deposits is handled by
            // TryCancelCustomerOrderWithDepositsAsync. When it reports true, that path has
            // finished and no reason is asked for here.
            if (await TryCancelCustomerOrderWithDepositsAsync(order))
                return;

            // A reason already recorded for this order by BatchReasonOf is used without asking.
            // Otherwise the user enters one, and a null result, such as a dismissed prompt, aborts
            // the cancellation.
            string reason = BatchReasonOf(order.SalesOrder.SalesOrderId)
                ?? await ConfirmReasonAsync(CancelTitle, "Motif obligatoire.",
                    Brimera.Objects.EPreparedMessageType.CancelOrder);
            if (reason == null) return;
            // L'autorisation éventuelle est ajoutée au motif.
            if (security.AuthorizedByText.Length > 0)
                reason = reason + " " + security.AuthorizedByText;
            try
            {
                // Null login and machine names are sent as empty strings, so the request always
                // carries non-null values.
                var result = await ViewModelService.SalesOrderService.CancelSalesOrderAsync(
                    new Brimera.Objects.CancelSalesOrderRequest
                    {
                        SalesOrderId = order.SalesOrder.SalesOrderId,
                        Reason = reason,
                        UserLogin = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty,
                        PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty,
                        SecurityCode = security.EnteredCode
                    });
                // Two failure levels are told apart: a failed call or an empty payload shows
                // "unavailable", while a reply with IsCancelled false shows the register's own
                // message, or a default one when that message is null.
                if (!result.IsSuccess || result.Data is not { } done)
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, CancelTitle, "Annulation indisponible", confirmButtonText: "OK");
                    return;
                }
                if (!done.IsCancelled)
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, CancelTitle,
                        done.ErrorMessage ?? "Annulation refusée par la caisse.", confirmButtonText: "OK");
                    return;
                }
            }
            catch (Exception ex)
            {
                ViewModelService.Logger.LogError(ex, "Annulation de la commande {SalesOrderId}", order.SalesOrder.SalesOrderId);
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, CancelTitle, "Annulation indisponible", confirmButtonText: "OK");
                return;
            }
            // The toast and the return to the actions happen only after a confirmed cancellation.
            await ViewModelService.ShowToastAsync("Commande annulée", 3000);
            await ShowActionsAsync();
        }

        public void Quit()
        {
            // The leave task is started without being awaited, so Quit returns before the host or
            // the navigation has finished.
            LeavePosOrderAsync();
        }

        /// <summary>
        /// Whether the host session ends the entry or back navigation is used instead, the order
        /// chain resume is scheduled afterwards.
        /// </summary>
        private async Task LeavePosOrderAsync()
        {
            // Fin de la saisie dans la page hôte, sinon navigation arrière.
            if (!_BlazorHostSession.TryEndPosOrder())
                await ViewModelService.GoBackwardAsync();
            ScheduleOrderChainResume();
        }

        private async Task ExitCashRegisterAsync()
        {
            // La chaîne de commandes s'arrête avant de quitter la caisse.
            await StopOrderChainAsync();
            // The return route is taken from the session after the home page is shown. When a
            // route was stored, navigation goes to it under MainPage; otherwise it goes to the
            // home page.
            _BlazorHostSession.ShowHome();
            string returnRoute = _BlazorHostSession.TakeReturnRoute();
            if (returnRoute != null)
                await ViewModelService.GotoAsync("//MainPage/" + returnRoute, false);
            else
                await ViewModelService.GotoHomeAsync();
        }

        [RelayCommand]
        private Task ReprintTicket()
        {
            return Task.CompletedTask;
        }

        public Task<bool> ReprintSignedTicketAsync(string receiptNumber)
        {
            return Task.FromResult(false);
        }

        [RelayCommand]
        private Task DailyClosure()
        {
            return Task.CompletedTask;
        }

        [RelayCommand]
        private async Task OpenPhoneOptionsMenu()
        {
            // The menu offers a single choice. The callback acts only when the dialog is confirmed
            // and the chosen value is "back", and then runs the same full exit as GoBackward.
            var choices = new List<ChoiceItem>
            {
                new ChoiceItem { Name = "Revenir en arrière", Value = "back" }
            };

            await ViewModelService.ShowChoiceOverlayAsync(
                "Options",
                string.Empty,
                string.Empty,
                choices,
                callback: async (dialogResult, selectedChoice) =>
                {
                    if (dialogResult == true && selectedChoice?.Value?.ToString() == "back")
                        await GoBackward();
                },
                colorPalette: PosAppearanceConfig?.General?.Palette);
        }

        /// <summary>
        /// The save-and-leave step ends with ExitCashRegisterAsync, which leaves the cash register
        /// entirely rather than going back to the actions.
        /// </summary>
        [RelayCommand]
        private Task GoBackward()
        {
            // Abandon de la saisie (libération du verrou côté serveur).
            return SaveAndLeaveAsync(ExitCashRegisterAsync);
        }

        /// <summary>
        /// The same save-and-leave path as GoBackward, but it ends on the actions screen and the
        /// order chain resumes.
        /// </summary>
        [RelayCommand]
        private Task GoBackwardToActions()
        {
            return SaveAndLeaveAsync(ShowActionsAsync);
        }

        private async Task ShowActionsAsync()
        {
            // The current order is cleared before the host is asked to show the actions. If the
            // host cannot show them, the full exit runs instead, and no chain resume is scheduled
            // on that path.
            OpSalesOrder = null;
            if (!_BlazorHostSession.TryShowActions())
            {
                await ExitCashRegisterAsync();
                return;
            }
            ScheduleOrderChainResume();
        }

        /// <summary>
        /// Exposes the static S_EditRelease task, shared by every instance, so other code can await
        /// the pending release of an edit.
        /// </summary>
        public static Task WaitEditReleasedAsync() => S_EditRelease;

        /// <summary>
        /// Asks the register to end the edit of the order. A refusal and an exception are both
        /// logged and both lead to the same short popup. The popup is not awaited, so the method
        /// finishes without waiting for it.
        /// </summary>
        private async Task ReleaseEditAsync(SalesOrder salesOrder)
        {
            try
            {
                var result = await ViewModelService.SalesOrderService.EndEditSalesOrderApiAsync(salesOrder);
                if (result.IsSuccess) return;
                ViewModelService.Logger.LogWarning("Libération de la commande {SalesOrderId} refusée : {Error}",
                    salesOrder.SalesOrderId, result.ErrorMessage);
            }
            catch (Exception exc)
            {
                ViewModelService.Logger.LogWarning(exc, "Libération de la commande {SalesOrderId} impossible", salesOrder.SalesOrderId);
            }
            ViewModelService.ShowPopupAsync(
                BusinessContext.Current.CurrentLanguage == EAppLanguage.French
                    ? "Commande enregistrée, mais non libérée : la rouvrir la libérera."
                    : "Order saved but not released: reopening it will release it.", 2000, "#323232", "White");
        }

        /// <summary>
        /// Returns null unless there is an order with level sales and a selected cart item. A
        /// selected level header gives its own Level directly.
        /// </summary>
        public int? SelectedEntryLevel
        {
            get
            {
                var order = PosContext?.OpSalesOrder;
                if (order == null || !order.SalesOrder.IsLevelSales || SelectedCartItem is not { } item)
                    return null;
                if (item.PosSalesOrderDetailLevel is { } level)
                    return level.Level;
                var line = item.PosSalesOrderDetail?.SalesOrderDetail;
                if (line == null)
                    return null;
                // Remonte jusqu'à la ligne racine de la sélection.
                var linesById = order.GetLinearSalesOrderDetails().ToDictionary(detail => detail.SalesOrderDetailId);
                while (line.ParentSalesOrderDetailId is { } parentId && linesById.TryGetValue(parentId, out var parent))
                    line = parent;
                // The root line's Level and ComputedLevel, together with the semantic-level
                // setting, decide the result through EntryLevelRules.
                bool semantic = SemanticLevelRules.IsActive(order.SalesOrder.IsLevelSales,
                    ViewModelService.SystemConfigurationStateService.GetBusinessConfigurationSystemConfiguration().Data.UseComputedLevel);
                return EntryLevelRules.SelectedLevel(line.Level, line.ComputedLevel, semantic);
            }
        }

        /// <summary>
        /// Niveau de saisie : celui de la sélection, sinon le niveau sémantique
        /// ou le décalage de niveau de la commande.
        /// </summary>
        public int EntryLevel =>
            SelectedEntryLevel ?? (IsSemanticLevels ? SemanticEntryLevel : PosContext?.OpSalesOrder?.SalesOrder?.OffsetLevel ?? 0);

        /// <summary>
        /// True only when there is an order and SemanticLevelRules accepts its IsLevelSales flag
        /// together with the UseComputedLevel configuration.
        /// </summary>
        private bool IsSemanticLevels =>
            PosContext?.OpSalesOrder?.SalesOrder is { } order
            && SemanticLevelRules.IsActive(order.IsLevelSales, ViewModelService.SystemConfigurationStateService.GetBusinessConfigurationSystemConfiguration().Data.UseComputedLevel);
        private int SemanticEntryLevel
        {
            get
            {
                var order = PosContext?.OpSalesOrder?.SalesOrder;
                // A stored semantic entry is used only when it belongs to the current order. An
                // entry from another order is ignored.
                if (order != null && _SemanticEntry is { } entry && entry.OrderId == order.SalesOrderId) return entry.Level;
                // Without a stored entry, the highest Level among lines with SendStatus 2 or more
                // is passed to FirstFreeLevel. Max over nullable values gives null when no line
                // qualifies, and FirstFreeLevel receives that null.
                int? highest = PosContext?.OpSalesOrder?.GetLinearSalesOrderDetails()
                    .Where(detail => detail.SendStatus >= 2).Max(detail => (int?)detail.Level);
                return SemanticLevelRules.FirstFreeLevel(highest);
            }
        }

        /// <summary>
        /// The add-level action is shown only for level sales with at least one cart item.
        /// </summary>
        public bool IsAddLevelVisible => PosContext?.OpSalesOrder?.SalesOrder?.IsLevelSales == true
            && CartItems.Count > 0;

        public string CurrentLevelLabel
        {
            get
            {
                var order = PosContext?.OpSalesOrder?.SalesOrder;
                if (order == null || !order.IsLevelSales) return null;
                // A non-French UI with no configured name for the level, or with no name table at
                // all, shows a fixed English label. For example, EntryLevel 0 gives "ENTRY:
                // DIRECT" and 2 gives "ENTRY: FOLLOWING 2". Every other case uses the "SAISIE : "
                // prefix with the level's display name.
                return BusinessContext.Current.CurrentLanguage != EAppLanguage.French && !(Brimera.Objects.SalesOrderDetailLevel.LevelNames?.IsSet(EntryLevel) ?? false)
                    ? EntryLevel == 0 ? "ENTRY: DIRECT" : $"ENTRY: FOLLOWING {EntryLevel}"
                    : "SAISIE : " + Brimera.Objects.SalesOrderDetailLevel.GetLevelDisplayName(EntryLevel, true);
            }
        }

        /// <summary>
        /// Keeps only the cart display items that carry a level model. OfType also drops the null
        /// entries.
        /// </summary>
        private IEnumerable<PosSalesOrderDetailLevelModel> LevelHeaders =>
            CartDisplayItems.Select(detail => detail.PosSalesOrderDetailLevel).OfType<PosSalesOrderDetailLevelModel>();

        /// <summary>
        /// True when some level header is flagged as the next to request and the order is not
        /// reported as having items to send. A null HasItemToSend counts as nothing to send.
        /// </summary>
        public bool IsNextLevelToRequest =>
            LevelHeaders.Any(group => group.IsNextLevelToRequest) && PosContext?.OpSalesOrder?.SalesOrder?.HasItemToSend != true;

        /// <summary>
        /// The level of the first flagged header in display order, or 0 when no header is flagged.
        /// </summary>
        public int NextLevelToRequest => LevelHeaders.FirstOrDefault(group => group.IsNextLevelToRequest)?.Level ?? 0;
    }
}
