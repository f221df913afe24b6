/*
 * A page that receives its view model through the constructor and binds to it. A checkbox change
 * makes the view model recount selected items, and a new selection scrolls the list to that item.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class ProductListView : ContentPage
{
    public ProductListView(ProductListViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;
        // Called once per page instance, after BindingContext is assigned.
        viewModel.Loaded();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    /// <summary>
    /// Assumes BindingContext is still the ProductListViewModel given to the constructor; the cast
    /// throws otherwise.
    /// </summary>
    void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        ((ProductListViewModel)BindingContext).RefreshSelectedCount();
    }

    void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is CollectionView collectionView)
            ScrollToSelectedItem(collectionView);
    }

    void ScrollToSelectedItem(CollectionView collectionView)
    {
        // Any exception from ScrollTo is discarded, so a failed scroll never escapes the selection
        // handler.
        try
        {
            // Null when the selection is cleared, so there is nothing to scroll to.
            if (collectionView.SelectedItem != null)
            {
                collectionView.ScrollTo(collectionView.SelectedItem, position: ScrollToPosition.MakeVisible, animate: true);
            }
        }
        catch
        {
        }
    }
}
