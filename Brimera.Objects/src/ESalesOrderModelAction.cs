namespace Brimera.Objects;

/// <summary>
/// Enum values used in <see cref="SalesOrderModelPropertiesRequestData.CurrentAction"/>.
/// </summary>
public enum ESalesOrderModelAction
{
    /// <summary>
    /// The default value 0 is None.
    /// </summary>
    None = 0,
    AddSalesOrderDetails = 1
}
