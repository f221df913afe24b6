using System.Timers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class BOGroupHomeView : Microsoft.Maui.Controls.ContentPage
{
}
