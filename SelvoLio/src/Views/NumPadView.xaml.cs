/*
 * A numeric pad view that binds to itself and exposes its target and items view.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using SelvoLio.Models;

namespace SelvoLio.Views;

public partial class NumPadView : ContentView
{
    public NumPadView()
    {
        InitializeComponent();
        // XAML bindings resolve against this view's own properties, such as NumPadTarget and
        // NumPadItemsView.
        BindingContext = this;
    }

    public INumPadEntry? NumPadTarget { get; set; }

    public Microsoft.Maui.Controls.ItemsView? NumPadItemsView => numPadItemsView;
}
