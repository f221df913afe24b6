/*
 * Authentication types: none, basic or JWT, numbered 0 to 2.
 */
namespace Brimera.Objects
{
    public enum EAuthenticationType
    {
        Nothing = 0,
        BasicAuth = 1,
        Jwt = 2,
    }
}
