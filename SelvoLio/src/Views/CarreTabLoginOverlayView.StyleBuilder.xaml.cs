/*
 * Builds two styles in code, one for Label and one for Border, filling each with setters whose
 * colors come from the resources of __root and switch between light and dark themes. Each call
 * creates a new Style with its own setters and state groups, so callers never share one instance.
 * Both methods read __root.Resources, which must already hold the named color keys when they run.
 */
namespace SelvoLio.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

public partial class CarreTabLoginOverlayView : global::Microsoft.Maui.Controls.ContentView
{
  private sealed partial class bnh
  {
    internal Style xtk()
    {
      var __styleRoot = new Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));

      // The casts need each key to exist and hold a Color; otherwise the method fails before any
      // setter is added.
      var textLight = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"];
      var textDark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"];
      // Text color follows the app theme: Gray900 in light mode, White in dark mode.
      __styleRoot.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
      {
        Property = Microsoft.Maui.Controls.Label.TextColorProperty,
        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = textLight, Dark = textDark })
      });

      __styleRoot.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
      { Property = Microsoft.Maui.Controls.Label.FontFamilyProperty, Value = "OpenSansRegular" });

      __styleRoot.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
      { Property = Microsoft.Maui.Controls.Label.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(0d) });

      __styleRoot.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
      { Property = Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0d) });

      // Font size is read from double1 when the style is built, so a later change to double1 does
      // not reach a style already returned.
      __styleRoot.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
      { Property = Microsoft.Maui.Controls.Label.FontSizeProperty, Value = double1 });

      var commonStates = new Microsoft.Maui.Controls.VisualStateGroup() { Name = "CommonStates" };
      // Normal has no setters, so going back to it from Disabled removes the disabled color and
      // the themed text color from the base setter shows again.
      var normal = new Microsoft.Maui.Controls.VisualState() { Name = "Normal" };
      commonStates.States.Add(normal);
      var disabled = new Microsoft.Maui.Controls.VisualState() { Name = "Disabled" };
      var disabledLight = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"];
      var disabledDark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"];
      // Disabled labels show Gray300 in light mode and Gray600 in dark mode instead of the normal
      // text color.
      disabled.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
      {
        Property = Microsoft.Maui.Controls.Label.TextColorProperty,
        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = disabledLight, Dark = disabledDark })
      });
      commonStates.States.Add(disabled);

      var visualStateGroups = new Microsoft.Maui.Controls.VisualStateGroupList();
      visualStateGroups.Add(commonStates);
      // The state groups are set through the style, so each Label using it gets the Normal and
      // Disabled states.
      __styleRoot.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
      { Property = Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

      return __styleRoot;
    }

    internal Style xtl()
    {
      var __styleRoot = new Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));

      // Stroke is Gray200 in light mode and Gray500 in dark mode, under the same key rule as the
      // label colors.
      var strokeLight = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"];
      var strokeDark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray500"];
      __styleRoot.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
      {
        Property = Microsoft.Maui.Controls.Border.StrokeProperty,
        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = strokeLight, Dark = strokeDark })
      });

      __styleRoot.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
      {
        // The converter parses "Rectangle" into a shape; the as cast yields null instead of
        // throwing if the result is not an IShape.
        Property = Microsoft.Maui.Controls.Border.StrokeShapeProperty,
        Value = new global::Microsoft.Maui.Controls.Shapes.StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as global::Microsoft.Maui.Graphics.IShape
      });

      __styleRoot.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
      { Property = Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0d) });

      __styleRoot.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
      { Property = Microsoft.Maui.Controls.Border.StrokeThicknessProperty, Value = 1d });

      return __styleRoot;
    }
  }
}
