namespace SelvoLio.ViewModels;

/// <summary>
/// The first rule a licence key pair failed in UpdateLicenceWorkFlow.CheckLicence, in the order
/// the rules are checked; NoError when both keys pass.
/// </summary>
public enum LicenceErrorCode
{
    NoError,
    Key1,
    ServiceId1,
    BrimeraCode,
    BusinessIdentity,
    Key2,
    ServiceId2,
    Reason,
    Other
}
