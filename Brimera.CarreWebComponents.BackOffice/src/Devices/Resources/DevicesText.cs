/*
 * Holds no members; serves only as the type parameter for localized strings.
 */
namespace Brimera.CarreWebComponents.BackOffice.Devices.Resources;

public sealed class DevicesText
{
}
