/*
 * Builds, in code, a collapsible card that lists today's clock-ins. A tappable header, holding an
 * icon badge, a title and a drop-down icon, runs ToggleTimeEventsCommand on the nearest ancestor
 * TimeTrackingUserHomeViewModel. The separator and the list both bind to IsTimeEventsVisible, so
 * they show and hide together while the header stays. The list is filled from
 * UserTaskModel.UserTasks, and CreateClockInItem builds each row. All colours and brushes come
 * from the page's Resources, cast directly to Color or Brush.
 */
using SelvoLio.ViewModels;
using SelvoLio.Views.TimeTracking;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackingUserHomeView : ContentPage
{

    /// <summary>
    /// Returns the card as an object for the caller to place. Its bindings that name no source
    /// resolve against the BindingContext it inherits once it is in the visual tree.
    /// </summary>
    private object CreateTodayClockInsCard()
    {
        var iconBadge = new Border
        {
            StrokeShape = new Ellipse(),
            StrokeThickness = 0,
            HeightRequest = 32,
            WidthRequest = 32,
            Content = new Image
            {
                HeightRequest = 18,
                WidthRequest = 18,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = new FontImageSource
                {
                    FontFamily = "MaterialIcons",
                    Glyph = "\uE878",
                    Size = 16,
                    Color = (Color)Resources["TimerLabelColor"]
                }
            }
        };
        // In SetAppThemeColor the first colour applies in the light theme and the second in the
        // dark theme.
        iconBadge.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)Resources["BackgroundSoft"], (Color)Resources["DeepBlue700"]);

        var titleLabel = new Label
        {
            Text = TimeTrackingRes.TodayClockInsTitle,
            CharacterSpacing = new OnIdiom<double> { Phone = 0.5, Default = 1 },
            FontAttributes = FontAttributes.Bold,
            FontSize = new OnIdiom<double> { Phone = 14, Default = 16 },
            VerticalOptions = LayoutOptions.Center
        };
        titleLabel.SetAppThemeColor(Label.TextColorProperty, (Color)Resources["Black"], Colors.White);

        var titleStack = new HorizontalStackLayout
        {
            Spacing = 10,
            VerticalOptions = LayoutOptions.Center
        };
        titleStack.Children.Add(iconBadge);
        titleStack.Children.Add(titleLabel);
        // The title takes the star column, which fills the remaining width. The drop-down icon
        // takes the auto column, so it stays pushed to the right edge.
        Grid.SetColumn(titleStack, 0);

        var dropDownIcon = new Image
        {
            HeightRequest = 20,
            WidthRequest = 20,
            Margin = new Thickness(0, 0, 4, 0),
            VerticalOptions = LayoutOptions.Center,
            Source = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = "\uE5C5",
                Size = 20,
                Color = (Color)Resources["Gray400"]
            }
        };
        Grid.SetColumn(dropDownIcon, 1);

        var headerGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            },
            Padding = new Thickness(20, 16)
        };
        headerGrid.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)Resources["White"], (Color)Resources["DeepBlue850"]);

        var toggleTap = new TapGestureRecognizer();
        // FindAncestorBindingContext walks up the tree to the first ancestor whose BindingContext
        // is a TimeTrackingUserHomeViewModel. This finds the command even when the card's own
        // inherited context is a different object.
        toggleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(
            "ToggleTimeEventsCommand",
            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(TimeTrackingUserHomeViewModel))));
        headerGrid.GestureRecognizers.Add(toggleTap);
        headerGrid.Children.Add(titleStack);
        headerGrid.Children.Add(dropDownIcon);

        var separator = new BoxView
        {
            HeightRequest = 1,
            Margin = new Thickness(20, 0)
        };
        separator.SetAppThemeColor(BoxView.ColorProperty, (Color)Resources["SeparatorSubtle"], Colors.White);
        // This binding uses the inherited BindingContext rather than the ancestor lookup, so that
        // context must expose IsTimeEventsVisible.
        separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTimeEventsVisible"));

        // The fixed 200 height keeps the card's size stable, so longer lists scroll inside it. The
        // EmptyView label shows when the bound collection has no items.
        var clockInsList = new CollectionView
        {
            HeightRequest = 200,
            Margin = new Thickness(0, 4, 0, 8),
            ItemTemplate = new DataTemplate(CreateClockInItem),
            EmptyView = new Label
            {
                Text = TimeTrackingRes.NoClockInsToday,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 20),
                FontSize = 18,
                TextColor = (Color)Resources["SeparatorGray"]
            }
        };
        // If UserTaskModel is null, the path yields no source, and the list shows its EmptyView.
        clockInsList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("UserTaskModel.UserTasks"));
        clockInsList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTimeEventsVisible"));

        var content = new VerticalStackLayout
        {
            Padding = new Thickness(0)
        };
        content.Children.Add(headerGrid);
        content.Children.Add(separator);
        content.Children.Add(clockInsList);

        var card = new Border
        {
            Stroke = (Brush)Resources["WhiteBrush"],
            StrokeShape = new RoundRectangle { CornerRadius = 20 },
            Margin = new Thickness(0, 0, 0, 10),
            Shadow = new Shadow
            {
                Brush = (Brush)Resources["CardShadowBrush"],
                Radius = 4,
                Offset = new Point(0, 4)
            },
            Content = content
        };
        // Uses the same White and DeepBlue850 pair as the header background, so the header blends
        // into the card in both themes.
        card.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)Resources["White"], (Color)Resources["DeepBlue850"]);

        return card;
    }
}
