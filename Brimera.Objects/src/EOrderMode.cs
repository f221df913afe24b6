/*
 * Order modes: MapFirst is 0 and the default value, and OrderFirst is 1.
 */
namespace Brimera.Objects;

public enum EOrderMode
{
    MapFirst,
    OrderFirst
}
