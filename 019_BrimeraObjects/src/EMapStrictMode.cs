namespace Brimera.Objects;

/// <summary>
/// Prompt is 0 and is the default.
/// </summary>
public enum EMapStrictMode
{
    Prompt,
    Deny,
    Allow
}
