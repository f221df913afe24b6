/*
 * Builds two Label styles in code, a medium label and a title label. Each takes its font family
 * and size from resources found by key through FindResource, so those keys must already resolve
 * when these builders run. The title style also adds a visual state group with a theme-dependent
 * text color for the Disabled state.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;


#nullable disable
#pragma warning disable CS0169

namespace SelvoLio.Resources.Styles;

public partial class StylesDictionary : ResourceDictionary
{
    private sealed partial class StyleBuilder
    {
        internal object BuildMediumLabelStyle()
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("DefaultFontFamily") });
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = FindResource("FontSizeMedium") });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            // Text sits at the top of the label's area instead of being centered vertically.
            style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
            return style;
        }

        internal object BuildTitleLabelStyle()
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("DefaultFontFamily") });
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = FindResource("FontSizeTitle") });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            // Fill stretches the title across its container, so the centered text is centered in
            // the full width.
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            // An empty Normal state lets the label fall back to the style's own setters once it
            // leaves Disabled.
            commonStates.States.Add(new VisualState { Name = "Normal" });

            var disabledState = new VisualState { Name = "Disabled" };
            // AppThemeValue.Binding picks between the two gray resources by app theme.
            var disabledTextColor = AppThemeValue.Binding(FindResource("Gray300"), FindResource("Gray600"));
            disabledState.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = disabledTextColor });
            commonStates.States.Add(disabledState);

            var stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);
            // The group list is applied through a style setter, so every label using this style
            // gets the states.
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
            return style;
        }

    }
}
