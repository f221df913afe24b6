/*
 * Checks that a sales type's mode is chosen by its code, with SalesTypeModeId indexing among the
 * modes of that code. SP with 1 gives SPLIM, TER with 0 gives TER, and DIR with 1 gives SPEMP.
 */
using Brimera.Objects;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class SalesTypeModeTests
{
    [Fact]
    public void ModeIdCountsWithinTheModesOfTheTypesCode()
    {
        Assert.Same(SalesTypeMode.SPLIM, new SalesType { Code = "SP", SalesTypeModeId = 1 }.SalesTypeMode);
        Assert.Same(SalesTypeMode.TER, new SalesType { Code = "TER", SalesTypeModeId = 0 }.SalesTypeMode);
        Assert.Same(SalesTypeMode.SPEMP, new SalesType { Code = "DIR", SalesTypeModeId = 1 }.SalesTypeMode);
    }
}
