/*
 * Declares an empty sealed class with no members in this namespace.
 */
namespace Brimera.CarreWebComponents.BackOffice.Referentials.Resources
{
    public sealed class ReferentialsText
    {
    }
}
