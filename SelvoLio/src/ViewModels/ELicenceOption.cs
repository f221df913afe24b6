namespace SelvoLio.ViewModels;

/// <summary>
/// Remote back-office option that a licence request can add.
/// </summary>
public enum ELicenceOption
{
    FreeBackOfficeWeb,
    BackOfficeWebLite,
    BackOfficeWebPro
}
