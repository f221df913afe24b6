/*
 * Product config import actions: ReplaceAll is 0 and the default, and CreateUpdateProductOnly is
 * 1.
 */
namespace Brimera.Objects;

public enum EImportProductConfigAction
{
    ReplaceAll,
    CreateUpdateProductOnly
}
