/*
 * Builds three MAUI styles in code for the keyboard overlay's keys: one for Button, one for Label
 * and one for Border. Each method reads named colour or style entries from __root.Resources, so
 * each key used must be present there and hold the type it is cast to, or the call fails. The
 * methods share no state besides __root and can run in any order, and each call returns a new
 * Style.
 */
#nullable disable
namespace SelvoLio.Views
{
    public partial class KeyboardOverlayView : global::Microsoft.Maui.Controls.ContentView
    {
        private sealed partial class bnt
        {
            internal global::Microsoft.Maui.Controls.Style CreateKeyButtonStyle()
            {
                global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));
                // The key button inherits KeyboardButtonStyle, and the setters below override any
                // setter for the same property in it. The base is read once here, so replacing
                // that resource later does not change styles already built.
                style.BasedOn = (global::Microsoft.Maui.Controls.Style)__root.Resources["KeyboardButtonStyle"];
                // This binding resolves against each button's BindingContext, which must expose
                // ColorPalette with a Surface member. Because it is OneTime, a palette change
                // after the context is set does not repaint the button.
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                    Value = new global::Microsoft.Maui.Controls.Binding("ColorPalette.Surface", global::Microsoft.Maui.Controls.BindingMode.OneTime)
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                    Value = new global::Microsoft.Maui.Controls.Binding("ColorPalette.OnSurface", global::Microsoft.Maui.Controls.BindingMode.OneTime)
                });
                // A fixed 44-unit height keeps every key row the same height, whatever the base
                // style sets.
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty,
                    Value = 44d
                });
                return style;
            }

            internal global::Microsoft.Maui.Controls.Style CreateKeyLabelStyle()
            {
                global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));

                // Both colours are read now, and the theme binding chooses between them. For
                // example, in dark theme the label text takes the White resource.
                global::Microsoft.Maui.Graphics.Color textLight = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"];
                global::Microsoft.Maui.Graphics.Color textDark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"];
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = textLight, Dark = textDark })
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                    Value = "OpenSansRegular"
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.PaddingProperty,
                    Value = new global::Microsoft.Maui.Thickness(0d)
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0d)
                });
                // The size comes from double2 as it stands when this method runs, so a later
                // change to double2 does not reach styles already built.
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                    Value = double2
                });

                // The group and state names must be CommonStates, Normal and Disabled, because the
                // VisualStateManager switches a label between these states by name when IsEnabled
                // changes. Normal has no setters, so when a label leaves Disabled it returns to
                // the theme text colour set above.
                global::Microsoft.Maui.Controls.VisualStateGroup commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup { Name = "CommonStates" };
                global::Microsoft.Maui.Controls.VisualState normal = new global::Microsoft.Maui.Controls.VisualState { Name = "Normal" };
                commonStates.States.Add(normal);
                global::Microsoft.Maui.Controls.VisualState disabled = new global::Microsoft.Maui.Controls.VisualState { Name = "Disabled" };
                // The disabled colours are paired by theme, like the normal text colours. A
                // disabled key is drawn in Gray300 in light theme and in Gray600 in dark theme.
                global::Microsoft.Maui.Graphics.Color disabledLight = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"];
                global::Microsoft.Maui.Graphics.Color disabledDark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"];
                disabled.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = disabledLight, Dark = disabledDark })
                });
                commonStates.States.Add(disabled);

                // The state groups are attached through a style setter, so every label that uses
                // this style gets the Disabled colour change without any markup of its own.
                global::Microsoft.Maui.Controls.VisualStateGroupList groups = new global::Microsoft.Maui.Controls.VisualStateGroupList();
                groups.Add(commonStates);
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                    Value = groups
                });
                return style;
            }

            internal global::Microsoft.Maui.Controls.Style CreateKeyBorderStyle()
            {
                // The key border uses a 1-unit stroke on a plain Rectangle shape, so its corners
                // are square, and it has zero margin. With no margin, neighbouring keys touch.
                global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));

                // The stroke is a lighter grey in light theme (Gray200) and a darker grey in dark
                // theme (Gray500). The theme binding switches between them when the app theme
                // changes.
                global::Microsoft.Maui.Graphics.Color strokeLight = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"];
                global::Microsoft.Maui.Graphics.Color strokeDark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray500"];
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = strokeLight, Dark = strokeDark })
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
                    Value = new global::Microsoft.Maui.Controls.Shapes.Rectangle()
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0d)
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
                    Value = 1d
                });
                return style;
            }
        }
    }
}
