/*
 * Builds MAUI styles in code for this overlay view: a label style sized by its argument and a
 * fixed border style. Each call creates a fresh Style, reading light and dark colors from the
 * view's Resources and passing each pair to AppThemeBindings.Create for the setter value. The
 * label style also carries visual states that change the text color when a label is disabled.
 */
#nullable disable
namespace SelvoLio.Views;

public partial class MultiSelectChoiceOverlayView : ContentView
{
    private Microsoft.Maui.Controls.Style CreateLabelStyle(double fontSize)
    {
        var style = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Label));

        // Each key must be in Resources and hold a Color when this runs; a missing key or another
        // type fails here, not at render time.
        var textColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Microsoft.Maui.Graphics.Color)Resources["Gray900"],
            Dark = (Microsoft.Maui.Graphics.Color)Resources["White"]
        });
        style.Setters.Add(new Microsoft.Maui.Controls.Setter { Property = Microsoft.Maui.Controls.Label.TextColorProperty, Value = textColor });
        style.Setters.Add(new Microsoft.Maui.Controls.Setter { Property = Microsoft.Maui.Controls.Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Microsoft.Maui.Controls.Setter { Property = Microsoft.Maui.Controls.Label.PaddingProperty, Value = new Microsoft.Maui.Thickness(0.0) });
        style.Setters.Add(new Microsoft.Maui.Controls.Setter { Property = Microsoft.Maui.Controls.View.MarginProperty, Value = new Microsoft.Maui.Thickness(0.0) });
        // Only fontSize varies between calls, so passing 14 and then 18 yields two separate styles
        // that differ only in size.
        style.Setters.Add(new Microsoft.Maui.Controls.Setter { Property = Microsoft.Maui.Controls.Label.FontSizeProperty, Value = fontSize });

        var commonStates = new Microsoft.Maui.Controls.VisualStateGroup { Name = "CommonStates" };
        // Normal has no setters, so leaving Disabled drops the disabled color and the style's own
        // TextColor applies again.
        commonStates.States.Add(new Microsoft.Maui.Controls.VisualState { Name = "Normal" });

        var disabledState = new Microsoft.Maui.Controls.VisualState { Name = "Disabled" };
        var disabledTextColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Microsoft.Maui.Graphics.Color)Resources["Gray300"],
            Dark = (Microsoft.Maui.Graphics.Color)Resources["Gray600"]
        });
        disabledState.Setters.Add(new Microsoft.Maui.Controls.Setter { Property = Microsoft.Maui.Controls.Label.TextColorProperty, Value = disabledTextColor });
        commonStates.States.Add(disabledState);

        var stateGroups = new Microsoft.Maui.Controls.VisualStateGroupList();
        stateGroups.Add(commonStates);
        // Visual states attach through the VisualStateGroups property, so setting the group list
        // is how a style carries them.
        style.Setters.Add(new Microsoft.Maui.Controls.Setter { Property = Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return style;
    }

    private Microsoft.Maui.Controls.Style CreateBorderStyle()
    {
        var style = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Border));

        var strokeColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Microsoft.Maui.Graphics.Color)Resources["Gray200"],
            Dark = (Microsoft.Maui.Graphics.Color)Resources["Gray500"]
        });
        style.Setters.Add(new Microsoft.Maui.Controls.Setter { Property = Microsoft.Maui.Controls.Border.StrokeProperty, Value = strokeColor });
        // A plain Rectangle gives square corners; with a StrokeThickness of 1.0 the outline is a
        // one-unit line.
        style.Setters.Add(new Microsoft.Maui.Controls.Setter { Property = Microsoft.Maui.Controls.Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() });
        style.Setters.Add(new Microsoft.Maui.Controls.Setter { Property = Microsoft.Maui.Controls.View.MarginProperty, Value = new Microsoft.Maui.Thickness(0.0) });
        style.Setters.Add(new Microsoft.Maui.Controls.Setter { Property = Microsoft.Maui.Controls.Border.StrokeThicknessProperty, Value = 1.0 });

        return style;
    }
}
