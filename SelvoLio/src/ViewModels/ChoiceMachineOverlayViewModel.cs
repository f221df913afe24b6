using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;

using SelvoLio.Services;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;

namespace SelvoLio.ViewModels;

/// <summary>ViewModel pour l'overlay choix de borne avec rafraîchissement et sélection manuelle.</summary>
public partial class ChoiceMachineOverlayViewModel: BaseViewModel
{

#region Callback

    /// <summary>Callback invoquée à chaque action utilisateur.</summary>
    private readonly Action<bool?, ChoiceItem> _Callback;

#endregion

#region Services

    /// <summary>Service POS métier utilisé pour charger, rafraîchir et compléter les données de device (bornes POS).</summary>
    private readonly PosMachineService _PosMachineService;

#endregion

#region Constants — textes de secours

    // Ces libellés servent de défaut et d'état vide.
    // Les valeurs viennent exclusivement de l'appelant s'il en fournit.

    private const string DefaultTitle   = "Bornes disponibles";
    private const string DefaultMessage = "Choisir une borne";

    private const string EmptyTitleText    = "Aucune borne disponible";
    private const string EmptySubtitleText = "Ajoutez une borne sur la caisse (Gestionnaire des bornes).";


#endregion

#region Private state

    /// <summary>Drapeau d'arrêt du timer d'auto-refresh (géré via le Dispatcher).</summary>
    private bool _IsAutoRefreshActive;

#endregion

#region Propriétés calculées

    /// <summary>Titre de l'état vide.</summary>
    public string EmptyStateTitle => EmptyTitleText;

    /// <summary>Sous-titre de l'état vide.</summary>
    public string EmptyStateSubtitle => EmptySubtitleText;

#endregion

#region Observables — CommunityToolkit.Mvvm

    /// <summary>Titre de la boîte de dialogue.</summary>
    [ObservableProperty]
    private string title;

    /// <summary>Message informatif.</summary>
    [ObservableProperty]
    private string message;

    /// <summary>Liste des bornes à afficher.</summary>
    [ObservableProperty]
    private ObservableCollection<ChoiceItem> choiceItems = new();

    /// <summary>Borne actuellement sélectionnée.</summary>
    [ObservableProperty]
    private ChoiceItem value;

    /// <summary>Indicateur de rafraîchissement en cours.</summary>
    [ObservableProperty]
    private bool isRefreshing;

    /// <summary>Indique si au moins une borne est chargée.</summary>
    [ObservableProperty]
    private bool hasItems;

    /// <summary>Indique si un message est affiché.</summary>
    public bool HasMessage => !string.IsNullOrEmpty(Message);

    /// <summary>Palette de couleurs de la borne de paiement courante.</summary>
    public ColorPalette ColorPalette { get; }

#endregion

#region Constructeur

    /// <summary>
    /// Loads from the service cache at once, then starts a 4-second refresh from the API; both
    /// happen before the caller gets the instance.
    /// </summary>
    public ChoiceMachineOverlayViewModel(
        string title,
        string message,
        Action<bool?, ChoiceItem> callback,
        PosMachineService posMachineService,
        ColorPalette colorPalette = null
    )
    {
        // Only null falls back to the defaults; an empty string is kept as given.
        Title    = title   ?? DefaultTitle;
        Message  = message ?? DefaultMessage;
        _Callback = callback;
        _PosMachineService = posMachineService;

        ColorPalette = colorPalette ?? AppPalette.Current;

        ChoiceItems = new ObservableCollection<ChoiceItem>();
        HasItems    = false;

        LoadMachines();
        StartAutoRefresh();
    }

#endregion

#region Auto-refresh

    /// <summary>
    /// Démarre un timer via Dispatcher pour rafraîchir les bornes toutes les 4 s.
    /// </summary>
    private void StartAutoRefresh()
    {
        // The flag is set even when there is no Application, in which case no timer runs and the
        // list stays as first loaded.
        _IsAutoRefreshActive = true;
        var app = Application.Current;
        if (app == null)
            return;

        // The Dispatcher keeps firing while RefreshTimerCallback returns true, and returning false
        // is the only way this timer stops.
        app.Dispatcher.StartTimer(TimeSpan.FromSeconds(4), RefreshTimerCallback);
    }

    /// <summary>
    /// Arrête le timer d'auto-refresh.
    /// </summary>
    private void StopAutoRefresh()
    {
        // Only clears the flag. The timer ends on its next tick, which sees the flag and returns
        // false without refreshing. A refresh already in flight still completes and reloads the
        // list.
        _IsAutoRefreshActive = false;
    }
    /// <summary>Charge les bornes depuis le cache du service.</summary>
    public void LoadMachines()
    {
        // Efface d'abord la liste actuelle pour repartir d’un état propre.
        ChoiceItems.Clear();

        // Récupère depuis le cache les bornes actives non rattachées à un device.
        var machines = _PosMachineService.GetPosMachines(AppConstants.DeviceType)
            .Where(m => string.IsNullOrEmpty(m.BusinessDeviceId) && m.IsActive)
            .ToList();

        // Ajoute chaque borne à la liste à afficher.
        foreach (var machine in machines)
        {
            // Value carries the PosMachineId as text and Tag the machine itself, so the callback
            // gets both.
            ChoiceItems.Add(new ChoiceItem
            {
                Name        = machine.Name,
                Description = "Disponible",
                Value       = machine.PosMachineId.ToString(),
                Tag         = machine,
            });
        }

        // Met à jour l’indicateur UI indiquant si des bornes sont disponibles.
        HasItems = ChoiceItems.Count > 0;
    }

#endregion

#region Commandes

    /// <summary>
    /// Sélectionne une borne : valide directement la sélection.
    /// </summary>
    [RelayCommand]
    private void Selected(ChoiceItem value)
    {
        // Only the first tap counts. Once Value is set, later taps are ignored, so this path calls
        // back once.
        if (Value != null) return;

        StopAutoRefresh();
        Value = value;
        _Callback(true, Value);
    }

    /// <summary>Valide sélection.</summary>
    [RelayCommand]
    private void Valid()
    {
        // Nothing happens until a machine has been chosen.
        if (Value == null) return;

        StopAutoRefresh();
        _Callback(true, Value);
    }

    /// <summary>Annule.</summary>
    [RelayCommand]
    private void Cancel()
    {
        StopAutoRefresh();
        _Callback(false, null);
    }

    /// <summary>Rafraîchit la liste des bornes.</summary>
    [RelayCommand]
    private async Task RefreshAsync()
    {
        IsRefreshing = true;
        try
        {
            await RefreshMachinesAsync();
        }
        finally
        {
            // Resets the indicator even if the awaited refresh ends abnormally.
            IsRefreshing = false;
        }
    }

    /// <summary>Rafraîchit la liste des bornes via l'API.</summary>
    private async Task RefreshMachinesAsync()
    {
        // Network or server failures are swallowed, which leaves the last cached list on screen.
        // The timer tries again on its next tick.
        try
        {
            // Recharge les bornes depuis le serveur.
            await _PosMachineService.GetPosMachinesApiAsync();

            // Recharge les bornes affichées depuis le cache mis à jour.
            LoadMachines();
        }
        catch (Exception)
        {
            // En cas d’erreur réseau ou serveur, on n’interrompt pas l’expérience utilisateur.
        }
    }

#endregion

#region Timer Dispatcher (MAUI-native)

    /// <summary>
    /// Callback du timer Dispatcher — appelée toutes les 4 s sur le thread UI.
    /// </summary>
    private bool RefreshTimerCallback()
    {
        // Returning false here tells the Dispatcher to stop the timer for good.
        if (!_IsAutoRefreshActive)
            return false;

        // Not awaited, so a slow API call can overlap the next 4-second tick. Every exception is
        // caught inside RefreshMachinesAsync, so the discarded task does not fault.
        _ = RefreshMachinesAsync();
        return true;
    }

#endregion

}
