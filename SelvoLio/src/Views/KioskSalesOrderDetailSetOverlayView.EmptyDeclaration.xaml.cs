using SelvoLio.ViewModels;
using Brimera.Objects.UIConfig;
using Brimera.SuperApp;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views;

public partial class KioskSalesOrderDetailSetOverlayView : ContentView
{
}
