using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class ProductListView : ContentPage
{
}
