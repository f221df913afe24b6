using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stores.Resources;
using Brimera.Objects.api.DTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

/// <summary>
/// The pilot page of one store: where a login with a single store lands (StoreEntry) and where the
/// store's home returns when it was opened from here. It shows whether the store is online and
/// opens it on its home, marked as opened from the pilot.
/// </summary>
[Authorize]
[Route(RouteTemplate)]
public partial class StorePilotPage : ComponentBase, IDisposable
{
    private const string RouteTemplate = "/stores/pilot/{PosId}";

    /// <summary>The address of a store's pilot page.</summary>
    public static string UriOf(string posId) => "/stores/pilot/" + Uri.EscapeDataString(posId);

    [Parameter] public string PosId { get; set; } = string.Empty;

    [Inject] private StoreSession Session { get; set; } = default!;
    [Inject] private IServiceProvider Services { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private IStringLocalizer<StoresText> L { get; set; } = default!;

    private readonly CancellationTokenSource _Cancellation = new();
    private StoreOpener? _Opener;
    private UserStore? _Store;
    private bool _Loading = true;

    private string Title => _Store?.Info?.DisplayName is { Length: > 0 } name ? name : PosId;

    protected override async Task OnParametersSetAsync()
    {
        _Loading = true;
        IBackOfficeStores? host = Services.GetService<IBackOfficeStores>();
        if (host is not null)
        {
            _Opener ??= new StoreOpener(host, Services.GetService<IBackOfficeBackupStores>(), DialogService, L);
            // The session's list is read first; without it the host is asked.
            IReadOnlyList<UserStore>? stores = Session.Stores ?? (await host.GetStoresAsync()).Data;
            _Store = stores?.FirstOrDefault(store => store.PosId == PosId);
        }
        _Loading = false;
    }

    private Task OpenAsync() => _Store is null || _Opener is null
        ? Task.CompletedTask
        : _Opener.OpenAsync(_Store, false, StateHasChanged, _Cancellation.Token, route: StoreHome.FromPilotRoute);

    public void Dispose()
    {
        _Cancellation.Cancel();
        _Cancellation.Dispose();
    }
}
