/*
 * Applies a theme and saves or loads the choice. The alias makes AppTheme refer to SelvoLio.Models
 * rather than MAUI's own AppTheme.
 */
using CommunityToolkit.Maui.Core.Extensions;
using AppTheme = SelvoLio.Models.AppTheme;

namespace SelvoLio.Services;

public interface IThemeService
{
    AppTheme CurrentTheme { get; }
    void ApplyTheme(AppTheme theme);
    void SaveThemePreference(AppTheme theme);
    AppTheme LoadThemePreference();
}
