/*
 * Builds the view's two item templates in code. Each LoadDataTemplate call returns a fresh item
 * view bound to the item itself, and its tap command is bound through root to a command on root's
 * BindingContext. root must be set before a template loads, because the command bindings take it
 * as their source.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class ProductAdjectiveListView
{
    /// <summary>
    /// One category of AdjectiveCategoryList: tapping its name selects it.
    /// </summary>
    private sealed class CategoryItemTemplate
    {
        internal ProductAdjectiveListView root;

        internal object LoadDataTemplate()
        {
            var label = new Label { Padding = new Thickness(10, 0), VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, new Binding("."));
            var tap = new TapGestureRecognizer();
            // The command path starts from root rather than from the item, which stays the binding
            // context and is passed as the command parameter by the "." binding.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + nameof(ProductAdjectiveListViewModel.SelectCategoryCommand), source: root));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            label.GestureRecognizers.Add(tap);
            return label;
        }
    }

    /// <summary>
    /// One ProductAdjectiveModel of FilteredAdjectiveList: a check box for deletion and the name,
    /// which opens its edition when tapped.
    /// </summary>
    private sealed class AdjectiveItemTemplate
    {
        internal ProductAdjectiveListView root;

        internal object LoadDataTemplate()
        {
            var checkBox = new CheckBox { Margin = new Thickness(15, 0), VerticalOptions = LayoutOptions.Center };
            // The two-way binding writes each tick back into the model's IsSelected.
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(ProductAdjectiveModel.IsSelected), BindingMode.TwoWay));
            var label = new Label { VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, new Binding("Adjective.Name"));
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + nameof(ProductAdjectiveListViewModel.EditAdjectiveCommand), source: root));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            label.GestureRecognizers.Add(tap);
            return new HorizontalStackLayout { HeightRequest = 50, Children = { checkBox, label } };
        }
    }
}
