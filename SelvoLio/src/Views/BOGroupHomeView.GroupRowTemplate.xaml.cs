/*
 * Builds one group row as a three-column grid, sized star, 140 and 30 units. Column 0 shows the
 * item's name, column 1 its postal code and city, and column 2 a lime or red dot for its online
 * state. The row's background follows Info.IsRef. All bindings resolve against the row's binding
 * context, with Online read on the item itself and the other paths under Info. Root and
 * FontSizeNormal must be set before CreateContent runs.
 */
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class BOGroupHomeView : ContentPage
{
    private sealed class GroupRowTemplate
    {
        /// <summary>
        /// Page whose resource dictionary supplies both converters; it must be assigned before
        /// CreateContent, or the resource lookups fail.
        /// </summary>
        public BOGroupHomeView Root;

        /// <summary>
        /// Read once per CreateContent call, so later changes affect only rows built afterwards.
        /// </summary>
        public double FontSizeNormal;

        /// <summary>
        /// Returns a new, unshared view tree on each call, so every row gets its own labels and
        /// indicators.
        /// </summary>
        internal object CreateContent()
        {
            // The cast fails if the resource under this key is of another type.
            var selectedBackgroundConverter = (BoolToSelectedBackgroundButtonColorConverter)Root.Resources["BoolToSelectedBackgroundButtonColorConverter"];

            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(140.0, GridUnitType.Absolute)),
                    new ColumnDefinition(new GridLength(30.0, GridUnitType.Absolute)))
            };
            // The converter turns the IsRef flag into the row's background color, marking the
            // reference entry.
            grid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Info.IsRef", converter: selectedBackgroundConverter));

            var nameLabel = new Label
            {
                Margin = new Thickness(0.0),
                Padding = new Thickness(0.0),
                FontSize = FontSizeNormal,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.MiddleTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(nameLabel, 0);
            // The format appends a comma, so a name of Lyon shows as "Lyon,".
            nameLabel.SetBinding(Label.TextProperty, new Binding("Info.Name", stringFormat: "{0},"));
            grid.Children.Add(nameLabel);

            var addressLayout = new HorizontalStackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 10.0,
                VerticalOptions = LayoutOptions.Center
            };
            // The fixed 140-unit column holds postal code and city side by side, 10 units apart.
            Grid.SetColumn(addressLayout, 1);

            var postalCodeLabel = new Label
            {
                Margin = new Thickness(0.0),
                Padding = new Thickness(0.0),
                FontSize = FontSizeNormal,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap
            };
            postalCodeLabel.SetBinding(Label.TextProperty, new Binding("Info.PostalCode"));
            addressLayout.Children.Add(postalCodeLabel);

            var cityLabel = new Label
            {
                Margin = new Thickness(0.0),
                Padding = new Thickness(0.0),
                FontSize = FontSizeNormal,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            cityLabel.SetBinding(Label.TextProperty, new Binding("Info.City"));
            addressLayout.Children.Add(cityLabel);

            grid.Children.Add(addressLayout);

            var onlineIndicator = new BoxView
            {
                Margin = new Thickness(4.0),
                CornerRadius = new CornerRadius(25.0),
                HeightRequest = 20.0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 20.0,
                Color = Colors.Lime
            };
            Grid.SetColumn(onlineIndicator, 2);
            // Shown only while Online is true.
            onlineIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("Online"));
            grid.Children.Add(onlineIndicator);

            var offlineIndicator = new BoxView
            {
                Margin = new Thickness(4.0),
                CornerRadius = new CornerRadius(25.0),
                HeightRequest = 20.0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 20.0,
                Color = Colors.Red
            };
            Grid.SetColumn(offlineIndicator, 2);
            var inverseBoolConverter = (InverseBoolConverter)Root.Resources["InverseBoolConverter"];
            // Shares column 2 with the lime dot; the inverse converter makes exactly one of the
            // two visible for any boolean Online value.
            offlineIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("Online", converter: inverseBoolConverter));
            grid.Children.Add(offlineIndicator);

            // The returned grid carries no binding context of its own and takes the row item's.
            return grid;
        }
    }
}
