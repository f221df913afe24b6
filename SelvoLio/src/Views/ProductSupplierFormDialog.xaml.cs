namespace SelvoLio.Views;

/// <summary>Form of a supplier: its name and contact.</summary>
public partial class ProductSupplierFormDialog : ContentPage
{
    public ProductSupplierFormDialog()
    {
        InitializeComponent();
    }
}
