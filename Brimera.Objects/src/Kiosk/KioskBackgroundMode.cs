/*
 * Kiosk background kinds, numbered 0 to 3: wallpaper, carousel, video and web view.
 */
namespace Brimera.Objects.Kiosk
{
    public enum KioskBackgroundMode
    {
        WallPaper,
        Carousel,
        Video,
        WebView
    }
}
