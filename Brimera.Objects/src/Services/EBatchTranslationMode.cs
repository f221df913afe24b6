/*
 * Which product fields a batch translation covers: name, description, or both.
 */
namespace Brimera.Objects.Services
{
    public enum EBatchTranslationMode
    {
        NameAndDescription,
        NameOnly,
        DescriptionOnly
    }
}
