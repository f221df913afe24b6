/*
 * Builds two code-defined styles for the time input overlay. The first is a Label style whose text
 * color follows the light or dark app theme and switches to muted grays in a Disabled visual
 * state. The second is a Border style with a theme-aware, one-unit rectangular stroke. Both look
 * up their colors in this view's Resources by key, so those entries must exist before either
 * method runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Microsoft.Maui.Media;
using Plugin.Maui.Biometric;
using Plugin.Maui.Audio;
using Microsoft.Extensions.Localization;
namespace SelvoLio.Views;


public partial class TimeInputOverlayView : ContentView
{

    /// <summary>
    /// The caller's fontSizeNormal becomes the FontSize setter value, so passing 16 gives every
    /// label using this style a size of 16.
    /// </summary>
    private Style CreateLabelStyle(double fontSizeNormal)
    {
        var style = new Style(typeof(Label));

        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // The cast to Color throws if the resource under this key holds another type.
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            })
        });
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

        // The group and state names are the ones VisualStateManager uses when IsEnabled changes.
        // The empty Normal state lets the base text color come back after a label is re-enabled.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray300"],
                Dark = (Color)Resources["Gray600"]
            })
        });
        commonStates.States.Add(disabled);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }

    private Style CreateBorderStyle()
    {
        var style = new Style(typeof(Border));

        style.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray200"],
                Dark = (Color)Resources["Gray500"]
            })
        });
        // A plain Rectangle gives the border square corners.
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        // The double literal matches the type of StrokeThickness.
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

        return style;
    }
}
