/*
 * Builds the adjective list page in code and binds its controls to view-model properties and
 * commands.
 */
namespace SelvoLio.Views;

using SelvoLio.ViewModels;

using Microsoft.Maui.Controls;

public partial class ProductAdjectiveListView : ContentPage
{
    /// <summary>
    /// The options panel is added last and spans all four rows, so it overlays the page; tapping it
    /// runs OptionsCommand, the same command as the "..." button.
    /// </summary>
    private void InitializeComponent()
    {
        var backButton = new Button { Text = "<" };
        backButton.SetBinding(Button.CommandProperty, nameof(ProductAdjectiveListViewModel.GoBackwardCommand));

        var viewModelNameLabel = new Label();
        viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ProductAdjectiveListViewModel.IsViewModelNameVisible));
        viewModelNameLabel.SetBinding(Label.TextProperty, nameof(ProductAdjectiveListViewModel.ViewModelName));

        var displayNameGesture = new TapGestureRecognizer();
        displayNameGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ProductAdjectiveListViewModel.DisplayViewModelNameCommand));
        var titleArea = new Grid { Children = { viewModelNameLabel } };
        titleArea.GestureRecognizers.Add(displayNameGesture);

        var optionsButton = new Button { Text = "..." };
        optionsButton.SetBinding(Button.CommandProperty, nameof(ProductAdjectiveListViewModel.OptionsCommand));

        var header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        header.Add(backButton, 0, 0);
        header.Add(titleArea, 1, 0);
        header.Add(optionsButton, 2, 0);

        var categoryPicker = new Picker();
        categoryPicker.SetBinding(Picker.ItemsSourceProperty, nameof(ProductAdjectiveListViewModel.AdjectiveCategoryList));
        categoryPicker.SetBinding(Picker.SelectedItemProperty, nameof(ProductAdjectiveListViewModel.SelectedAdjectiveCategory));

        var editCategoryButton = new Button { Text = "✎" };
        editCategoryButton.SetBinding(Button.CommandProperty, nameof(ProductAdjectiveListViewModel.EditCategoryNameCommand));
        editCategoryButton.SetBinding(Button.CommandParameterProperty, nameof(ProductAdjectiveListViewModel.SelectedAdjectiveCategory));

        var categoryBar = new HorizontalStackLayout { Children = { categoryPicker, editCategoryButton } };

        var selectAllCheckBox = new CheckBox();
        selectAllCheckBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ProductAdjectiveListViewModel.IsAllSelected));

        var addAdjectiveButton = new Button { Text = "+" };
        addAdjectiveButton.SetBinding(Button.CommandProperty, nameof(ProductAdjectiveListViewModel.AddAdjectiveCommand));

        var sortAdjectiveButton = new Button { Text = "⇅" };
        sortAdjectiveButton.SetBinding(Button.CommandProperty, nameof(ProductAdjectiveListViewModel.SortAdjectiveCommand));

        var deleteAdjectiveButton = new Button { Text = "🗑" };
        deleteAdjectiveButton.SetBinding(Button.CommandProperty, nameof(ProductAdjectiveListViewModel.DeleteAdjectiveCommand));

        var toolBar = new HorizontalStackLayout
        {
            Children = { selectAllCheckBox, addAdjectiveButton, sortAdjectiveButton, deleteAdjectiveButton }
        };

        var adjectiveList = new CollectionView();
        adjectiveList.SetBinding(ItemsView.ItemsSourceProperty, nameof(ProductAdjectiveListViewModel.FilteredAdjectiveList));

        var addCategoryButton = new Button { Text = "+" };
        addCategoryButton.SetBinding(Button.CommandProperty, nameof(ProductAdjectiveListViewModel.AddAdjectiveCategoryCommand));

        var traductionsButton = new Button { Text = "Traductions" };
        traductionsButton.SetBinding(Button.CommandProperty, nameof(ProductAdjectiveListViewModel.OpenTraductionsCommand));

        var closeOptionsGesture = new TapGestureRecognizer();
        closeOptionsGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ProductAdjectiveListViewModel.OptionsCommand));

        var optionsPanel = new Grid
        {
            Children =
            {
                new VerticalStackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    Children = { addCategoryButton, traductionsButton }
                }
            }
        };
        optionsPanel.GestureRecognizers.Add(closeOptionsGesture);
        optionsPanel.SetBinding(VisualElement.IsVisibleProperty, nameof(ProductAdjectiveListViewModel.OptionsVisible));

        var mainLayout = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };
        mainLayout.Add(header, 0, 0);
        mainLayout.Add(categoryBar, 0, 1);
        mainLayout.Add(toolBar, 0, 2);
        mainLayout.Add(adjectiveList, 0, 3);
        mainLayout.Add(optionsPanel, 0, 0);
        Grid.SetRowSpan(optionsPanel, 4);

        Content = mainLayout;
    }
}
