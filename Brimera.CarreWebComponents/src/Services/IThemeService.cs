namespace Brimera.CarreWebComponents.Services;

/// <summary>
/// Thème clair ou sombre des pages web.
/// </summary>
public enum Theme
{
    Light,
    Dark
}

/// <summary>
/// Thème courant des pages web, fourni par l'hôte.
/// </summary>
public interface IThemeService
{
    Theme CurrentTheme { get; }

    /// <summary>Levé après chaque changement de thème, avec le nouveau thème.</summary>
    event EventHandler<Theme>? ThemeChanged;

    Task SetThemeAsync(Theme theme);
}
