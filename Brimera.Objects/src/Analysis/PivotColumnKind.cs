namespace Brimera.Objects.Analysis
{
    /// <summary>
    /// Nature d une colonne d un segment pivot, lue cote Client (Dispatch 14240)
    /// pour choisir l'alignement de cellule (miroir de SegmentColumn.Type cote service BO,
    /// ServiceFactory.FactoryServices.Processing.Data.Analytics.SegmentKind).
    /// </summary>
    public enum PivotColumnKind
    {
        /// <summary>Colonne textuelle : libelle de dimension (category, salesType, period du Left...).</summary>
        Text = 0,
 
        /// <summary>Colonne numerique : mesure quantitative (salesValueWithTax, quantity, deltaSaleValue...).</summary>
        Number = 1,
 
        /// <summary>Colonne date-heure : cle de bucket temporel (jour, semaine, mois ou AM/PM).</summary>
        Date = 2
    }
}
