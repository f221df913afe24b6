namespace SelvoLio.ViewModels;

/// <summary>
/// Subscription length of a licence request. The value is the number of months: the billing code
/// ends with it ("M" + machine type + months).
/// </summary>
public enum ELicenceDuration
{
    Licence1Month = 1,
    Licence2Months = 2,
    Licence3Months = 3,
    Licence4Months = 4,
    Licence5Months = 5,
    Licence6Months = 6,
    Licence7Months = 7,
    Licence8Months = 8,
    Licence9Months = 9,
    Licence10Months = 10,
    Licence11Months = 11,
    Licence12Months = 12,
    Licence36Months = 36
}
