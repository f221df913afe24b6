/*
 * Builds Label and Border styles in code whose colors follow the app's light or dark theme,
 * reading colors and the normal font size from this view's Resources. Each themed color goes
 * through CreateThemeSetter, which wraps a light/dark color pair in the toolkit's
 * AppThemeBindingExtension. That setter then turns the pair into a binding through
 * SetterValueTarget, a minimal service provider that reports the setter as the target. The
 * Resources must already hold every named key before any of these methods run.
 */
using System;
using CommunityToolkit.Maui.Extensions;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BarCodeInputOverlayView : ContentView
{
    private Style CreateLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(CreateThemeSetter(Label.TextColorProperty, "Gray900", "White"));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        // The cast unboxes, so FontSizeNormal must be stored as a double; an int or string
        // resource throws InvalidCastException.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });

        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(CreateThemeSetter(Label.TextColorProperty, "Gray300", "Gray600"));

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // The empty Normal state sets nothing, so leaving Disabled brings back the style's base
        // theme color.
        commonStates.States.Add(new VisualState { Name = "Normal" });
        commonStates.States.Add(disabledState);

        var stateGroups = new VisualStateGroupList { commonStates };
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
        return style;
    }

    private Style CreateBorderStyle()
    {
        var style = new Style(typeof(Border));
        style.Setters.Add(CreateThemeSetter(Border.StrokeProperty, "Gray200", "Gray500"));
        // A plain Rectangle gives the border square corners.
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
        return style;
    }

    private Setter CreateThemeSetter(BindableProperty property, string lightKey, string darkKey)
    {
        var setter = new Setter { Property = property };
        var themeBinding = new AppThemeBindingExtension
        {
            Light = (Color)Resources[lightKey],
            Dark = (Color)Resources[darkKey]
        };
        // The extension is called through its interface with a target that names this setter and
        // its property, so the binding is built for a setter value.
        setter.Value = ((IMarkupExtension<BindingBase>)themeBinding).ProvideValue(new SetterValueTarget(setter));
        return setter;
    }

    private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
    {
        private readonly Setter _setter;

        public SetterValueTarget(Setter setter)
        {
            _setter = setter;
        }

        public object TargetObject => _setter;

        public object TargetProperty => _setter.Property;

        public object GetService(Type serviceType)
        {
            // Only IProvideValueTarget is answered; any other service request gets null.
            return serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
