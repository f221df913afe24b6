/*
 * Device types, numbered 0 (PC_1024_768) to 9 (Mobile) in declaration order.
 */
namespace Brimera.Objects;

public enum EDeviceType
{
    PC_1024_768,
    PC_1366_768,
    TB_1280_800,
    TC_360_640,
    Tab,
    Kiosk,
    Peltarix,
    TimeTracker,
    Sat,
    Mobile
}
