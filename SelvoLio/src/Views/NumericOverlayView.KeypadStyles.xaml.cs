/*
 * Builds three styles in code for the keypad overlay: one each for buttons, labels and borders.
 * The label and border styles take their light and dark theme colors from the view's Resources
 * dictionary and pass them to AppThemeBindings.Create. Each lookup is cast to Color, so those keys
 * must already exist in Resources with Color values before any of these methods runs.
 */
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views;

/// <summary>
/// Numeric keypad overlay for kiosk screens.
/// </summary>
public partial class NumericOverlayView : ContentView
{
    /// <summary>
    /// The caller supplies the font size. Corner radius is fixed at 10 and margin at 2 on every
    /// side, so neighbouring keys sit 4 units apart.
    /// </summary>
    private Style CreateKeypadButtonStyle(double fontSizeLarge)
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = fontSizeLarge });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 10 });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2d) });
        return style;
    }

    private Style CreateLabelStyle(double fontSizeNormal)
    {
        var style = new Style(typeof(Label));

        // The Light and Dark colors are read from Resources once, when the style is built, not
        // looked up dynamically.
        var textColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources["Gray900"],
            Dark = (Color)Resources["White"]
        });
        style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = textColor });
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

        // Normal has no setters, so in that state the label falls back to the style's own
        // TextColor. Disabled swaps in the dimmer Gray300/Gray600 pair.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabledState = new VisualState { Name = "Disabled" };
        var disabledTextColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources["Gray300"],
            Dark = (Color)Resources["Gray600"]
        });
        disabledState.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = disabledTextColor });
        commonStates.States.Add(disabledState);

        // The state groups are applied through a Setter so that every Label using this style gets
        // them.
        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return style;
    }

    private Style CreateBorderStyle()
    {
        var style = new Style(typeof(Border));

        var strokeColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources["Gray200"],
            Dark = (Color)Resources["Gray500"]
        });
        style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = strokeColor });
        // A Rectangle stroke shape gives square corners, unlike the rounded buttons.
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

        return style;
    }
}
