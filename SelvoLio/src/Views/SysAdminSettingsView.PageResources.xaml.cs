/*
 * Fills the page's resource dictionary with named colors, a back-button style and an implicit grid
 * style, and supplies binding factories for the view model's command, name and visibility
 * properties. The bindings resolve against whatever BindingContext the target element has at
 * runtime.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class SysAdminSettingsView : ContentPage
{
    #region Initialization

    #region Resources

    private void BuildPageResources()
    {
        // ResourceDictionary.Add throws on a duplicate key, so this method must run only once per
        // page instance.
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
        Resources.Add("PageBackgroundColor", Color.FromArgb("#F8F8F8"));

        Resources.Add("BackButtonStyle", CreateBackButtonStyle());
        // The single-argument overload registers the style implicitly, applying it to every
        // element of its target type on this page.
        Resources.Add(CreateGridStyle());
    }

    private static Style CreateBackButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d
        };
        // The icon is black under the light theme and white under the dark theme.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // BaseResourceKey makes this style inherit from the resource keyed "HeaderButtonStyle",
        // looked up dynamically.
        var style = new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle"
        };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    #endregion
    #region Bindings

    private static BindingBase CreateValidCommandBinding()
    {
        // nameof keeps these paths in step with view model property renames at compile time.
        return new Binding(nameof(SysAdminSettingsViewModel.ValidCommand));
    }

    private static BindingBase CreateIsViewModelNameVisibleBinding()
    {
        return new Binding(nameof(SysAdminSettingsViewModel.IsViewModelNameVisible));
    }

    private static BindingBase CreateViewModelNameBinding()
    {
        return new Binding(nameof(SysAdminSettingsViewModel.ViewModelName));
    }

    private static BindingBase CreateDisplayViewModelNameCommandBinding()
    {
        return new Binding(nameof(SysAdminSettingsViewModel.DisplayViewModelNameCommand));
    }

    private static BindingBase CreateViewModelBinding()
    {
        // The "." path binds to the BindingContext object itself.
        return new Binding(".");
    }

    #endregion
    #endregion
}
