/*
 * Integration modes: Outside is 0 and the default value, and Inside is 1.
 */
namespace Brimera.Objects;

public enum EPeppiaIntegrationMode
{
    Outside,
    Inside
}
