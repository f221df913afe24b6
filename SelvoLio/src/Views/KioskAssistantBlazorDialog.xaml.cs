namespace SelvoLio.Views;

public partial class KioskAssistantBlazorDialog : ContentPage
{
    /// <summary>
    /// Upper bounds for the panel size.
    /// </summary>
    const double MaxWidth = 1200;
    const double MaxHeight = 900;

    public KioskAssistantBlazorDialog()
    {
        InitializeComponent();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        // Leaves a 16-unit margin each side horizontally and 24 vertically; e.g. a 1000-wide
        // window gives 968, a 1400-wide one is capped at 1200.
        DialogFrame.WidthRequest = Math.Min(MaxWidth, width - 32);
        DialogFrame.HeightRequest = Math.Min(MaxHeight, height - 48);
    }

    /// <summary>
    /// Disable back button
    /// </summary>
    /// <returns></returns>
    protected override bool OnBackButtonPressed()
    {
        //do nothing to prevent user from closing the dialog
        return true;
    }
}
