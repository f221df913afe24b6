/*
 * Beverage dispenser types; BevTouch is an alias with the same value as Imtb.
 */
namespace Brimera.Objects
{
    public enum EBeverageDispenserType
    {
        BarDistribution,
        Imtb,
        BevTouch = Imtb,
    }
}
