/*
 * Actions after an export: Pdf is 0 and the default, Mail is 1 and Print is 2.
 */
namespace Brimera.Objects;

public enum EPostExportAction
{
    Pdf,
    Mail,
    Print
}
