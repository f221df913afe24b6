using Microsoft.Extensions.Localization;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Plugin.Maui.Biometric;
using System.ComponentModel.Design;
using System.Reflection.Metadata;

namespace SelvoLio.Views
{
    public partial class UIChoiceEntryView : ContentView
    {
        private object CreateShadowColor()
        {
            // The alpha of 0.2509804 is 64/255, which gives black at about 25% opacity.
            return new Color(0f, 0f, 0f, 0.2509804f);
        }

        private object CreateOutlineColor()
        {
            return Colors.Black;
        }

        private Style CreateBorderStyle()
        {
            var style = new Style(typeof(Border));

            // A missing key or a non-Color value throws when the style is built, so these
            // resources must be present in this view's resources.
            var strokeColor = (Color)Resources["Gray200"];
            style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = strokeColor });

            var shape = new RoundRectangle();
            // This gives a 5-unit radius on all four corners.
            shape.SetValue(RoundRectangle.CornerRadiusProperty, new CornerRadius(5d));
            style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = shape });

            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

            var lightBackground = (Color)Resources["White"];
            var darkBackground = (Color)Resources["Black"];
            // The theme is read once, when the style is built, so the background stays as chosen
            // then; a null Application.Current counts as the light theme.
            var isDark = Application.Current?.RequestedTheme == AppTheme.Dark;
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = isDark ? darkBackground : lightBackground });

            return style;
        }

        private Style CreateLabelStyle()
        {
            var style = new Style(typeof(Label));

            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            // The resource must be stored as a double, because unboxing an int or any other type
            // here throws InvalidCastException.
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            // Captions sit at the bottom of their cell, next to the field below them.
            style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.End });
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 0d) });

            return style;
        }

        private Style CreateGridStyle()
        {
            var style = new Style(typeof(Grid));

            // Zero margin, padding and spacing let the layout be set only by the child views.
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
            style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });

            return style;
        }
    }
}
