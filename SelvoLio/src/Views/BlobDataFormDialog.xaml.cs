namespace SelvoLio.Views;

/// <summary>Form of an image of the library: its picture, name and linked products.</summary>
public partial class BlobDataFormDialog : ContentPage
{
    public BlobDataFormDialog()
    {
        InitializeComponent();
    }
}
