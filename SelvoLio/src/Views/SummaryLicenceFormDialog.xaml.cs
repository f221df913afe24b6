namespace SelvoLio.Views;

/// <summary>Summary of a licence request before it is sent, with a comment.</summary>
public partial class SummaryLicenceFormDialog : ContentPage
{
    public SummaryLicenceFormDialog()
    {
        InitializeComponent();
    }
}
