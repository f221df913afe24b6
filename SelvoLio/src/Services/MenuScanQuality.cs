/*
 * Immutable outcome of a menu scan check, with verdict, hint, issues and image measurements; only
 * a Bad verdict is unusable.
 */
namespace SelvoLio.Services
{
    public sealed record MenuScanQuality(
        EMenuScanVerdict Verdict,
        string Hint,
        IReadOnlyList<string> Issues,
        double Sharpness,
        double Brightness,
        double GlareRatio,
        double FillRatio,
        int Width,
        int Height)
    {
        public bool IsUsable => Verdict != EMenuScanVerdict.Bad;
    }
}
