/*
 * Builds in code the view for a user list: a five-row grid holding a select-all header, a top
 * separator line, a scrolling list of users, a bottom separator line and a footer with a total.
 * Binding paths are named after UserListViewModel properties, so they resolve against whatever
 * BindingContext the returned grid receives. Each user row comes from UserItemTemplate.
 */
#nullable disable
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    public partial class UserListView
    {
        private sealed partial class UserListTemplate
        {
            internal object LoadDataTemplate()
            {
                // Rows from top to bottom are a 20-unit header, a 10-unit gap holding the top
                // line, the list taking all remaining height, a 1-unit bottom line and a 20-unit
                // footer. The header sets no row, so it stays in row 0.
                var layout = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition(new GridLength(20.0)),
                        new RowDefinition(new GridLength(10.0)),
                        new RowDefinition(GridLength.Star),
                        new RowDefinition(new GridLength(1.0)),
                        new RowDefinition(new GridLength(20.0))
                    }
                };

                // The checkbox sets no column, so it sits in the fixed 40-unit column 0, and the
                // label sits in the auto-sized column 1.
                var header = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(new GridLength(40.0)),
                        new ColumnDefinition(GridLength.Auto)
                    }
                };

                var selectAllCheckBox = new CheckBox();
                // OneWay makes the checkbox follow IsAllSelected, but ticking it does not write
                // back through this binding.
                selectAllCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(UserListViewModel.IsAllSelected), BindingMode.OneWay));
                header.Children.Add(selectAllCheckBox);

                var selectAllLabel = new Label();
                Grid.SetColumn(selectAllLabel, 1);
                selectAllLabel.SetDynamicResource(VisualElement.StyleProperty, "UserListLabelStyle");
                // The text is read from the resource once, when the template is built.
                selectAllLabel.Text = CarreAppRes.SelectAll;
                header.Children.Add(selectAllLabel);
                layout.Children.Add(header);

                var topLine = new BoxView
                {
                    HeightRequest = 1.0,
                    HorizontalOptions = LayoutOptions.Fill
                };
                Grid.SetRow(topLine, 1);
                topLine.SetDynamicResource(VisualElement.StyleProperty, "BoxViewLineStyle");
                layout.Children.Add(topLine);

                // SelectionMode.None keeps taps on a row from selecting it.
                var userList = new CollectionView
                {
                    Margin = new Thickness(0.0, 0.0, 0.0, 0.0),
                    HorizontalOptions = LayoutOptions.Fill,
                    SelectionMode = SelectionMode.None,
                    VerticalOptions = LayoutOptions.Fill
                };
                Grid.SetRow(userList, 2);
                userList.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(UserListViewModel.Users)));
                // This factory-based DataTemplate calls LoadDataTemplate on one shared
                // UserItemTemplate instance each time it creates an item view.
                userList.ItemTemplate = new DataTemplate(new ItemTemplates.UserItemTemplate().LoadDataTemplate);
                layout.Children.Add(userList);

                var bottomLine = new BoxView
                {
                    HeightRequest = 1.0,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(bottomLine, 3);
                bottomLine.SetDynamicResource(VisualElement.StyleProperty, "BoxViewLineStyle");
                layout.Children.Add(bottomLine);

                var footer = new HorizontalStackLayout
                {
                    Margin = new Thickness(6.0, 0.0, 0.0, 0.0),
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(footer, 4);

                // The caption is fixed text, and the next label holds only the bound number.
                var totalCaption = new Label { Text = "Total : " };
                totalCaption.SetDynamicResource(Label.FontSizeProperty, "FontSizeNormal");
                footer.Children.Add(totalCaption);

                var totalValue = new Label { HorizontalOptions = LayoutOptions.Center };
                totalValue.SetDynamicResource(Label.FontSizeProperty, "FontSizeNormal");
                // The binding uses the default mode and displays TotalUser as the label's text.
                totalValue.SetBinding(Label.TextProperty, new Binding(nameof(UserListViewModel.TotalUser)));
                footer.Children.Add(totalValue);

                layout.Children.Add(footer);
                // The grid is returned as object, which matches the object-returning factory
                // delegate that DataTemplate accepts.
                return layout;
            }
        }
    }
}
