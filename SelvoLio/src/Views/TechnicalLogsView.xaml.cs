/*
 * Builds the technical-logs page's resources in code and supplies the bindings that connect its
 * controls to TechnicalLogsViewModel. CreatePageResources returns a new dictionary of theme
 * colors, a converter and a button style. CreateBackButtonStyle builds that style, with an icon
 * whose color follows the app theme. The binding factories return a new binding object on each
 * call, either naming a command or reading IsBusy.
 */
namespace SelvoLio.Views;

using SelvoLio.ViewModels;
using SelvoLio.Converters;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TechnicalLogsView : ContentPage
{

    /// <summary>
    /// Most color keys end in Light or Dark so each theme can pick its variant, but ShadowColor has
    /// no theme suffix and some keys exist for only one theme.
    /// </summary>
    private static ResourceDictionary CreatePageResources()
    {
        var resources = new ResourceDictionary
        {
            { "SecondaryTextColorLight", Color.FromArgb("#919191") },
            { "CardBackgroundColorDark", Color.FromArgb("#212121") },
            { "CardBackgroundColorLight", Colors.White },
            { "BorderColorLight", Color.FromArgb("#E1E1E1") },
            { "BorderColorDark", Color.FromArgb("#404040") },
            { "StringNullOrEmptyToBoolConverter", new StringNullOrEmptyToBoolConverter() },
            { "SecondaryTextColorDark", Color.FromArgb("#6E6E6E") },
            { "ChipBackgroundColorDark", Color.FromArgb("#303030") },
            { "OverlayColorLight", Color.FromArgb("#88000000") },
            { "OverlayColorDark", Color.FromArgb("#99000000") },
            { "DetailTextColorLight", Color.FromArgb("#ACACAC") },
            { "PrimaryTextColorLight", Colors.Black },
            { "PrimaryTextColorDark", Color.FromArgb("#C8C8C8") },
            { "PageBackgroundColorDark", Color.FromArgb("#141414") },
            { "ShadowColor", Color.FromArgb("#40000000") },
            { "SeparatorColorDark", Color.FromArgb("#404040") },
            { "PageBackgroundColorLight", Color.FromArgb("#F8F8F8") },
            { "BackButtonStyle", CreateBackButtonStyle() },
        };

        return resources;
    }

    /// <summary>
    /// BaseResourceKey makes this style inherit from whatever "HeaderButtonStyle" resolves to where
    /// the button sits, so that key must exist in an enclosing resource scope.
    /// </summary>
    private static Style CreateBackButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d,
        };
        // Black applies under the light theme and White under the dark one, and the icon updates
        // when the app theme changes.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        return new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle",
            Setters =
            {
                new Setter { Property = Button.ImageSourceProperty, Value = icon },
            },
        };
    }

    /// <summary>
    /// String-path bindings are resolved against the BindingContext at runtime; nameof keeps the
    /// path in step with the property name.
    /// </summary>
    internal static BindingBase CreateOptionsCommandBinding() =>
        new Binding(nameof(TechnicalLogsViewModel.OptionsCommand));

    internal static BindingBase CreateRefreshCommandBinding() =>
        new Binding(nameof(TechnicalLogsViewModel.RefreshCommand));

    internal static BindingBase CreateSendMailCommandBinding() =>
        new Binding(nameof(TechnicalLogsViewModel.SendMailCommand));

    internal static BindingBase CreateOpenLogFolderCommandBinding() =>
        new Binding(nameof(TechnicalLogsViewModel.OpenLogFolderCommand));

    /// <summary>
    /// Binding.Create takes a typed lambda, so the path is checked at compile time instead of being
    /// looked up by name.
    /// </summary>
    internal static BindingBase CreateBusyRunningBinding() =>
        Binding.Create(static (TechnicalLogsViewModel source) => source.IsBusy);

    internal static BindingBase CreateBusyVisibleBinding() =>
        Binding.Create(static (TechnicalLogsViewModel source) => source.IsBusy);
}
