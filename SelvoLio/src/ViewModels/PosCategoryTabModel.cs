using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

/// <summary>
/// Onglet du panneau gauche : un regroupement d'options avec ses éléments à bascule.
/// </summary>
public partial class PosCategoryTabModel : ObservableObject
{
    /// <summary>Libellé affiché de l'onglet.</summary>
    public string Name { get; init; } = string.Empty;
    /// <summary>
    /// The list is init-only, yet its contents can still change without any notification.
    /// </summary>
    public List<PosToggleItemModel> Items { get; init; } = new();

    [ObservableProperty]
    public partial bool IsSelected { get; set; }

    [ObservableProperty]
    public partial int AppliedCount { get; set; }
}
