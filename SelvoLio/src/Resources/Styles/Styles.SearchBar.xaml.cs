/*
 * Builds, in code, a style for SearchBar controls: theme-dependent text color, gray placeholder
 * and cancel-button colors, a transparent background, font family and size, and a CommonStates
 * group whose Disabled state dims the text and placeholder. All colors and fonts are looked up by
 * key while the style is built, so every key must already be present when this method runs.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : ResourceDictionary
    {
        private Style CreateSearchBarStyle()
        {
            // Searches this dictionary first, then the application's resources. A key missing from
            // both throws KeyNotFoundException and aborts building the whole style.
            object FindResource(string key)
            {
                if (TryGetValue(key, out var value))
                    return value;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            var style = new Style(typeof(SearchBar));

            style.Setters.Add(new Setter
            {
                Property = SearchBar.TextColorProperty,
                Value = AppThemeValue.Binding(FindResource("Gray900"), FindResource("White"))
            });
            style.Setters.Add(new Setter
            {
                Property = SearchBar.PlaceholderColorProperty,
                Value = FindResource("Gray500")
            });
            style.Setters.Add(new Setter
            {
                Property = SearchBar.CancelButtonColorProperty,
                Value = FindResource("Gray500")
            });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = Colors.Transparent
            });
            style.Setters.Add(new Setter
            {
                Property = SearchBar.FontFamilyProperty,
                Value = FindResource("DefaultFontFamily")
            });
            style.Setters.Add(new Setter
            {
                Property = SearchBar.FontSizeProperty,
                Value = FindResource("FontSizeNormal")
            });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            // Normal has no setters of its own, but it must exist so that leaving Disabled has a
            // named state to go to. Entering it drops the Disabled setters and restores the
            // style's base values.
            var normal = new VisualState { Name = "Normal" };
            commonStates.States.Add(normal);
            var disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter
            {
                Property = SearchBar.TextColorProperty,
                Value = AppThemeValue.Binding(FindResource("Gray300"), FindResource("Gray600"))
            });
            disabled.Setters.Add(new Setter
            {
                Property = SearchBar.PlaceholderColorProperty,
                Value = AppThemeValue.Binding(FindResource("Gray300"), FindResource("Gray600"))
            });
            commonStates.States.Add(disabled);

            var visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);
            // The state groups are attached through a setter, so each SearchBar that uses this
            // style gets them.
            style.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroups
            });

            // The style is only returned here and is not added to the dictionary by this method.
            return style;
        }
    }
}
