/*
 * Kiosk item layout: line (0) or tile (1), by implicit numbering.
 */
namespace Brimera.Objects.Kiosk
{
    public enum EKioskItemLayoutMode
    {
        Line,
        Tile,
    }
}
