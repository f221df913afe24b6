using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class MainView
    {
        private sealed partial class StyleBuilder
        {
            internal Style CreateLabelStyle()
            {
                var style = new Style(typeof(Label));

                var textColor = new AppThemeBinding
                {
                    Light = (Color)__root.Resources["Gray900"],
                    Dark = (Color)__root.Resources["White"],
                };
                style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = textColor });
                style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
                style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = double0 });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(new VisualState { Name = "Normal" });

                var disabledState = new VisualState { Name = "Disabled" };
                var disabledTextColor = new AppThemeBinding
                {
                    Light = (Color)__root.Resources["Gray300"],
                    Dark = (Color)__root.Resources["Gray600"],
                };
                disabledState.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = disabledTextColor });
                commonStates.States.Add(disabledState);

                var stateGroups = new VisualStateGroupList();
                stateGroups.Add(commonStates);
                style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

                return style;
            }

            internal Style CreatePageStyle()
            {
                var style = new Style(typeof(Page));
                style.ApplyToDerivedTypes = true;

                style.Setters.Add(new Setter
                {
                    Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
                    Value = false,
                });
                style.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });

                var backgroundColor = new AppThemeBinding
                {
                    Light = (Color)__root.Resources["White"],
                    Dark = (Color)__root.Resources["Black"],
                };
                style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = backgroundColor });

                return style;
            }

            internal Style CreateBorderStyle()
            {
                var style = new Style(typeof(Border));

                var strokeColor = new AppThemeBinding
                {
                    Light = (Color)__root.Resources["Gray200"],
                    Dark = (Color)__root.Resources["Gray500"],
                };
                style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = strokeColor });
                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeShapeProperty,
                    Value = new StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as IShape,
                });
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
                style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

                return style;
            }
        }
    }
}
