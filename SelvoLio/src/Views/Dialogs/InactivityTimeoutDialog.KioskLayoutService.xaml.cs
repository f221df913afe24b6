using CommunityToolkit.Maui.Views;
using SelvoLio.Services;

namespace SelvoLio.Views.Dialogs;

/// <summary>
/// Warning dialog shown when the digital kiosk is about to auto-close due to inactivity.
/// </summary>
public partial class InactivityTimeoutDialog : Popup
{
    /// <summary>
    /// No default or change callback: the value is null until assigned, and assigning it triggers
    /// nothing in this class.
    /// </summary>
    public static readonly BindableProperty KioskLayoutServiceProperty =
        BindableProperty.Create(
            nameof(KioskLayoutService),
            typeof(IKioskLayoutService),
            typeof(InactivityTimeoutDialog));

    public IKioskLayoutService? KioskLayoutService
    {
        get => (IKioskLayoutService?)GetValue(KioskLayoutServiceProperty);
        set => SetValue(KioskLayoutServiceProperty, value);
    }

    public InactivityTimeoutDialog()
    {
        // Runs before the dismiss flag is set, so the code value is applied after the XAML one and
        // the popup stays modal even if the markup changes.
        InitializeComponent();

        // Modal behavior: never close by tapping outside.
        CanBeDismissedByTappingOutsideOfPopup = false;
    }
}
