/*
 * Builds the user list page in code and ties it to its view model. The constructor attaches the
 * view model as binding context and then calls its Loaded method. The layout stacks five rows: a
 * select-all header, a divider, the user list, a second divider and a total. The select-all box,
 * list and total are bound to IsAllSelected, Users and TotalUser. FindResource looks up styles and
 * sizes, first among the page's resources and then among the application's.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class UserListView : ContentPage
{
    public UserListView(UserListViewModel viewModel)
    {
        InitializeComponent();

        // Setting the context before Loaded means bindings are already attached when Loaded runs,
        // so any property changes it raises reach the controls.
        this.BindingContext = viewModel;
        viewModel.Loaded();
    }

    private Grid CreateUserListLayout()
    {
        // Fixed heights are 30 for the header, 10 for the top divider, 1 for the bottom divider
        // and 20 for the total. The star row gives the list whatever height remains.
        var layout = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(30)),
                new RowDefinition(new GridLength(10)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(1)),
                new RowDefinition(new GridLength(20))
            }
        };

        var header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Auto)
            }
        };

        var selectAllCheckBox = new CheckBox
        {
            HorizontalOptions = LayoutOptions.Center
        };
        selectAllCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsAllSelected", BindingMode.TwoWay));
        header.Add(selectAllCheckBox);

        var selectAllLabel = new Label
        {
            Margin = new Thickness(6, 0, 0, 0),
            Style = (Style)FindResource("UserListLabelStyle"),
            Text = CarreAppRes.SelectAll
        };
        // Column 1 is Auto-sized, so the caption sits beside the 60-wide checkbox column.
        header.Add(selectAllLabel, 1);

        layout.Add(header);

        var topLine = new BoxView
        {
            HeightRequest = 1,
            HorizontalOptions = LayoutOptions.Fill,
            Style = (Style)FindResource("BoxViewLineStyle")
        };
        layout.Add(topLine, 0, 1);

        var usersView = new CollectionView
        {
            Margin = new Thickness(0, 0, 0, 0),
            SelectionMode = SelectionMode.None,
            ItemTemplate = CreateUserItemTemplate()
        };
        usersView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Users"));
        layout.Add(usersView, 0, 2);

        var bottomLine = new BoxView
        {
            HeightRequest = 1,
            HorizontalOptions = LayoutOptions.Fill,
            Style = (Style)FindResource("BoxViewLineStyle"),
            VerticalOptions = LayoutOptions.End
        };
        layout.Add(bottomLine, 0, 3);

        var totalPanel = new StackLayout
        {
            Margin = new Thickness(6, 0, 0, 0),
            Orientation = StackOrientation.Horizontal,
            Spacing = 10,
            VerticalOptions = LayoutOptions.Center
        };

        // Casting to double unboxes the result, so a missing FontSizeMedium key throws here rather
        // than yielding a default size.
        var totalCaption = new Label
        {
            FontSize = (double)FindResource("FontSizeMedium"),
            Text = "Total :"
        };
        totalPanel.Add(totalCaption);

        var totalValue = new Label
        {
            FontSize = (double)FindResource("FontSizeMedium")
        };
        totalValue.SetBinding(Label.TextProperty, new Binding("TotalUser"));
        totalPanel.Add(totalValue);

        layout.Add(totalPanel, 0, 4);

        return layout;
    }

    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;

        // Null means neither dictionary has the key.
        return null;
    }
}
