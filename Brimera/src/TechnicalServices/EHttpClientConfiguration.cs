/*
 * Chooses the HTTP client profile a request uses; the request provider defaults to Medium.
 */
namespace Brimera.TechnicalServices;

public enum EHttpClientConfiguration
{
    Medium,
    Long,
    Short
}
