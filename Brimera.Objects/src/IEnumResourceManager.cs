/*
 * Resolves a display string from an enum value given as text.
 */
namespace Brimera.Objects
{
    public interface IEnumResourceManager
    {
        string GetString(string enumValue);
    }
}
