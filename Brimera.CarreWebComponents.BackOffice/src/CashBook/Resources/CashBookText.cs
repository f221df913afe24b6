namespace Brimera.CarreWebComponents.BackOffice.CashBook.Resources;

/// <summary>
/// Marker type for the Cash-Book localizer.
/// </summary>
public sealed class CashBookText;
