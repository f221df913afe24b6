using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stores.Resources;
using Brimera.Infrastructure.Accounts;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.TechnicalServices;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Services;

/// <summary>
/// Links the shared <c>Brimera.CarreWebComponents.BackOffice</c> back office navigation and storage abstractions
/// to the Kiosk Manager services of the calling MAUI app.
/// </summary>
public sealed class BackOfficeCloudHost : IBackOfficeStores, IBackOfficeAppSettings, IBackOfficeScope, IBackOfficeStoreApi
{
	/// <summary>
	/// Kept from construction, not injected per call: every store, group and navigation call below
	/// goes through this view model service.
	/// </summary>
	private ViewModelService viewModelService;
	private BlazorHostSession session;
	private IStringLocalizer<StoresText> text;

	public BackOfficeCloudHost(ViewModelService viewModelService, BlazorHostSession session, IStringLocalizer<StoresText> text)
	{
		this.viewModelService = viewModelService;
		this.session = session;
		this.text = text;
		// Created once per host so the perf traces of one open share the same logger category.
		_Logger = viewModelService.LoggerFactory.CreateLogger<BackOfficeCloudHost>();
	}

	/// <summary>
	/// The store list route.
	/// </summary>
	private const string StoresRoute = "/stores";
	private const string StoreHomeRoute = "/home";

	private const string SettingsIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17v2h6v-2H3zM3 5v2h10V5H3zm10 16v-2h8v-2h-8v-2h-2v6h2zM7 9v2H3v2h4v2h2V9H7zm14 4v-2H11v2h10zm-6-4h2V7h4V5h-4V3h-2v6z\"/>";
	private const string MoreIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 10c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm12 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm-6 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>";
	private const string LaunchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 4H5c-1.11 0-2 .9-2 2v12c0 1.1.89 2 2 2h4v-2H5V8h14v10h-4v2h4c1.1 0 2-.9 2-2V6c0-1.1-.89-2-2-2zm-7 6l-4 4h3v6h2v-6h3l-4-4z\"/>";
	private const string SupportIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M21,12.22C21,6.73,16.74,3,12,3c-4.69,0-9,3.65-9,9.28C2.4,12.62,2,13.26,2,14v2c0,1.1,0.9,2,2,2h1v-6.1 c0-3.87,3.13-7,7-7s7,3.13,7,7V19h-8v2h8c1.1,0,2-0.9,2-2v-1.22c0.59-0.31,1-0.92,1-1.64v-2.3C22,13.14,21.59,12.53,21,12.22z\"/><circle cx=\"9\" cy=\"13\" r=\"1\"/><circle cx=\"15\" cy=\"13\" r=\"1\"/><path d=\"M18,11.03C17.52,8.18,15.04,6,12.05,6c-3.03,0-6.29,2.51-6.03,6.45c2.47-1.01,4.33-3.21,4.86-5.89 C12.19,9.19,14.88,11,18,11.03z\"/></g></g>";
	private const string PowerIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M13 3h-2v10h2V3zm4.83 2.17l-1.42 1.42C17.99 7.86 19 9.81 19 12c0 3.87-3.13 7-7 7s-7-3.13-7-7c0-2.19 1.01-4.14 2.58-5.42L6.17 5.17C4.23 6.82 3 9.26 3 12c0 4.97 4.03 9 9 9s9-4.03 9-9c0-2.74-1.23-5.18-3.17-6.83z\"/>";

	private readonly ILogger _Logger;
	/// <summary>
	/// Runs from the store click until the first /home render, and is reset when leaving a store so
	/// a late render logs nothing.
	/// </summary>
	private readonly Stopwatch _HomeOpenTimer = new();
	/// <summary>
	/// Increments on every open so the start, end and first-render traces of one open can be
	/// matched in the logs.
	/// </summary>
	private int _OpenSequence;

	#region multi-gestion

	/// <summary>
	/// A group page and group are set and cleared together, so IsGroup also means a page is
	/// available for broadcasting.
	/// </summary>
	private UserStoreGroupModel? _Group;
	private BasePageViewModel? _GroupPage;

	/// <inheritdoc />
	public void EnterGroup(UserStoreGroupModel group, BasePageViewModel page)
	{
		_Group = group;
		_GroupPage = page;
	}

	/// <inheritdoc />
	public void LeaveGroup()
	{
		_Group = null;
		_GroupPage = null;
	}

	/// <inheritdoc />
	public bool IsGroup => _Group != null;

	/// <inheritdoc />
	public string? Name => _Group?.GroupName;

	/// <inheritdoc />
	public Task<bool> BroadcastAsync()
	{
		// Without a group page there is no page to run the workflow on, so the broadcast reports
		// false instead of throwing.
		if (_GroupPage == null) return Task.FromResult(false);
		var message = Message.BuildProductImportConfigMessage(
			viewModelService.ConfigDataStore.GetConfigObject(),
			DateTime.Now,
			DateTime.Now.AddMinutes(10),
			ETransferConfigDataFlag.ProductImportConfig | ETransferConfigDataFlag.ProductCatalog,
			ETransferConfigActionAfterProcessing.WelcomeScreen,
			false,
			null,
			SystemConfig.MachineName,
			"System",
			new List<string>());
		// Continuations run asynchronously so the workflow callback that completes the task does
		// not run the awaiting caller inline.
		var sent = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
		new SendMessageToUserStoresWorkFlow(viewModelService, _GroupPage, viewModelService.ApiRequestProvider, message)
			.Run(result => sent.TrySetResult(result.GetValueOrDefault()));
		return sent.Task;
	}

	#endregion

	public UserStore? Current { get; private set; }

	/// <summary>
	/// The current organization account name, used to scope the scope read.
	/// </summary>
	private static string Account => BusinessContext.Root.WebApiUserName;

	/// <summary>
	/// True once the current organization is identified as paid, from the scope read.
	/// </summary>
	public bool IsPaidAccount => _PaidAccount.IsPaidFor(Account);

	/// <summary>
	/// One instance per host, so the paid status is cached per account for the host's lifetime.
	/// </summary>
	private readonly BackOfficePaidAccount _PaidAccount = new();

	public async Task<ApiResult<UserStore[]>> GetStoresAsync()
	{
		string account = Account;

		// scope read only while the paid status is still unknown, one read per account
		Task<ApiResult<IEnumerable<UserScope>>>? scopes = _PaidAccount.IsRead(account) ? null : viewModelService.ApiRequestProvider.GetScopes();
		ApiResult<IEnumerable<UserStore>> result = await viewModelService.ApiRequestProvider.GetStores();
		if (scopes != null)
		{
			var scopeResult = await scopes;
			// A failed scope read is still recorded, with null names, so it is not retried for
			// this account.
			_PaidAccount.Read(account, scopeResult.IsSuccess ? scopeResult.Data?.Select(scope => scope.Name) : null);
		}
		return result.IsSuccess
			? ApiResult<UserStore[]>.Success([.. result.Data ?? []])
			: ApiResult<UserStore[]>.Failure(result.ErrorMessage ?? string.Empty, result.Exception);
	}

	public Task<ApiResult<RealTimeData>> GetRealTimeDataAsync(UserStore store, CancellationToken cancellationToken = default)
	{
		return ForStore(store).ExecuteGet<RealTimeData>("/RealTimeData/RealTimeData", string.Empty, EHttpClientConfiguration.None, cancellationToken);
	}

	/// <inheritdoc />
	public IUniversalApiService ForStore(UserStore store) =>
		new UniversalApiService(new UniversalStoreRequestProvider(store, viewModelService.ApiRequestProvider),
			viewModelService.LoggerFactory.CreateLogger<UniversalApiService>());

	/// <summary>
	/// The list route to use to return from a store, the group route in a group, the stores route otherwise.
	/// </summary>
	private string _ListRoute = StoresRoute;

	public Task OpenAsync(UserStore store, bool isGroupMode, string? route = null)
	{
		var overall = Stopwatch.StartNew();
		_HomeOpenTimer.Restart();
		// The sequence is bumped before the first trace so start and end log the same number.
		_OpenSequence++;
		_Logger.LogDebug("[CarreBO.Perf] OpenAsync #{Sequence} : début", _OpenSequence);
		try
		{
			// the store becomes the current business context
			BusinessContext.NewWebApiContext(store.PosId);
			viewModelService.UserPermissions.InvalidateIdentity();
			viewModelService.ConfigDataStore.ClearCache();
			Current = store;

			// the Kiosk version follows the opened store, the device version is restored on return to the stores
			_DeviceRenriLiaVersion ??= SystemConfig.RenriLiaVersion;
			SystemConfig.RenriLiaVersion = store.Version;
			// The group filter is only kept in group mode with a known group name; the name is
			// escaped for the query string, e.g. "A&B" becomes "A%26B".
			_ListRoute = isGroupMode && !string.IsNullOrEmpty(store.Info?.GroupName)
				? StoresRoute + "?group=" + Uri.EscapeDataString(store.Info.GroupName)
				: StoresRoute;
			session.NavigateBackOffice(route ?? StoreHomeRoute);
			// Navigation is synchronous, so a completed task is returned.
			return Task.CompletedTask;
		}
		finally
		{
			_Logger.LogDebug("[CarreBO.Perf] OpenAsync #{Sequence} : fin en {ElapsedMs} ms", _OpenSequence, overall.ElapsedMilliseconds);
		}
	}

	/// <summary>
	/// Measures the time between the start of <see cref="OpenAsync"/> (the store click) and the first rendering of the <c>/home</c> page.
	/// </summary>
	public void TraceHomeRendered()
	{
		// Ignores renders with no pending open, such as a return to /home after the first render.
		if (!_HomeOpenTimer.IsRunning) return;
		_HomeOpenTimer.Stop();
		_Logger.LogDebug("[CarreBO.Perf] /home #{Sequence} : premier rendu depuis OpenAsync en {ElapsedMs} ms",
			_OpenSequence, _HomeOpenTimer.ElapsedMilliseconds);
	}

	public Task LeaveStoreAsync()
	{
		// The device context is restored before navigating so the list page loads with the root
		// context.
		RestoreDeviceContext();
		session.NavigateBackOffice(_ListRoute);
		return Task.CompletedTask;
	}

	public async Task LeaveAsync()
	{
		// a device leave returns to the stores, or steps back one level in a cloud web app
		RestoreDeviceContext();
		if (SystemConfig.IsCarreBO)
		{
			// In the cloud web app, a back target steps back one level and ends the leave without
			// reloading the device configuration.
			var back = CarreBoStartPage.BackTarget(StoresRoute, session.BackOfficeEntryRoute);
			if (back != null)
			{
				session.RequestBackOfficeRoute(back);
				return;
			}
		}
		if (SystemConfig.IsLoadConfigObjectAvailable)
		{
			// the device singleton is stale after a store context, refresh and reload the local database
			var result = await viewModelService.ConfigDataStore.ReloadConfigObjectApiAsync(false);
			if (result.IsSuccess)
				_ = SyncBlobsAsync();
			else
			{
				_Logger.LogWarning("Rechargement de la configuration de la caisse en échec au retour des établissements : {Error}", result.ErrorMessage);
				// A failed reload is only blocking when no configuration is loaded at all;
				// otherwise the leave goes on with the one already loaded.
				if (!viewModelService.ConfigDataStore.IsConfigObjectLoaded)
				{
					// The session is not left, so the user stays on the stores with the failure
					// shown.
					await viewModelService.DisplayInformationAsync(text["ReloadFailed"]);
					return;
				}
			}
		}
		await session.LeaveAsync();
	}

	public IReadOnlyList<BackOfficeHostAction> StoreActions
	{
		get
		{
			// The list is built again on every read, so the agent and developer-mode checks follow
			// the current settings.
			List<BackOfficeHostAction> actions =
			[
				new(text["BackOfficeSettingsTitle"], SettingsIcon, () =>
				{
					session.NavigateBackOffice("/settings/backoffice");
					return Task.CompletedTask;
				}),
				new(text["Others"], MoreIcon, () => Task.CompletedTask,
					Children:
					[
						new(text["OpenBackOfficeWeb"], LaunchIcon, OpenBackOfficeWebAsync, Code: "backoffice"),
					]),
			];

			// the agent is shown in the cloud web app, or when it is shown on the device
			bool showAgent = Brimera.ApplicationObjects.SystemConfig.IsCarreBO
				|| (ZalneRexRegistry.Apps.FirstOrDefault(app => app.Code == "agent")?.IsShownOnDevice ?? false);
			if (showAgent)
			{
				actions.Add(new(text["Support"], SupportIcon, () =>
				{
					session.NavigateBackOffice("/agent");
					return Task.CompletedTask;
				}, Code: Brimera.ApplicationObjects.SystemConfig.IsCarreBO ? "agent" : null));
			}
			else if (viewModelService.ServiceProvider.GetService(typeof(IBackOfficeDeveloperMode)) is IBackOfficeDeveloperMode { IsEnabled: true })
			{
				// the support screen otherwise, only in developer mode
				actions.Add(new(text["Support"], SupportIcon, () => viewModelService.GotoAsync("SupportHomeView", true)));
			}

			// the cloud web app has its own close action
			if (Brimera.ApplicationObjects.SystemConfig.IsCarreBO)
				actions.Add(new(AppRes.Close, PowerIcon, viewModelService.CloseAppAsync));

			return actions;
		}
	}

	public Task OpenDeviceSettingsAsync()
	{
		session.NavigateBackOffice("/settings/device");
		return Task.CompletedTask;
	}

	/// <summary>
	/// True when the app is shown in the settings, the Agent only in dev.
	/// </summary>
	private static bool IsShownInSettings(SelvoLio.Views.ZalneRexDefinition app) =>
		Brimera.ApplicationObjects.SystemConfig.IsDevMode || app.Code != "agent";

	public IReadOnlyList<BackOfficeWebAppToggle> WebApps =>
		[.. ZalneRexRegistry.ToggleableApps.Where(IsShownInSettings).Select(app => new BackOfficeWebAppToggle(app.Code, app.Name,
			app.IsSupportedBy(Current) ? null : text["MinPosVersion", app.MinPosVersion].Value))];

	public IReadOnlyList<BackOfficeHostToggle> DeviceToggles =>
		[.. (Brimera.ApplicationObjects.SystemConfig.IsCarreBO ? [] : ZalneRexRegistry.DeviceApps.Where(IsShownInSettings))
			.Select(app => new BackOfficeHostToggle(app.Name, () => app.IsShownOnDevice, value => app.IsShownOnDevice = value, Code: app.Code))];

	/// <summary>
	/// Returns to the restored device context.
	/// </summary>
	private void RestoreDeviceContext()
	{
		_HomeOpenTimer.Reset();
		// The cache is only cleared when a store context is active, since the root cache is still
		// valid.
		if (!ReferenceEquals(BusinessContext.Current, BusinessContext.Root))
			viewModelService.ConfigDataStore.ClearCache();
		BusinessContext.RestoreRootContext();
		viewModelService.UserPermissions.InvalidateIdentity();
		Current = null;
		// Restored only once per open; a second leave keeps the version already restored.
		if (_DeviceRenriLiaVersion != null)
		{
			SystemConfig.RenriLiaVersion = _DeviceRenriLiaVersion;
			_DeviceRenriLiaVersion = null;
		}
	}

	/// <summary>
	/// The Kiosk version of the device before the store version was selected, restored for the device context.
	/// </summary>
	private string? _DeviceRenriLiaVersion;

	private async Task OpenBackOfficeWebAsync()
	{
		string token = await viewModelService.ApiRequestProvider.GetTokenAsync();
		var store = Current;
		// A token is requested in both cases; the store address is used only while a store is
		// open.
		string url = store is not null
			? $"https://backoffice.example/store/{store.PosId}/direct?token={token}"
			: "https://backoffice.example?token=" + token;
		await Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(new Uri(url));
	}

	/// <summary>
	/// Reloads the product images in the background, completion is not needed after a store change.
	/// </summary>
	private async Task SyncBlobsAsync()
	{
		try
		{
			await viewModelService.BlobDataService.SyncAll(forceDownload: true);
		}
		catch (Exception ex)
		{
			_Logger.LogError(ex, "Synchronisation des images au retour des établissements");
		}
	}
}
