using Brimera.CarreWebComponents.Common.Helpers;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class ProductListView : ContentPage
{
}
