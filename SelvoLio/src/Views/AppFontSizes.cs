/*
 * Font sizes as doubles, from 32 for titles down to 10 for micro text, each step at least 2
 * smaller than the last.
 */
namespace SelvoLio.Views;

public static class AppFontSizes
{
    public const double FontSizeTitle = 32;
    public const double FontSizeHeader = 28;
    public const double FontSizeLarge = 22;
    public const double FontSizeMedium = 18;
    public const double FontSizeNormal = 14;
    public const double FontSizeSmall = 12;
    public const double FontSizeMicro = 10;
}
