namespace Brimera.Objects;

/// <summary>
/// Prompt is 0 and is the default.
/// </summary>
public enum EMapStrictMode
{
    Prompt,
    Deny,
    Allow,
    // Names the table screens give: refuse a table off the plan, or ask before creating it.
    Strict = Deny,
    NotStrict = Prompt,
    ForceMapSalesLocationItem = Deny,
}
