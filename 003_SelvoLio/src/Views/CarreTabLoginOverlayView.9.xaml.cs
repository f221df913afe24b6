using Brimera.Infrastructure.Logging;
using Brimera.CarreWebComponents.Agent.Services;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Markup;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using System.Timers;

namespace SelvoLio.Views;

public partial class CarreTabLoginOverlayView : ContentView
{
    /// <summary>
    /// Builds the implicit look for every Button in the overlay; Resources must already hold the
    /// colour, font and size keys, or the indexer lookups throw.
    /// </summary>
    private Style CreateButtonStyle()
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Black", "White") });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
        style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = Resources["DefaultFontFamily"] });
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });

        // The group must be named CommonStates and its states Normal, Disabled and Pressed,
        // because the visual state manager switches to those names on its own.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // An empty Normal state returns the button to the base setters after it leaves Pressed or
        // Disabled.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
        pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
        commonStates.States.Add(pressed);

        // Set through a style setter, so every button gets the same group list.
        var groups = new VisualStateGroupList { commonStates };
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }

    /// <summary>
    /// Returns a binding instead of a fixed colour, so the button repaints when the app theme
    /// changes between light and dark.
    /// </summary>
    private BindingBase ThemeColor(string lightKey, string darkKey)
    {
        return new AppThemeColor
        {
            Light = (Color)Resources[lightKey],
            Dark = (Color)Resources[darkKey]
        }.GetBinding();
    }
}
