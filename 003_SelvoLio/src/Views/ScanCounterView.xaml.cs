namespace SelvoLio.Views;

using System;
using System.Linq;
using SelvoLio.Views.StockManagement.Inventory.ScanCounter;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using BarcodeScanning;
using ViewModels;

public partial class ScanCounterView : ContentPage
{
    public ScanCounterView(ScanCounterViewModel viewModel)
    {
        InitializeComponent();
      
        BindingContext = viewModel;
        // This runs once per page instance, not on each appearance.
        viewModel.Loaded();
    }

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

    private static void ScrollToSelectedItem(CollectionView collectionView)
    {
        try
        {
            if (collectionView.SelectedItem != null)
            {
                // The selection can point to an item no longer in the list, and any exception from
                // ScrollTo is swallowed, so the selection stays in place without scrolling.
                collectionView.ScrollTo(collectionView.SelectedItem, position: ScrollToPosition.MakeVisible, animate: true);
            }
        }
        catch
        {
            //Suppress
        }
    }

    /// <summary>
    /// This throws InvalidCastException if BindingContext is ever replaced with another type.
    /// </summary>
    private ScanCounterViewModel ViewModel => (ScanCounterViewModel)BindingContext;

    private async void OnScannerTapped(object? sender, EventArgs e)
    {
        // Check if the barcode scanner has the required permissions otherwise ask
        await Methods.AskForRequiredPermissionAsync();

        // Check if the camera permission is granted to use the camera hardware
        if (await Permissions.CheckStatusAsync<Permissions.Camera>() == PermissionStatus.Granted)
        {
            // The view model shows the camera before it is enabled, and only once permission is
            // granted.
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

    private int MatchCount { get; set; }
    private string BarCodeToMatch { get; set; }

    private void CameraFinish(object sender, BarcodeScanning.OnDetectionFinishedEventArg e)
    {
        // Only process if detection was successful
        if (e.BarcodeResults != null && e.BarcodeResults.Count > 0)
        {  
            // In any other scan mode, reads are ignored and leave the current run as it is.
            if (ViewModel.ScanMode == EScanStatus.Active || ViewModel.ScanMode == EScanStatus.Finished)
                {
                    try
                    {

                        // Only the first result of a detection counts, so with several codes in
                        // view the run depends on which one comes first.
                        var barCode = e.BarcodeResults.First().DisplayValue;

                        // A barcode is accepted only after several identical reads in a row
                        if (BarCodeToMatch == barCode)
                        {
                            MatchCount++;
                        }
                        else
                        {
                            // Any different value restarts the run, so one stray read between
                            // matching reads discards the progress made so far.
                            MatchCount = 0;
                            BarCodeToMatch = barCode;
                        }

                        // A new code sets MatchCount to 0 on its first read, so acceptance needs
                        // five identical reads in a row: one to start the run and four more to
                        // reach this threshold.
                        if (MatchCount >= 4)
                        {
                            // The mode is set before processing, and line 128 also accepts
                            // Finished, so detection keeps counting after a code is accepted.
                            ViewModel.ScanMode = EScanStatus.Finished;
                            ViewModel.ProcessBarCode(barCode);
                            MatchCount = 0;
                            // Clearing the stored code means the same barcode held in front of the
                            // camera must build a full new run before it is processed again.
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

    private void UpdateLayoutDirection(DisplayInfo displayInfo)
    {
        // Update layout direction based on device orientation

        // If the device is in landscape mode, swap the layout direction to vertical
        if (displayInfo.Orientation == DisplayOrientation.Landscape)
        {
            // In landscape the flex layout stacks its children in a column, and in portrait it
            // places them in a row.
            MainFlexLayout.Direction = Microsoft.Maui.Layouts.FlexDirection.Column;
        }
        else
        {
            // If the device is in portrait mode, swap the layout direction to horizontal
            MainFlexLayout.Direction = Microsoft.Maui.Layouts.FlexDirection.Row;
        }
    }
}
