/*
 * Builds two styles in code, one for Border and one for Grid, with zero margin on both and colors
 * that follow the app's light or dark theme. Colors are read from the page's Resources by key, so
 * those keys must be loaded before either create method runs, or the indexer throws. Each
 * theme-aware setter gets its value from ProvideSetterValue, which runs the markup extension the
 * way the XAML loader would.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class CashCounterView : ContentPage
    {
        private Style CreateBorderStyle()
        {
            Style borderStyle = new Style(typeof(Border));

            Setter strokeSetter = new Setter { Property = Border.StrokeProperty };
            // Light and Dark both use Gray200, so the stroke color is the same in either theme.
            strokeSetter.Value = ProvideSetterValue(new AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray200"] }, strokeSetter, borderStyle);
            borderStyle.Setters.Add(strokeSetter);

            // A corner radius of 5 applies to all four corners.
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new RoundRectangle { CornerRadius = new CornerRadius(5) } });
            borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

            Setter backgroundSetter = new Setter { Property = VisualElement.BackgroundColorProperty };
            backgroundSetter.Value = ProvideSetterValue(new AppThemeBindingExtension { Light = (Color)Resources["White"], Dark = (Color)Resources["Black"] }, backgroundSetter, borderStyle);
            borderStyle.Setters.Add(backgroundSetter);

            return borderStyle;
        }

        private Style CreateGridStyle()
        {
            Style gridStyle = new Style(typeof(Grid));

            Setter backgroundSetter = new Setter { Property = VisualElement.BackgroundColorProperty };
            // Gray050 in light theme and Gray750 in dark theme.
            backgroundSetter.Value = ProvideSetterValue(new AppThemeBindingExtension { Light = (Color)Resources["Gray050"], Dark = (Color)Resources["Gray750"] }, backgroundSetter, gridStyle);
            gridStyle.Setters.Add(backgroundSetter);

            gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });

            return gridStyle;
        }

        private object ProvideSetterValue(IMarkupExtension extension, Setter setter, Style style)
        {
            XamlServiceProvider serviceProvider = new XamlServiceProvider(this);
            // The target object chain (setter, style, page) and the Setter.Value property tell the
            // extension what it is assigning to. A fresh NameScope serves as the name scope.
            SimpleValueTargetProvider valueTargetProvider = new SimpleValueTargetProvider(new object[] { setter, style, this }, typeof(Setter).GetProperty(nameof(Setter.Value)), new INameScope[] { new NameScope() }, this);
            serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);
            serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
            // Whatever the extension returns is stored as the setter's value.
            return extension.ProvideValue(serviceProvider);
        }
    }
}
