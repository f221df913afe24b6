namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Chemins web relatifs aux pages du back-office
    /// </summary>
    public class BOWebPages
    {
        public const string dashboard = "dashboard";
        public const string direct = "direct";
        public const string explorer = "explorer";
        public const string ticketsearch = "ticketsearch";
        public const string stats = "stats";
        public const string zReport = "report/service";
    }
}
