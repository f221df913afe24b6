using Brimera.Objects.Licences;
using Brimera.Security;
using Xunit;

namespace Brimera.Tests.ApiClients;

/// <summary>
/// The licence check behind PosMachineService.IsValid (new LicenceReader(machine.LicenceKey)
/// .IsValid(serviceId)): a key that does not check out for the machine's service id is refused.
/// </summary>
public class LicenceReaderTests
{
    [Theory]
    [InlineData("")]
    [InlineData("0123456789ABCDEF0123456789ABCDEF")]
    public void KeyThatDoesNotCheckOutIsRefused(string licenceKey)
    {
        string serviceId = ServiceIdHelper.ComputeNewServiceId(Guid.NewGuid(), "CAISSE-1", "BR001");
        var reader = new LicenceReader(licenceKey);

        Assert.False(reader.IsValid(serviceId));
        Assert.False(reader.IsValidServiceId(serviceId));
        Assert.False(reader.IsBackOfficeDeblocked);
        Assert.True(reader.RemainingDays <= 0);
    }
}
