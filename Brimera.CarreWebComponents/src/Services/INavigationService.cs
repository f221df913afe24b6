namespace Brimera.CarreWebComponents.Services;

/// <summary>
/// Retour arrière des pages pleines : savoir s'il existe une page où revenir, et y revenir.
/// </summary>
public interface INavigationService
{
    /// <summary>Vrai quand une page précédente existe dans la session.</summary>
    bool CanGoBack { get; }

    /// <summary>Revient à la page précédente.</summary>
    void GoBack();
}
