/*
 * Builds in code the MAUI styles used by the web view page: a centred bold title label, a grid
 * with no margin or padding, and a header grid adjusted for the screen's safe area.
 * Theme-dependent colours come from CreateThemeBinding, which pairs a light and a dark resource
 * key. Every key is read through the page's Resources, so those entries must be resolvable before
 * these methods run.
 */
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

public partial class WebViewView : ContentPage
{
    #region Styles de la page

    /// <summary>
    /// Style des titres : police, couleur selon le thème, gras, centré, taille selon l'appareil
    /// </summary>
    private Style CreateTitleLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
        style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = CreateThemeBinding("Gray900", "White") });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

        // The casts require both resources to hold doubles, otherwise they throw
        // InvalidCastException.
        var fontSizeLarge = (double)Resources["FontSizeLarge"];
        var fontSizeMedium = (double)Resources["FontSizeMedium"];
        // Only phones get the medium size; tablets, desktops and any other idiom get the large
        // one.
        style.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeMedium : fontSizeLarge
        });

        return style;
    }

    /// <summary>
    /// Grille sans marge ni padding, fond selon le thème
    /// </summary>
    private Style CreatePlainGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeBinding("Gray025", "Gray600") });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
        return style;
    }

    /// <summary>
    /// Grille d'en-tête tenant compte de la zone sûre de l'écran
    /// </summary>
    private Style CreateSafeAreaHeaderGridStyle()
    {
        // BasedOn inherits all setters of HeaderGridStyle, and the Margin and Padding setters
        // below take precedence over any it defines.
        var style = new Style(typeof(Grid))
        {
            BasedOn = (Style)Resources["HeaderGridStyle"]
        };
        // DynamicResource keeps following the resource if it is replaced later, unlike the
        // one-time Resources lookups elsewhere in this code.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
        return style;
    }

    /// <summary>
    /// Valeur qui suit le thème clair / sombre
    /// </summary>
    private BindingBase CreateThemeBinding(string lightKey, string darkKey)
    {
        // Both colours are read once, here, and the resulting binding then switches between them
        // when the app theme changes.
        var extension = new AppThemeBindingExtension
        {
            Light = Resources[lightKey],
            Dark = Resources[darkKey]
        };
        return AppThemeBindings.Create(extension);
    }

    #endregion
}
