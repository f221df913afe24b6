/*
 * Builds in code the row layout for a subcategory list: a two-column grid with an edit button
 * beside a name label. Each row's binding context is its subcategory item, so the button finds the
 * page's view model through an ancestor binding and passes the item itself as the command
 * parameter. Named styles are resolved through FindTemplateResource.
 */
using SelvoLio.ViewModels;
using Brimera.Objects;
using Microsoft.Maui.Controls;
using Label = Microsoft.Maui.Controls.Label;

namespace SelvoLio.Views
{
    public partial class ProductCategoryListView : ContentPage
    {
        // Row of the subcategory list: edit button and subcategory name.
        private object LoadSubCategoryItemTemplate()
        {
            // The fixed 48-unit first column holds the 40-unit button, and the label takes the
            // rest of the width.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(48)),
                    new ColumnDefinition(GridLength.Star)
                }
            };
            Grid.SetColumn(grid, 0);
            // The as cast yields null when the key is missing or isn't a Style, which leaves the
            // default styling.
            grid.Style = FindTemplateResource("SelectableGrid") as Style;

            var editButton = new Button();
            Grid.SetColumn(editButton, 0);
            editButton.SetBinding(Button.CommandProperty, new Binding(
                nameof(ProductCategoryListViewModel.EditSubCategoryCommand),
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ProductCategoryListViewModel))));
            // The "." path passes the whole subcategory item to the command.
            editButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            editButton.HeightRequest = 40;
            // Light theme gets the black icon and dark theme the white one.
            editButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "editer_noir.png", "editer_blanc.png");
            editButton.Style = FindTemplateResource("TransparentButton") as Style;
            editButton.WidthRequest = 40;
            grid.Children.Add(editButton);

            var nameLabel = new Label();
            Grid.SetColumn(nameLabel, 1);
            nameLabel.Margin = new Thickness(4, 0, 0, 0);
            nameLabel.SetBinding(Label.TextProperty, new Binding(nameof(ProductSubCategory.Name)));
            nameLabel.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(nameLabel);

            return grid;
        }

        private object FindTemplateResource(string key)
        {
            // Page resources take precedence over application resources with the same key, and
            // null comes back when neither holds it.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
