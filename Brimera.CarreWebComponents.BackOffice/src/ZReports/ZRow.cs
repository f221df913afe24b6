namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>Ligne d’un rapport Z : nombre, TTC, HT et TVA.</summary>
public sealed record ZRow(string Key, string Label, decimal Count, decimal Ttc, decimal Ht = 0, decimal Vat = 0);
