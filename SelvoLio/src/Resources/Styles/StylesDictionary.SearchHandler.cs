/*
 * Builds the style applied to SearchHandler elements. Base setters take text and placeholder
 * colors, font family and font size from resources looked up by key, over a transparent
 * background. A CommonStates visual state group restyles text and placeholder colors while the
 * handler is disabled.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Resources.Styles;

public partial class StylesDictionary : ResourceDictionary
{
    private Style CreateSearchHandlerStyle()
    {
        Style style = new Style(typeof(SearchHandler));

        style.Setters.Add(new Setter
        {
            Property = SearchHandler.TextColorProperty,
            Value = AppThemeValue.Binding(FindResource("Gray900"), FindResource("White"))
        });
        style.Setters.Add(new Setter
        {
            Property = SearchHandler.PlaceholderColorProperty,
            Value = FindResource("Gray500")
        });
        style.Setters.Add(new Setter
        {
            Property = SearchHandler.BackgroundColorProperty,
            Value = Colors.Transparent
        });
        style.Setters.Add(new Setter
        {
            Property = SearchHandler.FontFamilyProperty,
            Value = FindResource("DefaultFontFamily")
        });
        style.Setters.Add(new Setter
        {
            Property = SearchHandler.FontSizeProperty,
            Value = FindResource("FontSizeNormal")
        });

        // Normal carries no setters, so returning to it restores the base setter values defined
        // above.
        VisualState normalState = new VisualState { Name = "Normal" };

        VisualState disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = SearchHandler.TextColorProperty,
            Value = AppThemeValue.Binding(FindResource("Gray300"), FindResource("Gray600"))
        });
        // The placeholder gets the same color pair as the text, so both change together when
        // disabled.
        disabledState.Setters.Add(new Setter
        {
            Property = SearchHandler.PlaceholderColorProperty,
            Value = AppThemeValue.Binding(FindResource("Gray300"), FindResource("Gray600"))
        });

        // The visual state manager selects states by these names, so renaming CommonStates, Normal
        // or Disabled stops the switch.
        VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(normalState);
        commonStates.States.Add(disabledState);

        VisualStateGroupList stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);

        // The group list is applied through a setter, so every SearchHandler using this style
        // receives it.
        style.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = stateGroups
        });

        return style;
    }
}
