using Brimera.CarreWebComponents.BackOffice.Stats;

namespace SelvoLio.Services;

/// <summary>The handheld terminal hosts only the technical pivot.</summary>
public sealed class PadStatsPivotLimits : IStatsPivotLimits
{
    /// <summary>
    /// Pivot queries on the handheld are limited to seven days.
    /// </summary>
    public int MaxDays => 7;
    public bool RawAllowed => false;
}
