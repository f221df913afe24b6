/*
 * The accounting export period is either Month or Day.
 */
namespace Brimera.Objects
{
    public enum EAccountingExportPeriodType
    {
        Month,
        Day
    }
}
