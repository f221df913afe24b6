/*
 * Border colour roles numbered 0 to 3 in declaration order, starting from Background.
 */
namespace Brimera.Objects.UIConfig
{
    public enum UIBorderRole
    {
        Background = 0,
        Surface,
        Primary,
        SurfaceSelectable
    }
}
