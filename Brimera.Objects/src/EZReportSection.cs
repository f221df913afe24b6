namespace Brimera.Objects
{
    // Bloc optionnel de PrintingSettings.ZReportContent (jsonb)
    // qui pilote la selection des sections optionnelles du rapport Z/X.
    [System.Flags]
    public enum EZReportSection
    {
        WithCashInPerPaymentTypeReport = 0x1,
        WithPlatformReport = 0x2,
        WithCashInCashControlPerPaymentTypeReport = 0x4,
        WithTaxReport = 0x8,
        WithSalesDetailPerNameReport = 0x10,
        WithFreeReport = 0x20,
        WithDiscountReport = 0x40,
        WithLostReport = 0x80,
        WithUserCashInReport = 0x100,
        WithDayPartReport = 0x200,
        /// <summary>
        /// Bit 0x800 is unused between WithCashFundReport and WithSalesPerPosMachineReport.
        /// </summary>
        WithCashFundReport = 0x400,
        WithSalesPerPosMachineReport = 0x1000,
        WithCancellationReport = 0x2000,
        WithAbortReport = 0x4000,
        WithServiceRateReport = 0x8000,

        // Bloc e-reporting (optionnel, par defaut masque).
        HideEReportingSales = 0x10000,              // rapport ventes
        HideEReportingCollections = 0x20000,        // rapport encaissements (Z)
        HideEReportingServiceCollections = 0x40000, // rapport encaissements de prestations
        HideEReportingCreditNotes = 0x80000,        // rapport avoirs TVA
        HideEReportingOutstanding = 0x100000,       // rapport encours TVA
        HideEReportingOrderBook = 0x200000,         // rapport carnet de commandes TVA
        HideEReportingReconciliation = 0x400000,    // rapprochement
        HideEReportingFlows = 0x800000,             // flux facturation
        HideDepositList = 0x1000000,               // liste des acomptes
        HideSalesPerSalesType = 0x2000000,         // ventes par type de vente
        HideOthersReport = 0x4000000,              // masque Rapport autres
        /// <summary>
        /// ShowOthersReport and HideOthersReport are separate bits, so both can be set at once.
        /// </summary>
        ShowOthersReport = 0x8000000,              // force l'affichage Rapport autres meme a 0
        /// <summary>
        /// Distinct from WithAbortReport (0x4000); the two bits are read independently.
        /// </summary>
        HideAbortReport = 0x10000000,              // masque l'encart des anomalies
    }
}
