namespace SelvoLio.Views;

using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

/// <summary>
/// Represents the view used to display the list of product suppliers in the administration interface.
/// </summary>
public partial class ProductSupplierListView : ContentPage
{
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="ProductSupplierListView"/> class.
    /// </summary>
    /// <param name="viewModel">The view model bound to the product supplier list view.</param>
    public ProductSupplierListView(ProductSupplierListViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;

        // Runs once per page instance, after BindingContext is set, so the bindings are live when
        // the view model fills its properties.
        viewModel.Loaded();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Handles the selection change of the supplier collection view.
    /// </summary>
    private void CollectionView_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        if (sender is CollectionView collectionView)
        {
            // Brings the newly selected supplier to the top of the list.
            ScrollToSelectedItem(collectionView);
        }
    }
    /// <summary>
    /// Scrolls the collection view to the selected supplier item.
    /// </summary>
    /// <param name="collectionView">The collection view to scroll.</param>
    private void ScrollToSelectedItem(CollectionView collectionView)
    {
        // ScrollTo can throw if the selected item is no longer in the items source, for example
        // after the filter changes. Such an error is dropped so that a selection change never
        // crashes the page.
        try
        {
            if (collectionView.SelectedItem is not null)
            {
                collectionView.ScrollTo(collectionView.SelectedItem,position: ScrollToPosition.Start,animate: true);
            }
        }
        catch
        {
            // Scrolling failures are ignored
        }
    }
    #endregion
}
