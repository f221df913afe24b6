using Microsoft.JSInterop;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Une case d'un tableau à exporter ; <see cref="Money"/> marque un montant monétaire.
/// </summary>
public readonly record struct XlsxCell(object? Value, bool Money = false);
