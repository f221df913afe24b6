namespace SelvoLio.Controls;

public partial class ProductPageHolderGridView : ContentView
{
}
