namespace Brimera.CarreWebComponents.BackOffice.Factory;

/// <summary>The criteria the export is taken by: the period and the establishments.</summary>
public sealed record FactoryExportChoice(DateTime Begin, DateTime End, IReadOnlyList<string> Sites);
