/*
 * Message locations: Local is 0 and the default, Server is 1 and Cloud is 2.
 */
namespace Brimera.Objects;

public enum EMessageLocation
{
    Local,
    Server,
    Cloud
}
