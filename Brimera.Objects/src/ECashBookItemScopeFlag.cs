/*
 * Cash book scope bits 8 to 10, above the operation bits 4 to 7.
 */
namespace Brimera.Objects;

public enum ECashBookItemScopeFlag
{
    None = 0,
    CashFund = 1 << 8,
    CashBook = 1 << 9,
    Transfer = 1 << 10,
    /// <summary>
    /// 0xffff &amp; ~0xf00 is 0xf0ff; AND-ing a value with it drops the scope bits 8 to 11.
    /// </summary>
    ResetMask = 0xffff & ~0xf00
}
