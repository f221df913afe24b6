namespace SelvoLio.Views;

/// <summary>Form of a tax: code, name and rate, each typed on the keyboards the model opens.</summary>
public partial class TaxFormDialog : ContentPage
{
    public TaxFormDialog()
    {
        InitializeComponent();
    }
}
