using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views {

    public partial class DeviceDiagnosticsView {

        private sealed partial class ResourceBuilder {

            internal object CreateButtonStyle() {
                Style style = new Style(typeof(Button));
                style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Microsoft.Maui.Thickness(2d) });
                style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Microsoft.Maui.Thickness(0d) });
                style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
                style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });
                style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = (Color)__root.Resources["Gray200"] });
                style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });

                VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

                VisualState normal = new VisualState { Name = "Normal" };
                commonStates.States.Add(normal);

                VisualState disabled = new VisualState { Name = "Disabled" };
                disabled.Setters.Add(new Setter {
                    Property = Button.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)__root.Resources["Gray950"],
                        Dark = (Color)__root.Resources["Gray200"]
                    })
                });
                disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
                commonStates.States.Add(disabled);

                VisualState pressed = new VisualState { Name = "Pressed" };
                pressed.Setters.Add(new Setter {
                    Property = Button.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)__root.Resources["Gray950"],
                        Dark = (Color)__root.Resources["Gray200"]
                    })
                });
                pressed.Setters.Add(new Setter {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)__root.Resources["Ripple"],
                        Dark = (Color)__root.Resources["Ripple"]
                    })
                });
                commonStates.States.Add(pressed);

                VisualStateGroupList visualStateGroups = new VisualStateGroupList();
                visualStateGroups.Add(commonStates);
                style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

                return style;
            }
        }
    }
}
