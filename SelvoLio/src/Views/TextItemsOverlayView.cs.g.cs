namespace SelvoLio.Views
{
    public partial class TextItemsOverlayView : global::Microsoft.Maui.Controls.ContentView
    {
        private sealed partial class StyleBuilder
        {
            internal global::Microsoft.Maui.Controls.Style CreateLabelStyle()
            {
                var root = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));

                root.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"],
                        Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"]
                    })
                });
                root.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                    Value = "OpenSansRegular"
                });
                root.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.PaddingProperty,
                    Value = new global::Microsoft.Maui.Thickness(0)
                });
                root.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0)
                });
                root.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                    Value = double0
                });

                var commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(new global::Microsoft.Maui.Controls.VisualState { Name = "Normal" });
                var disabled = new global::Microsoft.Maui.Controls.VisualState { Name = "Disabled" };
                disabled.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"],
                        Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"]
                    })
                });
                commonStates.States.Add(disabled);

                var groups = new global::Microsoft.Maui.Controls.VisualStateGroupList();
                groups.Add(commonStates);
                root.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                    Value = groups
                });

                return root;
            }

            internal global::Microsoft.Maui.Controls.Style CreateBorderStyle()
            {
                var root = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));

                root.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"],
                        Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray500"]
                    })
                });
                root.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
                    Value = new global::Microsoft.Maui.Controls.Shapes.StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as global::Microsoft.Maui.Graphics.IShape
                });
                root.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0)
                });
                root.Setters.Add(new global::Microsoft.Maui.Controls.Setter
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
                    Value = 1d
                });

                return root;
            }
        }
    }
}
