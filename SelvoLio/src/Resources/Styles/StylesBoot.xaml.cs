/*
 * Builds a resource dictionary of implicit and keyed styles for buttons, labels, borders, box
 * views, grids and activity indicators, each registered through a factory. Setters fetch values by
 * key through LookupResource, turn light and dark key pairs into theme-dependent values with
 * ThemeResource, choose font sizes per device with OnIdiom, and give header buttons glyph icons
 * through HeaderIcon. HeaderSettingsButtonStyle and HeaderPowerButtonStyle inherit from
 * HeaderButtonStyle by key.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Resources.Styles {
    public partial class StylesBootDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {
        /// <summary>
        /// DefaultFontFamily and TitleFontFamily are stored before the style factories that look
        /// them up.
        /// </summary>
        private void InitializeComponent() {
            string OpenSansRegular = "OpenSansRegular";
            string NunitoRegular = "NunitoRegular";
            var __root = this;

            __root["DefaultFontFamily"] = OpenSansRegular;
            __root["TitleFontFamily"] = NunitoRegular;

            __root.AddFactory(typeof(Microsoft.Maui.Controls.ActivityIndicator), () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.ActivityIndicator)) {
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.ActivityIndicator.ColorProperty, Value = ThemeResource("Primary", "White") }
              }
            }, true);

            __root.AddFactory(typeof(Microsoft.Maui.Controls.Border), () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border)) {
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Border.StrokeProperty, Value = ThemeResource("Gray200", "Gray500") },
                new Microsoft.Maui.Controls.Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as global::Microsoft.Maui.Graphics.IShape },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0D) },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty, Value = 1D }
              }
            }, true);

            __root.AddFactory(typeof(Microsoft.Maui.Controls.BoxView), () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.BoxView)) {
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.BoxView.ColorProperty, Value = ThemeResource("Gray950", "Gray200") }
              }
            }, true);

            __root.AddFactory("BoxViewLineStyle", () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.BoxView)) {
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = VisualElement.HeightRequestProperty, Value = 1D },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.BoxView.ColorProperty, Value = ThemeResource("Gray200", "Gray200") }
              }
            }, true);

            __root.AddFactory(typeof(Microsoft.Maui.Controls.Button), () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button)) {
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = ThemeResource("Black", "White") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = ThemeResource("Gray100", "Gray600") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.FontFamilyProperty, Value = LookupResource("DefaultFontFamily") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.FontSizeProperty, Value = LookupResource("FontSizeNormal") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.CornerRadiusProperty, Value = 8 },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(10D) },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0D) },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = new global::Microsoft.Maui.Controls.VisualStateGroupList {
                  new VisualStateGroup {
                    Name = "CommonStates",
                    States = {
                      new global::Microsoft.Maui.Controls.VisualState { Name = "Normal" },
                      new global::Microsoft.Maui.Controls.VisualState { Name = "Disabled", Setters = {
                        new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = ThemeResource("Gray400", "Gray200") },
                        new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = ThemeResource("Gray200", "Gray600") }
                      } },
                      new global::Microsoft.Maui.Controls.VisualState { Name = "Pressed", Setters = {
                        new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = ThemeResource("Gray950", "Gray200") },
                        new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = ThemeResource("Ripple", "Ripple") }
                      } }
                    }
                  }
                } }
              }
            }, true);

            __root.AddFactory("HeaderButtonStyle", () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button)) {
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.BorderWidthProperty, Value = 0D },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(2D) },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(0D) },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.BorderColorProperty, Value = LookupResource("Gray200") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = ThemeResource("Gray025", "Gray600") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = new global::Microsoft.Maui.Controls.VisualStateGroupList {
                  new VisualStateGroup {
                    Name = "CommonStates",
                    States = {
                      new global::Microsoft.Maui.Controls.VisualState { Name = "Normal" },
                      new global::Microsoft.Maui.Controls.VisualState { Name = "Disabled", Setters = {
                        new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = ThemeResource("Gray950", "Gray200") },
                        new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = ThemeResource("Gray200", "Gray600") }
                      } },
                      new global::Microsoft.Maui.Controls.VisualState { Name = "Pressed", Setters = {
                        new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = ThemeResource("Gray950", "Gray200") },
                        new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = ThemeResource("Ripple", "Ripple") }
                      } }
                    }
                  }
                } }
              }
            }, true);

            __root.AddFactory("HeaderSettingsButtonStyle", () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button)) {
              BaseResourceKey = "HeaderButtonStyle",
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.ImageSourceProperty, Value = HeaderIcon("IconSettings") }
              }
            }, true);

            __root.AddFactory("HeaderPowerButtonStyle", () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button)) {
              BaseResourceKey = "HeaderButtonStyle",
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.ImageSourceProperty, Value = HeaderIcon("IconPower") }
              }
            }, true);

            __root.AddFactory("LabelMenuOption", () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label)) {
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty, Value = LookupResource("DefaultFontFamily") },
                new Microsoft.Maui.Controls.Setter { Property = Grid.RowProperty, Value = 0 },
                new Microsoft.Maui.Controls.Setter { Property = Grid.ColumnProperty, Value = 1 },
                new Microsoft.Maui.Controls.Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                new Microsoft.Maui.Controls.Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty, Value = OnIdiom(LookupResource("FontSizeMedium"), LookupResource("FontSizeNormal"), null) }
              }
            }, true);

            __root.AddFactory(typeof(Microsoft.Maui.Controls.Label), () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label)) {
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = ThemeResource("Gray900", "White") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty, Value = LookupResource("DefaultFontFamily") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(0D) },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0D) },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty, Value = LookupResource("FontSizeNormal") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = new global::Microsoft.Maui.Controls.VisualStateGroupList {
                  new VisualStateGroup {
                    Name = "CommonStates",
                    States = {
                      new global::Microsoft.Maui.Controls.VisualState { Name = "Normal" },
                      new global::Microsoft.Maui.Controls.VisualState { Name = "Disabled", Setters = {
                        new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = ThemeResource("Gray300", "Gray600") }
                      } }
                    }
                  }
                } }
              }
            }, true);

            __root.AddFactory("LabelViewModelNameStyle", () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label)) {
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty, Value = LookupResource("DefaultFontFamily") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, Value = global::Microsoft.Maui.Controls.LayoutOptions.Center },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = ThemeResource("Gray900", "White") }
              }
            }, true);

            __root.AddFactory("LabelTitleStyle", () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label)) {
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty, Value = LookupResource("TitleFontFamily") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.TextColorProperty, Value = ThemeResource("Gray900", "White") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty, Value = FontAttributes.Bold },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty, Value = OnIdiom(LookupResource("FontSizeLarge"), LookupResource("FontSizeMedium"), LookupResource("FontSizeLarge")) }
              }
            }, true);

            __root.AddFactory("HeaderGridStyle", () =>
            new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid)) {
              Setters = {
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = ThemeResource("Gray025", "Gray600") },
                new Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0D) },
                new Microsoft.Maui.Controls.Setter { Property = Layout.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(0D) }
              }
            }, true);
        }

        /// <summary>
        /// Checks this dictionary first, then the application's resources; a key missing from both
        /// throws, so every style using it fails when first built.
        /// </summary>
        private object LookupResource(string key) {
            if (TryGetValue(key, out var value))
                return value;
            // The null check lets lookups run when no Application exists, in which case only this
            // dictionary is searched.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new XamlParseException($"StaticResource not found for key {key}");
        }

        /// <summary>
        /// Both keys are resolved eagerly, so a missing dark key throws even in light mode.
        /// </summary>
        private BindingBase ThemeResource(string lightKey, string darkKey) {
            var light = LookupResource(lightKey);
            var dark = LookupResource(darkKey);
            return AppThemeValue.Binding(light, dark);
        }

        private FontImageSource HeaderIcon(string glyphKey) {
            // Each call builds a separate icon, so the two header styles never share one
            // FontImageSource.
            var icon = new FontImageSource { FontFamily = "MaterialIcons" };
            icon.SetValue(FontImageSource.GlyphProperty, LookupResource(glyphKey));
            icon.SetValue(FontImageSource.SizeProperty, 36D);
            // The icon color is fixed to black or white by theme and does not come from this
            // dictionary's color keys.
            icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);
            return icon;
        }

        /// <summary>
        /// Picks the value for the current device: phone or tablet value when given, else the
        /// default. A null phone or tablet argument means "use the default", so LabelMenuOption's
        /// null tablet falls back to FontSizeMedium.
        /// </summary>
        private static object OnIdiom(object defaultValue, object phone, object tablet) {
            // Example: LabelTitleStyle passes (FontSizeLarge, FontSizeMedium, FontSizeLarge), so a
            // phone gets FontSizeMedium and a tablet or desktop gets FontSizeLarge.
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
                return phone ?? defaultValue;
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                return tablet ?? defaultValue;
            return defaultValue;
        }
    }
}
