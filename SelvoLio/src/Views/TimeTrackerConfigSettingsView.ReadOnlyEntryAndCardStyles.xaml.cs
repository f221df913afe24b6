/*
 * Builds two page styles in code: a non-interactive Entry style layered on the page's
 * "EntryFieldStyle", and a rounded card style for Border. Theme-dependent colours come from
 * CreateThemeSetter, which turns a light/dark pair into an app-theme binding. It runs the markup
 * extension against SetterValueTarget, a minimal service provider naming the setter as its target.
 * Every colour and base style is read from the page's Resources, so those keys must exist before
 * either builder runs.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackerConfigSettingsView : ContentPage
{
    private Style CreateReadOnlyEntryStyle()
    {
        var style = new Style(typeof(Entry))
        {
            BasedOn = (Style)Resources["EntryFieldStyle"]
        };

        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) });
        style.Setters.Add(new Setter { Property = InputView.IsReadOnlyProperty, Value = true });
        style.Setters.Add(new Setter { Property = VisualElement.InputTransparentProperty, Value = true });
        // Enabled only on Android and WinUI; on other platforms the Entry is disabled and enters
        // the "Disabled" state below.
        style.Setters.Add(new Setter
        {
            Property = VisualElement.IsEnabledProperty,
            Value = DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.WinUI
        });

        // The group and state names must match what the Visual State Manager looks for; the empty
        // "Normal" state keeps the style's own values.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(CreateThemeSetter(Entry.TextColorProperty, (Color)Resources["Black"], (Color)Resources["White"]));
        commonStates.States.Add(disabled);

        var groups = new VisualStateGroupList { commonStates };
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }

    private Style CreateCardBorderStyle()
    {
        var style = new Style(typeof(Border));

        style.Setters.Add(CreateThemeSetter(Border.StrokeProperty, (Color)Resources["Gray200"], (Color)Resources["Gray200"]));

        var shape = new RoundRectangle();
        // One value rounds all four corners by 8.
        shape.SetValue(RoundRectangle.CornerRadiusProperty, new CornerRadius(8));
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = shape });

        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
        style.Setters.Add(CreateThemeSetter(VisualElement.BackgroundColorProperty, (Color)Resources["White"], (Color)Resources["Gray900"]));

        return style;
    }

    private static Setter CreateThemeSetter(BindableProperty property, object light, object dark)
    {
        var setter = new Setter { Property = property };
        var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
        // The extension asks its provider for IProvideValueTarget, so the setter is passed in as
        // the target.
        setter.Value = ((IMarkupExtension<BindingBase>)extension).ProvideValue(new SetterValueTarget(setter));
        return setter;
    }

    private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
    {
        public SetterValueTarget(Setter setter)
        {
            TargetObject = setter;
        }

        public object TargetObject { get; }

        /// <summary>
        /// Reports Setter.Value as reflection PropertyInfo, the property being assigned.
        /// </summary>
        public object TargetProperty => typeof(Setter).GetProperty(nameof(Setter.Value));

        public object GetService(Type serviceType)
        {
            // Any other requested service yields null.
            return serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
