namespace SelvoLio.Views.Dialogs;

/// <summary>
/// Result of the inactivity-timeout dialog.
/// </summary>
public enum InactivityTimeoutDialogResult
{
    /// <summary>
    /// Cancelled is 0, so an unset result reads as Cancelled, not Timeout.
    /// </summary>
    Cancelled,
    Timeout,
}
