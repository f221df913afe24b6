/*
 * Startup screen model that copies stored settings into global configuration, then on load runs a
 * 30-second countdown ending in navigation to the user sign-in view, or in the login overlay when
 * no server address is stored. When an address is known, a configuration preload starts in the
 * background during the countdown and is reused when the countdown ends. The Login, Disconnect and
 * GoToSettingsPage commands cancel or reset the countdown through the shared _Cts. Preloading
 * writes the connection settings, reloads the configuration through the API, registers the
 * machine, and returns its result through a TaskCompletionSource that also carries the outcome of
 * a user-confirmed retry.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Brimera.Objects.Services.BusinessServices;
using Brimera.ApplicationObjects;
using Brimera.Objects.UIConfig;
using SelvoLio.Views;
using SelvoLio.Views.TimeTracking;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Networking;
using Microsoft.Maui.ApplicationModel;
using Brimera.TechnicalServices;
using Brimera.Objects;

namespace SelvoLio.ViewModels;

public partial class MainTimeTrackingViewModel : BaseBusinessPageViewModel
{
	private readonly ILogger<MainTimeTrackingViewModel> _Logger;
	private readonly IPosMachineContext _PosMachineContext;

	/// <summary>
	/// Cancellation source of the running countdown; it is replaced on each StartAutoClose, and
	/// calls use ?. because it stays null until the first start.
	/// </summary>
	private CancellationTokenSource _Cts = null!;

	public MainTimeTrackingViewModel(ViewModelService viewModelService, IPosMachineContext posMachineContext, ILogger<MainTimeTrackingViewModel> logger) : base(viewModelService)
	{
		_Logger = logger;
		_PosMachineContext = posMachineContext;

		// The machine context gets the stored id only when a name was saved; otherwise
		// EnsureRegister sets it after registering.
		if (!string.IsNullOrEmpty(_ViewModelService.SettingsService.PosMachineName))
		{
			SystemConfig.MachineName = _ViewModelService.SettingsService.PosMachineName;
			_PosMachineContext.SetPosMachineId(_ViewModelService.SettingsService.PosMachineId, _ViewModelService.SettingsService.PosMachineName);
		}

		SystemConfig.IsDevMode = _ViewModelService.SettingsService.IsDevMode;
		SystemConfig.IsTraceMode = _ViewModelService.SettingsService.IsDevMode;
		SystemConfig.IsFullScreen = _ViewModelService.SettingsService.IsFullScreen;
		SystemConfig.EnableAnimations = _ViewModelService.SettingsService.EnableAnimations;
		Converters.EFontSizeToEscPosFontSizeConverter.TitleFontSize = _ViewModelService.SettingsService.TitleFontSize;
		Converters.EFontSizeToEscPosFontSizeConverter.NormalPlusFontSize = _ViewModelService.SettingsService.NormalPlusFontSize;
		Converters.EFontSizeToEscPosFontSizeConverter.NormalFontSize = _ViewModelService.SettingsService.NormalFontSize;
		Converters.EFontSizeToEscPosFontSizeConverter.SmallFontSize = _ViewModelService.SettingsService.SmallFontSize;

		RenriLiaIp = _ViewModelService.SettingsService.RenriLiaIp;
		ServerSecretKey = _ViewModelService.SecureSettingsService.ServerSecretKey;
		// Writes the backing field, so the property setter's side effects (hiding options,
		// notifying IsLocalMode) don't run during construction.
		_ApiConnectionMode = EApiConnectionMode.Local;

		if (Application.Current != null)
			Application.Current.UserAppTheme = (AppTheme)_ViewModelService.SettingsService.ThemeId;
	}

	public override void Loaded()
	{
		// Loaded returns at once; the countdown and preload run inside the task handed to
		// FireAndForget.
		FireAndForget.Forget(LoadedAsync(), nameof(Loaded));
	}

	private async Task LoadedAsync()
	{
		base.Loaded();

		if (SystemConfig.IsFullScreen)
		{
			SetFullScreen(true);
		}

		// Pre-connect et préloading de la config en tâche de fond pendant le countdown
		if (!string.IsNullOrEmpty(RenriLiaIp))
		{
			// Stored, not awaited, so GoToUserHomeAsync can pick up the same task when the
			// countdown ends instead of loading twice.
			_PreloadConfigTask = PreloadConfigAsync(false);
		}
		// Not awaited: the overlay warm-up starts 5 seconds later on the main thread while the
		// countdown below is already running.
		MainThread.InvokeOnMainThreadAsync(async () =>
		{
			await Task.Delay(5000);
			await ViewModelService.WarmUpTimeClockOverlaysAsync();
		});
		await StartAutoClose(30);
	}

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(StartButtonText))]
	private TimeSpan remainingTime;

	[ObservableProperty]
	private string date = DateTime.Now.ToLongDateString().ToString();

	public string AppName => SystemConfig.AppName;

	[ObservableProperty]
	private string appVersion = AppInfo.Current.Version.ToString();

	/// <summary>
	/// Example: with RemainingTime at 12 seconds the countdown format is used with that TimeSpan;
	/// at zero the plain label is shown.
	/// </summary>
	public string StartButtonText
	{
		get
		{
			if (RemainingTime.TotalSeconds > 0)
				return string.Format(TimeTrackingRes.StartButtonCountdownFormat, RemainingTime);
			return TimeTrackingRes.StartButton;
		}
	}

	/// <summary>
	/// With seconds = 3 the loop waits three 1-second ticks, then navigates to the sign-in view if
	/// an address is stored, or calls Login to open the overlay. A cancelled token makes Task.Delay
	/// throw, so a cancelled countdown ends without navigating.
	/// </summary>
	public async Task StartAutoClose(int seconds)
	{
		// Cancelling before replacing stops any earlier loop, so only one countdown ticks and only
		// one navigation can fire.
		_Cts?.Cancel();
		_Cts = new CancellationTokenSource();
		RemainingTime = TimeSpan.FromSeconds(seconds);
		try
		{
			while (RemainingTime.TotalSeconds > 0)
			{
				await Task.Delay(1000, _Cts.Token);
				RemainingTime = RemainingTime.Subtract(TimeSpan.FromSeconds(1));
			}

			RemainingTime = TimeSpan.Zero;
			if (string.IsNullOrEmpty(RenriLiaIp))
			{
				await Login();
				return;
			}
			await GoToUserHomeAsync();
		}
		catch (TaskCanceledException)
		{
			// Countdown annulé, on quitte sans déclencher la navigation
		}
	}

	[RelayCommand]
	public async Task Disconnect()
	{
		var confirm = await ViewModelService.ShowMessageBoxOverlayAsync(
			MessageBoxType.Confirm,
			TimeTrackingRes.ConfirmationTitle,
			TimeTrackingRes.DisconnectConfirmMessage,
			null,
			TimeTrackingRes.DisconnectYes,
			TimeTrackingRes.DisconnectNo);

		// Only an explicit true proceeds; a false or null result leaves the stored address
		// untouched.
		if (confirm is true)
		{
			RemainingTime = TimeSpan.Zero;
			RenriLiaIp = string.Empty;
			ViewModelService.SettingsService.RenriLiaIp = string.Empty;
			ServerSecretKey = string.Empty;
			OptionsVisible = false;
			// Clears the guard so the Login call below is not ignored; with the address now empty
			// it opens the login overlay.
			IsLoginInProgress = false;
			await Login();
		}
	}

	[ObservableProperty]
	private BusinessEntity businessEntity = new BusinessEntity();

	public bool IsLocalMode => ApiConnectionMode == EApiConnectionMode.Local;

	private EApiConnectionMode _ApiConnectionMode;
	public EApiConnectionMode ApiConnectionMode
	{
		get => _ApiConnectionMode;
		set
		{
			// Side effects run only on a real change: the options panel closes and IsLocalMode is
			// re-notified.
			if (SetProperty(ref _ApiConnectionMode, value))
			{
				OptionsVisible = false;
				OnPropertyChanged(nameof(IsLocalMode));
			}
		}
	}

	[ObservableProperty]
	private string? renriLiaIp;
	[ObservableProperty]
	private string? serverSecretKey;

	[ObservableProperty]
	private bool optionsVisible = false;

	[ObservableProperty]
	private bool isAppInitialized;

	/// <summary>
	/// Started by LoadedAsync and consumed once by GoToUserHomeAsync, which clears it so a later
	/// navigation starts a new preload.
	/// </summary>
	private Task<bool>? _PreloadConfigTask;

	private bool FirstLoading { get; set; } = true;

	private bool IsLoginInProgress { get; set; }

	[RelayCommand]
	private async Task Login()
	{
		// Stops the countdown first so a manual tap can't be followed by the automatic navigation.
		_Cts?.Cancel();
		RemainingTime = TimeSpan.Zero;
		OptionsVisible = false;

		// Repeated taps are ignored until the flag is reset, by the overlay callback or once the
		// branch that goes straight to sign-in has finished.
		if (IsLoginInProgress)
			return;

		IsLoginInProgress = true;

		if (RenriLiaIp != null && RenriLiaIp != string.Empty)
		{
			await GoToUserHomeAsync();
			IsLoginInProgress = false;
		}
		else
		{
			var title = SystemConfig.IsLocalConnexionAvailable ? TimeTrackingRes.ServerLoginTitle : TimeTrackingRes.LoginTitle;
			await ViewModelService.ShowCarreTabLoginOverlayAsync(
				title,
				null,
				EApiConnectionMode.Local,
				async (dialogResult) =>
				{
					IsLoginInProgress = false;
					if (dialogResult == true)
					{
						// The overlay has saved the address into settings; it is read back here
						// before preloading with the busy indicator shown.
						RenriLiaIp = ViewModelService.SettingsService.RenriLiaIp;
						await InternalLoaded();
					}
				});
		}
	}
	[RelayCommand]
	private void Options()
	{
		OptionsVisible = !OptionsVisible;
	}

	[RelayCommand]
	private async Task GoToSettingsPage()
	{
		if (string.IsNullOrEmpty(RenriLiaIp))
		{
			await ViewModelService.ShowMessageBoxOverlayAsync(
				MessageBoxType.Warning,
				TimeTrackingRes.UnknownIpWarningTitle,
				TimeTrackingRes.UnknownIpWarningMessage);
			return;
		}

		// The countdown is cancelled only after the address check, so the warning leaves it
		// running.
		_Cts?.Cancel();
		await ViewModelService.GotoAsync("SettingsHomeView", true);
	}

	public override void OnAppearing()
	{
		RenriLiaIp = ViewModelService.SettingsService.RenriLiaIp;
		ServerSecretKey = ViewModelService.SecureSettingsService.ServerSecretKey;
		// The stored integer is cast back to the enum; a changed mode also closes the options
		// panel through the setter.
		ApiConnectionMode = (EApiConnectionMode)ViewModelService.SettingsService.ApiConnectionMode;
		OnPropertyChanged(nameof(AppName));

		// Redémarre le countdown s'il restait du temps
		if (RemainingTime.TotalSeconds > 0)
			StartAutoClose((int)RemainingTime.TotalSeconds);
	}

	private async Task InternalLoaded()
	{
		var configurationSuccess = await PreloadConfigAsync(true);
		if (configurationSuccess)
		{
			await ViewModelService.GotoAsync(nameof(TimeTrackingUserLoginView), true);
		}
	}

	/// <summary>
	/// Awaiting an already completed task again returns its stored result without reloading, so the
	/// busy flag is raised only while actually waiting.
	/// </summary>
	private async Task GoToUserHomeAsync()
	{
		// Utiliser la tâche pré-démarrée si disponible, sinon en démarrer une nouvelle
		var preloadTask = _PreloadConfigTask ?? PreloadConfigAsync(false);
		_PreloadConfigTask = null;

		// Si le préchargement n'est pas encore terminé, afficher l'indicateur de chargement
		if (!preloadTask.IsCompleted)
		{
			IsBusy = true;
			await preloadTask;
			IsBusy = false;
		}

		if (await preloadTask)
		{
			await ViewModelService.GotoAsync(nameof(TimeTrackingUserLoginView), true);
		}
	}

	/// <summary>
	/// The current address, connection mode and secret key are written to settings and the business
	/// context before the API call, so the reload uses these values. The success callback returns
	/// InitApp's result; on error the user may retry, which runs this method again and returns its
	/// result, while declining returns false.
	/// </summary>
	private async Task<bool> PreloadConfigAsync(bool showBusyIndicator)
	{
		ViewModelService.SettingsService.RenriLiaIp = RenriLiaIp ?? string.Empty;
		BusinessContext.Current.ApiConnectionMode = ApiConnectionMode;
		ViewModelService.SettingsService.ApiConnectionMode = (int)ApiConnectionMode;
		BusinessContext.Current.ServerSecretKey = ViewModelService.SecureSettingsService.ServerSecretKey = ServerSecretKey;

		TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

		await CallApiAsync(
		() => ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync(),
		nameof(PreloadConfigAsync),
		async (configObject) =>
		{
			var ret = await InitApp(configObject);
			// The screen shows the first business entity of the loaded configuration.
			BusinessEntity = configObject.BusinessEntities[0];

			if (FirstLoading && ViewModelService.CommonSettingsService.UseBiometry)
			{
				FirstLoading = false;
			}
			if (SystemConfig.IsFullScreen)
			{
				SetFullScreen(true);
			}
			tcs.TrySetResult(ret);
		},
		(errorMessage, error) =>
		{
			ConfirmRetry(Resources.Languages.AppRes.ConfirmRetry, $"{TimeTrackingRes.LoadDataErrorMessage}\n{errorMessage}", error, false, async result =>
			{
				if (result == true)
				{
					tcs.TrySetResult(await PreloadConfigAsync(showBusyIndicator));
				}
				else
				{
					tcs.TrySetResult(false);
				}
			});
		},
		showBusyIndicator,
		Resources.Languages.AppRes.Loading);

		// Completes only once the success callback or the retry dialog has set a result.
		return await tcs.Task;
	}

	/// <summary>
	/// Returns false with a message when the configuration state service is missing. Any exception
	/// is logged and gives false, yet IsAppInitialized is still set so the screen leaves its
	/// initializing state.
	/// </summary>
	private async Task<bool> InitApp(ConfigObject configObject)
	{
		if (ViewModelService.SystemConfigurationStateService == null)
		{
			await ViewModelService.DisplayInformationAsync("Configuration système non disponible");
			return false;
		}

		try
		{
			// 🆕 Enregistrer le poste avec SetPosMachineId
			var wasRegistered = _PosMachineContext.IsPosMachineIdSet();
			// When the machine had no id before and registration succeeded, the configuration is
			// reloaded once more now that the context carries the new id.
			var registered = await EnsureRegister();
			if (!wasRegistered && registered)
				await ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync();

			// Marquer l'application comme prête
			IsAppInitialized = true;
			return registered;
		}
		catch (Exception ex)
		{
			_Logger.LogError(ex, "Error during app initialization");

			IsAppInitialized = true;

			return false;
		}
	}

	private async Task<bool> EnsureRegister()
	{
		// An empty stored id is replaced by a new GUID and saved, so later launches register with
		// the same id. Guid.Parse throws on a stored value that is not a GUID, which InitApp turns
		// into false.
		if (ViewModelService.SettingsService.PosMachineId == string.Empty)
			ViewModelService.SettingsService.PosMachineId = Guid.NewGuid().ToString();

		Guid posMachineId = Guid.Parse(ViewModelService.SettingsService.PosMachineId);

		TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
		await CallApiAsync(
		() => ViewModelService.PosMachineService.RegisterPosMachineApiAsync(posMachineId,
				AppConstants.DeviceName,
				AppConstants.DeviceType),
		nameof(EnsureRegister),
		data =>
		{
			// The name returned by the server replaces the local one in SystemConfig, settings and
			// the machine context.
			CurrentPosMachine = data;
			SystemConfig.MachineName = _ViewModelService.SettingsService.PosMachineName = CurrentPosMachine.Name;
			_PosMachineContext.SetPosMachineId(CurrentPosMachine.PosMachineId.ToString(), CurrentPosMachine.Name);
			tcs.TrySetResult(true);
		},
		(errorMessage, error) =>
		{
			// A confirmed retry runs registration again, and its result becomes the value this
			// call returns.
			ConfirmRetry(Resources.Languages.AppRes.ConfirmRetry, $"{TimeTrackingRes.SaveMachineNameErrorMessage}\n{errorMessage}", error, false, async result =>
			{
				if (result == true)
				{
					tcs.TrySetResult(await EnsureRegister());
				}
				else
				{
					tcs.TrySetResult(false);
				}
			});
		},
		false,
		Resources.Languages.AppRes.Processing);
		// Waits for the outcome, including that of a confirmed retry.
		return await tcs.Task;
	}
}
