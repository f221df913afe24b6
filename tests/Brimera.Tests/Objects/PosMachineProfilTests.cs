/*
 * Checks that a machine profile's application switches read and write a stored integer, which is
 * what the data-contract serializer carries. It also checks that the profile list view model,
 * built and run through the app fixture's services, stays enabled after an edit with nothing
 * selected.
 */
using System.Runtime.Serialization;
using Brimera.Objects;
using Brimera.Tests.App.Jobs;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Xunit;

namespace Brimera.Tests.Objects;

[Collection(AppCollection.Name)]
public class PosMachineProfilTests(AppFixture app)
{
    [Fact]
    public void ApplicationSwitchesWriteIntoTheStoredValueThatIsSerialized()
    {
        var profil = new PosMachineProfil();
        profil.PosMachineApplication1.PosApp = true;
        profil.PosMachineApplication1.UserAdminApp = true;
        profil.PosMachineApplication1.PosApp = false;
        // Only UserAdminApp is left on, and the stored value is then 2.
        Assert.Equal(2, profil.PosMachineApplication1Value);

        var serializer = new DataContractSerializer(typeof(PosMachineProfil));
        using var stream = new MemoryStream();
        serializer.WriteObject(stream, profil);
        stream.Position = 0;
        // The copy's switches are read back from the deserialized stored value.
        var copy = (PosMachineProfil)serializer.ReadObject(stream)!;
        Assert.True(copy.PosMachineApplication1.UserAdminApp);
        Assert.False(copy.PosMachineApplication1.PosApp);
    }

    [Fact]
    public async Task TheProfileList_EditedWithNoProfileSelected_StaysEnabled()
    {
        var list = app.Run(s => new PosMachineProfilListViewModel(s.GetRequiredService<ViewModelService>()));

        // A null parameter stands for no profile being selected; the command is awaited before
        // IsEnabled is checked.
        await app.Run(_ => list.EditPosMachineProfilCommand.ExecuteAsync(null));

        Assert.True(list.IsEnabled);
    }
}
