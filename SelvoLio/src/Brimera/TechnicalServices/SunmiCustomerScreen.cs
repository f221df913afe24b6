/*
 * Reports whether a Sunmi customer screen is present; here IsSunmi is always false.
 */
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services;

namespace Brimera.TechnicalServices;

public static class SunmiCustomerScreen
{
    public static bool IsSunmi => false;
}
