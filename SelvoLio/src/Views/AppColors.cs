/*
 * Colour constants as #RRGGBB hex strings, grouped as grays, base, main and status colours.
 */
namespace SelvoLio.Views;

public static class AppColors
{
    #region Gray
    /// <summary>
    /// Gray numbers rise as the shade darkens: Gray950 is #141414 and Gray200 is #C8C8C8.
    /// </summary>
    public const string Gray950 = "#141414";
    public const string Gray900 = "#212121";
    public const string Gray750 = "#303030";
    public const string Gray600 = "#404040";
    public const string Gray400 = "#919191";
    public const string Gray200 = "#C8C8C8";
    #endregion

    #region Base
    public const string White = "#FFFFFF";
    public const string Black = "#000000";
    #endregion

    #region Main
    /// <summary>
    /// Primary has the same value as Gray600, #404040, but is a separate constant, so changing one
    /// leaves the other unchanged.
    /// </summary>
    public const string Primary = "#404040";
    #endregion

    #region Status
    public const string Green = "#A5D6A7";
    public const string Red = "#EF9A9A";
    public const string Selected = "#3E8EED";
    public const string Orange = "#E49A1B";
    public const string Yellow = "#FFFACD";
    #endregion
}
