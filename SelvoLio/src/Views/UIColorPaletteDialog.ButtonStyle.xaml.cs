/*
 * Builds a Button style in code, with base setters for colors, font, corner radius, padding and
 * margin, plus Disabled and Pressed visual states that override text and background colors. Each
 * color comes from ThemeColor, which reads a light and a dark Color from the resources of __root
 * and wraps the pair so the value follows the app theme.
 */
namespace SelvoLio.Views
{
  using Microsoft.Maui;
  using Microsoft.Maui.Controls;
  using Microsoft.Maui.Graphics;

  public partial class UIColorPaletteDialog : global::Microsoft.Maui.Controls.ContentPage
  {
    private sealed partial class ButtonStyleFactory
    {
      internal Style CreateButtonStyle()
      {
        Style style = new Style(typeof(Button));

        style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Black", "White") });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
        style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = normalFontSize });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

        // The VisualStateManager matches group and state names as strings, so "CommonStates",
        // "Normal", "Disabled" and "Pressed" must keep this spelling to take effect.
        VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

        // Normal has no setters, so returning to it drops the Disabled or Pressed overrides and
        // the base setters apply again.
        VisualState normal = new VisualState { Name = "Normal" };
        commonStates.States.Add(normal);

        VisualState disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
        commonStates.States.Add(disabled);

        VisualState pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
        // Both keys are the same, so the pressed background stays the same in light and dark
        // theme.
        pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
        commonStates.States.Add(pressed);

        VisualStateGroupList visualStateGroups = new VisualStateGroupList();
        visualStateGroups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

        return style;
      }

      /// <summary>
      /// Both keys are read when the style is built: the indexer throws if a key is missing, and
      /// the cast throws if the resource is not a Color.
      /// </summary>
      private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey)
      {
        Color light = (Color)((VisualElement)__root).Resources[lightKey];
        Color dark = (Color)((VisualElement)__root).Resources[darkKey];
        return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
      }
    }
  }
}
