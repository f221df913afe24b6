/*
 * Applies loyalty rewards to an open sales order, or cancels one already applied, depending on the
 * release flag given to the constructor. Execute starts RunAsync without awaiting it. RunAsync
 * runs ApplyAsync or ReleaseAsync, clears IsBusy and passes the outcome to the callback. Both
 * paths first save the on-screen order to the register, then call the reward service, then reload
 * the order from the server. Before an apply request is sent, it is stored in device preferences
 * under a key for that order, so a lost response can be resumed later with the same operation id.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;

public sealed class RewardSalesOrderWorkflow : BaseBusinessWorkFlow
{
    private readonly PosOrderViewModel _Page;
    private readonly OpSalesOrder _Order;
    /// <summary>
    /// When set, only the single reward this code resolves to is applied, and the reward-choice
    /// dialog is skipped.
    /// </summary>
    private readonly string? _ScannedCode;
    /// <summary>
    /// True selects the cancellation path (ReleaseAsync) instead of the apply path.
    /// </summary>
    private readonly bool _Release;
    private readonly CustomerOptionApiService _Rewards;

    public RewardSalesOrderWorkflow(PosOrderViewModel page, OpSalesOrder order,
        string? scannedCode = null, bool release = false) : base(page.ViewModelService)
    {
        _Page = page;
        _Order = order;
        _ScannedCode = scannedCode;
        _Release = release;
        // Resolved once per workflow instance; GetRequiredService throws if the service is not
        // registered.
        _Rewards = ViewModelService.ServiceProvider.GetRequiredService<CustomerOptionApiService>();
    }

    private bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
    /// <summary>
    /// Returns the French text when the current language is FR and the English text for any other
    /// language, e.g. Tr("ANNULER", "CANCEL") gives "CANCEL" outside FR.
    /// </summary>
    private string Tr(string french, string english) => French ? french : english;

    private string Title => Tr("RÉCOMPENSE", "REWARD");

    private string PosMachineName => ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty;
    private string UserLogin => ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty;

    /// <summary>
    /// Forwards busy changes to the page so its busy state follows the workflow.
    /// </summary>
    protected override void OnIsBusyChanged(bool isBusy) => _Page.IsBusy = isBusy;

    protected override void Execute(Action<bool?>? callback)
    {
        // RunAsync is started without being awaited here; the callback is handed to FireAndForget
        // as well as to RunAsync.
        FireAndForget.Forget(RunAsync(callback), callback, nameof(Execute));
    }

    private async Task RunAsync(Action<bool?>? callback)
    {
        // Stays false when either path throws, so the callback then receives false.
        bool completed = false;

        try
        {
            completed = _Release ? await ReleaseAsync() : await ApplyAsync();
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogError(ex, nameof(RewardSalesOrderWorkflow));
            // The exception text is shown to the user after it is logged.
            await InfoAsync(ex.Message);
        }
        finally
        {
            // Runs in finally so busy is cleared after success, refusal or exception alike.
            IsBusy = false;
        }

        // Invoked after busy is cleared; it receives true only when the chosen path returned true.
        callback?.Invoke(completed);
    }

    private Task InfoAsync(string message)
        => ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Info, Title, message);

    private string OfflineMessage => Tr("RÉCOMPENSE INDISPONIBLE HORS CONNEXION. LA VENTE CONTINUE.",
        "REWARD UNAVAILABLE OFFLINE. THE SALE GOES ON.");

    /// <summary>
    /// CallApiAsync reports through two callbacks: data on success, and message or exception on
    /// failure. Non-null data is returned. Otherwise the offline message is shown if any failure
    /// was reported, or a "no response" message if nothing arrived at all. Null is returned after
    /// the message, so callers only need to return false.
    /// </summary>
    private async Task<T?> ReadAsync<T>(Func<Task<Brimera.TechnicalServices.ApiResult<T?>>> call) where T : class
    {
        T? data = null;
        string? error = null;
        Exception? exception = null;

        await CallApiAsync<T?>(call, nameof(RewardSalesOrderWorkflow),
            value => data = value, (message, failure) => { error = message; exception = failure; }, true, null);

        if (data is not null)
            return data;

        await InfoAsync(exception is not null || !string.IsNullOrEmpty(error)
            ? OfflineMessage
            : Tr("RÉPONSE NON REÇUE DE LA CAISSE", "NO RESPONSE FROM THE REGISTER"));
        return null;
    }

    private async Task<bool> SaveOrderAsync()
    {
        // The save request is built from the page's current state of this order.
        SalesOrderMobileObject request = _Page.CreateOpenOrderSaveRequest(_Order);
        SalesOrderMobileObject? saved = await ReadAsync(() =>
            ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(request, true));

        if (saved is null)
            return false;

        // && binds tighter than ||, so this fails when Result is neither 0 nor 1, or when no order
        // came back. For example, Result 2 with no ErrorMessage shows "THE REGISTER DID NOT RETURN
        // THE ORDER."
        if (saved.Result != 0 && saved.Result != 1 || saved.SalesOrder is null)
        {
            await InfoAsync(saved.ErrorMessage ?? Tr("LA CAISSE N'A PAS RENDU LA COMMANDE.", "THE REGISTER DID NOT RETURN THE ORDER."));
            return false;
        }

        // The server's copy replaces the local order, so later reward calls work on the saved
        // lines.
        _Page.ApplyServerOrder(_Order, saved);
        return true;
    }

    private async Task<bool> ReloadOrderAsync()
    {
        // Reopens the order in Merge mode under the current user and machine; Result 0 or 1 with
        // an order counts as success.
        SalesOrderMobileObject? reloaded = await ReadAsync(() =>
            ViewModelService.SalesOrderService.BeginEditSalesOrderApiAsync(
                _Order.SalesOrder, EMergeMode.Merge, UserLogin, PosMachineName));

        if (reloaded?.SalesOrder is not null && (reloaded.Result == 0 || reloaded.Result == 1))
        {
            _Page.ApplyServerOrder(_Order, reloaded);
            return true;
        }

        // On failure the user is told to reopen the order manually. SendAsync still returns true
        // after a successful apply, and ReleaseAsync ignores this result.
        await InfoAsync(Tr("COMMANDE NON RECHARGÉE : LA ROUVRIR DEPUIS LES COMMANDES EN COURS. LA RÉCOMPENSE EST ENREGISTRÉE.",
            "ORDER NOT RELOADED: REOPEN IT FROM OPEN ORDERS. THE REWARD IS RECORDED."));
        return false;
    }

    /// <summary>
    /// Returns the refusal unchanged in French, or when it is not an exact key of S_English. For
    /// example, "CODE INCONNU" becomes "UNKNOWN CODE" in English, while a refusal with extra text
    /// after a key stays as received.
    /// </summary>
    private string Translate(string refusal) => French || !S_English.TryGetValue(refusal, out string? english) ? refusal : english;

    private async Task<bool> ApplyAsync()
    {
        // A stored request for this order takes priority over scanned codes and customer checks,
        // and is resent with its original OperationId.
        ApplyRewardsRequest? pending = LoadPending();

        if (pending is not null)
        {
            await ViewModelService.ShowToastAsync(Tr("REPRISE DE LA RÉCOMPENSE EN ATTENTE", "RESUMING THE PENDING REWARD"));
            return await SendAsync(pending);
        }

        string? login = _Order.SalesOrder.CustomerLogin;
        CustomerOption? scanned = null;

        // A scanned code must resolve to a reward. With no customer on the order, the page
        // supplies a login for the reward's customer. Otherwise the reward must belong to the
        // order's customer.
        if (_ScannedCode is not null)
        {
            scanned = await FindScannedRightAsync(_ScannedCode);

            if (scanned is null)
                return false;

            if (string.IsNullOrWhiteSpace(login))
            {
                login = await _Page.GetRewardCustomerLoginAsync(scanned.CustomerId);

                if (login is null)
                    return false;
            }
            else if (scanned.CustomerId != _Order.SalesOrder.CustomerId)
            {
                await InfoAsync(Tr("RECOMPENSE D'UN AUTRE CLIENT", "REWARD OF ANOTHER CUSTOMER"));
                return false;
            }
        }
        else if (string.IsNullOrWhiteSpace(login))
        {
            await InfoAsync(Tr("AUCUN CLIENT SUR LE TICKET", "NO CUSTOMER ON THE ORDER"));
            return false;
        }

        // Login is non-null here because every branch above either sets it or returns.
        RewardContextResult? context = await ReadAsync(() => _Rewards.GetRewardContextApiAsync(new RewardContextRequest
        {
            CustomerLogin = login!,
            PosMachineName = PosMachineName
        }));

        if (context is null)
            return false;

        if (!context.Available)
        {
            await InfoAsync(TranslateUnavailable(context.UnavailableReason));
            return false;
        }

        List<Guid> ids;

        // A scanned reward is used directly; context.Rewards is neither checked nor offered for
        // choice.
        if (scanned is not null)
        {
            ids = [scanned.CustomerOptionId];
        }
        else
        {
            if (context.Rewards.Count == 0)
            {
                await InfoAsync(Tr("AUCUNE RÉCOMPENSE EN COURS POUR CE CLIENT", "NO REWARD IN PROGRESS FOR THIS CUSTOMER"));
                return false;
            }

            List<Guid>? selected = await ChooseRewardsAsync(context);

            // A cancelled dialog gives null, and accepting with nothing selected gives an empty
            // list; both end the workflow.
            if (selected is null || selected.Count <= 0)
                return false;

            ids = selected;
        }

        // The order is saved before asking for a plan so the server plans against the current
        // lines; a failed save stops here.
        if (!await SaveOrderAsync())
            return false;

        RewardPlanResult? plan = await ReadAsync(() => _Rewards.GetRewardPlanApiAsync(new RewardPlanRequest
        {
            SalesOrderId = _Order.SalesOrder.SalesOrderId,
            CustomerOptionIds = ids,
            PosMachineName = PosMachineName
        }));

        if (plan is null)
            return false;

        // A plan-wide refusal is checked first, then item refusals; only the first refused item is
        // reported.
        if (plan.Refusal is not null)
        {
            await InfoAsync(Translate(plan.Refusal));
            return false;
        }

        RewardPlanItem? blocked = plan.Items.FirstOrDefault(item => item.Refusal is not null);

        if (blocked is not null)
        {
            await InfoAsync(Translate(blocked.Refusal!));
            return false;
        }

        if (!string.IsNullOrEmpty(plan.Summary))
            await ViewModelService.ShowToastAsync(plan.Summary);

        // Réduction exigible qui dépasse le ticket : prévenir avant d'écrire, sinon la
        // différence tombe sans explication.
        decimal exceeded = plan.Items.Sum(item => item.VoucherLostAmount);

        // For example, items losing 3.50 and 1.25 give 4.75, shown as "4.75" under the 0.00
        // format. Only an explicit true from the dialog continues; cancel or null aborts before
        // anything is written.
        if (exceeded > 0 && await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Confirm, Title,
                Tr($"LA RÉDUCTION DÉPASSE LE TICKET : {exceeded:0.00} NE SERA PAS DÉDUIT",
                   $"THE REDUCTION EXCEEDS THE TICKET: {exceeded:0.00} WILL NOT BE DEDUCTED"),
                confirmButtonText: Tr("CONTINUER", "CONTINUE"), cancelButtonText: Tr("ANNULER", "CANCEL")) != true)
        {
            return false;
        }

        var choices = new List<ApplyRewardChoice>();

        // One target is chosen per plan item, in plan order; cancelling any item aborts the whole
        // apply and nothing is sent.
        foreach (RewardPlanItem item in plan.Items)
        {
            ApplyRewardChoice? choice = await ChooseTargetAsync(item, plan.PointsAvailable);

            if (choice is null)
                return false;

            choices.Add(choice);
        }

        // A fresh OperationId is made only for a new request; SendAsync stores it so a retry
        // reuses it.
        return await SendAsync(new ApplyRewardsRequest
        {
            SalesOrderId = _Order.SalesOrder.SalesOrderId,
            OperationId = Guid.NewGuid(),
            PosMachineName = PosMachineName,
            UserLogin = UserLogin,
            Rewards = choices
        });
    }

    private async Task<List<Guid>?> ChooseRewardsAsync(RewardContextResult context)
    {
        // Tag carries the RewardContextItem so that the cast after selection can recover its
        // CustomerOptionId.
        var items = context.Rewards.Select(reward => new SelectableItem
        {
            Name = reward.Name,
            AdditionalInfo = reward.Reference,
            Value = reward.CustomerOptionId.ToString(),
            Tag = reward
        }).ToList();

        // Bridges the dialog's callback to an awaitable result. RunContinuationsAsynchronously
        // keeps the rest of this method off the callback's stack. TrySetResult ignores any second
        // call.
        var selection = new TaskCompletionSource<List<SelectableItem>?>(TaskCreationOptions.RunContinuationsAsynchronously);

        await ViewModelService.ShowMultiSelectionDialog(Tr("CHOISIR UNE OU PLUSIEURS RECOMPENSES", "CHOOSE ONE OR MORE REWARDS"),
            null, items, 1,
            (accepted, selected) => selection.TrySetResult(accepted == true ? selected : null));

        List<SelectableItem>? chosen = await selection.Task;

        // Null when the dialog was not accepted; otherwise the ids of the chosen rewards, in
        // selection order.
        return chosen?.Select(item => ((RewardContextItem)item.Tag!).CustomerOptionId).ToList();
    }

    private async Task<CustomerOption?> FindScannedRightAsync(string code)
    {
        CustomerOption? right = null;
        Exception? exception = null;
        string? error = null;

        await CallApiAsync(() => _Rewards.GetCustomerOptionByReferenceApiAsync(code),
            nameof(FindScannedRightAsync), value => right = value,
            (message, failure) => { error = message; exception = failure; }, true, null);

        // A reward whose id is Guid.Empty is treated the same as no reward found.
        if (right is not null && right.CustomerOptionId != Guid.Empty)
            return right;

        await InfoAsync(exception is not null || !string.IsNullOrEmpty(error)
            ? OfflineMessage
            : Tr("CODE BARRE INCONNU : " + code, "UNKNOWN BARCODE: " + code));
        return null;
    }

    private string TranslateUnavailable(string? reason)
    {
        // The label comes from RewardPlanRules, falling back to the offline message when it
        // returns null. In English, only LICENCE, POSTE and CLIENT get fixed texts, and any other
        // reason shows the label.
        string? label = RewardPlanRules.GetUnavailableMessage(reason) ?? OfflineMessage;

        return French ? label! : reason switch
        {
            "LICENCE" => "SPECIAL OFFERS NOT ALLOWED BY THE LICENCE",
            "POSTE" => "SPECIAL OFFERS NOT ENABLED ON THIS WORKSTATION",
            "CLIENT" => "CUSTOMER UNKNOWN",
            _ => label!
        };
    }

    private async Task<ApplyRewardChoice?> ChooseTargetAsync(RewardPlanItem item, decimal points)
    {
        var choice = new ApplyRewardChoice { CustomerOptionId = item.CustomerOptionId };

        // In the Points flow, one product is picked from PointsProducts, and the prompt shows the
        // points available. A flow other than Points or Product returns a choice holding only the
        // reward id.
        if (item.Flow == "Points")
        {
            var products = item.PointsProducts.Select(product => new ChoiceItem
            {
                Name = product.Name,
                Value = product.ProductId.ToString(),
                TopRight = $"{product.Points} {Tr("POINTS", "POINTS")}",
                Description = product.Group
            }).ToList();

            ChoiceItem? chosen = await ViewModelService.AskChoiceAsync(
                $"{Tr("CHOISIR LE PRODUIT", "CHOOSE THE PRODUCT")}\n{points} {Tr("POINTS DISPONIBLES", "POINTS AVAILABLE")}", null, null, products, 1);

            if (chosen?.Value is null)
                return null;

            choice.ProductId = Guid.Parse(chosen.Value);
            return choice;
        }

        if (item.Flow != "Product")
            return choice;

        // An existing line can receive the reward, or "NEW" can be chosen. Picking a line returns
        // at once with its SalesOrderDetailId; picking "NEW" falls through to product selection.
        if (item.CandidateLines.Count > 0)
        {
            var options = new List<ChoiceItem> { new() { Name = Tr("AJOUTER NOUVEL ARTICLE", "ADD A NEW ARTICLE"), Value = "NEW" } };
            options.AddRange(item.CandidateLines.Select(line => new ChoiceItem { Name = line.Label, Value = line.SalesOrderDetailId.ToString() }));

            ChoiceItem? chosen = await ViewModelService.AskChoiceAsync(
                Tr("SELECTIONNER L'ARTICLE A APPLIQUER LA RECOMPENSE", "SELECT THE ARTICLE TO APPLY THE REWARD TO"), null, null, options, 1);

            if (chosen?.Value is null)
                return null;

            if (chosen.Value != "NEW")
            {
                choice.SalesOrderDetailId = Guid.Parse(chosen.Value);
                return choice;
            }
        }

        // When the plan already names a product, no question is asked and the choice carries only
        // the reward id.
        if (item.ProductId is null)
        {
            List<ChoiceItem> candidates = _Page.GetRewardProductChoices(item.ProductCategoryName, item.ProductSubCategoryName, null);

            // Above 60 products, a name search is requested first. For example, 75 candidates lead
            // to a text prompt and a filtered reload. An empty or cancelled search aborts, and a
            // filtered list still above 60 is shown in full.
            if (candidates.Count > 60)
            {
                string? search = (await ViewModelService.AskTextAsync(Tr("NOM DU PRODUIT OFFERT", "NAME OF THE FREE PRODUCT")))?.Trim();

                if (string.IsNullOrEmpty(search))
                    return null;

                candidates = _Page.GetRewardProductChoices(item.ProductCategoryName, item.ProductSubCategoryName, search);
            }

            // No product in the category, or none matching the search, ends the choice with a
            // message.
            if (candidates.Count == 0)
            {
                await InfoAsync(Tr("PRODUIT NON SELECTIONNE", "NO PRODUCT SELECTED"));
                return null;
            }

            ChoiceItem? chosen = await ViewModelService.AskChoiceAsync(
                Tr("SELECTIONNER LE PRODUIT OFFERT", "SELECT THE FREE PRODUCT"), null, null, candidates, 1);

            if (chosen?.Value is null)
                return null;

            choice.ProductId = Guid.Parse(chosen.Value);
        }

        return choice;
    }

    // Réessayer la même opération après une réponse perdue.
    private static string PendingKey(Guid salesOrderId) => "RewardPending:" + salesOrderId;

    private ApplyRewardsRequest? LoadPending()
    {
        string json = Microsoft.Maui.Storage.Preferences.Default.Get(PendingKey(_Order.SalesOrder.SalesOrderId), string.Empty);

        // A missing key returns the empty default, which means nothing is pending.
        return json.Length == 0 ? null : Brimera.Objects.ObjectHelper.DeserializeObject<ApplyRewardsRequest>(json, false);
    }

    private async Task<bool> SendAsync(ApplyRewardsRequest request)
    {
        string key = PendingKey(request.SalesOrderId);
        // Stored before the first call, so a response lost mid-call, or the app stopping, leaves
        // the request to be resumed by the next ApplyAsync on this order.
        Microsoft.Maui.Storage.Preferences.Default.Set(key, Brimera.Objects.ObjectHelper.SerializeObject(request, false));

        // Each pass resends the same request object, with the same OperationId, until an answer
        // arrives or the user chooses Later.
        while (true)
        {
            ApplyRewardsResult? result = null;
            bool failed = false;

            await CallApiAsync(() => _Rewards.ApplyRewardsApiAsync(request), nameof(RewardSalesOrderWorkflow),
                value => result = value, (_, _) => failed = true, true, null);

            if (result is not null)
            {
                // The stored request is removed on any answer except the interrupted-operation
                // refusal. For that refusal, the user decides whether to keep it, and the order is
                // then reloaded.
                if (result.Refusal?.StartsWith("OPERATION INTERROMPUE, VERIFIER LE TICKET", StringComparison.Ordinal) != true)
                    Microsoft.Maui.Storage.Preferences.Default.Remove(key);

                if (result.Refusal is not null)
                {
                    if (result.Refusal.StartsWith("OPERATION INTERROMPUE, VERIFIER LE TICKET", StringComparison.Ordinal))
                    {
                        bool? resume = await ViewModelService.ShowMessageBoxOverlayAsync(
                            MessageBoxType.Warning, Title, Translate(result.Refusal),
                            confirmButtonText: Tr("Garder la reprise", "Keep the retry"),
                            cancelButtonText: Tr("Abandonner la reprise", "Drop the retry"));

                        if (resume != true)
                            Microsoft.Maui.Storage.Preferences.Default.Remove(key);

                        await ReloadOrderAsync();
                    }
                    else
                    {
                        await InfoAsync(Translate(result.Refusal));
                    }
                    return false;
                }

                // L'état à l'écran vient du serveur, jamais du client.
                if (await ReloadOrderAsync())
                    await ViewModelService.ShowToastAsync(result.AlreadyRecorded ? Tr("RÉCOMPENSE DÉJÀ ENREGISTRÉE", "REWARD ALREADY RECORDED") : Tr("RÉCOMPENSE APPLIQUÉE", "REWARD APPLIED"));

                // Returns true even when the reload fails; the toast only appears after a
                // successful reload, and AlreadyRecorded selects its wording.
                return true;
            }

            // No result arrived: a reported failure adds the offline text. Retry loops with the
            // same request, and Later returns false while keeping the stored request for a later
            // resume.
            bool? retry = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, Title,
                Tr("Réponse non reçue. Réessayer reprend la même tentative, sans nouvelle récompense.", "No response. Retrying resumes the same attempt, without a new reward."),
                failed ? OfflineMessage : null, Tr("Réessayer", "Retry"), Tr("Plus tard", "Later"));

            if (retry != true)
                return false;
        }
    }

    private async Task<bool> ReleaseAsync()
    {
        string? login = _Order.SalesOrder.CustomerLogin;

        if (string.IsNullOrWhiteSpace(login))
        {
            await InfoAsync(Tr("AUCUN CLIENT SUR LE TICKET", "NO CUSTOMER ON THE ORDER"));
            return false;
        }

        // Fetches the customer's rewards whose status lies between Completed and TrashOut.
        CustomerOption[]? rights = await ReadAsync(() => _Rewards.GetCustomerOptionsByLoginApiAsync(new CustomerOptionsByLoginRequest
        {
            CustomerLogin = login,
            MinStatus = ECustomerOptionStatus.Completed,
            MaxStatus = ECustomerOptionStatus.TrashOut
        }));

        if (rights is null)
            return false;

        // Keeps TrashOut rewards and those of the Fidelity11_Id option. They are sorted newest
        // first by ClosedDate, else StartedDate; undated rewards go last. At most 50 are offered.
        var items = rights.Where(right => right.OptionStatus == ECustomerOptionStatus.TrashOut
            || right.OptionId == FidelityProgramConfigurationStateManager.Fidelity11_Id)
            .OrderByDescending(right => right.ClosedDate ?? right.StartedDate ?? DateTime.MinValue)
            .Take(50)
            .Select(right => new ChoiceItem { Name = right.Comment, Description = right.Reference, Value = right.CustomerOptionId.ToString() })
            .ToList();

        if (items.Count == 0)
        {
            await InfoAsync(Tr("AUCUNE RECOMPENSE APPLIQUEE SUR CE TICKET", "NO REWARD APPLIED ON THIS ORDER"));
            return false;
        }

        ChoiceItem? chosen = await ViewModelService.AskChoiceAsync(Tr("ANNULER LA RÉCOMPENSE", "CANCEL THE REWARD"), null, null, items, 1);

        if (chosen?.Value is null)
            return false;

        // The order is saved before the release so the server sees its current lines; a failed
        // save stops here.
        if (!await SaveOrderAsync())
            return false;

        // Each release gets a new OperationId and is not stored, so a lost response here is not
        // resumed.
        ReleaseRewardResult? result = await ReadAsync(() => _Rewards.ReleaseRewardApiAsync(new ReleaseRewardRequest
        {
            SalesOrderId = _Order.SalesOrder.SalesOrderId,
            CustomerOptionId = Guid.Parse(chosen.Value),
            OperationId = Guid.NewGuid(),
            PosMachineName = PosMachineName,
            UserLogin = UserLogin
        }));

        if (result is null)
            return false;

        if (result.Refusal is not null)
        {
            await InfoAsync(Translate(result.Refusal));
            return false;
        }

        // The reload result is ignored; the cancellation toast is shown either way.
        await ReloadOrderAsync();
        await ViewModelService.ShowToastAsync(Tr("RÉCOMPENSE ANNULÉE", "REWARD CANCELLED"));
        return true;
    }

    /// <summary>
    /// Maps exact French refusal texts to English for Translate; keys must match the received text
    /// character for character, accents included.
    /// </summary>
    private static readonly Dictionary<string, string> S_English = new()
    {
        ["SOLDE DE POINTS INSUFFISANT"] = "INSUFFICIENT POINTS BALANCE",
        ["RECOMPENSE INDISPONIBLE SUR UN PROGRAMME A POINTS"] = "REWARD UNAVAILABLE ON A POINTS PROGRAMME",
        ["AUCUN CLIENT SUR LE TICKET"] = "NO CUSTOMER ON THE ORDER",
        ["RECOMPENSE D'UN AUTRE CLIENT"] = "REWARD OF ANOTHER CUSTOMER",
        ["OFFRES SPECIALES NON AUTORISEES PAR LA LICENCE"] = "SPECIAL OFFERS NOT ALLOWED BY THE LICENCE",
        ["OFFRES SPECIALES NON ACTIVEES SUR CE POSTE"] = "SPECIAL OFFERS NOT ENABLED ON THIS WORKSTATION",
        ["PRODUIT NON SELECTIONNE"] = "NO PRODUCT SELECTED",
        ["PAS D'ARTICLE SELECTIONNE"] = "NO ARTICLE SELECTED",
        ["PRODUIT SANS VALEUR EN POINTS"] = "PRODUCT WITHOUT A VALUE IN POINTS",
        ["AUCUNE RECOMPENSE APPLIQUEE SUR CE TICKET"] = "NO REWARD APPLIED ON THIS ORDER",
        ["ANNULATION IMPOSSIBLE, RETIRER LES LIGNES PAR LA CAISSE"] = "CANCELLATION IMPOSSIBLE, REMOVE THE LINES AT THE REGISTER",
        ["CODE INCONNU"] = "UNKNOWN CODE",
        ["PAS ENCORE DISPONIBLE"] = "NOT AVAILABLE YET",
        ["ECHEC AJOUT PRODUIT, RECOMMENCER ULTERIEUREMENT"] = "PRODUCT NOT ADDED, TRY AGAIN LATER",
        ["ECHEC REMISE PRODUIT, RECOMMENCER ULTERIEUREMENT"] = "DISCOUNT NOT APPLIED, TRY AGAIN LATER",
        ["PAS DE RECOMPENSE SELECTIONNÉE"] = "NO REWARD SELECTED",
        ["NE PEUT PAS CONTENIR D'ÉLÉMENT EST OBSOLETE"] = "CANNOT CONTAIN AN OBSOLETE ITEM",
        ["NE PEUT PAS CONTENIR D'ÉLÉMENT DEJA UTILISÉ"] = "CANNOT CONTAIN AN ALREADY USED ITEM",
        ["NE PEUT PAS CONTENIR 2 RECOMPENSES DE TYPE %"] = "CANNOT CONTAIN 2 PERCENTAGE REWARDS",
        ["PROGRAMME DE FIDELITE INTROUVABLE"] = "LOYALTY PROGRAMME NOT FOUND",
        ["TYPE PROGRAMME DE FIDELITE INCONNU"] = "UNKNOWN LOYALTY PROGRAMME TYPE",
        ["RECOMPENSE INTROUVABLE"] = "REWARD NOT FOUND",
        ["COMMANDE INTROUVABLE"] = "ORDER NOT FOUND"
    };
}
