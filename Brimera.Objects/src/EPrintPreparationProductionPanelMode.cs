/*
 * Production panel state: 0, the default value, is deactivated; 1 is preparing.
 */
namespace Brimera.Objects;

public enum EPrintPreparationProductionPanelMode
{
    Deactivated = 0,
    Preparing = 1
}
