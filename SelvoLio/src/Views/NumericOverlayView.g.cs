#pragma warning disable
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class NumericOverlayView : global::Microsoft.Maui.Controls.ContentView
{
    private sealed partial class ResourceBuilder
    {
        internal Style CreateButtonStyle()
        {
            var style = new Style(typeof(Button));

            style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Black", "White") });
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
            style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
            style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = double1 });
            style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
            style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Microsoft.Maui.Thickness(10d) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Microsoft.Maui.Thickness(0d) });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };

            var normal = new VisualState { Name = "Normal" };
            commonStates.States.Add(normal);

            var disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
            disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
            commonStates.States.Add(disabled);

            var pressed = new VisualState { Name = "Pressed" };
            pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
            pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
            commonStates.States.Add(pressed);

            var visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

            return style;
        }

        private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey)
        {
            var light = (Color)__root.Resources[lightKey];
            var dark = (Color)__root.Resources[darkKey];
            return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
        }
    }
}
#pragma warning restore
