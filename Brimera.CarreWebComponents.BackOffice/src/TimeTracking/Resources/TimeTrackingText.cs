namespace Brimera.CarreWebComponents.BackOffice.TimeTracking.Resources
{
    /// <summary>Marqueur des ressources localisées du suivi du temps.</summary>
    public sealed class TimeTrackingText { }
}
