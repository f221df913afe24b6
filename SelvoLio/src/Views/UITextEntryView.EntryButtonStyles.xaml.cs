/*
 * Builds two MAUI styles in code, one for Entry and one for ImageButton, and returns each as a
 * plain object. The Entry style fixes the font, alignment, height and margin, and picks the font
 * size by device idiom. The ImageButton style sets a flat, transparent look and adds a
 * visual-state group whose disabled and pressed backgrounds come from colour resources on __root.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UITextEntryView : ContentView
{
    private sealed partial class bom
    {
        internal object CreateEntryStyle()
        {
            var style = new Style(typeof(Entry));

            style.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = "OpenSansRegular" });

            // A phone gets double0; every other idiom, such as tablet or desktop, gets double1.
            object fontSize = DeviceInfo.Current.Idiom == DeviceIdiom.Phone ? double0 : double1;
            style.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = fontSize });

            style.Setters.Add(new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            // The height is a fixed 50 on every idiom, even though the font size varies.
            style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 0d) });

            return style;
        }

        internal object CreateImageButtonStyle()
        {
            var style = new Style(typeof(ImageButton));

            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
            // Each value's type matches its property: CornerRadius takes an int, while BorderWidth
            // and Padding take a double and a Thickness.
            style.Setters.Add(new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 });
            style.Setters.Add(new Setter { Property = ImageButton.BorderWidthProperty, Value = 0d });
            style.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };

            // Normal has no setters, so leaving Disabled or Pressed falls back to the style's
            // Transparent background.
            var normal = new VisualState { Name = "Normal" };
            commonStates.States.Add(normal);

            var disabled = new VisualState { Name = "Disabled" };
            // The ResourceDictionary indexer throws if the key is missing. Light theme uses
            // Gray200 and dark uses Gray600.
            var disabledBackground = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)__root.Resources["Gray200"],
                Dark = (Color)__root.Resources["Gray600"]
            });
            disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = disabledBackground });
            commonStates.States.Add(disabled);

            var pressed = new VisualState { Name = "Pressed" };
            // Both themes use the same Ripple colour.
            var pressedBackground = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)__root.Resources["Ripple"],
                Dark = (Color)__root.Resources["Ripple"]
            });
            pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = pressedBackground });
            commonStates.States.Add(pressed);

            var groups = new VisualStateGroupList();
            groups.Add(commonStates);
            // Every ImageButton using this style gets the three states through this setter.
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

            return style;
        }
    }
}
