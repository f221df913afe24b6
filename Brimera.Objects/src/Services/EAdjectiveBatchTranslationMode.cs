/*
 * Which adjective fields a batch translation covers: name, category, or both.
 */
namespace Brimera.Objects.Services
{
    public enum EAdjectiveBatchTranslationMode
    {
        NameAndCategory,
        NameOnly,
        CategoryOnly
    }
}
