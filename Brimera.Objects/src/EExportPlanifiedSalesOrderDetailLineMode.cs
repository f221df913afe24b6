/*
 * Detail line export modes: All is 0 and the default value, while None is 1, not 0.
 */
namespace Brimera.Objects;

public enum EExportPlanifiedSalesOrderDetailLineMode
{
    All,
    None,
    CommentedOnly
}
