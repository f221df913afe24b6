namespace Brimera.CydaLin.BackOffice.TimeTracking.Resources
{
    /// <summary>Marqueur des ressources localisées du suivi du temps.</summary>
    public sealed class TimeTrackingText { }
}
