using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

/// <summary>
/// ViewModel pour la navigation des catégories
/// Extrait de NavigationRestaurantPageViewModel pour réutilisation
/// </summary>
public partial class CategoryViewModel : ObservableObject
{
    /// <summary>
    /// Chemin actuel de navigation (breadcrumb)
    /// </summary>
    [ObservableProperty]
    private string? _path;

    /// <summary>
    /// Indique si le panel des catégories est visible
    /// </summary>
    [ObservableProperty]
    private bool _isCategoriesPanelVisible;

    /// <summary>
    /// Indique si les catégories sont démarrées
    /// </summary>
    [ObservableProperty]
    private bool _isCategoriesStarted;
}
