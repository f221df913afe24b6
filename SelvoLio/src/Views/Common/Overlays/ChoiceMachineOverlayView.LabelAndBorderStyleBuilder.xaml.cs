/*
 * Builds two MAUI styles in code, one for labels and one for borders, each as a fresh Style object
 * on every call. Colors are looked up by key in the resource dictionary of __root and wrapped in
 * app-theme bindings, so the control switches between the light and dark color when the app theme
 * changes. The label style also carries a visual state group, so disabled labels take a different
 * text color. Resources must already be loaded into __root before either method runs.
 */
namespace SelvoLio.Views.Common.Overlays;

public partial class ChoiceMachineOverlayView
{
    private sealed partial class cqn
    {
        internal global::Microsoft.Maui.Controls.Style apgw()
        {
            // The resource values are cast straight to Color, so a key missing from the dictionary
            // or a non-Color value under that key makes the call throw rather than fall back.
            global::Microsoft.Maui.Graphics.Color color4 = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"];
            global::Microsoft.Maui.Graphics.Color color5 = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"];
            // Light theme uses Gray900 and dark theme uses White; the binding picks between them
            // from the current theme rather than fixing one color.
            global::Microsoft.Maui.Controls.BindingBase appTheme1 = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = color4,
                Dark = color5
            });
            global::Microsoft.Maui.Controls.Setter setter29 = new()
            {
                Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                Value = appTheme1
            };
            string text1 = "OpenSansRegular";
            global::Microsoft.Maui.Controls.Setter setter30 = new()
            {
                Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                Value = text1
            };
            global::Microsoft.Maui.Controls.Setter setter31 = new()
            {
                Property = global::Microsoft.Maui.Controls.Label.PaddingProperty,
                Value = new global::Microsoft.Maui.Thickness(0d)
            };
            global::Microsoft.Maui.Controls.Setter setter32 = new()
            {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0d)
            };
            // The font size is copied from double3 at the moment the style is built, so a later
            // change to double3 does not reach styles already returned.
            double double1 = double3;
            global::Microsoft.Maui.Controls.Setter setter33 = new()
            {
                Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                Value = double1
            };
            // This second theme pair, Gray300 in light and Gray600 in dark, is used only by the
            // Disabled state below, not by the base style.
            global::Microsoft.Maui.Graphics.Color color6 = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"];
            global::Microsoft.Maui.Graphics.Color color7 = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"];
            global::Microsoft.Maui.Controls.BindingBase appTheme2 = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = color6,
                Dark = color7
            });
            global::Microsoft.Maui.Controls.Setter setter34 = new()
            {
                Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                Value = appTheme2
            };
            global::Microsoft.Maui.Controls.VisualState visualState6 = new()
            {
                Name = "Disabled"
            };
            visualState6.Setters.Add(setter34);
            // Normal holds no setters, so leaving Disabled removes the override and the base
            // TextColor setter applies again.
            global::Microsoft.Maui.Controls.VisualState visualState7 = new()
            {
                Name = "Normal"
            };
            // CommonStates is the group name the visual state manager uses for the Normal and
            // Disabled states it sets on enabled and disabled controls.
            global::Microsoft.Maui.Controls.VisualStateGroup visualStateGroup2 = new()
            {
                Name = "CommonStates"
            };
            visualStateGroup2.States.Add(visualState7);
            visualStateGroup2.States.Add(visualState6);
            global::Microsoft.Maui.Controls.VisualStateGroupList visualStateGroupList2 = new();
            visualStateGroupList2.Add(visualStateGroup2);
            global::Microsoft.Maui.Controls.Setter setter35 = new()
            {
                Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroupList2
            };
            // The style targets Label and is not marked to apply to derived types, so it is meant
            // to be assigned explicitly or keyed rather than picked up by subclasses.
            global::Microsoft.Maui.Controls.Style style5 = new(typeof(global::Microsoft.Maui.Controls.Label));
            style5.Setters.Add(setter29);
            style5.Setters.Add(setter30);
            style5.Setters.Add(setter31);
            style5.Setters.Add(setter32);
            style5.Setters.Add(setter33);
            style5.Setters.Add(setter35);
            return style5;
        }

        /// <summary>
        /// Border style with a theme-aware stroke: Gray200 in light and Gray500 in dark.
        /// </summary>
        internal global::Microsoft.Maui.Controls.Style apgx()
        {
            global::Microsoft.Maui.Graphics.Color color61 = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"];
            global::Microsoft.Maui.Graphics.Color color62 = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray500"];
            global::Microsoft.Maui.Controls.BindingBase appTheme3 = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = color61,
                Dark = color62
            });
            global::Microsoft.Maui.Controls.Setter setter52 = new()
            {
                Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
                Value = appTheme3
            };
            // The shape comes from the XAML string converter; if the result is not an IShape, the
            // as cast leaves the setter value null.
            global::Microsoft.Maui.Controls.Setter setter53 = new()
            {
                Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
                Value = new global::Microsoft.Maui.Controls.Shapes.StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as global::Microsoft.Maui.Graphics.IShape
            };
            global::Microsoft.Maui.Controls.Setter setter54 = new()
            {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0d)
            };
            // A 1-unit stroke with zero margin keeps the border flush with its neighbours.
            global::Microsoft.Maui.Controls.Setter setter55 = new()
            {
                Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
                Value = 1d
            };
            global::Microsoft.Maui.Controls.Style style6 = new(typeof(global::Microsoft.Maui.Controls.Border));
            style6.Setters.Add(setter52);
            style6.Setters.Add(setter53);
            style6.Setters.Add(setter54);
            style6.Setters.Add(setter55);
            return style6;
        }
    }
}
