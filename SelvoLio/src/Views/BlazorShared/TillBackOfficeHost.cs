using System.Text.Json;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.TechnicalServices;
using SelvoLio.TechnicalServices;

namespace SelvoLio.Views.BlazorShared;

/// <summary>
/// What the back office asks of the app it runs in: the till allows machine settings, for the machine it is paired
/// as; the multi-site reports' choices are kept in the app's preferences; developer mode is the app's.
/// </summary>
public sealed class TillBackOfficeHost(IPosMachineContext machine)
    : BaseSettingsService, IMachineSettingsHost, IBackOfficeReportPreferences, IBackOfficeDeveloperMode
{
    public bool AllowsMachineSettings => true;

    public string? MachineName => machine.PosMachineName;

    public bool IsEnabled => SystemConfig.IsDevMode;

    public Task<IReadOnlyList<string>> GetSelectionAsync() =>
        Task.FromResult<IReadOnlyList<string>>(JsonSerializer.Deserialize<List<string>>(GetValueOrDefaultInternal("ReportSelection", "[]")) ?? []);

    public Task SetSelectionAsync(IEnumerable<string> posIds)
    {
        AddOrUpdateValueInternal("ReportSelection", JsonSerializer.Serialize(posIds));
        return Task.CompletedTask;
    }

    public Task<string?> GetFactoryAsync() => Task.FromResult(GetValueOrDefaultInternal<string?>("ReportFactory", null));

    public Task SetFactoryAsync(string? posId)
    {
        AddOrUpdateValueInternal("ReportFactory", posId);
        return Task.CompletedTask;
    }
}
