/*
 * Builds the default Label style in code, resolving color, font and size values by key.
 * CreateLabelStyle adds setters for theme-dependent text color, font family, zero padding and
 * margin, and font size, then attaches a CommonStates visual state group. FindResource supplies
 * every looked-up value, searching __root before the application-wide resources. Every lookup runs
 * while the style is being built, so a missing key stops CreateLabelStyle before it returns.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles {
    public partial class StylesBootDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {

        private sealed partial class gp
        {
            internal Style CreateLabelStyle()
            {
                var style = new Style(typeof(Label));

                // AppThemeBinding picks Light or Dark when the theme is applied, but both colors
                // are fixed here when the style is created.
                style.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = new AppThemeBinding
                    {
                        Light = FindResource("Gray900"),
                        Dark = FindResource("White")
                    }
                });
                style.Setters.Add(new Setter
                {
                    Property = Label.FontFamilyProperty,
                    Value = FindResource("DefaultFontFamily")
                });
                style.Setters.Add(new Setter
                {
                    Property = Label.PaddingProperty,
                    Value = new global::Microsoft.Maui.Thickness(0)
                });
                style.Setters.Add(new Setter
                {
                    Property = View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0)
                });
                style.Setters.Add(new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = FindResource("FontSizeNormal")
                });

                // Normal has no setters, so when a Label leaves Disabled the style's base setters
                // above take effect again.
                var normalState = new VisualState { Name = "Normal" };

                var disabledState = new VisualState { Name = "Disabled" };
                // Disabled overrides only the text color, with its own light and dark pair.
                disabledState.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = new AppThemeBinding
                    {
                        Light = FindResource("Gray300"),
                        Dark = FindResource("Gray600")
                    }
                });

                // The group and state names must be the ones the visual state manager uses for
                // enabled changes, or the Disabled color is never applied.
                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(normalState);
                commonStates.States.Add(disabledState);

                var stateGroups = new VisualStateGroupList();
                stateGroups.Add(commonStates);

                style.Setters.Add(new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = stateGroups
                });

                return style;
            }

            private object FindResource(string key)
            {
                // A key found in __root shadows the same key in the application resources.
                if (__root != null && __root.TryGetValue(key, out var value))
                    return value;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                // A missing key throws instead of returning null, so no setter gets a null value.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
