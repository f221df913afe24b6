/*
 * Combinable pending-order views; All = 1 | 2 | 4 = 7 enables the list, grid and map views.
 */
namespace Brimera.Objects.Pad
{
    [System.Flags]
    public enum EPadPendingViewModes
    {
        None = 0,

        List = 1,

        Grid = 2,

        Map = 4,

        All = List | Grid | Map,
    }
}
