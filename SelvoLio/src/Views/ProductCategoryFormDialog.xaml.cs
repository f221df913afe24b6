namespace SelvoLio.Views;

/// <summary>Form of a product category: its name, code, barcode and image.</summary>
public partial class ProductCategoryFormDialog : ContentPage
{
    public ProductCategoryFormDialog()
    {
        InitializeComponent();
    }
}
