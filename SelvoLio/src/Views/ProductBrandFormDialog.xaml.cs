namespace SelvoLio.Views;

/// <summary>Form of a product brand: its name and description.</summary>
public partial class ProductBrandFormDialog : ContentPage
{
    public ProductBrandFormDialog()
    {
        InitializeComponent();
    }
}
