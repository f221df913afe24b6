/*
 * Code-behind for a page that sizes a keyboard layout to the main display and loads its content in
 * the background. The constructor binds the view model, subscribes to display changes, computes
 * the sizes and starts building the content. OnAppearing re-subscribes, recomputes the sizes,
 * calls Loaded on the first appearance only and refreshes the autofill state on every appearance.
 * OnDisappearing unsubscribes. The BindingContext must be a KeyboardSettingsViewModel, because
 * sizing and content loading cast it directly.
 */
using System.Threading.Tasks;
using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;


namespace SelvoLio.Views;

public partial class KeyboardSettingsView : ContentPage
{
    /// <summary>
    /// Set to false on the first appearance, so vm.Loaded runs once even if the page appears many
    /// times.
    /// </summary>
    private bool _FirstTime = true;

    public KeyboardSettingsView(KeyboardSettingsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;

        DeviceDisplay.MainDisplayInfoChanged += OnDisplayInfoChanged;

        UpdateLayoutDirection(DeviceDisplay.MainDisplayInfo);
        UpdateContentView(viewModel.Manager);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The constructor has already subscribed, so removing first keeps a single subscription
        // instead of adding a second handler.
        DeviceDisplay.MainDisplayInfoChanged -= OnDisplayInfoChanged;
        DeviceDisplay.MainDisplayInfoChanged += OnDisplayInfoChanged;
        UpdateLayoutDirection(DeviceDisplay.MainDisplayInfo);
        if (BindingContext is KeyboardSettingsViewModel vm)
        {
            if (_FirstTime)
            {
                _FirstTime = false;
                vm.Loaded();
            }
            vm.RefreshAutoFillActive();
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // 退出画面时解绑，避免可能导致的内存泄漏
        DeviceDisplay.MainDisplayInfoChanged -= OnDisplayInfoChanged;
    }

    private void OnDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
    {
        UpdateLayoutDirection(e.DisplayInfo);
    }

    private void CollectionView_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        if (sender is CollectionView collectionView)
        {
            ScrollToSelectedItem(collectionView);
        }
    }

    private void ScrollToSelectedItem(CollectionView collectionView)
    {
        try
        {
            if (collectionView.SelectedItem != null)
            {
                // MakeVisible scrolls only as far as needed to bring the selected item into view.
                collectionView.ScrollTo(collectionView.SelectedItem, position: ScrollToPosition.MakeVisible, animate: true);
            }
        }
        catch { }
    }

    /// <summary>
    /// 设置布局方向函数
    /// </summary>
    /// <param name="displayInfo"></param>
    private void UpdateLayoutDirection(DisplayInfo displayInfo)
    {

        var vm = (KeyboardSettingsViewModel)BindingContext;
        // Display sizes are in pixels, so dividing by Density gives device-independent units; for
        // example, 1080 px at density 2.75 gives about 392.7, stored as 392.
        var width = displayInfo.Width / displayInfo.Density;
        var height = displayInfo.Height / displayInfo.Density;
        // Width is set before branching, so it still updates when the orientation is neither
        // Landscape nor Portrait; in that case KeyBoardHeight keeps its previous value.
        vm.KeyBoardWidth = (int)width;
        // 检查设备类型
        if (DeviceInfo.Idiom == DeviceIdiom.Phone)
        {
            if (displayInfo.Orientation == DisplayOrientation.Landscape)
            {
                vm.KeyBoardWidth = (int)width;
                // On phones the height is the chosen dimension plus 200, so a landscape width of
                // 800 gives 1000. Tablets and other idioms subtract 100 instead.
                vm.ProductPageHolder.KeyBoardHeight = (int)width + 200;
            }
            else if (displayInfo.Orientation == DisplayOrientation.Portrait)
            {
                vm.ProductPageHolder.KeyBoardHeight = (int)height + 200;
                vm.KeyBoardWidth = (int)width;
            }
        }
        else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
        {
            if (displayInfo.Orientation == DisplayOrientation.Landscape)
            {
                vm.KeyBoardWidth = (int)width;
                vm.ProductPageHolder.KeyBoardHeight = (int)width - 100;
            }
            else if (displayInfo.Orientation == DisplayOrientation.Portrait)
            {
                vm.ProductPageHolder.KeyBoardHeight = (int)height - 100;
                vm.KeyBoardWidth = (int)width;
            }
        }
        else
        {
            if (displayInfo.Orientation == DisplayOrientation.Landscape)
            {
                vm.KeyBoardWidth = (int)width;
                vm.ProductPageHolder.KeyBoardHeight = (int)width - 100;
            }
            else if (displayInfo.Orientation == DisplayOrientation.Portrait)
            {
                vm.ProductPageHolder.KeyBoardHeight = (int)height - 100;
                vm.KeyBoardWidth = (int)width;

            }

        }
    }

    private void UpdateContentView(ProductPageOptions productPageOptions)
    {
        ((KeyboardSettingsViewModel)BindingContext).IsBusy = true;
        // The template content is created on a worker thread. Placing it in DynamicContentView and
        // clearing IsBusy are marshalled back to the main thread, where UI elements are updated.
        Task.Run(() =>
        {
            var dataTemplate = (DataTemplate)Resources["GridTemplate"];
            var view = (View)dataTemplate.CreateContent();

            MainThread.BeginInvokeOnMainThread(() =>
            {
                DynamicContentView.Content = view;
                ((KeyboardSettingsViewModel)BindingContext).IsBusy = false;


            });
        });

    }
}
