/*
 * Code-behind for the Touch ID authentication view; the constructor only loads its XAML.
 */
using Brimera.Blazor.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using SelvoLio.Resources;
using SelvoLio.Services;
using SelvoLio.Skia;
using SelvoLio.Utils;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class TouchIDAuthView : ContentView
{
    public TouchIDAuthView()
    {
        InitializeComponent();
    }
}
