/*
 * Builds two MAUI styles in code: a Label style with a caller-chosen font size, a fixed font, zero
 * padding and margin, and theme-dependent text colours that dim in a Disabled visual state, and a
 * Page style that also applies to every Page subclass. Each colour is read from this dialog's
 * Resources by key and cast to Color, so those keys must hold Color values before either method
 * runs.
 */
using Brimera.CarreWebComponents.KioskManager.Services;
using CommunityToolkit.Maui.Layouts;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class FontSizeSettingsDialog
{
    private Style CreateLabelStyle(double fontSizeNormal)
    {
        var style = new Style(typeof(Label));

        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            })
        });
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        // fontSizeNormal is stored exactly as passed, with no range check, so a zero or negative
        // size reaches the labels unchanged.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // Normal has no setters, so returning to it from Disabled drops the grey colours and the
        // style's base text colour applies again.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray300"],
                Dark = (Color)Resources["Gray600"]
            })
        });
        commonStates.States.Add(disabledState);

        var groups = new VisualStateGroupList { commonStates };
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }

    private Style CreatePageStyle()
    {
        var style = new Style(typeof(Page))
        {
            ApplyToDerivedTypes = true
        };

        // iOS safe-area insetting is turned off, which leaves the Padding setter below as the only
        // inset this style gives a page.
        style.Setters.Add(new Setter
        {
            Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
            Value = false
        });
        style.Setters.Add(new Setter
        {
            Property = Page.PaddingProperty,
            Value = new DynamicResource("PageSafeAreaPadding")
        });
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["White"],
                Dark = (Color)Resources["Black"]
            })
        });

        return style;
    }
}
