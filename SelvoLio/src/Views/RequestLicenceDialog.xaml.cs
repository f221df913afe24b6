namespace SelvoLio.Views;

/// <summary>Choice of the licence asked for: the licences, or the other requests.</summary>
public partial class RequestLicenceDialog : ContentPage
{
    public RequestLicenceDialog()
    {
        InitializeComponent();
    }
}
