namespace SelvoLio.Views.TimeTrackingManager;

/// <summary>
/// Texts of the time-tracking manager screens (task lists, time sheet, daily board). No resource
/// file ships with them, so they are the French texts of the screens that use them.
/// </summary>
internal static class ManagerDashboardRes
{
    internal static string SelectStatut => "Choisir le statut";
    internal static string MinDate => "Date de début";
    internal static string MaxDate => "Date de fin";
    internal static string InputDateArrival => "Saisir l'arrivée";
    internal static string InputDateDeparture => "Saisir le départ";
    internal static string TotalHours => "Total heures";
    internal static string TotalCost => "Coût total";
}
