/*
 * Builds one tappable application tile in code: a 140-unit square, rounded, transparent-stroked
 * Border with a press behavior, wrapping a two-row Grid that puts an image above a wrapped name
 * label. Image and Name bind to the tile's own binding context. A tap runs GotoAppCommand from the
 * nearest ancestor whose binding context is a SettingsHomeViewModel.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class SettingsHomeView : ContentPage
{
    private sealed partial class bsu
    {
        /// <summary>
        /// Every call builds new controls and returns the Border typed as object, so each item gets
        /// its own tile and callers must cast.
        /// </summary>
        internal object ahmf()
        {
            var pressBehavior = new global::SelvoLio.Behaviors.PressTouchBehavior();

            var strokeShape = new RoundRectangle
            {
                CornerRadius = new CornerRadius(10),
            };

            var tapGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };
            // The command is looked up on the ancestor view model because the tile's own context
            // is the data item; the level of 1 picks the nearest match.
            tapGesture.SetBinding(
                TapGestureRecognizer.CommandProperty,
                new Binding(
                    "GotoAppCommand",
                    source: new RelativeBindingSource(
                        RelativeBindingSourceMode.FindAncestorBindingContext,
                        typeof(global::SelvoLio.ViewModels.SettingsHomeViewModel),
                        1)));
            // Binding to "." sends the whole bound item as the parameter, telling the command
            // which tile was tapped.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var image = new Image
            {
                Margin = new Thickness(0),
                HeightRequest = 60,
                WidthRequest = 60,
            };
            Grid.SetRow(image, 0);
            // The indexer throws if the root resources lack this key, and the cast throws if the
            // entry has another type.
            var imageConverter = (global::SelvoLio.Converters.StringToImageSourceConverter)__root.Resources["StringToImageSourceConverter"];
            image.SetBinding(Image.SourceProperty, new Binding("Image", converter: imageConverter));

            var nameLabel = new Label
            {
                FontSize = double0,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
            };
            Grid.SetRow(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));

            // With zero padding, the star row gets about 140 minus 56, roughly 84 units, enough
            // for the 60-unit image.
            var grid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(new GridLength(56, GridUnitType.Absolute))),
            };
            grid.GestureRecognizers.Add(tapGesture);
            grid.Children.Add(image);
            grid.Children.Add(nameLabel);

            var border = new Border
            {
                Margin = new Thickness(10),
                Padding = new Thickness(0),
                HeightRequest = 140,
                WidthRequest = 140,
                Stroke = new SolidColorBrush(Colors.Transparent),
                StrokeShape = strokeShape,
                Content = grid,
            };
            border.Behaviors.Add(pressBehavior);

            return border;
        }
    }
}
