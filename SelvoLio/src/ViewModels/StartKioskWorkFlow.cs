#nullable disable

namespace SelvoLio.ViewModels
{

    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Brimera.Objects;
    using Brimera.Objects.ApiClient;
    using Brimera.Objects.Kiosk;
    using Brimera.Objects.Services;
    using Brimera.Objects.UIConfig;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Logging;
    using SelvoLio.Services;
    using SelvoLio.Services.Kiosk;
    using SelvoLio.Services.Nepting;
    using SelvoLio.Views;
    using SelvoLio.Views.KioskBlazor.State;

    /// <summary>
    /// Work flow to start the Kiosk.
    /// </summary>
    public class StartKioskWorkFlow : BaseBusinessWorkFlow
    {
        #region Fields

        /// <summary>
        /// Texte affiché quand le firmware du TPE est en cours de mise à jour.
        /// </summary>
        internal const string TpeUpdateMessage = "Mise à jour du terminal de paiement en cours…";

        /// <summary>
        /// Nombre maximal d'attentes sur le code <c>Sys_UpdateNeeded</c> avant de
        /// considérer le TPE comme indisponible et de proposer le fallback.
        /// </summary>
        private const int MaxUpdateLogins = 3;

        /// <summary>
        /// Nombre maximal de popups d'erreur avec réessai automatique avant que
        /// le popup n'attende le choix du gérant.
        /// </summary>
        private const int MaxAutoRetries = 3;

        /// <summary>
        /// Délai en secondes entre deux tentatives automatiques.
        /// </summary>
        private const int AutoRetrySeconds = 60;

        #endregion

        #region Private

        /// <summary>
        /// Le model de la page appelante (SetupViewModel ou KioskViewModel).
        /// </summary>
        private BaseBusinessPageViewModel _BusinessPageViewModel;

        /// <summary>
        /// Est-ce pour la Config Kiosk?
        /// </summary>
        private bool _IsConfigMode;

        /// <summary>
        /// Mode d'apparence de la borne.
        /// </summary>
        private EKioskAppearanceMode _AppearanceMode;

        /// <summary>
        /// Est-ce un démarrage automatique à l'allumage de la borne?
        /// Dans ce cas, l'utilisateur ne peut pas annuler - seul le choix "Démarrer sans TPE" est possible.
        /// </summary>
        private bool _IsAutoStart;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="viewModelService"></param>
        /// <param name="isConfigMode"></param>
        /// <param name="appearanceMode"></param>
        /// <param name="businessPageViewModel"></param>
        /// <param name="isAutoStart">True si la borne démarre automatiquement à l'allumage.</param>
        public StartKioskWorkFlow(ViewModelService viewModelService, bool isConfigMode, EKioskAppearanceMode appearanceMode, BaseBusinessPageViewModel businessPageViewModel, bool isAutoStart) : base(viewModelService)
        {
            _IsConfigMode = isConfigMode;
            _AppearanceMode = appearanceMode;
            _BusinessPageViewModel = businessPageViewModel;
            _IsAutoStart = isAutoStart;
        }

        #region Executes

        /// <inheritdoc/>
        protected override void Execute(Action<bool?> callback)
        {
            // The callback is handed to FireAndForget along with the task.
            FireAndForget.Forget(RunAsync(callback), callback, "Execute");
        }

        #region Atomic Singleton Guard

        /// <summary>
        /// Drapeau atomique (Interlocked) qui garantit qu'un seul démarrage de borne
        /// s'exécute à la fois dans l'appli. <c>0</c> = libre, <c>1</c> = en cours
        /// (réservé de manière atomique). Un appel concurrent pendant un
        /// démarrage en cours est simplement ignoré avec un message de log.
        /// </summary>
        private static int S_IsRunning;

        /// <summary>
        /// Exécute le démarrage de la borne sous garde atomique d'un seul démarrage
        /// à la fois.
        /// </summary>
        /// <param name="callback">Le callback de fin de workflow.</param>
        /// <returns>Une tâche qui se termine quand le démarrage est terminé ou ignoré.</returns>
        private async Task RunAsync(Action<bool?> callback)
        {
            // Attribution atomique "vérification-et-réservation" sans aucun await
            // entre les deux : réserve S_IsRunning seulement s'il était libre (0).
            // Un appel concurrent après la réservation voit 1 (en cours) et ignore le
            // démarrage — le drapeau est garanti en place avant le premier await.
            if (Interlocked.CompareExchange(ref S_IsRunning, 1, 0) != 0)
            {
                // A call that is ignored returns without invoking the callback.
                ILogger logger = ViewModelService.ServiceProvider.GetService<ILogger<StartKioskWorkFlow>>();
                logger?.LogInformation("Démarrage de la borne déjà en cours : lancement ignoré");
                return;
            }

            try
            {
                await RunCoreAsync(callback);
            }
            finally
            {
                // Libère le drapeau à la fin (succès, annulation ou erreur).
                Interlocked.Exchange(ref S_IsRunning, 0);
            }
        }

        /// <summary>
        /// Corps asynchrone du démarrage de la borne (vérification du terminal,
        /// login Nepting TPE, puis étape finale).
        /// </summary>
        /// <param name="callback">Le callback de fin de workflow.</param>
        /// <returns>Une tâche qui complète quand l'étape d'initialisation TPE est finie.</returns>
        private async Task RunCoreAsync(Action<bool?> callback)
        {
            // KioskLaunchContext is a shared instance, so every field is written again on each
            // start, including clearing IsTpeSkipped left over from a previous run.
            KioskLaunchContext.Instance.LaunchMode = _IsConfigMode ? EKioskLaunchMode.Config : EKioskLaunchMode.Normal;
            KioskLaunchContext.Instance.AppearanceMode = _AppearanceMode;
            KioskLaunchContext.Instance.IsTpeSkipped = false;

            // Démarre le rafraîchissement périodique du contenu de la borne.
            KioskScheduledRefreshService.Start();

            // Retour à l'écran d'accueil de la session borne avant tout affichage.
            ViewModelService.ServiceProvider.GetRequiredService<KioskBlazorSession>().ReturnToWelcome();

            // Écran bloquant pendant toute l'initialisation (1re page Blazor + chargement config) — sans rafraîchissement auto.
            SetBusy(true, "Démarrage de la borne…");

            // Navigation happens while the busy screen is up, so the first Blazor page loads
            // behind it.
            await ViewModelService.GotoAsync("//KioskBlazorView", true);
            try
            {
                // 1) Récupération du terminal POS (contrôle contre le serveur) — UN SEUL appel ici.
                if (!await CheckTerminalAsync())
                {
                    // A fatal terminal state only returns to home and does not invoke the
                    // callback, unlike the cancel paths below.
                    await ViewModelService.GotoHomeAsync();
                    return;
                }

                // 2) SI TPE activé : routeur Nepting (local / store server) ---------
                if (ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration().Options.IsActive)
                {
                    ENeptingLoginResult result = await EnsureNeptingLoginAsync();
                    if (result == ENeptingLoginResult.Cancelled)
                    {
                        await ViewModelService.GotoHomeAsync();
                        // Cancellation happens only through ConfirmStartWithoutTpeAsync, which
                        // offers Cancel only on a manual start.
                        CancelStep(callback);
                        return;
                    }

                    // Intervalle de polling de 1 s en mode config, 4 s sinon.
                    IMessagePollingService messagePollingService = ViewModelService.ServiceProvider.GetRequiredService<IMessagePollingService>();
                    // The polling interval is set whether the login succeeded or the TPE was
                    // skipped.
                    if (KioskLaunchContext.Instance.LaunchMode == EKioskLaunchMode.Config)
                    {
                        messagePollingService.SetPollingInterval(1);
                    }
                    else
                    {
                        // Full screen is applied only in Normal mode. Config mode stays windowed.
                        messagePollingService.SetPollingInterval(4);

                        // Plein écran en mode kiosk.
                        SetFullScreen(true);
                    }

                    if (result == ENeptingLoginResult.Success)
                    {
                        await ViewModelService.ShowToastAsync("Configuration NEPTING OK", 2000, "#323232", "White");
                    }
                    else
                    {
                        // WithoutTpe is the only other result that reaches here, because Cancelled
                        // has already returned.
                        KioskLaunchContext.Instance.IsTpeSkipped = true;
                    }

                    FinalStep(callback);
                    return;
                }

                // 3) SI TPE désactivé MAIS paiement kiosk actif ----------------------
                if ((await ViewModelService.KioskConfigBlobService.GetKioskAppConfigAsync(false)).IsKioskPaymentActive)
                {
                    // Page ponctuelle "démarrer sans TPE ?".
                    if (!await ConfirmStartWithoutTpeAsync())
                    {
                        await ViewModelService.GotoHomeAsync();
                        CancelStep(callback);
                        return;
                    }

                    KioskLaunchContext.Instance.IsTpeSkipped = true;
                }

                FinalStep(callback);
            }
            finally
            {
                // Sécurité : on retire le chargement quelle que soit la sortie.
                SetBusy(false);
            }
        }

        /// <summary>
        /// Affiche ou masque l'écran bloquant (chargement) porté par la session borne —
        /// la même barrière Blazor pendant l'initialisation et la bascule TPE.
        /// </summary>
        /// <param name="isBusy">Vrai pour afficher le chargement, faux pour le masquer.</param>
        /// <param name="message">Texte affiché pendant le chargement, ou null.</param>
        private void SetBusy(bool isBusy, string message = null)
        {
            ViewModelService.ServiceProvider.GetRequiredService<KioskBlazorSession>().SetBusy(isBusy, message);
        }

        /// <summary>
        /// Vérifie le terminal POS auprès du serveur (UN seul appel) puis les
        /// garde-fous (licence valide, etc.).
        /// </summary>
        /// <returns>True si le terminal est reconnu et valide; false pour un état fatal (un message explicatif a été affiché).</returns>
        private async Task<bool> CheckTerminalAsync()
        {
            bool isRefreshed = await _BusinessPageViewModel.RefreshCurrentPosMachineAsync(false);
            // The busy screen is removed before any overlay, so the warning dialogs below are
            // visible.
            SetBusy(false);

            // A missing licence or machine counts as fatal, just like a failed refresh.
            if (!isRefreshed || _BusinessPageViewModel.CurrentLicence == null || _BusinessPageViewModel.CurrentPosMachine == null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "Avertissement",
                    "Impossible de vérifier le terminal auprès du serveur. Veuillez contacter le support.", "Fermer", null, null, null, 0, true);
                return false;
            }

            if (_BusinessPageViewModel.CurrentPosMachine.IsActive == false)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "Avertissement",
                    "Ce terminal est désactivé. Veuillez contacter le support.", "Fermer", null, null, null, 0, true);
                return false;
            }

            if (!_BusinessPageViewModel.CheckDeviceOwnership())
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "Avertissement",
                    "Ce terminal n'est pas reconnu. Veuillez contacter le support.", "Fermer", null, null, null, 0, true);
                return false;
            }

            // An invalid licence or machine only warns and the check still returns true, so the
            // kiosk starts and only payment is affected.
            if (!ViewModelService.PosMachineService.IsValid())
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "PROBLÈME DE LICENCE",
                    "Licence ou machine invalide.\nVous ne pourrez pas finaliser le paiement.");
            }

            return true;
        }

        /// <summary>
        /// Tente un ForceLogin Nepting. Tant que la connexion n'aboutit pas, affiche
        /// un popup listant l'erreur et proposant de réessayer. Si le TPE signale une
        /// mise à jour du firmware, attend une minute avant de relancer le login.
        /// </summary>
        /// <returns>
        /// <see cref="ENeptingLoginResult.Success"/> si le login TPE réussit,
        /// <see cref="ENeptingLoginResult.WithoutTpe"/> si le gérant choisit de
        /// démarrer sans TPE, ou <see cref="ENeptingLoginResult.Cancelled"/> s'il
        /// annule (démarrage manuel uniquement).
        /// </returns>
        private async Task<ENeptingLoginResult> EnsureNeptingLoginAsync()
        {
            // Store server mode never logs in here. The only choices are to start without a TPE or
            // to cancel.
            if (!ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration().Options.UseLocalNepting)
            {
                // Mode store server : on propose de démarrer sans TPE après confirmation.
                return await ConfirmStartWithoutTpeAsync() ? ENeptingLoginResult.WithoutTpe : ENeptingLoginResult.Cancelled;
            }

            INepService nepService = ViewModelService.ServiceProvider.GetService<INepService>();
            if (nepService == null)
            {
                // With no INepService registered, the kiosk starts without a TPE and shows no
                // prompt.
                return ENeptingLoginResult.WithoutTpe;
            }

            ILogger logger = ViewModelService.ServiceProvider.GetService<ILogger<StartKioskWorkFlow>>();

            int attempt = 0;
            int updateLogins = 0;
            int retryDialogs = 0; // nombre de popups d'erreur déjà affichés (limite le réessai automatique)

            while (true)
            {
                attempt++;

                try
                {
                    logger?.LogInformation("Démarrage du login Nepting TPE (mode kiosk), tentative #{Attempt}", attempt);
                    SetBusy(true, attempt == 1
                        ? "Connexion au terminal de paiement…"
                        : $"Connexion au terminal de paiement… (tentative {attempt})");

                    // Laisse le temps de peindre l'affiche de chargement ci-dessus avant
                    // de lancer le login.
                    await Task.Yield();

                    using CancellationTokenSource cts = new CancellationTokenSource(S_LoginTimeout);
                    INepInteractionHandler previousHandler = nepService.InteractionHandler;
                    // Pendant le login, le handler d'interaction bascule le chargement
                    // sur "Mise à jour du terminal de paiement en cours…" quand il est notifié.
                    bool isLoggingIn = true;
                    // Swapping in the handler is scoped to a single attempt. Each loop iteration
                    // installs a fresh one and restores the previous one.
                    nepService.InteractionHandler = new NepStatusCallbackInteractionHandler(
                        _ => { },
                        () =>
                        {
                            // The callback can fire after ForceLoginAsync has returned. The flag
                            // stops it from putting the update message back over the screen once
                            // the login is over.
                            if (isLoggingIn)
                            {
                                SetBusy(true, TpeUpdateMessage);
                            }
                        });
                    NepTransactionResult result;
                    try
                    {
                        // When no current POS machine is available, index 1 is used.
                        result = await nepService.ForceLoginAsync(CurrentPosMachine?.PosMachineIndex ?? 1, true, cts.Token);
                    }
                    finally
                    {
                        isLoggingIn = false;
                        // Restoring the previous handler in finally keeps the temporary status
                        // handler from outliving this attempt, even when the login throws or times
                        // out.
                        nepService.InteractionHandler = previousHandler;
                    }

                    // The full result is logged as JSON for every attempt, including firmware
                    // update waits.
                    string resultJson = ObjectHelper.SerializeObject(result, false);
                    logger?.LogInformation("Login result {ResultJson}", resultJson);

                    // The increment only runs when the result is an error with Sys_UpdateNeeded,
                    // thanks to short-circuit evaluation. With MaxUpdateLogins at 3, counts 1 and
                    // 2 trigger a one-minute wait and relogin. The third consecutive update-needed
                    // result falls through to the retry dialog instead.
                    if (result.GlobalStatus == NepGlobalStatus.Error
                        && result.ExtendedCode == NepCode.Sys_UpdateNeeded
                        && ++updateLogins < MaxUpdateLogins)
                    {
                        logger?.LogInformation(
                            "Mise à jour firmware Nepting détectée (globalStatus={GS} extendedResult={ER}) — attente 1 minute avant relogin ({Count}/{Max})",
                            result.GlobalStatus, result.ExtendedResult, updateLogins, MaxUpdateLogins);
                        SetBusy(true, TpeUpdateMessage);
                        await Task.Delay(TimeSpan.FromMinutes(1));
                        // The firmware wait is not a new attempt. Undoing the increment keeps the
                        // attempt number in the busy text and logs the same across the relogin.
                        attempt--;
                        continue;
                    }

                    // Login résolu (succès ou code non retriable) : l'affiche n'a plus
                    // lieu d'être avant d'atterrir sur l'écran d'accueil.
                    SetBusy(false);

                    // Only a non-update result reaches this point, either success or a code that
                    // is not retried.
                    if (result.IsSuccess)
                    {
                        logger?.LogInformation("Login Nepting TPE réussi — démarrage du timer de re-login 24h");
                        // Auto relogin is started only after a successful login, so a kiosk
                        // started without a TPE never schedules it.
                        nepService.StartAutoRelogin();
                        return ENeptingLoginResult.Success;
                    }

                    // Nepting a répondu mais a refusé (code non retriable) : popup qui escalade (3 tentatives auto puis réessais manuels).
                    logger?.LogWarning("Login Nepting TPE échoué (code={Code}). {Extended}", result.GlobalStatus, result.ExtendedResult);
                    // ExtendedResult goes on its own line under the status code in the popup text.
                    string failureMessage = $"Login TPE échoué (code={result.GlobalStatus}).\n{result.ExtendedResult}";
                    if (await ShowRetryDialogAsync(failureMessage, ++retryDialogs))
                    {
                        // After the manager (or the auto-click) chooses Retry, the update-wait
                        // budget starts again, so a further firmware update gets up to two more
                        // one-minute waits.
                        updateLogins = 0;
                        continue;
                    }

                    return ENeptingLoginResult.WithoutTpe;
                }
                catch (OperationCanceledException)
                {
                    // The busy screen is removed before the retry popup so the popup is not hidden
                    // behind it.
                    SetBusy(false);
                    logger?.LogWarning("Login Nepting TPE — délai d'attente dépassé ({Timeout}s), tentative #{Attempt}", S_LoginTimeout.TotalSeconds, attempt);
                    string timeoutMessage = $"Le terminal de paiement ne répond pas\n(délai de {S_LoginTimeout.TotalSeconds:0}s dépassé).";
                    // This is reached when the three-minute token cancels ForceLoginAsync, or on
                    // any other OperationCanceledException from the body. Retry starts the loop
                    // again with a new timeout.
                    if (!await ShowRetryDialogAsync(timeoutMessage, ++retryDialogs))
                    {
                        return ENeptingLoginResult.WithoutTpe;
                    }
                }
                catch (Exception ex)
                {
                    SetBusy(false);
                    logger?.LogError(ex, "Erreur inattendue lors du login Nepting");
                    string errorMessage = "Erreur TPE : " + ex.Message;
                    if (!await ShowRetryDialogAsync(errorMessage, ++retryDialogs))
                    {
                        // Leaving the loop here ends in WithoutTpe below, the same outcome as the
                        // other "Continue without TPE" branches.
                        break;
                    }
                }
            }

            return ENeptingLoginResult.WithoutTpe;
        }

        /// <summary>
        /// Affiche la page ponctuelle de confirmation "démarrer sans TPE ?".
        /// Au démarrage automatique (à l'allumage), seul "Démarrer sans TPE" est possible ;
        /// OK retourne true et Annuler (démarrage manuel uniquement) retourne false.
        /// </summary>
        /// <returns>True si le gérant confirme le démarrage sans TPE.</returns>
        private async Task<bool> ConfirmStartWithoutTpeAsync()
        {
            // A null dialog result counts as false, the same as Cancel. On an auto start there is
            // no Cancel button, so only confirmation is offered.
            return (await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "Nepting TPE",
                "Le TPE n'est pas configuré.", cancelButtonText: _IsAutoStart ? null : "Annuler",
                confirmButtonText: "Démarrer sans TPE", autoSeconds: 0)).GetValueOrDefault();
        }

        /// <summary>
        /// Affiche le popup "Réessayer / Continuer sans TPE" (sans bouton Annuler :
        /// en kiosk on doit mener l'init à terme ou démarrer sans TPE). Pour les
        /// <see cref="MaxAutoRetries"/> premières erreurs, un décompte bloquant de
        /// <see cref="AutoRetrySeconds"/> s'affiche et le clic sur Réessayer est
        /// déclenché automatiquement ; ensuite le popup attend le choix du gérant.
        /// </summary>
        /// <returns>True pour relancer le login Nepting, false pour démarrer sans TPE.</returns>
        private async Task<bool> ShowRetryDialogAsync(string message, int dialogNumber)
        {
            // retryDialogs is never reset, so dialogs 1 to 3 auto-click Retry after 60 seconds.
            // From the fourth error on, the popup waits for a manual choice.
            int autoClickSeconds = dialogNumber <= MaxAutoRetries ? AutoRetrySeconds : 0;
            return (await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "Nepting TPE",
                message, confirmButtonText: "Réessayer",
                cancelButtonText: "Continuer sans TPE", autoSeconds: autoClickSeconds)).GetValueOrDefault();
        }

        /// <summary>
        /// Délai maximal accordé à une tentative de login Nepting avant d'afficher
        /// le popup de réessai. Évite une attente infinie du login.
        /// </summary>
        private static readonly TimeSpan S_LoginTimeout = TimeSpan.FromMinutes(3);

        /// <summary>
        /// Résultat de l'étape de login Nepting TPE en démarrage borne.
        /// </summary>
        private enum ENeptingLoginResult
        {
            /// <summary>
            /// Le login Nepting TPE a réussi.
            /// </summary>
            Success,

            /// <summary>
            /// La borne démarre en mode sans TPE.
            /// </summary>
            WithoutTpe,

            /// <summary>
            /// Le démarrage a été annulé par l'utilisateur.
            /// </summary>
            Cancelled
        }

        #endregion

        #endregion
    }

}
