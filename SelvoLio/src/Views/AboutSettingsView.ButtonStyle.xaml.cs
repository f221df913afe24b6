/*
 * Builds a Button style for this page whose colors follow the light or dark app theme.
 * CreateButtonStyle sets the base text, background, font, corner and spacing values, then attaches
 * a CommonStates group that overrides colors for Disabled and Pressed. Every color goes through
 * ThemeColor, which pairs two keys from this page's Resources. Those keys, and FontSizeNormal,
 * must be present before the style is built.
 */
#nullable disable
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class AboutSettingsView : ContentPage
{
  private Style CreateButtonStyle()
  {
    Style style = new Style(typeof (Button));
    style.Setters.Add(new Setter() { Property = Button.TextColorProperty, Value = this.ThemeColor("Black", "White") });
    style.Setters.Add(new Setter() { Property = VisualElement.BackgroundColorProperty, Value = this.ThemeColor("Gray100", "Gray600") });
    style.Setters.Add(new Setter() { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
    // The font size is taken from the page resource as it stands, without conversion.
    style.Setters.Add(new Setter() { Property = Button.FontSizeProperty, Value = this.Resources["FontSizeNormal"] });
    style.Setters.Add(new Setter() { Property = Button.CornerRadiusProperty, Value = 8 });
    style.Setters.Add(new Setter() { Property = Button.PaddingProperty, Value = new Thickness(10.0) });
    style.Setters.Add(new Setter() { Property = View.MarginProperty, Value = new Thickness(0.0) });

    // Normal has no setters, so entering it drops the Disabled or Pressed overrides and the base
    // setters above apply again.
    VisualState normal = new VisualState() { Name = "Normal" };

    VisualState disabled = new VisualState() { Name = "Disabled" };
    disabled.Setters.Add(new Setter() { Property = Button.TextColorProperty, Value = this.ThemeColor("Gray400", "Gray200") });
    disabled.Setters.Add(new Setter() { Property = VisualElement.BackgroundColorProperty, Value = this.ThemeColor("Gray200", "Gray600") });

    VisualState pressed = new VisualState() { Name = "Pressed" };
    pressed.Setters.Add(new Setter() { Property = Button.TextColorProperty, Value = this.ThemeColor("Gray950", "Gray200") });
    // The same key is used for both themes, so the pressed background is identical in light and
    // dark.
    pressed.Setters.Add(new Setter() { Property = VisualElement.BackgroundColorProperty, Value = this.ThemeColor("Ripple", "Ripple") });

    VisualStateGroup commonStates = new VisualStateGroup() { Name = "CommonStates" };
    commonStates.States.Add(normal);
    commonStates.States.Add(disabled);
    commonStates.States.Add(pressed);

    VisualStateGroupList groups = new VisualStateGroupList();
    groups.Add(commonStates);
    // A Style has no direct slot for state groups, so they are attached through a setter on the
    // VisualStateGroups attached property.
    style.Setters.Add(new Setter() { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });
    return style;
  }

  private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey)
  {
    // Both colors are read from Resources when this is called, and each cast assumes the key holds
    // a Color.
    return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
      Light = (Color)this.Resources[lightKey],
      Dark = (Color)this.Resources[darkKey]
    });
  }
}
