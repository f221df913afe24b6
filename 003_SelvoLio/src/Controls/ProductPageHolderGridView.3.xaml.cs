namespace SelvoLio.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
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
