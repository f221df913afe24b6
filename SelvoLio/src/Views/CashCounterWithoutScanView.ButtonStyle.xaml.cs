using SelvoLio.Services;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;
public partial class CashCounterWithoutScanView : ContentPage
{

    /// <summary>
    /// Resource values are read once here, so later replacement of these keys in Resources does not
    /// reach styles already built.
    /// </summary>
    private Style CreateButtonStyle()
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeResource("Black", "White") });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeResource("Gray100", "Gray600") });
        style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = Resources["DefaultFontFamily"] });
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });

        // The empty Normal state lets the button fall back to the base setters after leaving
        // Disabled or Pressed.
        var normal = new VisualState { Name = "Normal" };

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeResource("Gray400", "Gray200") });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeResource("Gray200", "Gray600") });

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeResource("Gray950", "Gray200") });
        pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeResource("Ripple", "Ripple") });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(normal);
        commonStates.States.Add(disabled);
        commonStates.States.Add(pressed);

        var stateGroups = new VisualStateGroupList { commonStates };
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return style;
    }

    /// <summary>
    /// Both colours are looked up immediately, and a missing key throws; the binding only switches
    /// between the two stored values when the theme changes.
    /// </summary>
    private BindingBase ThemeResource(string lightKey, string darkKey)
    {
        var themeBinding = new AppThemeBindingExtension
        {
            Light = Resources[lightKey],
            Dark = Resources[darkKey]
        };
        return AppThemeBindings.Create(themeBinding);
    }
}
