/*
 * Builds one category row in code: a grid with a fixed 48-unit column holding an edit button and a
 * star column holding the category name. Both controls take their command from the nearest
 * ancestor binding context of type ProductCategoryListViewModel and pass the row's item as the
 * parameter. Styles come from FindStaticResource, which searches the given elements, then
 * parentValues, then application resources.
 */
using System.Collections.Generic;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class ProductCategoryListView
{
    private sealed partial class CategoryItemTemplate
    {
        /// <summary>
        /// parentValues is an optional extra lookup scope for FindStaticResource; when it is null
        /// that step is skipped.
        /// </summary>
        internal ProductCategoryListView root; internal object[] parentValues;

        internal object LoadDataTemplate()
        {
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(48d)),
                    new ColumnDefinition(GridLength.Star)
                }
            };
            // No resources have been added to the new grid here, so the lookup passes on to
            // parentValues and then the application.
            grid.SetValue(VisualElement.StyleProperty, FindStaticResource("SelectableGrid", grid));

            var editButton = new Button();
            Grid.SetColumn(editButton, 0);
            editButton.SetBinding(Button.CommandProperty, new Binding(
                "EditCategoryCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ProductCategoryListViewModel))));
            // The path "." binds the row's whole binding context, not one of its properties, so
            // the command receives the category item itself.
            editButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            editButton.HeightRequest = 40d;
            // The first image is used under the light theme and the second under the dark theme.
            editButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "editer_noir.png", "editer_blanc.png");
            // Owners are searched in order, so a resource on the button wins over one on the grid.
            editButton.SetValue(VisualElement.StyleProperty, FindStaticResource("TransparentButton", editButton, grid));
            editButton.WidthRequest = 40d;
            grid.Children.Add(editButton);

            var nameLabel = new Label();
            Grid.SetColumn(nameLabel, 1);
            nameLabel.Padding = new Thickness(4d, 4d, 4d, 4d);
            nameLabel.SetValue(VisualElement.StyleProperty, FindStaticResource("TransparentButton", nameLabel, grid));
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            nameLabel.VerticalOptions = LayoutOptions.Center;

            var nameTap = new TapGestureRecognizer();
            nameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(
                "RefreshProductSubCategoriesCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ProductCategoryListViewModel))));
            nameTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            nameTap.NumberOfTapsRequired = 1;
            nameLabel.GestureRecognizers.Add(nameTap);
            grid.Children.Add(nameLabel);

            return grid;
        }

        /// <summary>
        /// Returns the first match and throws KeyNotFoundException if no scope holds the key.
        /// </summary>
        private object FindStaticResource(string key, params object[] owners)
        {
            foreach (var owner in owners)
            {
                // Owners that are not VisualElement instances are skipped.
                if (owner is VisualElement provider && provider.Resources.TryGetValue(key, out var value))
                    return value;
            }

            if (parentValues != null)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement provider && provider.Resources.TryGetValue(key, out var value))
                        return value;
                }
            }

            // When Application.Current is null, this step is skipped and the method throws.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;

            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
