namespace Brimera.CarreWebComponents.KioskManager.Services;

/// <summary>
/// Color option with a label and a hexadecimal value.
/// </summary>
/// <param name="Label">The color label (e.g., "Primaire").</param>
/// <param name="Hex">The hexadecimal color value (e.g., "#FF0000").</param>
public record ColorOption(string Label, string Hex);
