/*
 * API versions: Local is 1 and Web is 2.
 */
namespace Brimera.Objects
{
    public enum EApiVersion
    {
        Local = 1,
        Web = 2,
    }
}
