namespace SelvoLio.Views;

/// <summary>The photos taken when a user task started and ended.</summary>
public partial class UserTaskProofDialog : ContentPage
{
    public UserTaskProofDialog()
    {
        InitializeComponent();
    }
}
