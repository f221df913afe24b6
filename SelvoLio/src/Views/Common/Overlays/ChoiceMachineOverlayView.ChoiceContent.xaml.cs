/*
 * Builds the body of the choice overlay in code as a three-row grid: an optional message, a
 * loading spinner, and a last row shared by an empty-state panel and the choice list. Every
 * binding path is resolved against the BindingContext the view inherits, so the view model must
 * expose Message, HasMessage, IsRefreshing, HasItems, ChoiceItems, Value, RefreshCommand, the
 * empty-state texts and a ColorPalette.
 */
namespace SelvoLio.Views.Common.Overlays;
using global::SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;

public partial class ChoiceMachineOverlayView : ContentView
{
    private View BuildChoiceContent()
    {
        var messageLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center
        };
        messageLabel.SetBinding(Label.TextProperty, new Binding("Message"));
        messageLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneWay));
        // Hiding the label when HasMessage is false lets its Auto-height row collapse to nothing.
        messageLabel.SetBinding(IsVisibleProperty, new Binding("HasMessage", BindingMode.OneWay));

        var loadingIndicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center
        };
        loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsRefreshing"));
        // Visibility follows IsRefreshing as well as the spinning, so the idle indicator takes no
        // height in its Auto row.
        loadingIndicator.SetBinding(IsVisibleProperty, new Binding("IsRefreshing"));
        loadingIndicator.SetBinding(ActivityIndicator.ColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneWay));

        var emptyStateBorder = new Border
        {
            Padding = new Thickness(24)
        };
        // The inverted HasItems value makes this panel visible exactly when the list is hidden by
        // its own HasItems binding below, so the two never show together in their shared row.
        emptyStateBorder.SetBinding(IsVisibleProperty, new Binding("HasItems", converter: new InvertedBoolConverter()));
        // Stroke takes a Brush rather than a colour, so the palette value is passed through the
        // brush converter.
        emptyStateBorder.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Outline", BindingMode.OneWay, new SelvoLio.Converters.StringToBrushConverter()));

        var emptyStateTitleLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Center
        };
        emptyStateTitleLabel.SetBinding(Label.TextProperty, new Binding("EmptyStateTitle"));
        emptyStateTitleLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneWay));

        var emptyStateSubtitleLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center
        };
        emptyStateSubtitleLabel.SetBinding(Label.TextProperty, new Binding("EmptyStateSubtitle"));
        emptyStateSubtitleLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnBackground", BindingMode.OneWay));

        var refreshButton = new Button
        {
            HorizontalOptions = LayoutOptions.Center
        };
        refreshButton.SetBinding(Button.CommandProperty, new Binding("RefreshCommand"));
        refreshButton.SetBinding(BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneWay));
        refreshButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneWay));

        emptyStateBorder.Content = new VerticalStackLayout
        {
            Spacing = 12,
            Children =
            {
                emptyStateTitleLabel,
                emptyStateSubtitleLabel,
                refreshButton
            }
        };

        var choiceCollectionView = new CollectionView
        {
            SelectionMode = SelectionMode.Single
        };
        choiceCollectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ChoiceItems"));
        // Selection is bound to Value so the chosen item and the view model's value stay linked.
        choiceCollectionView.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("Value"));
        choiceCollectionView.SetBinding(IsVisibleProperty, new Binding("HasItems"));

        // The two Auto rows size to the message and spinner, and the Star row gives all remaining
        // height to the list or empty state.
        var contentGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };
        contentGrid.Add(messageLabel, 0, 0);
        contentGrid.Add(loadingIndicator, 0, 1);
        contentGrid.Add(emptyStateBorder, 0, 2);
        // Same cell as the empty-state panel; the HasItems bindings decide which one is visible.
        contentGrid.Add(choiceCollectionView, 0, 2);

        return contentGrid;
    }
}
