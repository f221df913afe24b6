namespace SelvoLio.ViewModels;

/// <summary>
/// Length of the updates right bought with a permanent licence. The value is the number of
/// months: the billing code ends with it.
/// </summary>
public enum ELicenceUpdateDuration
{
    Update12Months = 12,
    Update24Months = 24,
    Update36Months = 36,
    Update48Months = 48,
    Update60Months = 60
}
