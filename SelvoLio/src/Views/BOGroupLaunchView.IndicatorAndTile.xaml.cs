/*
 * Builds in code a theme-aware ActivityIndicator style and the view for one group tile: a rounded
 * border around a grid with an image column and a two-row text column. Colors and the image
 * converter are read from __root's resource dictionary by key, so those keys must exist when these
 * methods run, or the lookup or cast throws. The tile's image and labels bind to the item in its
 * own binding context. The tap command comes from the nearest ancestor whose binding context is a
 * BOGroupLaunchViewModel.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class BOGroupLaunchView : ContentPage
{
    private sealed partial class bks
    {
        internal Style CreateActivityIndicatorStyle()
        {
            var style = new Style(typeof(ActivityIndicator));
            // The indicator color follows the app theme, using the Primary resource in light mode
            // and White in dark mode.
            style.Setters.Add(new Setter
            {
                Property = ActivityIndicator.ColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Primary"],
                    Dark = (Color)__root.Resources["White"]
                })
            });
            return style;
        }

        internal object CreateGroupTemplateContent()
        {
            // The fixed 80-unit height with zero padding fits the 72-unit image with a little room
            // above and below.
            var border = new Border
            {
                Margin = new Thickness(10, 10, 0, 0),
                Padding = new Thickness(0),
                HeightRequest = 80,
                Stroke = Brush.Transparent,
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) }
            };

            // The first column is fixed at 80 units for the image, and the star column takes the
            // remaining width for the text.
            var tileGrid = new Grid
            {
                Margin = new Thickness(10, 0, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(80, GridUnitType.Absolute)),
                    new ColumnDefinition(GridLength.Star)
                }
            };
            tileGrid.Behaviors.Add(new PressTouchBehavior());

            var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Ancestor level 1 picks the nearest ancestor binding context of type
            // BOGroupLaunchViewModel, because the tile's own binding context is the item, not the
            // page's view model.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding
            {
                Path = "GotoAppCommand",
                Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BOGroupLaunchViewModel), 1)
            });
            // The "." path passes the tapped item itself to GotoAppCommand.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            tileGrid.GestureRecognizers.Add(tapGestureRecognizer);

            var image = new Image
            {
                Margin = new Thickness(0),
                HeightRequest = 72,
                WidthRequest = 72
            };
            // The image sets no column, so it stays in column 0, the 80-unit column.
            Grid.SetRow(image, 0);
            image.SetBinding(Image.SourceProperty, new Binding
            {
                Path = "Image",
                Converter = (StringToImageSourceConverter)__root.Resources["StringToImageSourceConverter"]
            });
            tileGrid.Children.Add(image);

            var textGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star)
                }
            };
            Grid.SetColumn(textGrid, 1);

            // The name is bottom-aligned in the top row and the description is top-aligned in the
            // bottom row, so the two meet at the tile's vertical middle. A long name is cut at the
            // end, while the description wraps.
            var nameLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                Padding = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                FontSize = double0,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            textGrid.Children.Add(nameLabel);

            var descriptionLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                Padding = new Thickness(0),
                FontSize = double1,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(descriptionLabel, 1);
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
            textGrid.Children.Add(descriptionLabel);

            tileGrid.Children.Add(textGrid);
            // The border is the root of the returned view, with the grid as its only content.
            border.Content = tileGrid;
            return border;
        }
    }
}
