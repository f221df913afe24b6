/*
 * Lists the five outcomes a device licence call can report.
 */
namespace Brimera.Objects.ApiClient.DeviceLicence
{
    public enum DeviceLicenceOutcome
    {
        Associated,
        SameDevice,
        AlreadyPaired,
        Dissociated,
        NotAssociated
    }
}
