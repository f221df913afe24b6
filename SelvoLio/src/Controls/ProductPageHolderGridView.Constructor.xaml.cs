namespace SelvoLio.Controls;

// XamlCompilation is declared on the other part (ProductPageHolderGridView.CommandProperties.xaml.cs).
public partial class ProductPageHolderGridView : ContentView
{
    /// <summary>
    /// Loads the grid from the compiled XAML; slot bindings live there.
    /// </summary>
    public ProductPageHolderGridView()
    {
        InitializeComponent();
    }
}
