/*
 * Code-behind for a MAUI ContentView whose visual tree is declared in the paired XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Brimera.Objects;
using SelvoLio.ViewModels;

namespace SelvoLio.Views
{
    public partial class ReceiptOverlayView : ContentView
    {
        public ReceiptOverlayView()
        {
            // Builds the controls declared in XAML; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
