/*
 * Builds MAUI styles in code for the dimension entry view: a label style with a fixed font and
 * alignment, an image-button style whose background changes by visual state, and a smaller label
 * derived from a resource style. Theme-dependent colours come from running
 * AppThemeBindingExtension directly, with SetterValueTarget acting as the service provider so that
 * the extension sees a Setter's Value as its target.
 */
using System;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UIDimensionEntryView : ContentView
{
    private Style CreateDimensionLabelStyle(double fontSizeNormal)
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = (double)new OnIdiom<double> { Phone = fontSizeNormal, Default = fontSizeNormal }
        });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
        style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.End });
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) });
        return style;
    }

    private Style CreateIconButtonStyle()
    {
        var normal = new VisualState { Name = "Normal" };

        var disabled = new VisualState { Name = "Disabled" };
        var disabledBackground = new Setter { Property = VisualElement.BackgroundColorProperty };
        // These keys must exist in this view's Resources and hold Color values, or the lookup or
        // the cast fails when the style is built.
        SetThemeValue(disabledBackground, (Color)Resources["Gray200"], (Color)Resources["Gray600"]);
        disabled.Setters.Add(disabledBackground);

        var pressed = new VisualState { Name = "Pressed" };
        var pressedBackground = new Setter { Property = VisualElement.BackgroundColorProperty };
        // Ripple is given for both light and dark, so the pressed colour is the same in either
        // theme.
        SetThemeValue(pressedBackground, (Color)Resources["Ripple"], (Color)Resources["Ripple"]);
        pressed.Setters.Add(pressedBackground);

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(normal);
        commonStates.States.Add(disabled);
        commonStates.States.Add(pressed);

        // Normal has no setters, so leaving Disabled or Pressed falls back to the style's
        // transparent background.
        var groups = new VisualStateGroupList { commonStates };

        var style = new Style(typeof(ImageButton));
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
        style.Setters.Add(new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 });
        // Written as a double literal to match the property's double type.
        style.Setters.Add(new Setter { Property = ImageButton.BorderWidthProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });
        return style;
    }

    private Style CreateSmallFieldLabelStyle(double fontSizeSmall)
    {
        // Requires a LabelFieldStyle entry in Resources and overrides only its font size.
        var style = new Style(typeof(Label)) { BasedOn = (Style)Resources["LabelFieldStyle"] };
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeSmall });
        return style;
    }

    private static void SetThemeValue(Setter setter, Color light, Color dark)
    {
        var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
        // ProvideValue returns a binding, so the setter's colour follows the app theme instead of
        // being fixed when the style is built.
        setter.Value = ((IMarkupExtension<BindingBase>)extension).ProvideValue(new SetterValueTarget(setter));
    }

    private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
    {
        public SetterValueTarget(Setter setter)
        {
            TargetObject = setter;
        }

        public object TargetObject { get; }

        public object TargetProperty => typeof(Setter).GetProperty(nameof(Setter.Value));

        public object GetService(Type serviceType)
        {
            // Any other service request gets null.
            return serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
