namespace Brimera.CarreWebComponents.BackOffice.Fidelity.Resources;

/// <summary>Marker type for the Fidelity panel's resources.</summary>
public sealed class FidelityText;
