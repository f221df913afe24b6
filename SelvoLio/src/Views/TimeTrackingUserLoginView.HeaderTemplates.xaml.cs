/*
 * Builds two control templates in code for the time-tracking login page: a clock that shows the
 * current time and date inside a rounded, translucent border, and a header that shows a fixed
 * establishment caption above the store name. Each template reads its colors and brushes from the
 * page's Resources when it is applied, so those keys must already exist, or the lookup throws. The
 * labels bind to CurrentDateTime and StoreName, so the binding context that the template content
 * receives must expose those properties.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    /// <summary>
    /// View XAML de la page de login du TimeTracking.
    /// Affiche le nom de l'établissement ainsi que l'heure et la date courantes
    /// dans un cadre vitré.
    /// </summary>   
    public partial class TimeTrackingUserLoginView : ContentPage
    {

        /// <summary>
        /// Gabarit de l'horloge : heure et date courantes dans un cadre vitré.
        /// </summary>
        private ControlTemplate CreateClockTemplate()
        {
            // The factory runs each time the template is applied, so every templated control gets
            // its own labels and bindings.
            return new ControlTemplate(() =>
            {
                var timeLabel = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 58d, Default = 80d },
                    TextColor = (Color)Resources["White"],
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // The format keeps the space after the colon, so 9:05:03 PM renders as "
                // 21:05:03". The time only refreshes when CurrentDateTime raises a change
                // notification.
                timeLabel.SetBinding(Label.TextProperty,
                    new Binding("CurrentDateTime", stringFormat: "{0: HH\\:mm:ss}"));

                var dateLabel = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 20d, Default = 25d },
                    TextColor = (Color)Resources["Gray050"],
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // Gives the full weekday, a two-digit day, the full month name and a four-digit
                // year, with names in the current culture's language.
                dateLabel.SetBinding(Label.TextProperty,
                    new Binding("CurrentDateTime", stringFormat: "{0:dddd dd MMMM yyyy}"));

                var stack = new VerticalStackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                stack.Children.Add(timeLabel);
                stack.Children.Add(dateLabel);

                // The stroke resource is cast straight to a brush, while the background is built
                // from a Color resource, so the two keys must hold those different types.
                return new Border
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(16) },
                    StrokeThickness = 1d,
                    Stroke = (SolidColorBrush)Resources["GlassStrokeBrush"],
                    Padding = new Thickness(20d, 16d),
                    Background = new SolidColorBrush((Color)Resources["GlassDefault"]),
                    Content = stack
                };
            });
        }

        /// <summary>
        /// Gabarit de l'en-tête : libellé de l'établissement et nom du magasin.
        /// </summary>
        private ControlTemplate CreateEstablishmentTemplate()
        {
            return new ControlTemplate(() =>
            {
                var establishmentLabel = new Label
                {
                    Text = TimeTracking.TimeTrackingRes.EstablishmentLabel,
                    TextColor = (Color)Resources["Gray100"],
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = new OnIdiom<double> { Phone = 16d, Default = 18d },
                    CharacterSpacing = 1d
                };

                var storeNameLabel = new Label
                {
                    TextColor = (Color)Resources["White"],
                    FontSize = new OnIdiom<double> { Phone = 40d, Default = 44d },
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // There is no fallback value, so the label stays empty until StoreName has a
                // value.
                storeNameLabel.SetBinding(Label.TextProperty, new Binding("StoreName"));

                var stack = new VerticalStackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 2d
                };
                stack.Children.Add(establishmentLabel);
                stack.Children.Add(storeNameLabel);

                // Unlike the clock, this header has no border, so the stack itself is the template
                // root.
                return stack;
            });
        }
    }
}
