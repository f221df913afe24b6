/*
 * Empty marker type that selects this page's resource strings for IStringLocalizer.
 */
namespace Brimera.CarreWebComponents.BackOffice.Health.Resources;

public sealed class HealthText
{
}
