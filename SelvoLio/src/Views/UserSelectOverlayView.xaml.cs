/*
 * Passes the measured size of TileArea to a bound UserSelectOverlayViewModel, both on each resize
 * and when the binding context changes.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;

namespace SelvoLio.Views;

public partial class UserSelectOverlayView : ContentView
{
    /// <summary>
    /// Last size read from TileArea; it is 0 by 0 until the first SizeChanged.
    /// </summary>
    private Size _MeasuredTileArea;
      
    public UserSelectOverlayView()
    {
        InitializeComponent();
        TileArea.SizeChanged += OnTileAreaSizeChanged;
        BindingContextChanged += OnBindingContextChanged;
    }

    private void OnTileAreaSizeChanged(object sender, EventArgs e)
    {
        _MeasuredTileArea = new Size(TileArea.Width, TileArea.Height);
        ApplyMeasuredSize();
    }

    private void OnBindingContextChanged(object sender, EventArgs e)
    {
        // A newly bound view model receives the stored size without waiting for a resize.
        ApplyMeasuredSize();
    }

    private void ApplyMeasuredSize()
    {
        // Any other binding context is ignored.
        if (BindingContext is UserSelectOverlayViewModel viewModel)
        {
            viewModel.UpdateAvailableSize(_MeasuredTileArea.Width, _MeasuredTileArea.Height);
        }
    }
}
