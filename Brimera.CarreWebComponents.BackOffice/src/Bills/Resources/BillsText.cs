namespace Brimera.CarreWebComponents.BackOffice.Bills.Resources;

/// <summary>Marker for resource-backed customer account strings.</summary>
public sealed class BillsText;
