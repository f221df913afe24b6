namespace Brimera.Objects
{
    // Miroir cote la POS de PrintEnums.EZReportType (Brimera.ServiceFactory.Print).
    // Permet au Plus (via MesureParamsDto.TypeRapportZ) de
    // regler une Mesure sur X / Z / Jour / Mois / Date ; le POS convertit
    // cet int en PrintEnums.EZReportType cote rendu (MeasureReportPrinter.Z).
    // Les valeurs sont gardees identiques aux valeurs PrintEnums pour eviter
    // tout mapping explicite cote POS.
    public enum EZReportType
    {
        /// <summary>
        /// Starts at 1, so 0 is not a valid report type and an unset int does not map to X.
        /// </summary>
        X = 1,
        Z = 2,
        Day = 3,
        Month = 4,
        Date = 5,
        RemittedTickets = 6,
        CashFundReport = 7,
        // Names another version gives to these reports: a Z by its number, an archived day again, a month, dates.
        XZReport = Z,
        ZRepeatEndDateZReport = Day,
        MonthlyZReport = Month,
        DateReport = Date,
        Journal = Z,
        Archived = Z,
    }
}
