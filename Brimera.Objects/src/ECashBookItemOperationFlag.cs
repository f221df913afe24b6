/*
 * Cash book operation bits: Out is bit 4 (16), In is bit 5 (32).
 */
namespace Brimera.Objects;

public enum ECashBookItemOperationFlag
{
    Out = 1 << 4,
    In = 1 << 5,
    /// <summary>
    /// 0xffff &amp; ~0xf0 is 0xff0f; AND-ing a value with it drops the In and Out bits (4 to 7) and
    /// keeps the rest.
    /// </summary>
    ResetMask = 0xffff & ~0xf0,
    CashOut = Out,
    CashIn = In
}
