/*
 * Builds the default Button style in code: base setters for colors, font, shape and spacing, plus
 * a CommonStates group that swaps colors when the button is disabled or pressed. Colors become
 * light/dark pairs through CreateThemeBinding, and every value comes from LookupResource, which
 * checks this dictionary first and then the application's resources. Values are read once, when
 * the style is built, so the referenced keys must already be loaded by then.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesBootDictionary : ResourceDictionary
    {
        // Methods
        private Style CreateButtonStyle()
        {
            Style style = new Style(typeof(Button));
            style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeBinding("Black", "White") });
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeBinding("Gray100", "Gray600") });
            style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = LookupResource("DefaultFontFamily") });
            style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = LookupResource("FontSizeNormal") });
            style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
            style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

            // The group is named CommonStates and its states Normal, Disabled and Pressed, the
            // names VisualStateManager uses for a button's built-in states.
            VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

            // Normal has no setters, so the button falls back to the base setters above.
            VisualState normal = new VisualState { Name = "Normal" };
            commonStates.States.Add(normal);

            VisualState disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeBinding("Gray400", "Gray200") });
            disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeBinding("Gray200", "Gray600") });
            commonStates.States.Add(disabled);

            VisualState pressed = new VisualState { Name = "Pressed" };
            pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeBinding("Gray950", "Gray200") });
            // The same key is given for both themes, so pressed buttons look the same in light and
            // dark mode.
            pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeBinding("Ripple", "Ripple") });
            commonStates.States.Add(pressed);

            VisualStateGroupList groups = new VisualStateGroupList();
            groups.Add(commonStates);
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

            return style;
        }

        private AppThemeBinding CreateThemeBinding(string lightKey, string darkKey)
        {
            return new AppThemeBinding { Light = LookupResource(lightKey), Dark = LookupResource(darkKey) };
        }

        private object LookupResource(string key)
        {
            // A key in this dictionary wins over one with the same name in the application's
            // resources.
            if (TryGetValue(key, out object value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Missing keys throw rather than return null, so a setter is never left with an empty
            // value.
            throw new KeyNotFoundException("Resource not found: " + key);
        }
    }
}
