using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using System.Runtime.CompilerServices;

namespace SelvoLio.Views;

public partial class KioskConfigDialog : ContentPage
{
}
