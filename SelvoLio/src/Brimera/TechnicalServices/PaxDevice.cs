/*
 * Reports whether the device is a PAX terminal; this build always answers false.
 */
namespace Brimera.TechnicalServices;

public static class PaxDevice
{
    public static bool IsPax
    {
        get
        {
            return false;
        }
    }
}
