using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.Services;

/// <summary>Etat observable d'un traitement d'image lance en tache de fond.</summary>
public partial class ImageJobState : ObservableObject, IDisposable
{
    /// <summary>Token d'annulation de la passe.</summary>
    public CancellationTokenSource Cts { get; } = new();

    /// <summary>Categorie traitee ("Boissons", "Grec" ...).</summary>
    public string Category { get; }

    /// <summary>Codes vises par la passe.</summary>
    public IReadOnlyList<string> TargetCodes { get; }

    /// <summary>Nombre total d'items a traiter.</summary>
    public int Total => TargetCodes.Count;

    /// <summary>
    /// Written only through Advance, so PropertyChanged for Done and the derived ProgressText is
    /// raised on the main thread.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ProgressText))]
    private int _Done;

    /// <summary>
    /// Changing the step also refreshes ProgressText, because the label text depends on the active
    /// phase.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ProgressText))]
    private EImageJobStep _Step;

    /// <summary>Vrai tant que la passe n'est pas terminee.</summary>
    [ObservableProperty]
    private bool _IsRunning = true;

    /// <summary>
    /// The list is stored as given, so Total follows its Count and Targets searches it with case
    /// ignored.
    /// </summary>
    public ImageJobState(string category, IReadOnlyList<string> targetCodes)
    {
        Category = category;
        TargetCodes = targetCodes;
    }

    /// <summary>Annule le token ; ignore s'il a deja ete libere.</summary>
    public void Cancel()
    {
        // Cancel may run after Dispose; the disposed source is ignored so a late cancel request
        // never throws.
        try { Cts.Cancel(); }
        catch (ObjectDisposedException) { /* deja libere : on ignore */ }
    }

    /// <summary>Verifie qu'un code fait partie de la cible.</summary>
    public bool Targets(string code)
        => TargetCodes.Contains(code, System.StringComparer.OrdinalIgnoreCase);

    /// <summary>Libelle de progression de la phase active.</summary>
    public string ProgressText => Step switch
    {
        EImageJobStep.Crop => $"Recadrage {Done}/{Total}",
        EImageJobStep.Describe => $"Description {Done}/{Total}",
        EImageJobStep.Assign => $"Ajout {Done}/{Total}",
        _ => "Préparation ...",
    };

    /// <summary>Met a jour la phase et le compteur sur le thread principal.</summary>
    public void Advance(EImageJobStep step, int doneCount)
        => Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
        {
            Step = step;
            Done = doneCount;
        });

    /// <summary>Signale la fin de la passe.</summary>
    public void Complete()
        => Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() => IsRunning = false);

    /// <summary>
    /// Disposes the token source; any later Cancel is absorbed by the catch above.
    /// </summary>
    public void Dispose()
    {
        Cts.Dispose();
        GC.SuppressFinalize(this);
    }
}
