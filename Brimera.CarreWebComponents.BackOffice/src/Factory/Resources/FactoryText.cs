/*
 * Empty marker type that keys the Factory area's string localizer.
 */
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Factory.Resources
{
    public sealed class FactoryText;
}
