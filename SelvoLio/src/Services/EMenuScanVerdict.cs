/*
 * Three-level menu scan verdict; an unset value reads as Good, the zero member.
 */
namespace SelvoLio.Services;

public enum EMenuScanVerdict
{
    Good,
    Warning,
    Bad
}
