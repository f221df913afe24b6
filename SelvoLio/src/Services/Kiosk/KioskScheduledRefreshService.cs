using SelvoLio.Views;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;

namespace SelvoLio.Services.Kiosk
{
    /// <summary>
    /// Rafraîchit les configurations de la borne depuis l'API chaque jour à l'heure configurée.
    /// Si le rafraîchissement échoue, il retente toutes les 5 minutes jusqu'à réussite.
    /// En cas de succès, envoie une notification à l'écran d'attente pour mettre à jour son
    /// compteur de promotion sans redémarrer l'application.
    /// </summary>
    public class KioskScheduledRefreshService
    {
        // Accès statique pour éviter la dépendance circulaire entre le ViewModel et ce service
        private static KioskScheduledRefreshService S_Instance;

        private readonly ILogger<KioskScheduledRefreshService> _Logger;
        private readonly ViewModelService _ViewModelService;

        private CancellationTokenSource _Cts;
        private bool _IsPaused;

        /// <summary>
        /// Déclenché quand le rafraîchissement planifié aboutit.
        /// Le ViewModel de l'écran d'attente s'y abonne pour mettre à jour le compteur.
        /// </summary>
        public static event Action RefreshSucceeded;

        // Action injectée pour relancer le Kiosk Web.
        // Utilisée à la place d'un import direct pour éviter la dépendance circulaire.
        public Func<Task> LaunchKioskAction { get; set; }

        public KioskScheduledRefreshService( ILogger<KioskScheduledRefreshService> logger,
                                             ViewModelService viewModelService )
        {
            _Logger = logger;
            _ViewModelService = viewModelService;
            // The static methods act on the instance built most recently. Before any instance
            // exists they do nothing.
            S_Instance = this;
        }

        public static void Start() => S_Instance?._Start();
        public static void Stop()  => S_Instance?._Stop();
        public static void Pause()  => S_Instance?._Pause();
        public static void Resume() => S_Instance?._Resume();

        private void _Start()
        {
            // Cancelling the previous token ends the earlier loop, so calling Start twice never
            // leaves two loops running.
            _Cts?.Cancel();
            _Cts = new CancellationTokenSource();
            _ = RunLoopAsync( _Cts.Token );
            _Logger.LogInformation( "Rafraîchissement planifié de la borne armé pour {RefreshTime} chaque jour",
                _ViewModelService.SettingsService.TimeToReloadKiosk );
        }

        private void _Stop()
        {
            // Cancelling also ends a retry sequence in progress, because the retry loop shares
            // this token.
            _Cts?.Cancel();
            _Logger.LogInformation( "Rafraîchissement planifié de la borne arrêté" );
        }

        private void _Pause()
        {
            // Pausing does not cancel anything. A due refresh keeps waiting in 5-minute steps
            // until Resume.
            _IsPaused = true;
            _Logger.LogInformation( "Rafraîchissement planifié mis en pause (transaction en cours)" );
        }

        private void _Resume()
        {
            _IsPaused = false;
            _Logger.LogInformation( "Rafraîchissement planifié repris" );
        }

        private async Task RunLoopAsync( CancellationToken ct )
        {
            while (!ct.IsCancellationRequested)
            {
                // An empty or unparsable setting falls back to 04:00. The setting is read again on
                // every pass, so a change applies from the next cycle.
                var target  = TimeOnly.TryParse( _ViewModelService.SettingsService.TimeToReloadKiosk, out var t ) ? t : new TimeOnly( 4, 0 );
                var now     = TimeOnly.FromDateTime( DateTime.Now );
                // With now 05:30 and target 04:00, the delay is 24h − 1h30 = 22h30. When now
                // equals the target, the delay is a full 24 hours.
                var delay   = target > now ? target - now : TimeSpan.FromHours( 24 ) - ( now - target );

                _Logger.LogInformation( "Prochain rafraîchissement planifié dans {Delay:hh\\hmm}", delay );

                try { await Task.Delay( delay, ct ); }
                catch (OperationCanceledException) { break; }

                // Checked again in case cancellation arrives just as the delay completes.
                if (ct.IsCancellationRequested)
                    break;

                _Logger.LogInformation( "Déclenchement du rafraîchissement planifié de la borne" );
                // The retries are awaited, so the next day's delay is computed only after a
                // success, using the clock at that moment.
                await RefreshWithRetryAsync( ct );
            }
        }

        private async Task RefreshWithRetryAsync( CancellationToken ct )
        {
            while (!ct.IsCancellationRequested)
            {
                if (_IsPaused)
                {
                    _Logger.LogInformation( "Rafraîchissement planifié reporté de 5 minutes (transaction en cours)" );
                }
                else
                {
                    try
                    {
                        await _ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync( false );
                        _Logger.LogInformation( "Rafraîchissement planifié réussi, notification de l'écran d'attente" );
                        // The event fires before the relaunch. If LaunchKioskAction throws, the
                        // catch below retries the whole reload in 5 minutes, and subscribers are
                        // notified again.
                        RefreshSucceeded?.Invoke();

                        // Relance le Kiosk Web pour qu'il recharge les nouvelles configs
                        if (LaunchKioskAction != null)
                            await LaunchKioskAction();

                        break;
                    }
                    catch (Exception ex)
                    {
                        _Logger.LogError( ex, "Erreur lors du rafraîchissement planifié — nouvelle tentative dans 5 minutes" );
                    }
                }

                // This wait follows a failure and also each paused check. Only a success or a
                // cancellation leaves the loop.
                try { await Task.Delay( TimeSpan.FromMinutes( 5 ), ct ); }
                catch (OperationCanceledException) { break; }
            }
        }
    }
}
