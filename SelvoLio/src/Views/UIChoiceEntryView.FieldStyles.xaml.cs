/*
 * Builds the Label and ImageButton styles for the choice entry view in code, taking font sizes and
 * colors from the view's Resources. Every resource key read here must already exist there when
 * either method runs. The button style also carries its own visual state groups, so disabled and
 * pressed backgrounds come with the style itself.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

/// <summary>
/// Résumé pour UIChoiceEntryView
/// </summary>
public partial class UIChoiceEntryView : ContentView
{
    private Style CreateLabelStyle()
    {
        // Both keys must resolve to boxed doubles; a missing key or another value type makes the
        // lookup or cast throw before any style is built.
        double fontSizeNormal = (double)Resources["FontSizeNormal"];
        double fontSizeMedium = (double)Resources["FontSizeMedium"];

        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        // Phones get FontSizeNormal; every other idiom, such as tablet or desktop, gets
        // FontSizeMedium.
        style.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeNormal : fontSizeMedium
        });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
        // Fixed 50-unit row height, with the text inset 4 units on the left only.
        style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(4d, 0d, 0d, 0d) });
        return style;
    }

    private Style CreateImageButtonStyle()
    {
        var style = new Style(typeof(ImageButton));
        // This transparent base is what the button shows again in the Normal state, which adds no
        // setters of its own.
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
        style.Setters.Add(new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = ImageButton.BorderWidthProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

        // Leaving Disabled or Pressed for this empty state drops their setters, so the style's
        // base values apply again.
        var normal = new VisualState { Name = "Normal" };

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Disabled background is Gray200 in the light theme and Gray600 in the dark theme.
                Light = (Color)Resources["Gray200"],
                Dark = (Color)Resources["Gray600"]
            })
        });

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Pressed uses the same Ripple color in both themes.
                Light = (Color)Resources["Ripple"],
                Dark = (Color)Resources["Ripple"]
            })
        });

        // The group and state names must match the ones the visual state manager sets, or these
        // states never apply.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(normal);
        commonStates.States.Add(disabled);
        commonStates.States.Add(pressed);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);

        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });
        return style;
    }
}
