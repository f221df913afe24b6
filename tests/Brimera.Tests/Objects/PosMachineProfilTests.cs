using System.Runtime.Serialization;
using Brimera.Objects;
using Xunit;

namespace Brimera.Tests.Objects;

public class PosMachineProfilTests
{
    [Fact]
    public void ApplicationSwitchesWriteIntoTheStoredValueThatIsSerialized()
    {
        var profil = new PosMachineProfil();
        profil.PosMachineApplication1.PosApp = true;
        profil.PosMachineApplication1.UserAdminApp = true;
        profil.PosMachineApplication1.PosApp = false;
        // The switches are bits of PosMachineApplication1Value; only UserAdminApp is left set,
        // giving 2, and the round trip restores the switches from it.
        Assert.Equal(2, profil.PosMachineApplication1Value);

        var serializer = new DataContractSerializer(typeof(PosMachineProfil));
        using var stream = new MemoryStream();
        serializer.WriteObject(stream, profil);
        stream.Position = 0;
        var copy = (PosMachineProfil)serializer.ReadObject(stream)!;
        Assert.True(copy.PosMachineApplication1.UserAdminApp);
        Assert.False(copy.PosMachineApplication1.PosApp);
    }
}
