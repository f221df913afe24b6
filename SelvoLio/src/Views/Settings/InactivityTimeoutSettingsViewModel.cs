/*
 * Keeps the inactivity-timeout settings in five bindable properties. When the page loads, it reads
 * the stored configuration into them. Save writes them back, then stops the shared timeout
 * service, hands it the new configuration and restarts it only when the feature is enabled. Test
 * runs the same service with fixed short delays and stores nothing. Reset changes only the
 * on-screen values. Failures are logged and, for the commands, reported through a Shell alert
 * instead of being rethrown.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.BusinessService.Settings;
using SelvoLio.ViewModels;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Settings;

/// <summary>
/// ViewModel pour la page de configuration des timeouts d'inactivité.
/// </summary>
public partial class InactivityTimeoutSettingsViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// Save and Test drive this service in the same order: Stop, UpdateConfiguration, then Start
    /// when needed.
    /// </summary>
    private readonly IInactivityTimeoutService _InactivityTimeoutService;
    private readonly ILogger<InactivityTimeoutSettingsViewModel> _Logger;

    /// <summary>
    /// The toolkit generates a public IsEnabled property with change notification from this field,
    /// and the same applies to the fields below. The methods set those properties, not the fields,
    /// so the bound page refreshes.
    /// </summary>
    [ObservableProperty]
    private bool _IsEnabled;

    [ObservableProperty]
    private int _InactivityDurationSeconds;

    [ObservableProperty]
    private int _WarningCountdownSeconds;

    [ObservableProperty]
    private string _WarningMessage = string.Empty;

    [ObservableProperty]
    private string _TargetRoute = string.Empty;

    /// <summary>
    /// Initialise une nouvelle instance de InactivityTimeoutSettingsViewModel.
    /// </summary>
    public InactivityTimeoutSettingsViewModel(
        ViewModelService viewModelService,
        IInactivityTimeoutService inactivityTimeoutService,
        ILogger<InactivityTimeoutSettingsViewModel> logger)
        : base(viewModelService)
    {
        this._InactivityTimeoutService = inactivityTimeoutService;
        this._Logger = logger;
    }

    /// <summary>
    /// Appelé lorsque la page est chargée.
    /// </summary>
    public override void Loaded()
    {
        base.Loaded();
        // Runs on every Loaded call, so any unsaved edits on the page are replaced by the stored
        // values.
        LoadConfiguration();
    }

    /// <summary>
    /// Charge la configuration depuis les paramètres.
    /// </summary>
    private void LoadConfiguration()
    {
        // A failure here is only logged, with no alert, and the page keeps the values it already
        // had.
        try
        {
            var config = InactivitySettingsExtensions.GetInactivityConfiguration();
            
            this.IsEnabled = config.IsEnabled;
            this.InactivityDurationSeconds = config.InactivityDurationSeconds;
            this.WarningCountdownSeconds = config.WarningCountdownSeconds;
            this.WarningMessage = config.WarningMessage;
            this.TargetRoute = config.TargetRoute;

            _Logger.LogDebug("Configuration d'inactivité chargée");
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Erreur lors du chargement de la configuration d'inactivité");
        }
    }

    /// <summary>
    /// Sauvegarde la configuration et redémarre le service d'inactivité.
    /// </summary>
    [RelayCommand]
    private async Task SaveAsync()
    {
        try
        {
            // Saves the values exactly as entered, with no range checks in this method. The same
            // object is both stored and handed to the service.
            var config = new InactivityTimeoutConfiguration
            {
                IsEnabled = this.IsEnabled,
                InactivityDurationSeconds = this.InactivityDurationSeconds,
                WarningCountdownSeconds = this.WarningCountdownSeconds,
                WarningMessage = this.WarningMessage,
                TargetRoute = this.TargetRoute
            };

            // Stored before the service is touched. If a later service call throws, the new
            // settings stay saved even though the error alert is shown.
            InactivitySettingsExtensions.SetInactivityConfiguration(config);

            // Arrêter le service et le redémarrer avec la nouvelle config
            _InactivityTimeoutService.Stop();
            // Stop comes first so the old timer isn't running while the configuration changes.
            // When IsEnabled is false, the service stays stopped with the new configuration.
            _InactivityTimeoutService.UpdateConfiguration(config);

            if (config.IsEnabled)
            {
                _InactivityTimeoutService.Start();
            }

            _Logger.LogInformation("Configuration d'inactivité sauvegardée et appliquée");

            // Afficher une confirmation
            await Microsoft.Maui.Controls.Shell.Current.DisplayAlertAsync(
                "Succès",
                "Configuration sauvegardée avec succès",
                "OK"
            );
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Erreur lors de la sauvegarde de la configuration d'inactivité");
            await Microsoft.Maui.Controls.Shell.Current.DisplayAlertAsync(
                "Erreur",
                "Erreur lors de la sauvegarde",
                "OK"
            );
        }
    }

    /// <summary>
    /// Teste le service d'inactivité avec des valeurs courtes.
    /// </summary>
    [RelayCommand]
    private async Task TestAsync()
    {
        try
        {
            // Checks the on-screen switch, which may differ from the stored value if the user
            // hasn't saved yet.
            if (!this.IsEnabled)
            {
                await Microsoft.Maui.Controls.Shell.Current.DisplayAlertAsync(
                    "Attention",
                    "Le service d'inactivité n'est pas activé",
                    "OK"
                );
                return;
            }

            // Créer une configuration de test avec délais courts
            var testConfig = new InactivityTimeoutConfiguration
            {
                IsEnabled = true,
                InactivityDurationSeconds = 10,  // 10 secondes d'inactivité
                WarningCountdownSeconds = 5,     // 5 secondes de décompteur
                WarningMessage = $"TEST - {this.WarningMessage}",
                TargetRoute = this.TargetRoute
            };

            // Stores nothing. The service runs 10 s of inactivity, then a 5 s countdown, with the
            // message prefixed by "TEST - ". Only another Save in this class puts the real
            // configuration back.
            _InactivityTimeoutService.Stop();
            _InactivityTimeoutService.UpdateConfiguration(testConfig);
            _InactivityTimeoutService.Start();

            // The service is already running while this alert is open, so the test timing starts
            // before the user dismisses it.
            await Microsoft.Maui.Controls.Shell.Current.DisplayAlertAsync(
                "Test",
                "Test démarré (10s d'inactivité, 5s de décompteur)",
                "OK"
            );

            _Logger.LogInformation("Test du service d'inactivité démarré");
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Erreur lors du test du service d'inactivité");
            await Microsoft.Maui.Controls.Shell.Current.DisplayAlertAsync(
                "Erreur",
                "Erreur lors du test",
                "OK"
            );
        }
    }

    /// <summary>
    /// Réinitialise les valeurs par défaut.
    /// </summary>
    [RelayCommand]
    private void ResetDefaults()
    {
        // Only updates the bound properties; nothing is stored or applied to the service until
        // Save runs.
        this.IsEnabled = false;
        this.InactivityDurationSeconds = 60;
        this.WarningCountdownSeconds = 30;
        this.WarningMessage = "Vous êtes inactif. La commande sera annulée si vous ne répondez pas.";
        this.TargetRoute = "KioskWelcomeView";

        _Logger.LogDebug("Configuration réinitialisée aux valeurs par défaut");
    }

    /// <summary>
    /// Retourne à la page précédente.
    /// </summary>
    [RelayCommand]
    private async Task BackAsync()
    {
        // ".." pops back one level in Shell navigation, and any unsaved edits are dropped.
        await Microsoft.Maui.Controls.Shell.Current.GoToAsync("..");
    }
}
