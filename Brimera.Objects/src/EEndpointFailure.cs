/*
 * Endpoint failure kinds: NoAnswer is 0, Refused is 1 and NotService is 2.
 */
namespace Brimera.Objects;

public enum EEndpointFailure
{
    NoAnswer,
    Refused,
    NotService
}
