/*
 * Builds the settings page's resource dictionary, holding named colors and a button style, and
 * supplies the binding objects that connect page controls to SettingsViewModel members. Most
 * bindings name their path with nameof, so a renamed view-model member breaks the build instead of
 * silently failing at runtime. Two use Binding.Create with a typed lambda.
 */
using Brimera.CarreWebComponents;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsView : ContentPage
{

    private static ResourceDictionary CreatePageResources()
    {
        // Page elements look these entries up by key. BackButtonStyle is built here, once for each
        // dictionary created.
        var resources = new ResourceDictionary
        {
            { "Gray300", Color.FromArgb("#ACACAC") },
            { "Gray600", Color.FromArgb("#404040") },
            { "Gray900", Color.FromArgb("#212121") },
            { "White", Colors.White },
            { "Black", Colors.Black },
            { "Gray100", Color.FromArgb("#E1E1E1") },
            { "Gray200", Color.FromArgb("#C8C8C8") },
            { "Gray400", Color.FromArgb("#919191") },
            { "Gray950", Color.FromArgb("#141414") },
            { "ShadowColor", Color.FromArgb("#40000000") },
            { "Gray50", Color.FromArgb("#F8F8F8") },
            { "BackButtonStyle", CreateBackButtonStyle() }
        };
        return resources;
    }

    private static Style CreateBackButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d
        };
        // The icon color follows the app theme: black in light theme and white in dark theme.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // Inherits its setters from the style found under "HeaderButtonStyle", so that key must be
        // reachable in resources wherever this style is applied.
        var style = new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle"
        };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    /// <summary>
    /// Each call returns a new Binding instance rather than a shared one.
    /// </summary>
    internal static BindingBase ValidCommandBinding() =>
        new Binding(nameof(SettingsViewModel.ValidCommand));

    internal static BindingBase IsViewModelNameVisibleBinding() =>
        new Binding(nameof(SettingsViewModel.IsViewModelNameVisible));

    /// <summary>
    /// The lambda form ties the path to SettingsViewModel's type.
    /// </summary>
    internal static BindingBase ViewModelNameBinding() =>
        Binding.Create(static (SettingsViewModel vm) => vm.ViewModelName);

    internal static BindingBase DisplayViewModelNameCommandBinding() =>
        new Binding(nameof(SettingsViewModel.DisplayViewModelNameCommand));

    internal static BindingBase GotoSysAdminCommandBinding() =>
        new Binding(nameof(SettingsViewModel.GotoSysAdminCommand));

    internal static BindingBase GotoAccountSettingsCommandBinding() =>
        new Binding(nameof(SettingsViewModel.GotoAccountSettingsCommand));

    /// <summary>
    /// The caller picks the direction, for example TwoWay so the control can write
    /// IsSecuritySettingsVisible back to the view model.
    /// </summary>
    internal static BindingBase IsSecuritySettingsVisibleBinding(BindingMode mode) =>
        Binding.Create(static (SettingsViewModel vm) => vm.IsSecuritySettingsVisible, mode);

    internal static BindingBase GotoSecuritySettingsCommandBinding() =>
        new Binding(nameof(SettingsViewModel.GotoSecuritySettingsCommand));

    internal static BindingBase GotoAboutSettingsCommandBinding() =>
        new Binding(nameof(SettingsViewModel.GotoAboutSettingsCommand));

    internal static BindingBase GotoTechnicalLogsCommandBinding() =>
        new Binding(nameof(SettingsViewModel.GotoTechnicalLogsCommand));
}
