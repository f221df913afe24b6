namespace SelvoLio.Views;

/// <summary>First step of a merchant licence request: who asks and how to reach them.</summary>
public partial class MerchantPreliminaryInfoFormDialog : ContentPage
{
    public MerchantPreliminaryInfoFormDialog()
    {
        InitializeComponent();
    }
}
