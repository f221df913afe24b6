/*
 * Builds a Button style in code. Text and background colors switch between light and dark theme
 * values, and the font, size, corner radius, padding and margin are fixed. Colors come from the
 * root element's resources by key. A CommonStates visual state group then overrides the colors for
 * the Disabled and Pressed states, and is attached through the same style.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;
public partial class DevelopperView : ContentPage
{
    private sealed partial class ButtonStyleBuilder
    {
        internal Style BuildButtonStyle()
        {
            // Each color below is looked up in this dictionary by key and cast to Color, so a
            // missing key or a non-Color entry makes the build fail.
            ResourceDictionary resources = ((VisualElement)__root).Resources;

            Style style = new Style(typeof(Button));
            style.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Black"], Dark = (Color)resources["White"] })
            });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Gray100"], Dark = (Color)resources["Gray600"] })
            });
            style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
            // fontSizeNormal comes from the enclosing class, so the button size follows that
            // value.
            style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = fontSizeNormal });
            style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
            style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Microsoft.Maui.Thickness(10) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Microsoft.Maui.Thickness(0) });

            // The states must use the names Normal, Disabled and Pressed in a group named
            // CommonStates, because the visual state manager moves buttons between these by name.
            VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

            // Normal has no setters, so leaving Disabled or Pressed removes their overrides and
            // the base setters apply again.
            VisualState normal = new VisualState { Name = "Normal" };
            commonStates.States.Add(normal);

            VisualState disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Gray400"], Dark = (Color)resources["Gray200"] })
            });
            disabled.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Gray200"], Dark = (Color)resources["Gray600"] })
            });
            commonStates.States.Add(disabled);

            VisualState pressed = new VisualState { Name = "Pressed" };
            pressed.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Gray950"], Dark = (Color)resources["Gray200"] })
            });
            // The Ripple key is used for both themes, so the pressed background is the same in
            // light and dark.
            pressed.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)resources["Ripple"], Dark = (Color)resources["Ripple"] })
            });
            commonStates.States.Add(pressed);

            VisualStateGroupList visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);
            // The groups are added as a style setter, so any button using this style gets these
            // states without adding them itself.
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

            return style;
        }
    }
}
