/*
 * Builds a barcode counting page entirely in code, with a header, camera preview, list of scanned
 * items, scan button and numeric keypad in one flex layout whose direction follows the screen
 * orientation. Camera detections are filtered by requiring the same value several times in a row
 * before it is passed to the view model's ProcessBarCode. Keypad, header and list-row buttons only
 * forward commands to the bound ScanCounterViewModel. OnAppearing subscribes to display changes
 * and OnDisappearing unsubscribes and turns the camera off, so the two run as a pair.
 */
namespace SelvoLio.Views;

using System;
using System.Linq;
using SelvoLio.Views.StockManagement.Inventory.ScanCounter;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Layouts;
using BarcodeScanning;
using ViewModels;

public partial class ScanCounterView : ContentPage
{
    private BarcodeScanning.CameraView CameraView;
    private CollectionView ScanCollectionView;
    private Grid GridValues;
    private FlexLayout MainFlexLayout;

    /// <summary>
    /// The controls are built first so that setting BindingContext afterwards resolves every
    /// binding made by name. Loaded runs once per page instance, not on each appearance.
    /// </summary>
    public ScanCounterView(ScanCounterViewModel viewModel)
    {
        InitializeComponent();
      
        BindingContext = viewModel;
        viewModel.Loaded();
    }

    /// <summary>
    /// Camera access follows a fixed order: the shared permission helper, then a status check, then
    /// a single request, and an alert if both fail. The camera is enabled only on a granted status.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
      
        // Set the layout for the current orientation
        UpdateLayoutDirection(DeviceDisplay.MainDisplayInfo);
        // Register for orientation change events, so when the device switches orientation,
        // the UI updates accordingly
        DeviceDisplay.MainDisplayInfoChanged += OnDisplayInfoChanged;

        // Check if the barcode scanner has the required permissions otherwise ask
        await Methods.AskForRequiredPermissionAsync();

        // Check if the camera permission is granted to use the camera hardware
        if (await Permissions.CheckStatusAsync<Permissions.Camera>() == PermissionStatus.Granted)
        {
            // Start the camera view
            CameraView.CameraEnabled = true;
        }
        else if (await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted)
        {
            // if the permission is not granted ask the user again
            // Start the camera view
            CameraView.CameraEnabled = true;
        }
        else
        {
            await DisplayAlertAsync(ScanCounterRes.PermissionDenied, ScanCounterRes.PleaseEnableTheCamera, SelvoLio.Resources.Languages.AppRes.Ok);
        }
    }

    /// <summary>
    /// DeviceDisplay raises its event for the whole app, so without this removal the handler would
    /// keep changing this page's layout after it is hidden.
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Unregister from the event, as Page is no longer visible
        DeviceDisplay.MainDisplayInfoChanged -= OnDisplayInfoChanged;

        // Once the user has left the page, stop scanning
        CameraView.CameraEnabled = false;
    }

    private void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var collectionView = sender as CollectionView;

        if (collectionView != null)
        {
            // Scroll to the selected item if it exists
            ScrollToSelectedItem(collectionView);
        }
    }

    /// <summary>
    /// MakeVisible scrolls only as far as needed to bring the item on screen. Any exception from
    /// ScrollTo is caught, so a selection change cannot throw out of the event handler.
    /// </summary>
    private static void ScrollToSelectedItem(CollectionView collectionView)
    {
        try
        {
            if (collectionView.SelectedItem != null)
            {
                collectionView.ScrollTo(collectionView.SelectedItem, position: ScrollToPosition.MakeVisible, animate: true);
            }
        }
        catch
        {
            //Suppress
        }
    }

    /// <summary>
    /// The cast throws if BindingContext has been replaced with another type.
    /// </summary>
    private ScanCounterViewModel ViewModel => (ScanCounterViewModel)BindingContext;

    /// <summary>
    /// Same permission order as OnAppearing, but ShowCamera is called on the view model before the
    /// camera is enabled.
    /// </summary>
    private async void OnScannerTapped(object? sender, EventArgs e)
    {
        // Check if the barcode scanner has the required permissions otherwise ask
        await Methods.AskForRequiredPermissionAsync();

        // Check if the camera permission is granted to use the camera hardware
        if (await Permissions.CheckStatusAsync<Permissions.Camera>() == PermissionStatus.Granted)
        {
            ViewModel.ShowCamera();
            // Start the camera view
            CameraView.CameraEnabled = true;
        }
        else if (await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted)
        {
            ViewModel.ShowCamera();
            // if the permission is not granted ask the user again
            // Start the camera view
            CameraView.CameraEnabled = true;
        }
        else
        {
            await DisplayAlertAsync(ScanCounterRes.PermissionDenied, ScanCounterRes.PleaseEnableTheCamera, SelvoLio.Resources.Languages.AppRes.Ok);
        }
    }

    /// <summary>
    /// Shared between detection callbacks; they hold the current candidate value and how many extra
    /// identical reads it has had.
    /// </summary>
    private int MatchCount { get; set; }
    private string BarCodeToMatch { get; set; }

    /// <summary>
    /// Only the first result of each detection is considered, and only while ScanMode is Active or
    /// Finished. Example: reads A, A, A, A, A give MatchCount 0, 1, 2, 3, 4, so the fifth read is
    /// processed. A B in between resets the count to 0 with B as the new candidate. After
    /// processing, both fields are cleared, so the same code again needs five reads.
    /// </summary>
    private void CameraFinish(object sender, BarcodeScanning.OnDetectionFinishedEventArg e)
    {
        // Only process if detection was successful
        if (e.BarcodeResults != null && e.BarcodeResults.Count > 0)
        {  
            if (ViewModel.ScanMode == EScanStatus.Active || ViewModel.ScanMode == EScanStatus.Finished)
                {
                    try
                    {

                        var barCode = e.BarcodeResults.First().DisplayValue;

                        // A barcode is accepted only after several identical reads in a row
                        if (BarCodeToMatch == barCode)
                        {
                            MatchCount++;
                        }
                        else
                        {
                            MatchCount = 0;
                            BarCodeToMatch = barCode;
                        }

                        if (MatchCount >= 4)
                        {
                            ViewModel.ScanMode = EScanStatus.Finished;
                            ViewModel.ProcessBarCode(barCode);
                            MatchCount = 0;
                            BarCodeToMatch = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        DisplayAlertAsync("Errur", ex.Message, "ok");
                    }

                }
        }
    }

    private void OnDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
    {

        // Update layout direction based on orientation change
        UpdateLayoutDirection(e.DisplayInfo);
    }

    /// <summary>
    /// Landscape stacks the sections in a column. Portrait and any other orientation value fall
    /// into the else branch and lay them out in a row.
    /// </summary>
    private void UpdateLayoutDirection(DisplayInfo displayInfo)
    {
        // Update layout direction based on device orientation

        // If the device is in landscape mode, swap the layout direction to vertical
        if (displayInfo.Orientation == DisplayOrientation.Landscape)
        {
            MainFlexLayout.Direction = Microsoft.Maui.Layouts.FlexDirection.Column;
        }
        else
        {
            // If the device is in portrait mode, swap the layout direction to horizontal
            MainFlexLayout.Direction = Microsoft.Maui.Layouts.FlexDirection.Row;
        }
    }

    /// <summary>
    /// Bindings here name ScanCounterViewModel members and resolve against BindingContext. The
    /// camera's visibility and CameraEnabled both follow IsCameraInput, and the keypad follows
    /// IsKeyboardInput.
    /// </summary>
    private void InitializeComponent()
    {
        var backButton = new Button { Text = "<" };
        backButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.GoBackwardCommand));

        var nameLabel = new Label { VerticalOptions = LayoutOptions.Center };
        nameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ScanCounterViewModel.IsViewModelNameVisible), BindingMode.TwoWay));
        nameLabel.SetBinding(Label.TextProperty, static (ScanCounterViewModel vm) => vm.ViewModelName);
        var nameTap = new TapGestureRecognizer();
        nameTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ScanCounterViewModel.DisplayViewModelNameCommand));
        nameLabel.GestureRecognizers.Add(nameTap);

        var displayNameButton = new Button { Text = "i" };
        displayNameButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.DisplayViewModelNameCommand));

        var optionsButton = new Button { Text = "..." };
        optionsButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.ShowOptionsCommand));

        var header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        header.Add(backButton, 0);
        header.Add(nameLabel, 1);
        header.Add(displayNameButton, 2);
        header.Add(optionsButton, 3);

        CameraView = new BarcodeScanning.CameraView();
        CameraView.SetBinding(VisualElement.IsVisibleProperty, static (ScanCounterViewModel vm) => vm.IsCameraInput);
        CameraView.SetBinding(BarcodeScanning.CameraView.CameraEnabledProperty, static (ScanCounterViewModel vm) => vm.IsCameraInput);

        ScanCollectionView = new CollectionView { ItemTemplate = new DataTemplate(CreateScanItemView) };
        ScanCollectionView.SetBinding(ItemsView.ItemsSourceProperty, static (ScanCounterViewModel vm) => vm.ScanItems);

        var launchScanButton = new Button { Text = "Scan" };
        launchScanButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.LaunchScanCommand));
        launchScanButton.SetBinding(VisualElement.IsVisibleProperty, static (ScanCounterViewModel vm) => vm.IsCameraInput);

        GridValues = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };
        GridValues.SetBinding(VisualElement.IsVisibleProperty, static (ScanCounterViewModel vm) => vm.IsKeyboardInput);

        var backSpaceButton = new Button { Text = "<-" };
        backSpaceButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.BackSpaceCharCommand));

        string[] keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" };
        for (int i = 0; i < keys.Length; i++)
        {
            var keyButton = new Button { Text = keys[i], CommandParameter = keys[i] };
            keyButton.SetBinding(Button.CommandProperty, nameof(ScanCounterViewModel.CharCommand));

            if (i < 9)
            {
                GridValues.Add(keyButton, i % 3, i / 3);
            }
            else
            {
                GridValues.Add(keyButton, 1, 3);
            }
        }
        GridValues.Add(backSpaceButton, 2, 3);

        MainFlexLayout = new FlexLayout { Direction = FlexDirection.Column };
        MainFlexLayout.Add(header);
        MainFlexLayout.Add(CameraView);
        MainFlexLayout.Add(ScanCollectionView);
        MainFlexLayout.Add(launchScanButton);
        MainFlexLayout.Add(GridValues);
        FlexLayout.SetGrow(ScanCollectionView, 1);

        Content = MainFlexLayout;
    }

    /// <summary>
    /// Each row is bound to a ScanItemModel, but its commands live on the page's view model. The
    /// ancestor binding source finds that view model, and the item itself is sent as the command
    /// parameter. Swiping reveals X, which removes the whole line.
    /// </summary>
    private View CreateScanItemView()
    {
        var parentSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ScanCounterViewModel));

        var removeLineItem = new SwipeItem { Text = "X" };
        removeLineItem.SetBinding(MenuItem.CommandProperty, new Binding(nameof(ScanCounterViewModel.RemoveLineCommand), source: parentSource));
        removeLineItem.SetBinding(MenuItem.CommandParameterProperty, static (ScanItemModel item) => item);

        var removeOneButton = new Button { Text = "-" };
        removeOneButton.SetBinding(Button.CommandProperty, new Binding(nameof(ScanCounterViewModel.RemoveOneQuantityCommand), source: parentSource));
        removeOneButton.SetBinding(Button.CommandParameterProperty, static (ScanItemModel item) => item);

        var addOneButton = new Button { Text = "+" };
        addOneButton.SetBinding(Button.CommandProperty, new Binding(nameof(ScanCounterViewModel.AddOneQuantityCommand), source: parentSource));
        addOneButton.SetBinding(Button.CommandParameterProperty, static (ScanItemModel item) => item);

        var row = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        row.Add(removeOneButton, 1);
        row.Add(addOneButton, 2);

        return new SwipeView
        {
            RightItems = new SwipeItems { removeLineItem },
            Content = row
        };
    }
}
