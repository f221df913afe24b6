/*
 * Builds this view's Grid, Label and Border styles in code, each as a new Style whose setters hold
 * fixed values, light/dark AppTheme colors or visual-state groups. The label and border builders
 * are instance methods because they read colors and the font size from this view's Resources, so
 * those keys must be present before either is called. The grid builder needs no resources and is
 * static. Every call returns a fresh Style, and nothing is cached between calls.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class ChoiceOverlayView : ContentView
{
    /// <summary>
    /// In CommonStates, Selected only sets BackgroundColor to Transparent, so a grid in that state
    /// shows no background tint. Normal has no setters, so leaving Selected restores the grid's
    /// previous background.
    /// </summary>
    private static Style CreateSelectableGridStyle()
    {
        Style gridStyle = new Style(typeof(Grid));
        Setter stateGroupsSetter = new Setter();
        stateGroupsSetter.Property = VisualStateManager.VisualStateGroupsProperty;
        VisualStateGroupList stateGroups = new VisualStateGroupList();
        VisualStateGroup commonStates = new VisualStateGroup();
        commonStates.Name = "CommonStates";
        VisualState normalState = new VisualState();
        normalState.Name = "Normal";
        commonStates.States.Add(normalState);
        VisualState selectedState = new VisualState();
        selectedState.Name = "Selected";
        Setter backgroundSetter = new Setter() { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent };
        selectedState.Setters.Add(backgroundSetter);
        commonStates.States.Add(selectedState);
        stateGroups.Add(commonStates);
        stateGroupsSetter.Value = stateGroups;
        gridStyle.Setters.Add(stateGroupsSetter);
        return gridStyle;
    }

    private Style CreateLabelStyle()
    {
        // The resource indexer throws on a missing key, and each cast throws on a wrong type.
        // Because all lookups run before the style is built, one bad resource makes the whole call
        // fail.
        Color gray900 = (Color)this.Resources["Gray900"];
        Color white = (Color)this.Resources["White"];
        double fontSizeNormal = (double)this.Resources["FontSizeNormal"];
        string defaultFontFamily = "OpenSansRegular";
        Color gray300 = (Color)this.Resources["Gray300"];
        Color gray600 = (Color)this.Resources["Gray600"];
        Style labelStyle = new Style(typeof(Label));

        labelStyle.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // The value follows the app theme: Gray900 in light mode and White in dark mode.
                Light = gray900,
                Dark = white,
            })
        });
        labelStyle.Setters.Add(new Setter
        {
            Property = Label.FontFamilyProperty,
            Value = defaultFontFamily
        });
        labelStyle.Setters.Add(new Setter
        {
            Property = Label.PaddingProperty,
            Value = new Thickness(0d)
        });
        labelStyle.Setters.Add(new Setter
        {
            Property = View.MarginProperty,
            Value = new Thickness(0d)
        });
        labelStyle.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = fontSizeNormal
        });

        VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(new VisualState { Name = "Normal" });
        // While a label is disabled, its text color switches to Gray300 or Gray600 by theme.
        // Re-enabling it returns to Normal, which has no setters, so the base TextColor setter
        // above applies again.
        VisualState disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = gray300,
                Dark = gray600,
            })
        });
        commonStates.States.Add(disabledState);
        VisualStateGroupList stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        labelStyle.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = stateGroups
        });
        return labelStyle;
    }

    private Style CreateBorderStyle()
    {
        Color gray200 = (Color)this.Resources["Gray200"];
        Color gray500 = (Color)this.Resources["Gray500"];
        Style borderStyle = new Style(typeof(Border));

        borderStyle.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = gray200,
                Dark = gray500,
            })
        });
        // The converter parses "Rectangle" into a shape. Because of "as IShape", the value becomes
        // null instead of throwing if the result is not an IShape.
        borderStyle.Setters.Add(new Setter
        {
            Property = Border.StrokeShapeProperty,
            Value = new StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as IShape
        });
        borderStyle.Setters.Add(new Setter
        {
            Property = View.MarginProperty,
            Value = new Thickness(0d)
        });
        // Together with the zero margin, this gives a one-unit outline that sits flush against
        // neighbouring elements.
        borderStyle.Setters.Add(new Setter
        {
            Property = Border.StrokeThicknessProperty,
            Value = 1d
        });
        return borderStyle;
    }
}
