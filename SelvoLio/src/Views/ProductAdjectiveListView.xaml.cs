/*
 * Page whose constructor binds the injected view model and then calls its Loaded hook, with a
 * private helper that scrolls a collection view to its selected item.
 */
namespace SelvoLio.Views;

using SelvoLio.ViewModels;

public partial class ProductAdjectiveListView : ContentPage
{
    public ProductAdjectiveListView(ProductAdjectiveListViewModel viewModel)
    {
        this.InitializeComponent();
        this.BindingContext = viewModel;
        // Called after InitializeComponent and the BindingContext assignment, so the page's
        // controls exist and are already bound when the view model loads.
        viewModel.Loaded();
    }

    private void ScrollToSelectedItem(CollectionView collectionView)
    {
        try
        {
            if (collectionView.SelectedItem is not null)
            {
                var items = collectionView.ItemsSource;
                // Cast lets the non-generic ItemsSource be searched, and the Contains check keeps
                // ScrollTo from targeting an item the current source does not hold.
                if (items is not null && items.Cast<object>().Contains(collectionView.SelectedItem))
                {
                    collectionView.ScrollTo(
                        item: collectionView.SelectedItem,
                        group: null!,
                        position: ScrollToPosition.MakeVisible,
                        animate: true);
                }
            }
        }
        catch
        {
        }
    }
}
