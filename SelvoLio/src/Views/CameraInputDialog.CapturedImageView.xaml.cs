/*
 * Builds, in code, an 84-by-84 thumbnail for a captured image: a rounded, white-bordered frame
 * holding the image, with a small round button over its top-right corner. Both children share one
 * grid cell, so the button draws above the border because it is added after it. The binding
 * context supplies the image source and the button's command.
 */
#nullable enable
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class CameraInputDialog : ContentPage
    {
        private View CreateCapturedImageView()
        {
            var grid = new Grid
            {
                HeightRequest = 84d,
                WidthRequest = 84d
            };

            var image = new Image
            {
                Aspect = Aspect.AspectFill
            };
            // OneTime reads Image once, when the binding context is set, so later changes to that
            // property do not update the thumbnail.
            image.SetBinding(Image.SourceProperty, new Binding("Image", BindingMode.OneTime));

            var border = new Border
            {
                Padding = new Thickness(0d),
                BackgroundColor = new Color(0.13333334f, 0.13333334f, 0.13333334f, 1f),
                Stroke = new SolidColorBrush(Colors.White),
                StrokeThickness = 2d,
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10d) },
                Content = image
            };
            grid.Children.Add(border);

            var removeButton = new Button
            {
                Margin = new Thickness(0d, 2d, 2d, 0d),
                Padding = new Thickness(0d),
                BackgroundColor = (Color)Resources["CameraScrim"],
                BorderWidth = 0d,
                CornerRadius = 15,
                HeightRequest = 30d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 30d,
                ImageSource = new FontImageSource
                {
                    FontFamily = "MaterialIcons",
                    Glyph = "\uE5CD",
                    Size = 18d,
                    Color = Colors.White
                }
            };
            removeButton.SetBinding(Button.CommandProperty, new Binding("RemoveCommand", BindingMode.OneTime));
            // The path "." binds to the whole binding context, so RemoveCommand receives the same
            // item whose Image this thumbnail shows.
            removeButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            grid.Children.Add(removeButton);

            return grid;
        }
    }
}
