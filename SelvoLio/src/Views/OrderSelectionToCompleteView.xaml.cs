using Microsoft.Maui.Controls;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class OrderSelectionToCompleteView : ContentView
{
}
