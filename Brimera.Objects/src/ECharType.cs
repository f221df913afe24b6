/*
 * Character types: Numeric is 0 and the default value, and AlphaNumeric is 1.
 */
namespace Brimera.Objects;

public enum ECharType
{
    Numeric,
    AlphaNumeric
}
