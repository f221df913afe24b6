using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

[Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
[global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Views\\TimeTracking\\UserTaskFormOverlayView.xaml")]
public partial class UserTaskFormOverlayView : global::Microsoft.Maui.Controls.ContentView
{
    private Style CreateButtonStyle()
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Black", "White") });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
        style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
        // The cast to double throws if the FontSizeNormal resource is missing or stored as another
        // type.
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // An empty Normal state is needed so that leaving Disabled or Pressed clears their setters
        // and the base style colours return.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
        // Ripple is used for both themes, so the pressed background does not change with the
        // theme.
        pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
        commonStates.States.Add(pressed);

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        // The state groups go in through a style setter, so each button using this style gets the
        // Normal, Disabled and Pressed looks without declaring them itself.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return style;
    }

    /// <summary>
    /// Each key must resolve in Resources to a Color, or the indexer or cast throws while the style
    /// is built; the binding then switches between the two colours as the theme changes.
    /// </summary>
    private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey)
    {
        return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources[lightKey],
            Dark = (Color)Resources[darkKey]
        });
    }
}
