namespace SelvoLio.Views;

/// <summary>First step of a licence request: the install mode and the licence level.</summary>
public partial class PreliminaryInfoFormDialog : ContentPage
{
    public PreliminaryInfoFormDialog()
    {
        InitializeComponent();
    }
}
