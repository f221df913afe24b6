namespace Brimera.CarreWebComponents.BackOffice.Devices;

using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

[Authorize]
public partial class BackupCard : ComponentBase
{
    /// <summary>Titre de la carte (« Sauvegarde locale » / « Sauvegarde cloud »).</summary>
    [Parameter, EditorRequired]
    public string Title { get; set; } = string.Empty;

    /// <summary>État de santé déjà interprété par l'appelant.</summary>
    [Parameter]
    public EBackupHealth Health { get; set; }

    /// <summary>Paires libellé/valeur affichées telles quelles.</summary>
    [Parameter]
    public IReadOnlyList<(string Label, string? Value)> Lines { get; set; } = [];

    /// <summary>Message libre (test de stockage, détail d'erreur…), optionnel.</summary>
    [Parameter]
    public string? Message { get; set; }

    /// <summary>
    /// Unknown and NotConfigured fall to the default colour, so they are told apart only by the
    /// localized label.
    /// </summary>
    private Color HealthColor => this.Health switch
    {
        EBackupHealth.Ok => Color.Success,
        EBackupHealth.Old => Color.Warning,
        EBackupHealth.Failed => Color.Error,
        _ => Color.Default,
    };
}
