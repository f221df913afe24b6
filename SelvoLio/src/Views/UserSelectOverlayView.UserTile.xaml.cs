/*
 * Builds in code one rounded tile for a user entry in the overlay, with an image above a bold
 * login label. Per-user values (image name, login) bind to the tile's own binding context.
 * Colours, tile size, font size and the tap command bind to the nearest ancestor whose binding
 * context is a UserSelectOverlayViewModel. A tap runs that view model's ValidCommand with the user
 * item as parameter.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views
{
    public partial class UserSelectOverlayView
    {
        /// <summary>
        /// Looks one level up for the first ancestor whose BindingContext is a
        /// UserSelectOverlayViewModel, so these bindings reach the overlay's view model instead of
        /// the user item.
        /// </summary>
        private static RelativeBindingSource OverlayViewModelSource() =>
            new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UserSelectOverlayViewModel), 1);

        private Border CreateUserTile()
        {
            var tile = new Border
            {
                Margin = new Thickness(4),
                Padding = new Thickness(6)
            };
            // OneTime: the palette colour is read once, so later palette changes do not repaint an
            // existing tile.
            tile.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Secondary", BindingMode.OneTime, source: OverlayViewModelSource()));
            tile.SetBinding(VisualElement.HeightRequestProperty, new Binding("TileHeight", source: OverlayViewModelSource()));
            tile.Style = (Style)Resources["TransparentBorderStyle"];
            tile.StrokeShape = new RoundRectangle { CornerRadius = 10 };
            tile.SetBinding(VisualElement.WidthRequestProperty, new Binding("TileWidth", source: OverlayViewModelSource()));

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ValidCommand", source: OverlayViewModelSource()));
            // "." binds to the tile's own BindingContext, so the command receives the tapped user
            // item.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            tile.GestureRecognizers.Add(tap);
            tile.Behaviors.Add(new PressTouchBehavior());

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Auto)
                },
                RowSpacing = 2
            };

            var image = new Image
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center
            };
            // The converter runs before the string format, so an ImageSource of "Alice" becomes
            // "alice" and then "alice.png".
            image.SetBinding(Image.SourceProperty, new Binding("ImageSource", converter: (ToLowerCaseConverter)Resources["ToLowerCaseConverter"], stringFormat: "{0}.png"));
            image.VerticalOptions = LayoutOptions.Fill;
            grid.Children.Add(image);

            var login = new Label();
            // Row 1 is the Auto row, so the label takes its natural height and the image fills the
            // star row above.
            Grid.SetRow(login, 1);
            login.SetBinding(Label.TextProperty, new Binding("Login"));
            login.FontAttributes = FontAttributes.Bold;
            login.SetBinding(Label.FontSizeProperty, new Binding("TileFontSize", source: OverlayViewModelSource()));
            login.HorizontalTextAlignment = TextAlignment.Center;
            // Long logins end in an ellipsis rather than widening the tile.
            login.LineBreakMode = LineBreakMode.TailTruncation;
            login.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSecondary", BindingMode.OneTime, source: OverlayViewModelSource()));
            grid.Children.Add(login);

            tile.Content = grid;
            return tile;
        }
    }
}
