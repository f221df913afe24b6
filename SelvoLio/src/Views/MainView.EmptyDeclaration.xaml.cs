namespace SelvoLio.Views;

public partial class MainView : ContentPage
{
}
