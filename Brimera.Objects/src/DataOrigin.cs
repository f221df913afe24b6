/*
 * Holds three string codes, "IN", "EX" and "IN_GROUP", as constants.
 */
using System;

namespace Brimera.Objects;

public class DataOrigin
{
    public const String In = "IN";
    public const String Ex = "EX";
    public const String InGroup = "IN_GROUP";
}
