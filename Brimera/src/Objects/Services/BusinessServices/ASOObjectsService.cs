/*
 * Defines option enums that pick which text fields a batch translation covers, and a result type
 * that pairs an item's index with its names in three languages.
 */
namespace Brimera.Objects.Services.BusinessServices;

public enum EBatchTranslationMode
{
    NameAndDescription,
    NameOnly,
    DescriptionOnly
}

public enum EAdjectiveBatchTranslationMode
{
    NameAndCategory,
    NameOnly,
    CategoryOnly
}

public class ProductPageBatchTranslationResult
{
    public int Index { get; set; }
    public string? NameEN { get; set; }
    public string? NameES { get; set; }
    public string? NameDE { get; set; }
}
