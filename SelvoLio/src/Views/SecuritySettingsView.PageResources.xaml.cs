/*
 * Builds this page's resources in code: theme colors, a button style with a theme-aware font icon,
 * and a type-wide Grid style that zeroes margin, padding and spacing. It also supplies binding
 * factories whose paths point at members of SecuritySettingsViewModel. LoadPageResources must run
 * before elements look up these keys; the binding factories can be used at any time.
 */
namespace SelvoLio.Views;

using SelvoLio.ViewModels;

using CommunityToolkit.Maui.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SecuritySettingsView : ContentPage {

    /// <summary>
    /// Adds every key with Add, so it should run once per page instance, since the keys would
    /// already be present on a second call.
    /// </summary>
    private void LoadPageResources() {
        Resources.Add("Gray300", Color.FromArgb("#ACACAC"));
        Resources.Add("Gray600", Color.FromArgb("#404040"));
        Resources.Add("Gray900", Color.FromArgb("#212121"));
        Resources.Add("White", Colors.White);
        Resources.Add("Black", Colors.Black);
        Resources.Add("Gray100", Color.FromArgb("#E1E1E1"));
        Resources.Add("Gray200", Color.FromArgb("#C8C8C8"));
        Resources.Add("Gray400", Color.FromArgb("#919191"));
        Resources.Add("Gray950", Color.FromArgb("#141414"));
        Resources.Add("ShadowColor", Color.FromArgb("#40000000"));
        Resources.Add("Gray500", Color.FromArgb("#6E6E6E"));
        Resources.Add("DarkTextColor", Color.FromArgb("#404040"));
        Resources.Add("LightBackgroundColor", Color.FromArgb("#EFEFEF"));
        Resources.Add("PageBackgroundColor", Color.FromArgb("#F8F8F8"));
        Resources.Add("BackButtonStyle", CreateBackButtonStyle());
        // Added without a key, so it becomes an implicit style that applies to every Grid on this
        // page.
        Resources.Add(CreateGridStyle());
    }

    private static Style CreateBackButtonStyle() {
        var icon = new FontImageSource {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d
        };
        // The icon is black under the light theme and white under the dark theme, and switches
        // when the app theme changes.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // Its setters extend whatever style is found at runtime under the HeaderButtonStyle
        // resource key.
        var style = new Style(typeof(Button)) {
            BaseResourceKey = "HeaderButtonStyle"
        };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    private static Style CreateGridStyle() {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }

    /// <summary>
    /// These string-path bindings are resolved against the BindingContext at runtime; nameof only
    /// keeps the path in step with renames.
    /// </summary>
    internal static BindingBase ValidCommandBinding() =>
        new Binding(nameof(SecuritySettingsViewModel.ValidCommand));

    internal static BindingBase IsViewModelNameVisibleBinding() =>
        new Binding(nameof(SecuritySettingsViewModel.IsViewModelNameVisible));

    /// <summary>
    /// This lambda form is a typed binding to SecuritySettingsViewModel.ViewModelName, so it
    /// resolves without reflection.
    /// </summary>
    internal static BindingBase ViewModelNameBinding() =>
        BindingBase.Create(static (SecuritySettingsViewModel source) => source.ViewModelName);

    internal static BindingBase DisplayViewModelNameCommandBinding() =>
        new Binding(nameof(SecuritySettingsViewModel.DisplayViewModelNameCommand));
}
