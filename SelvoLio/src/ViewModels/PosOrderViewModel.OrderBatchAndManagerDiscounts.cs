/*
 * Runs manager bulk actions on the ticked open customer orders and holds the manager's discount
 * and complimentary-order commands. A batch checks access, asks for the action's parameters, sends
 * a dry run to the sales order service, asks for confirmation, then sends the same request for
 * real and shows a report. Accepted cancellation lines flagged one-by-one are not finished by the
 * batch: they start an order chain, kept in _Chain, that opens orders on the cash-in screen one at
 * a time. Its Current and Done fields carry state between the step, resume and stop methods, and
 * FinishOrderChainAsync ends it with a report. The discount and free commands pass a security
 * check and an optional reason, and recheck that the open order is unchanged before calling the
 * service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using Brimera.Objects.Extensions;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel : BasePosPageViewModel
{
    /// <summary>
    /// Exécute une action de masse (preview puis confirmation puis compte rendu) sur les commandes cochées de l'onglet affiché
    /// </summary>
    public async Task<HashSet<Guid>> RunOpenOrderBatchAsync(string action, IReadOnlyList<OpenCustomerOrderListItem> targets)
    {
        // The early exits return null, meaning nothing was started, whereas after execution an
        // empty set is returned instead.
        if (!CanUseOrderBatch)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, Tr("ACTION RÉSERVÉE", "RESTRICTED ACTION"),
                Tr("LES ACTIONS DE MASSE SONT RÉSERVÉES AU GÉRANT.", "BULK ACTIONS ARE RESTRICTED TO THE MANAGER."));
            return null;
        }
        if (targets.Count == 0)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, Tr("AUCUNE COMMANDE COCHÉE", "NO ORDER TICKED"),
                Tr("COCHEZ LES COMMANDES À TRAITER DANS L'ONGLET AFFICHÉ.", "TICK THE ORDERS TO PROCESS IN THE DISPLAYED TAB."));
            return null;
        }

        // Reasons from an earlier batch are dropped first, so they cannot apply to this one even
        // if it stops before execution.
        _BatchReasons.Clear();

        // One request object serves the dry run and the execution, so both carry the same
        // OperationId, generated once here and reused by every retry.
        OpenCustomerOrderBatchRequest request = new OpenCustomerOrderBatchRequest()
        {
            Action = action,
            SalesOrderIds = targets.Select(order => order.SalesOrderId).ToArray(),
            OperationId = Guid.NewGuid().ToString(),
            UserLogin = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty,
            PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty,
            CashDrawerCode = ViewModelService.PosMachineService.GetCurrentPosMachine().GetCurrentCashDrawerCode()
        };

        // Dates, offsets and reasons are written into the request before the dry run, so the
        // preview checks the same values the execution will use.
        if (!await AskBatchParametersAsync(request, targets.Count)) return null;

        // Preview : l'API vérifie en lecture seule chaque commande, sans rien modifier
        request.DryRun = true;
        OpenCustomerOrderBatchLine[] preview = await RunBatchRequestAsync(request);
        if (preview == null) return null;

        string previewReport = OpenCustomerOrderBatchReport.BuildPreview(action, preview, 30);
        // When no preview line is accepted, the preview is shown as information and no
        // confirmation is asked.
        if (!preview.Any(line => line.Accepted))
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, Tr("APERÇU : ", "PREVIEW: ") + action,
                previewReport + Tr("\nAUCUNE COMMANDE NE PEUT ÊTRE TRAITÉE.", "\nNO ORDER CAN BE PROCESSED."));
            return null;
        }

        // ShowConfirmDialog answers through a callback; this TaskCompletionSource makes it
        // awaitable, and RunContinuationsAsynchronously keeps the rest of this method from running
        // inside that callback. A dismissed dialog (null) counts as NO.
        TaskCompletionSource<bool> confirmed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        await ViewModelService.ShowConfirmDialog(OpenCustomerOrderBatchReport.BuildPreviewTitle(action, preview.Length), previewReport, null,
            Tr("NON", "NO"), Tr("OUI", "YES"), result => confirmed.TrySetResult(result == true));
        if (!await confirmed.Task) return null;

        // Confirmation : l'API exécute
        request.DryRun = false;
        OpenCustomerOrderBatchLine[] lines = await RunBatchRequestAsync(request);
        // Once execution was confirmed, a failed or abandoned send yields an empty set rather than
        // null, so no order is reported as treated.
        if (lines == null) return new HashSet<Guid>();

        // Mémorise la raison par commande : utilisée si l'annulation passe par l'encaissement
        _BatchReasons.Clear();
        // Reasons are kept only for a cancellation with a reason, and only for accepted one-by-one
        // lines, keyed by order id; a repeated id simply overwrites the same entry.
        if (action == "ANNULER" && !string.IsNullOrWhiteSpace(request.Reason))
        {
            foreach (OpenCustomerOrderBatchLine line in lines.Where(line => line.Accepted && line.OneByOne)) _BatchReasons[line.SalesOrderId] = request.Reason;
        }

        // Only accepted lines the batch completed itself count as treated; one-by-one lines are
        // left to the chain.
        HashSet<Guid> treated = new HashSet<Guid>(lines.Where(line => line.Accepted && !line.OneByOne)
            .Select(line => line.SalesOrderId));

        // Commandes à annuler une par une : on démarre la chaîne qui les ouvre sur l'écran d'encaissement
        if (action == "ANNULER" && lines.Any(line => line.Accepted && line.OneByOne))
        {
            // The chain runs without being awaited, and its own final report replaces the one
            // below. Example: with 5 accepted lines, 2 of them one-by-one, the caller gets 3 ids
            // now.
            StartOrderChain(action, preview, lines);
            return treated;
        }
        // An empty Done set is passed because no order went through a chain in this path.
        string finalReport = OpenCustomerOrderBatchReport.BuildFinal(action, preview, lines, new HashSet<Guid>(),
            maxDetail: 30);
        if (finalReport != null)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, Tr("COMPTE RENDU : ", "REPORT: ") + action, finalReport);
        }

        return treated;
    }


    /// <summary>Paramètres propres à l'action choisie (nouvelle date, décalage, motif), avant l'aperçu</summary>
    async Task<bool> AskBatchParametersAsync(OpenCustomerOrderBatchRequest request, int count)
    {
        string plural = count > 1 ? Tr(" COMMANDES", " ORDERS") : Tr(" COMMANDE", " ORDER");
        switch (request.Action)
        {
            case "REPORTER":
                // A null choice means the prompt was cancelled, so the whole batch stops.
                ChoiceItem choice = await ViewModelService.AskChoiceAsync(Tr("REPORTER ", "POSTPONE ") + count + plural, null, null,
                    choices: new[]
                    {
                        new ChoiceItem(){ Name = Tr("DATE COMMUNE", "COMMON DATE"), Value = "DATE" },
                        new ChoiceItem(){ Name = Tr("DÉCALER DE N JOURS", "SHIFT BY N DAYS"), Value = "OFFSET" },
                    });
                if (choice == null) return false;
                if (choice.Value == "DATE")
                {
                    // Asks again until the trimmed text matches dd/MM/yyyy exactly in the
                    // invariant culture, or until the prompt is cancelled. The suggested value is
                    // tomorrow.
                    while (true)
                    {
                        string typed = await ViewModelService.AskTextAsync(Tr("NOUVELLE DATE PRÉVUE (jj/mm/aaaa)", "NEW PLANNED DATE (dd/mm/yyyy)"),
                            DateTime.Today.AddDays(1).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture), false);
                        if (typed == null) return false;
                        if (DateTime.TryParseExact(typed.Trim(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture,
                            System.Globalization.DateTimeStyles.None, out DateTime date))
                        {
                            request.NewDate = date.Date;
                            break;
                        }
                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, Tr("REPORTER", "POSTPONE"),
                            Tr("Saisir une date au format jj/mm/aaaa.", "Enter a date in dd/mm/yyyy format."));
                    }
                }
                else
                {
                    double? offset = await ViewModelService.AskNumberAsync(Tr("DÉCALER DE COMBIEN DE JOURS ?", "SHIFT BY HOW MANY DAYS?"),
                        null, initialValue: "1", withMinusChar: true);
                    // The cast truncates toward zero, so 0.7 becomes 0 and counts as a cancel,
                    // while -2.9 becomes -2. Negative shifts are allowed through the minus key.
                    if (offset == null || (int)offset.Value == 0) return false;
                    request.OffsetDays = (int)offset.Value;
                }
                return true;

            case "ANNULER":
                // A cancellation gets an empty suggestion, so the reason must be typed.
                return await AskBatchReasonAsync(request, Tr("MOTIF D'ANNULATION COMMUN AUX ", "COMMON CANCELLATION REASON FOR ") + count + plural, string.Empty);

            case "NON RETIRÉE":
                // Motif suggéré aux commandes non retirées
                return await AskBatchReasonAsync(request, Tr("MOTIF COMMUN : COMMANDES NON RETIRÉES, ACOMPTE CONSERVÉ",
                    "COMMON REASON: ORDERS NOT COLLECTED, DEPOSIT KEPT"), "CLIENT NON VENU");
        }
        // Any other action needs no parameters and goes straight to the preview.
        return true;
    }

    /// <summary>Saisie du motif commun (obligatoire) de l'action</summary>
    async Task<bool> AskBatchReasonAsync(OpenCustomerOrderBatchRequest request, string title, string initial)
    {
        string reason = await ViewModelService.AskTextAsync(title, initial, true);
        // Null means the prompt was cancelled; a blank answer is refused separately with a
        // warning.
        if (reason == null) return false;
        if (string.IsNullOrWhiteSpace(reason))
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, request.Action,
                Tr("MOTIF OBLIGATOIRE : l'action n'est pas lancée.", "REASON REQUIRED: the action is not started."));
            return false;
        }
        request.Reason = reason.Trim();
        return true;
    }

    /// <summary>
    /// Point d'accès unique au traitement de masse lcpos : en cas d'échec, la même demande peut être rejouée.
    /// </summary>
    async Task<OpenCustomerOrderBatchLine[]> RunBatchRequestAsync(OpenCustomerOrderBatchRequest request)
    {
        // Each failure offers a retry of the unchanged request; the loop ends only on a response
        // or when the user declines.
        while (true)
        {
            IsBusy = true;
            string errorMessage = null;
            try
            {
                var result = await ViewModelService.SalesOrderService.RunOpenCustomerOrderBatchAsync(request);
                if (result.IsSuccess && result.Data != null)
                {
                    // The service answered with a business error: it is shown and not retried.
                    if (result.Data.ErrorMessage != null)
                    {
                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, request.Action, result.Data.ErrorMessage);
                        return null;
                    }
                    // Missing lines become an empty array, so callers' Any and Where calls work.
                    // An empty preview then leads to the message that no order can be processed.
                    return result.Data.Lines ?? Array.Empty<OpenCustomerOrderBatchLine>();
                }
                // A failed result, or success without data, falls through to the retry prompt with
                // the service's message.
                errorMessage = result.ErrorMessage;
            }
            catch (Exception exception)
            {
                ViewModelService.Logger.LogError(exception, "Action de masse {Action}", request.Action);
                errorMessage = exception.Message;
            }
            finally
            {
                // IsBusy is cleared in finally, so the busy state is off whenever the retry prompt
                // appears, even after an exception.
                IsBusy = false;
            }

            bool? retry = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, request.Action,
                Tr("Réponse non reçue. Réessayer reprend la même demande, sans retraiter ce qui est déjà fait.",
                    "No response received. Retrying resends the same request, without reprocessing what is already done."),
                errorMessage, Tr("Réessayer", "Retry"), Tr("Plus tard", "Later"));
            // A dismissed prompt (null) is treated like "Later" and returns null.
            if (!retry.GetValueOrDefault()) return null;
        }
    }

    /// <summary>Démarre la chaîne des commandes à annuler une par une (action commande par commande)</summary>
    void StartOrderChain(string action, OpenCustomerOrderBatchLine[] preview, OpenCustomerOrderBatchLine[] lines)
    {
        // Any chain already running is replaced by the new one.
        _Chain = new OrderChain(action, preview, lines);
        // Not awaited; failures inside a step are caught and logged by RunOrderChainStepAsync
        // itself.
        FireAndForget.Forget(RunOrderChainStepAsync(), "StartOrderChain");
    }

    static bool IsOrderFinished(SalesOrder order)
    {
        // An order counts as finished when it is cancelled, has a cancellation date, or has the
        // Finalized or Closed status.
        return order.IsCancelled || order.CanceledDate.HasValue || order.Status == ESalesStatus.Finalized || order.Status == ESalesStatus.Closed;
    }

    /// <summary>Relit la commande en base, pour connaître son état réel</summary>
    async Task<SalesOrder> ReadOrderAsync(Guid salesOrderId)
    {
        try
        {
            var result = await ViewModelService.SalesOrderService.GetSalesOrderApiAsync(salesOrderId);
            // Null stands for an unknown state, on a failed result or an exception alike.
            return result.IsSuccess ? result.Data : null;
        }
        catch (Exception exception)
        {
            ViewModelService.Logger.LogWarning(exception, "Lecture de la commande {SalesOrderId} de la chaîne", salesOrderId);
            return null;
        }
    }

    /// <summary>Une étape de la chaîne : propose d'ouvrir la commande suivante sur l'écran d'encaissement</summary>
    async Task RunOrderChainStepAsync()
    {
        // A local copy keeps this step working on its own chain even if _Chain is cleared or
        // replaced meanwhile.
        var chain = _Chain;
        if (chain == null) return;
        try
        {
            bool opened = false;
            while (true)
            {
                // An empty queue ends the loop and leads to the final report.
                if (!chain.Waiting.TryDequeue(out var line))
                {
                    break;
                }

                var fresh = await ReadOrderAsync(line.SalesOrderId);
                // An unreadable order is skipped and not added to Done.
                if (fresh == null)
                {
                    // Lecture impossible : la commande est laissée de côté
                    continue;
                }
                if (IsOrderFinished(fresh))
                {
                    // Déjà terminée : elle est traitée
                    chain.Done.Add(line.SalesOrderId);
                    continue;
                }

                // The rank counts dequeued orders, skipped ones included. Example: Total 4 with 2
                // still waiting shows 2/4.
                int rank = chain.Total - chain.Waiting.Count;
                var go = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                    $"{chain.Action} {rank}/{chain.Total}", line.OrderName + "\n" + Tr(
                    "ANNULATION AVEC ACOMPTE OU RÈGLEMENT : OUVRIR LA COMMANDE POUR L'ANNULER.",
                    "CANCELLATION WITH DEPOSIT OR PAYMENT: OPEN THE ORDER TO CANCEL IT."),
                    confirmButtonText: Tr("OUVRIR", "OPEN"), cancelButtonText: Tr("ARRÊTER", "STOP"),
                    colorPalette: PosAppearanceConfig?.General?.Palette);
                // STOP, or a dismissed prompt, ends the chain with a report.
                if (!go.GetValueOrDefault()) break;

                // Ouvre la commande sur l'écran d'encaissement
                var pendingSalesOrdersViewModel = ViewModelService.ServiceProvider.GetService<PendingSalesOrdersViewModel>();
                if (pendingSalesOrdersViewModel == null) break;

                // Current is set before opening, so the resume and stop paths know which order is
                // in progress.
                chain.Current = line;
                pendingSalesOrdersViewModel.OkSalesOrder = fresh;
                await pendingSalesOrdersViewModel.OkAsync();

                // La commande est bien ouverte : elle est annulée en entier
                if (OpSalesOrder?.SalesOrder?.SalesOrderId == line.SalesOrderId)
                {
                    opened = true;
                    break;
                }
                chain.Current = null;
            }
            if (opened)
            {
                // The chain stays in _Chain with Current set, so ResumeOrderChainAsync or
                // StopOrderChainAsync can pick it up after this cancellation.
                await CancelWholeOrderCommand.ExecuteAsync(null);
            }
            else
            {
                await FinishOrderChainAsync(chain);
            }
        }
        catch (Exception exception)
        {
            // After an error the chain is dropped without a report.
            ViewModelService.Logger.LogError(exception, "Chaîne des commandes une par une ({Action})", chain.Action);
            _Chain = null;
        }
    }

    /// <summary>
    /// Reprise de la chaîne quand une commande de la chaîne est en cours de traitement
    /// </summary>
    void ScheduleOrderChainResume()
    {
        var chain = _Chain;
        // A resume is scheduled only while a chain order is in progress.
        if (chain != null && chain.Current != null)
        {
            FireAndForget.Forget(ResumeOrderChainAsync(), "ScheduleOrderChainResume");
        }
    }

    async Task ResumeOrderChainAsync()
    {
        // Attente bornée de la fin de la sortie de page
        for (int attempt = 0; _IsLeaving && attempt < 100; attempt++)
        {
            await Task.Delay(50);
        }
        await WaitEditReleasedAsync();
        var chain = _Chain;
        // Returns when the chain was cleared or has nothing in progress. Current is cleared before
        // the read, so a second resume finds nothing to do.
        if (chain == null || chain.Current is not OpenCustomerOrderBatchLine line) return;
        chain.Current = null;

        var fresh = await ReadOrderAsync(line.SalesOrderId);
        // Only an order read back as finished joins Done; unreadable or unfinished ones do not.
        if (fresh != null && IsOrderFinished(fresh))
        {
            // La commande est terminée : elle est traitée
            chain.Done.Add(line.SalesOrderId);
        }
        // Continues with the next queued order, or finishes the chain when none is left.
        await RunOrderChainStepAsync();
    }

    /// <summary>Arrêt de la chaîne : la commande en cours reste telle quelle, un compte rendu est donné</summary>
    async Task StopOrderChainAsync()
    {
        var chain = _Chain;
        if (chain == null) return;

        // The in-progress order is read back so that it is counted if it was already finished.
        if (chain.Current is OpenCustomerOrderBatchLine current)
        {
            var fresh = await ReadOrderAsync(current.SalesOrderId);
            if (fresh != null && IsOrderFinished(fresh))
            {
                chain.Done.Add(current.SalesOrderId);
            }
        }
        chain.Current = null;
        await FinishOrderChainAsync(chain);
    }

    async Task FinishOrderChainAsync(OrderChain chain)
    {
        // _Chain is cleared before the report, so no later resume or stop acts on this chain.
        _Chain = null;
        string report = OpenCustomerOrderBatchReport.BuildFinal(chain.Action, chain.Preview, chain.Lines, chain.Done, maxDetail: 30);
        if (report != null)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, Tr("COMPTE RENDU : ", "REPORT: ") + chain.Action, report);
        }
    }

    #region REMISE ET GRATUIT PAR LE GÉRANT

    /// <summary>
    /// Remise sur la commande entière : commande en ligne avec des lignes
    /// </summary>
    public bool CanDiscountOrder => Views.PosHost.AppHost.HasTableGestures
        && SalesOrder is SalesOrder order && !order.IsOffline && CartItems.Count > 0;

    /// <summary>
    /// The toolkit generates DiscountOrderCommand from this method. CanDiscountOrder is checked
    /// again inside because the command carries no CanExecute here.
    /// </summary>
    [RelayCommand]
    async Task DiscountOrder()
    {
        bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        string title = french ? "REMISE COMMANDE" : "ORDER DISCOUNT";
        if (!CanDiscountOrder) return;
        var order = PosContext?.OpSalesOrder;
        if (order == null || !await CanEditOrderAsync(order, title)) return;
        var options = ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options;
        // Unlocks the discount security lock before any value is asked.
        bool unlocked = await new SecurityCheckWorkflow(this, title, order.SalesOrder,
            new[] { new SecurityRequirement(null, FunctionSecurityLock.Discount(options), true) },
            IsAdmin, false, null, null, true).RunAsync();
        // La commande a pu changer pendant le contrôle
        if (!unlocked || PosContext?.OpSalesOrder != order) return;

        // Null means the input was cancelled; 0 removes the existing discount.
        var percent = await AskDiscountPercentAsync(title, french ? "Pourcentage de 0 à 100 (0 retire la remise)" : "Percentage from 0 to 100 (0 removes the discount)");
        if (percent == null) return;

        string reason = null;
        // A reason is asked only for a non-zero discount and only when the options require it.
        if (percent != 0 && options.IsReasonDiscountUsed)
        {
            reason = await ConfirmReasonAsync(title, options.UseWarningReason ? FunctionSecurityOptions.WarningReasonMessage
                : (french ? "Motif obligatoire." : "Reason required."), EPreparedMessageType.DiscountOrder);
            if (reason == null) return;
        }

        // La commande a pu changer pendant la saisie
        if (PosContext?.OpSalesOrder != order) return;
        // The total before the discount is kept so the toast can show the amount taken off.
        decimal before = order.SalesOrder.TotalDue;

        // The percentage is sent as a negative fraction: 15 becomes -0.15, and 0 stays 0 to remove
        // the discount.
        var request = new SetSalesOrderDiscountRequest()
        {
            SalesOrderId = order.SalesOrder.SalesOrderId,
            DiscountPercentInfo = percent == 0 ? 0 : -percent.Value / 100,
            Reason = reason,
            UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
            PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName(),
        };
        // A null result means the gesture failed, so the value and display are left as they are.
        var result = await RunOrderGestureAsync(title, order, () => ViewModelService.SalesOrderService.SetSalesOrderDiscountAsync(request), true);
        if (result == null) return;

        // Example toast: before 50, new total 42.5 and 15 % read as 50 - 7.5 = 42.5, each amount
        // formatted by SystemConfig.
        ClearValue();
        // Montant de la remise et nouveau total
        await ViewModelService.ShowToastAsync(percent == 0
            ? (french ? "REMISE RETIRÉE" : "DISCOUNT REMOVED")
            : (french ? $"REMISE {percent:0.##} % : {SystemConfig.FormatAmount(before)} - {SystemConfig.FormatAmount(before - result.TotalDue)} = {SystemConfig.FormatAmount(result.TotalDue)}"
                      : $"DISCOUNT {percent:0.##} %: {SystemConfig.FormatAmount(before)} - {SystemConfig.FormatAmount(before - result.TotalDue)} = {SystemConfig.FormatAmount(result.TotalDue)}"), durationMs: 5000);
    }

    /// <summary>Offrir la note : commande en ligne avec des lignes</summary>
    public bool CanFreeOrder => Views.PosHost.AppHost.HasTableGestures
        && SalesOrder is SalesOrder order && !order.IsOffline && CartItems.Count > 0;

    [RelayCommand]
    async Task FreeOrder()
    {
        bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        string title = french ? "OFFRIR LA NOTE" : "COMPLIMENTARY ORDER";
        if (!CanFreeOrder) return;
        var order = PosContext?.OpSalesOrder;
        if (order == null || !await CanEditOrderAsync(order, title)) return;
        var options = ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options;
        bool unlocked = await new SecurityCheckWorkflow(this, title, order.SalesOrder,
            new[] { new SecurityRequirement(null, FunctionSecurityLock.Discount(options), true) },
            IsAdmin, false, null, null, true).RunAsync();
        // La commande a pu changer pendant le contrôle
        if (!unlocked || PosContext?.OpSalesOrder != order) return;

        // The message shows the order name and the amount including tax being given away.
        string message = french
            ? $"TICKET OFFERT : {order.SalesOrder.Name}. MONTANT : {SystemConfig.FormatAmount(order.SalesOrder.TotalDueWithTax)}."
            : $"COMPLIMENTARY ORDER: {order.SalesOrder.Name}. AMOUNT: {SystemConfig.FormatAmount(order.SalesOrder.TotalDueWithTax)}.";
        string reason = null;
        // With reasons enabled, the reason dialog is the confirmation; otherwise a plain YES/NO
        // warning is required.
        if (options.IsReasonFreeUsed)
        {
            reason = await ConfirmReasonAsync(title, options.UseWarningReason ? message + "\n" + FunctionSecurityOptions.WarningReasonMessage : message,
                EPreparedMessageType.FreeOrder);
            if (reason == null) return;
        }
        else if (await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title, message,
            confirmButtonText: AppRes.Yes, cancelButtonText: AppRes.No, colorPalette: PosAppearanceConfig.General.Palette) != true) return;

        var request = new FreeSalesOrderRequest()
        {
            SalesOrderId = order.SalesOrder.SalesOrderId,
            Reason = reason,
            UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
            PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName(),
        };
        var result = await RunOrderGestureAsync(title, order, () => ViewModelService.SalesOrderService.FreeSalesOrderAsync(request), true);
        if (result == null) return;
        // After the order is made free, it is settled with a zero amount, and the finishing step
        // receives whether that settlement succeeded.
        bool settled = await SettleZeroDueAsync(title, 0m, true);
        await FinishAfterCashInAsync(settled);
    }

    /// <summary>
    /// Uses the same conditions as the discount and free commands: table gestures enabled and an
    /// online order with lines.
    /// </summary>
    public bool CanComputeOffers => Views.PosHost.AppHost.HasTableGestures
        && SalesOrder is SalesOrder order && !order.IsOffline && CartItems.Count > 0;

    #endregion
}
