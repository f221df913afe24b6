namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>C est un produit actif, par sa cle et son nom.</summary>
public sealed record StatsActiveProduct(string Key, string Name);
