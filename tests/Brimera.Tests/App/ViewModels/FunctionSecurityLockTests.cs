using Brimera.Objects;
using SelvoLio.ViewModels;
using Xunit;

namespace Brimera.Tests.App.ViewModels;

/// <summary>Reprinting the bill note asks for the security check once the allowed count is passed.</summary>
public class FunctionSecurityLockTests
{
    [Fact]
    public void PrintNote_SecuredOnlyPastTheAllowedCount()
    {
        var options = new FunctionSecurityOptions { MaxNoteCount = 1 };

        Assert.False(FunctionSecurityLock.PrintNote(options, 1).IsSecured);
        Assert.True(FunctionSecurityLock.PrintNote(options, 2).IsSecured);
    }
}
