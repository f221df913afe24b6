/*
 * Builds the sub-category row template: a grid holding one padded, centered label bound to each
 * item's Name, styled by a key looked up first in the dialog's resources, then the application's.
 */
using Brimera.Objects;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Label = Microsoft.Maui.Controls.Label;

namespace SelvoLio.Views;

public partial class SelectCategoryDialog
{
    private DataTemplate CreateSubCategoryTemplate()
    {
        // Each created row gets its own grid and label.
        return new DataTemplate(() =>
        {
            var grid = new Grid();
            var label = new Label();
            label.Padding = new Thickness(4, 4, 4, 4);
            label.Style = FindResourceStyle("TransparentButton");
            label.SetBinding(Label.TextProperty, nameof(ProductSubCategory.Name));
            label.VerticalOptions = LayoutOptions.Center;
            grid.Add(label);
            return grid;
        });
    }

    private Style FindResourceStyle(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            // A non-Style entry under the key yields null; the application resources are not
            // tried.
            return value as Style;
        }
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value as Style;
        }
        return null;
    }
}
