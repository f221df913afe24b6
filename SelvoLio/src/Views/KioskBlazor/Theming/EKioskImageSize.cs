/*
 * Two image sizes; Thumbnail is member 0 and so the default.
 */
namespace SelvoLio.Views.KioskBlazor.Theming;

public enum EKioskImageSize
{
    Thumbnail,
    Full,
}
