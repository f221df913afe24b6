using CommunityToolkit.Maui.Views;

namespace SelvoLio.Views.Dialogs;

public partial class InactivityTimeoutDialog : Popup
{
    /// <summary>
    /// Markup-defined popup; appearance and content come from the XAML.
    /// </summary>
    public InactivityTimeoutDialog()
    {
        // Must run first; loads the XAML and creates its named elements.
        InitializeComponent();

        // Modal behavior: never close by tapping outside.
        CanBeDismissedByTappingOutsideOfPopup = false;
    }
}
