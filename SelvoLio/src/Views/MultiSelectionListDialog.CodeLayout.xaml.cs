/*
 * Builds, in code, a page with source and target lists and buttons to move items between them.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class MultiSelectionListDialog : ContentPage
{
    /// <summary>
    /// All bindings resolve by path against the page's BindingContext.
    /// </summary>
    private void InitializeComponent()
    {
        this.SetBinding(TitleProperty, nameof(MultiSelectionListDialogModel.Title));

        var titleLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = 20,
            VerticalOptions = LayoutOptions.Center
        };
        titleLabel.SetBinding(Label.TextProperty, nameof(MultiSelectionListDialogModel.Title));
        var titleTap = new TapGestureRecognizer();
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MultiSelectionListDialogModel.DisplayViewModelNameCommand));
        titleLabel.GestureRecognizers.Add(titleTap);

        var cancelButton = new Button { Text = "Annuler", HorizontalOptions = LayoutOptions.End };
        cancelButton.SetBinding(Button.CommandProperty, nameof(MultiSelectionListDialogModel.CancelCommand));

        var header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        header.Add(titleLabel, 0, 0);
        header.Add(cancelButton, 1, 0);

        var messageLabel = new Label { Margin = new Thickness(0, 5) };
        messageLabel.SetBinding(Label.TextProperty, nameof(MultiSelectionListDialogModel.Message));
        messageLabel.SetBinding(IsVisibleProperty, nameof(MultiSelectionListDialogModel.Message), converter: new IsStringNotNullOrEmptyConverter());

        var sourceList = new CollectionView
        {
            SelectionMode = SelectionMode.Single,
            ItemTemplate = new DataTemplate(() =>
            {
                var itemLabel = new Label { Padding = new Thickness(10, 8) };
                itemLabel.SetBinding(Label.TextProperty, ".");
                return itemLabel;
            })
        };
        sourceList.SetBinding(ItemsView.ItemsSourceProperty, nameof(MultiSelectionListDialogModel.SourceItems));
        sourceList.SetBinding(SelectableItemsView.SelectedItemProperty, nameof(MultiSelectionListDialogModel.SelectedSourceItem), BindingMode.TwoWay);

        var sourceCountLabel = new Label { HorizontalOptions = LayoutOptions.End };
        sourceCountLabel.SetBinding(Label.TextProperty, "SourceItems.Count", stringFormat: "{0}");

        var sourcePanel = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };
        sourcePanel.Add(sourceList, 0, 0);
        sourcePanel.Add(sourceCountLabel, 0, 1);

        var reorderSeparator = new BoxView { HeightRequest = 1, Margin = new Thickness(0, 10) };
        reorderSeparator.SetBinding(IsVisibleProperty, nameof(MultiSelectionListDialogModel.IsReOrderVisible));

        var addButton = new Button { Text = ">" };
        addButton.SetBinding(Button.CommandProperty, nameof(MultiSelectionListDialogModel.AddCommand));

        var removeButton = new Button { Text = "<" };
        removeButton.SetBinding(Button.CommandProperty, nameof(MultiSelectionListDialogModel.RemoveCommand));

        var moveUpButton = new Button { Text = "▲" };
        moveUpButton.SetBinding(IsVisibleProperty, nameof(MultiSelectionListDialogModel.IsReOrderVisible));
        moveUpButton.SetBinding(Button.CommandProperty, nameof(MultiSelectionListDialogModel.MoveUpCommand));

        var moveDownButton = new Button { Text = "▼" };
        moveDownButton.SetBinding(IsVisibleProperty, nameof(MultiSelectionListDialogModel.IsReOrderVisible));
        moveDownButton.SetBinding(Button.CommandProperty, nameof(MultiSelectionListDialogModel.MoveDownCommand));

        var buttonsPanel = new VerticalStackLayout
        {
            Spacing = 10,
            Padding = new Thickness(10, 0),
            VerticalOptions = LayoutOptions.Center,
            Children = { addButton, removeButton, reorderSeparator, moveUpButton, moveDownButton }
        };

        var targetList = new CollectionView
        {
            SelectionMode = SelectionMode.Single,
            ItemTemplate = new DataTemplate(() =>
            {
                var itemLabel = new Label { Padding = new Thickness(10, 8) };
                itemLabel.SetBinding(Label.TextProperty, ".");
                return itemLabel;
            })
        };
        targetList.SetBinding(ItemsView.ItemsSourceProperty, nameof(MultiSelectionListDialogModel.TargetItems));
        targetList.SetBinding(SelectableItemsView.SelectedItemProperty, nameof(MultiSelectionListDialogModel.SelectedTargetItem), BindingMode.TwoWay);

        var targetCountLabel = new Label { HorizontalOptions = LayoutOptions.End };
        targetCountLabel.SetBinding(Label.TextProperty, "TargetItems.Count", stringFormat: "{0}");

        var targetPanel = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };
        targetPanel.Add(targetList, 0, 0);
        targetPanel.Add(targetCountLabel, 0, 1);

        var body = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)
            }
        };
        body.Add(sourcePanel, 0, 0);
        body.Add(buttonsPanel, 1, 0);
        body.Add(targetPanel, 2, 0);

        var validButton = new Button { Text = "Valider", HorizontalOptions = LayoutOptions.End };
        validButton.SetBinding(Button.CommandProperty, nameof(MultiSelectionListDialogModel.ValidCommand));

        var root = new Grid
        {
            Padding = new Thickness(20),
            RowSpacing = 10,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };
        root.Add(header, 0, 0);
        root.Add(messageLabel, 0, 1);
        root.Add(body, 0, 2);
        root.Add(validButton, 0, 3);

        Content = root;
    }
}
