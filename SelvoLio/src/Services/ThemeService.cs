using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using AppTheme = SelvoLio.Models.AppTheme;

namespace SelvoLio.Services;

/// <summary>
/// The kiosk colour theme: its light or dark variant sets the app's requested theme (which the views'
/// AppThemeBindings follow); the choice is kept in the preferences.
/// </summary>
public class ThemeService : IThemeService
{
    private const string ThemePreferenceKey = "AppTheme";

    public AppTheme CurrentTheme { get; private set; } = AppTheme.LightBlue;

    public void ApplyTheme(AppTheme theme)
    {
        CurrentTheme = theme;
        if (Application.Current is { } application)
        {
            application.UserAppTheme = theme is AppTheme.DarkBlue or AppTheme.DarkGreen or AppTheme.DarkPurple
                ? Microsoft.Maui.ApplicationModel.AppTheme.Dark
                : Microsoft.Maui.ApplicationModel.AppTheme.Light;
        }
    }

    public void SaveThemePreference(AppTheme theme) => Preferences.Default.Set(ThemePreferenceKey, theme.ToString());

    /// <summary>The saved theme; LightBlue when none is saved or the saved name is no theme.</summary>
    public AppTheme LoadThemePreference() =>
        Enum.TryParse(Preferences.Default.Get(ThemePreferenceKey, string.Empty), out AppTheme theme) ? theme : AppTheme.LightBlue;
}
