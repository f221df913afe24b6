/*
 * Keeps the theme picker's state: six fixed theme options, each flagged selected only when it
 * matches the current theme. Choosing a theme through the generated command stores it, has the
 * service apply and persist it, then re-flags the options. Because each option is observable, flag
 * changes reach bound views without rebuilding the list.
 */
using System.Collections.ObjectModel;
using SelvoLio.Models;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using AppTheme = SelvoLio.Models.AppTheme;

namespace SelvoLio.ViewModels;

/// <summary>
/// ViewModel pour les paramètres de thème
/// </summary>
public partial class ThemeSettingsViewModel : ObservableObject
{
    private readonly IThemeService _themeService;

    [ObservableProperty]
    private AppTheme _selectedTheme;

    public ObservableCollection<ThemeOption> ThemeOptions { get; }

    public ThemeSettingsViewModel(IThemeService themeService)
    {
        _themeService = themeService;
        // Writing the backing field skips change notification while the object is still being
        // built.
        _selectedTheme = _themeService.CurrentTheme;

        ThemeOptions = new ObservableCollection<ThemeOption>
        {
            new ThemeOption { Theme = AppTheme.LightBlue, Name = "Clair - Bleu", IsLight = true },
            new ThemeOption { Theme = AppTheme.LightGreen, Name = "Clair - Vert", IsLight = true },
            new ThemeOption { Theme = AppTheme.LightPurple, Name = "Clair - Violet", IsLight = true },
            new ThemeOption { Theme = AppTheme.DarkBlue, Name = "Sombre - Bleu", IsLight = false },
            new ThemeOption { Theme = AppTheme.DarkGreen, Name = "Sombre - Vert", IsLight = false },
            new ThemeOption { Theme = AppTheme.DarkPurple, Name = "Sombre - Violet", IsLight = false }
        };

        // Without this call no option starts flagged, since IsSelected defaults to false.
        UpdateSelectedTheme();
    }

    /// <summary>
    /// Generates ApplyThemeCommand, whose command parameter is the AppTheme to use.
    /// </summary>
    [RelayCommand]
    private void ApplyTheme(AppTheme theme)
    {
        SelectedTheme = theme;
        _themeService.ApplyTheme(theme);
        _themeService.SaveThemePreference(theme);
        UpdateSelectedTheme();
    }

    private void UpdateSelectedTheme()
    {
        foreach (var option in ThemeOptions)
        {
            // For example, with SelectedTheme set to DarkGreen, only the fifth option ends up
            // selected.
            option.IsSelected = option.Theme == SelectedTheme;
        }
    }
}

/// <summary>
/// Option de thème pour l'UI
/// </summary>
public partial class ThemeOption : ObservableObject
{
    [ObservableProperty]
    private AppTheme _theme;

    [ObservableProperty]
    private string _name = string.Empty;

    [ObservableProperty]
    private bool _isLight;

    [ObservableProperty]
    private bool _isSelected;
}
