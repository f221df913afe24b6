using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using SelvoLio.Services;
using SelvoLio.Services.Kiosk;
using SelvoLio.Views.PosHost;
using SelvoLio.Views;

#if WINDOWS
using WinRT.Interop;
using Windows.Graphics;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using System.Runtime.InteropServices;
#if ENABLE_BRIMERA_KIOSK_MANAGER
using Microsoft.UI.Input;
#endif
#endif

namespace SelvoLio
{
	public partial class App : Microsoft.Maui.Controls.Application
	{
#if WINDOWS && ENABLE_BRIMERA_KIOSK_MANAGER
		private AppWindow _AppWindow;
		private Microsoft.UI.Xaml.Window _NativeWindow;

		#region Placement persistant de la fenetre
		// Position, taille et etat maximise sont sauvegardes dans les Preferences.
		private const string WindowPlacementKey = "WindowPlacement";
		private const int MinRestoredSize = 200;

		private void SaveWindowPlacement()
		{
			if (_AppWindow == null)
				return;
			try
			{
				if (_AppWindow.Presenter is OverlappedPresenter pres &&
					pres.State == OverlappedPresenterState.Maximized)
				{
					// Fenetre maximisee : on conserve la position/taille precedentes
					// et on memorise l'etat maximise.
					var prev = Microsoft.Maui.Storage.Preferences.Default.Get(WindowPlacementKey, string.Empty);
					var parts = prev.Split(',');
					if (parts.Length == 5)
					{
						Microsoft.Maui.Storage.Preferences.Default.Set(WindowPlacementKey,
							$"{parts[0]},{parts[1]},{parts[2]},{parts[3]},1");
					}
					return;
				}

				var pos = _AppWindow.Position;
				var size = _AppWindow.Size;
				Microsoft.Maui.Storage.Preferences.Default.Set(WindowPlacementKey,
					$"{pos.X},{pos.Y},{size.Width},{size.Height},0");
			}
			catch
			{
				// Placement non critique : l'exception est avalee.
			}
		}

		private bool TryRestoreWindowPlacement()
		{
			if (_AppWindow == null)
				return false;
			try
			{
				var stored = Microsoft.Maui.Storage.Preferences.Default.Get(WindowPlacementKey, string.Empty);
				var parts = stored.Split(',');
				if (parts.Length != 5 ||
					!int.TryParse(parts[0], out var x) || !int.TryParse(parts[1], out var y) ||
					!int.TryParse(parts[2], out var w) || !int.TryParse(parts[3], out var h) ||
					w < MinRestoredSize || h < MinRestoredSize)
				{
					return false;
				}

				// Ignore la position si la fenetre serait hors de la zone de travail
				// de l'ecran le plus proche (moniteur debranche, resolution changee).
				var target = new RectInt32(x, y, w, h);
				var displayArea = DisplayArea.GetFromRect(target, DisplayAreaFallback.Nearest);
				var work = displayArea?.WorkArea;
				if (work == null || x + w <= work.Value.X || x >= work.Value.X + work.Value.Width ||
					y + h <= work.Value.Y || y >= work.Value.Y + work.Value.Height)
				{
					return false;
				}

				_AppWindow.MoveAndResize(target);
				if (parts[4] == "1" && _AppWindow.Presenter is OverlappedPresenter pres)
				{
					pres.Maximize();
				}
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		private nint _HWnd = IntPtr.Zero;
#endif

		private ILogger<App> _Logger;
		private readonly IKioskModeService _KioskModeService;
		private readonly IInactivityTimeoutService _InactivityTimeoutService;
		private readonly IMessagePollingService _MessagePollingService;
		private readonly UpdateManager _UpdateManager;
		private readonly IServiceProvider _ServiceProvider;
		private readonly ViewModelService _ViewModelService;
		private readonly IThemeService _ThemeService;
		private bool _StartupTraceDumped;
		private bool _InactivityTimeoutPausedBySleep;
		private bool _KioskInactivityPausedBySleep;

		public App(IServiceProvider serviceProvider, ViewModelService viewModelService, IThemeService themeService, ILogger<App> logger)
		{
			StartupTrace.Mark("App ctor : debut");

			// WebView2 : dossier de donnees utilisateur dedie, dans le dossier de
			// donnees de l'application.
			var webView2UserData = System.IO.Path.Combine(
				Microsoft.Maui.Storage.FileSystem.AppDataDirectory, "WebView2");
			Environment.SetEnvironmentVariable("WEBVIEW2_USER_DATA_FOLDER", webView2UserData);

			InitializeComponent();
			StartupTrace.Mark("App ctor : InitializeComponent (App.xaml)");
			var mergedDictionaries = Resources.MergedDictionaries;
			mergedDictionaries.Add(new SelvoLio.Resources.Styles.ColorsDictionary());
			StartupTrace.Mark("Ressources : Colors");
			mergedDictionaries.Add(new SelvoLio.Resources.Styles.IconsDictionary());
			StartupTrace.Mark("Ressources : Icons");
			mergedDictionaries.Add(new SelvoLio.Resources.Styles.MaterialIconGlyphsDictionary());
			StartupTrace.Mark("Ressources : MaterialIconGlyphs");
			mergedDictionaries.Add(new SelvoLio.Resources.Styles.MaterialSymbolsDictionary());
			StartupTrace.Mark("Ressources : MaterialSymbols");
			mergedDictionaries.Add(new SelvoLio.Resources.Styles.FontSizesDictionary());
			StartupTrace.Mark("Ressources : FontSizes");
			mergedDictionaries.Add(new SelvoLio.Resources.Styles.StylesBootDictionary());
			StartupTrace.Mark("Ressources : Styles.Boot");
			mergedDictionaries.Add(new SelvoLio.Resources.Styles.StylesDictionary());
			StartupTrace.Mark("Ressources : Styles");
			mergedDictionaries.Add(new SelvoLio.Resources.Styles.StylesTabDictionary());
			StartupTrace.Mark("Ressources : Styles.Tab");
			_ServiceProvider = serviceProvider;
			_KioskModeService = serviceProvider.GetService<IKioskModeService>();
			_InactivityTimeoutService = serviceProvider.GetService<IInactivityTimeoutService>();
			_MessagePollingService = serviceProvider.GetService<IMessagePollingService>();
			_UpdateManager = serviceProvider.GetService<UpdateManager>();
			_ViewModelService = viewModelService;
			_ThemeService = themeService;
			_Logger = logger;
			StartupTrace.Mark("App ctor : services DI resolus");

			// Adresse du serveur de caisse, prise du reglage.
			SelvoLio.TechnicalServices.PosRequestProvider.BaseApiUrl = serviceProvider.GetRequiredService<Brimera.Objects.Services.BusinessServices.ISuperSettingsService>().RenriLiaEndpoint;
			serviceProvider.GetService<Brimera.TechnicalServices.IPosRequestProvider>()?.RefreshConnection();

			// Configuration de l'extension ResourceManager pour les énumérations
			EnumExtensions.ResourceManager = EnumResourcesManager.Instance;
			AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
			TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;

			// Applique le thème persisté tôt dans le cycle de vie
			try
			{
				var saved = _ThemeService.LoadThemePreference();
				_ThemeService.ApplyTheme(saved);
			}
			catch (Exception ex)
			{
				_Logger?.LogError(ex, "Error applying saved theme at startup");
			}

			StartupTrace.Mark("App ctor : fin (theme applique)");
		}

		protected override Window CreateWindow(IActivationState activationState)
		{
			StartupTrace.Mark("CreateWindow : debut");
			var window = new Window(new AppShell());
			StartupTrace.Mark("AppShell construit");
#if ENABLE_BRIMERA_KIOSK_MANAGER
			// Le splash natif n'est ferme qu'au premier affichage de la fenetre.
			window.Activated += OnWindowFirstActivated;
#endif

			// Calcul des marges de securite (zones systeme), recalculees a chaque
			// activation de la fenetre et lors des changements d'affichage.
			SafeAreaService.Refresh(this);
			window.Activated += (_, _) => SafeAreaService.Refresh(this);
			DeviceDisplay.MainDisplayInfoChanged += (_, _) => SafeAreaService.Refresh(this);

#if WINDOWS && ENABLE_BRIMERA_KIOSK_MANAGER
			// Utilise HandlerChanged pour récupérer la fenêtre native de manière fiable
			window.HandlerChanged += (s, e) =>
			{
				if (window.Handler?.PlatformView is Microsoft.UI.Xaml.Window nativeWindow)
				{
					_NativeWindow = nativeWindow;
					_HWnd = WindowNative.GetWindowHandle(nativeWindow);
					var windowId = Win32Interop.GetWindowIdFromWindow(_HWnd);
					_AppWindow = AppWindow.GetFromWindowId(windowId);

					// Restaure la position et la taille memorisees.
					TryRestoreWindowPlacement();
				}
			};

#endif
			// Sauvegarde la position/taille a la destruction de la fenetre
			window.Destroying += (s, e) =>
			{
#if WINDOWS && ENABLE_BRIMERA_KIOSK_MANAGER
				SaveWindowPlacement();
#endif

				// Quitte le plein ecran a la fermeture
				try
				{
					SetFullScreen(false);
				}
				catch
				{
					// Ignore les exceptions pendant le nettoyage
				}

#if WINDOWS && ENABLE_BRIMERA_KIOSK_MANAGER
				_AppWindow = null;
				_NativeWindow = null;
#endif
			};

			return window;
		}

#if ENABLE_BRIMERA_KIOSK_MANAGER
		// Premier affichage reel de la fenetre : on ferme le splash natif puis on
		// lance le prechauffage des vues.
		private void OnWindowFirstActivated(object sender, EventArgs e)
		{
			if (_StartupTraceDumped)
			{
				return;
			}

			_StartupTraceDumped = true;
			if (sender is Window window)
			{
				window.Activated -= OnWindowFirstActivated;
			}

			StartupTrace.Mark("Fenetre activee (premier affichage)");
			SelvoLio.WinUI.SplashWindow.Close();

			// La verification de mise a jour ne demarre qu'apres le splash afin de ne
			// pas occuper le thread GUI au demarrage.
			StartUpdateServices();

			// Préchauffage puis récapitulatif des étapes de démarrage.
			_ = WarmUpThenReportStartupAsync();
		}

		// Sans accueil Blazor, préchauffe les overlays POS, puis journalise les étapes de démarrage.
		private async System.Threading.Tasks.Task WarmUpThenReportStartupAsync()
		{
			if (!AppHost.HasBlazorHome)
			{
				await _ViewModelService.WarmUpPosOverlaysAsync();
			}

			foreach (var line in StartupTrace.Lines())
			{
				_Logger?.LogInformation("[Startup] {Line}", line);
			}
		}
#endif

		// La mise a jour ne part qu'au premier affichage (OnWindowFirstActivated) ;
		// le polling des messages demarre ici.
		protected override void OnStart()
		{
			base.OnStart();
			_Logger?.LogInformation("Application started");
			StartPolling();
		}

		/// <summary>
		/// Demarre la verification de mise a jour applicative (UpdateManager).
		/// Appele une fois le splash d'amorce ferme. En mode developpeur (IsDevMode),
		/// la verification est totalement sautee.
		/// </summary>
		private void StartUpdateServices()
		{
			if (IsDevModeEnabled)
			{
				// Trace explicite : la verification est sautee volontairement en mode developpeur.
				_Logger?.LogInformation("[Update] Vérification de mise à jour ignorée (mode développeur).");
				return;
			}

			_Logger?.LogInformation("[Update] UpdateManager résolu : {Status}",
				_UpdateManager == null ? "NULL ❌" : "OK ✅");
			if (_UpdateManager != null)
			{
				_UpdateManager.UpdateInfo += (s, msg) =>
					_Logger?.LogInformation("[Update] {Message}", msg);
				_UpdateManager.UpdateError += (s, err) =>
					_Logger?.LogError("[Update] Erreur : {Error}", err);
				_UpdateManager.Start(60);
			}
		}

		// IsDevMode est lu sur ICommonSettingsService, resolu depuis _ServiceProvider.
		private bool IsDevModeEnabled
			=> _ServiceProvider.GetService<Brimera.TechnicalServices.ICommonSettingsService>()?.IsDevMode == true;

		// Rafraîchit les verrous de prises de commande à chaque retour au premier plan.
		protected override void OnResume()
		{
			base.OnResume();
			_ServiceProvider.GetService<SelvoLio.Services.SalesLockService>()?.RefreshAsync();
			StartPolling();

			// Relance les timers d'inactivite mis en pause a la mise en veille.
			if (_InactivityTimeoutPausedBySleep)
			{
				_InactivityTimeoutPausedBySleep = false;
				_InactivityTimeoutService?.Start();
			}

			if (_KioskInactivityPausedBySleep)
			{
				_KioskInactivityPausedBySleep = false;
				_ViewModelService.KioskInactivityTimeoutService.Start();
			}
		}

		// Démarre le polling des messages. Skip si le mode économie de données est actif.
		private void StartPolling()
		{
			if (Services.DataSaver.IsEnabled) return;
			_MessagePollingService?.Start();
		}

		// Mise en veille : echantillonne l'usage reseau et met en pause les timers d'inactivite.
		protected override void OnSleep()
		{
			base.OnSleep();
			_Logger?.LogInformation("Application going to sleep");

			DataUsageCounter.Sample();

			// Met en pause le timer d'inactivite s'il est actif (relance au retour).
			if (_InactivityTimeoutService?.IsActive == true)
			{
				_InactivityTimeoutService.Stop();
				_InactivityTimeoutPausedBySleep = true;
			}

			// Met aussi en pause le timer Kiosk Mode s'il est actif.
			if (_ViewModelService.KioskInactivityTimeoutService.IsActive)
			{
				_ViewModelService.KioskInactivityTimeoutService.Stop();
				_KioskInactivityPausedBySleep = true;
			}
		}

		// Gestionnaires d'événements globaux pour assurer la remise en fenêtré (Debug/Crash)
		private void OnUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
		{
			var exc = e.ExceptionObject as Exception;
			_Logger?.LogCritical("!!! [App] UnhandledException detectee !!! IsTerminating: {IsTerminating}", e.IsTerminating);
			if (exc != null)
			{
				_Logger?.LogCritical(exc, "[App] Exception non geree detaillee");
				LogException("Unhandled Exception", exc);
			}
			else
			{
				_Logger?.LogCritical("[App] Exception non geree de type inconnu : {Obj}", e.ExceptionObject);
			}

			// Si le crash est terminal, on tente de remettre l'utilisateur en fenêtré.
			if (e.IsTerminating)
			{
				try
				{
					_Logger?.LogInformation("[App] Tentative de sortie du plein ecran sur crash terminal...");
					SetFullScreen(false);
				}
				catch (Exception ex)
				{
					_Logger?.LogError(ex, "[App] Erreur lors de la tentative de sortie de plein ecran sur crash terminal");
				}
			}

#if WINDOWS && ENABLE_BRIMERA_KIOSK_MANAGER
			try
			{
				SelvoLio.WinUI.WindowsCrashRecovery.TryRestart("AppDomain.UnhandledException", exc, _Logger);
			}
			catch (Exception ex)
			{
				_Logger?.LogError(ex, "[App] Erreur lors de la demande de relance apres crash");
			}
#endif
		}

		private void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
		{
			_Logger?.LogError(e.Exception, "!!! [App] UnobservedTaskException detectee !!!");
			try
			{
				LogException("Unobserved Task Exception", e.Exception);
				e.SetObserved();
			}
			catch (Exception ex)
			{
				_Logger?.LogError(ex, "[App] Erreur lors de la journalisation de UnobservedTaskException");
			}
			_Logger?.LogWarning("[App] UnobservedTaskException detectee sans terminaison de l'application : on garde le mode plein ecran");
		}

		private void LogException(string title, Exception exception)
		{
			_Logger ??= Handler?.MauiContext?.Services?.GetService<ILogger<App>>();
			_Logger?.LogError(exception, "{Title}", title);
		}

		public void SetFullScreen(bool fullscreen)
		{
			_Logger?.LogInformation("[App] Appel de SetFullScreen({Fullscreen})", fullscreen);
#if WINDOWS && ENABLE_BRIMERA_KIOSK_MANAGER
			if (_AppWindow == null)
			{
				_Logger?.LogWarning("[App] SetFullScreen ignore : _AppWindow est NULL");
				return;
			}

			var dispatcher = Microsoft.Maui.Controls.Application.Current?.Dispatcher;
			if (dispatcher != null && !dispatcher.IsDispatchRequired)
			{
				_Logger?.LogInformation("[App] SetFullScreen : Execution directe sur le thread UI");
				ExecuteSetFullScreen(fullscreen);
			}
			else if (dispatcher != null)
			{
				_Logger?.LogInformation("[App] SetFullScreen : Dispatch requis, planification sur le thread UI");
				dispatcher.Dispatch(() =>
				{
					try
					{
						_Logger?.LogInformation("[App] SetFullScreen (dispatch) : Execution commencee");
						ExecuteSetFullScreen(fullscreen);
					}
					catch (Exception ex)
					{
						_Logger?.LogError(ex, "Erreur lors de la configuration du plein ecran dans le dispatcher (App.xaml.cs)");
					}
				});
			}
			else
			{
				_Logger?.LogWarning("[App] SetFullScreen : Aucun dispatcher disponible, fallback direct");
				try
				{
					ExecuteSetFullScreen(fullscreen);
				}
				catch (Exception ex)
				{
					_Logger?.LogError(ex, "Erreur lors de la configuration du plein ecran sans dispatcher (App.xaml.cs)");
				}
			}
#endif
		}

		/// <summary>
		/// Pousse une page en modale. Si la fenêtre n'a pas de barre de titre, l'extension du
		/// contenu dans la barre de titre est désactivée pendant la navigation puis rétablie.
		/// </summary>
		public async Task PushModalAsync(Microsoft.Maui.Controls.Page page, bool animated)
		{
#if WINDOWS && ENABLE_BRIMERA_KIOSK_MANAGER
			var presenter = _AppWindow?.Presenter as Microsoft.UI.Windowing.OverlappedPresenter;
			var titleBar = presenter != null && !presenter.HasTitleBar ? _AppWindow.TitleBar : null;
			if (titleBar != null) titleBar.ExtendsContentIntoTitleBar = false;
#endif
			try
			{
				await Shell.Current.Navigation.PushModalAsync(page, animated);
			}
			finally
			{
#if WINDOWS && ENABLE_BRIMERA_KIOSK_MANAGER
				if (titleBar != null) titleBar.ExtendsContentIntoTitleBar = true;
#endif
			}
		}

#if WINDOWS && ENABLE_BRIMERA_KIOSK_MANAGER
		private void ExecuteSetFullScreen(bool fullscreen)
		{
			if (_AppWindow == null)
			{
				_Logger?.LogWarning("[App] ExecuteSetFullScreen : _AppWindow est devenu NULL avant l'execution");
				return;
			}

			_Logger?.LogInformation("[App] ExecuteSetFullScreen({Fullscreen}) - Fenetre ID: {Id}", fullscreen, _AppWindow.Id.Value);

			try
			{
				if (fullscreen)
				{
					_Logger?.LogInformation("[App] ExecuteSetFullScreen : Creation et configuration du presenter sans bordure");
					var presenter = OverlappedPresenter.Create();
					presenter.SetBorderAndTitleBar(false, false);

					// Par défaut à false
					presenter.IsResizable = false;
					presenter.IsMinimizable = false;
					presenter.IsMaximizable = false;

					_Logger?.LogInformation("[App] ExecuteSetFullScreen : Application du presenter");
					_AppWindow.SetPresenter(presenter);

					// Get the display area the window is currently on and size window to full display area
					_Logger?.LogInformation("[App] ExecuteSetFullScreen : Calcul des limites d'affichage (DisplayArea)");
					var displayArea = DisplayArea.GetFromWindowId(_AppWindow.Id, DisplayAreaFallback.Primary);
					_Logger?.LogInformation("[App] ExecuteSetFullScreen : Redimensionnement fenetre vers Bounds: X={X}, Y={Y}, W={W}, H={H}", 
						displayArea.OuterBounds.X, displayArea.OuterBounds.Y, displayArea.OuterBounds.Width, displayArea.OuterBounds.Height);
					_AppWindow.MoveAndResize(new RectInt32(
						displayArea.OuterBounds.X,
						displayArea.OuterBounds.Y,
						displayArea.OuterBounds.Width,
						displayArea.OuterBounds.Height));

					// Efface les régions non-client de barre de titre
					_Logger?.LogInformation("[App] ExecuteSetFullScreen : Nettoyage non-client region");
					InputNonClientPointerSource
						.GetForWindowId(_AppWindow.Id)
						.ClearRegionRects(NonClientRegionKind.TitleBar);

					// Restaure le focus sur la fenêtre native
					_Logger?.LogInformation("[App] ExecuteSetFullScreen : Activation de la fenetre native pour restaurer le focus");
					_NativeWindow?.Activate();

					// Activer les restrictions Kiosk Mode si le service est disponible et pas déjà actif
					if (_KioskModeService != null && !_KioskModeService.IsKioskModeEnabled)
					{
						_Logger?.LogInformation("[App] ExecuteSetFullScreen : Configuration et activation du KioskModeService");
						// Options Kiosk Mode
						_KioskModeService.ConfigureOptions(new Services.Kiosk.KioskModeOptions
						{
							BlockAltTab = true,
							BlockAltF4 = true,
							BlockWindowsKey = true,
							BlockCtrlEsc = true,
							ForceFullScreen = false, // Déjà géré par ExecuteSetFullScreen(true)
							BlockEdgeGestures = false, // on ne bloque pas les gestes de bord pour le moment
							HideTaskbar = true,
							MaintainFocus = false // on ne maintient pas le focus pour le moment
						});

						// S'abonner à l'événement de sortie du mode Kiosk
						_KioskModeService.KioskModeExitRequested += OnKioskModeExitRequested;

						// Activer le mode Kiosk
						_KioskModeService.EnableKioskMode();
						_Logger?.LogInformation("[App] ExecuteSetFullScreen : KioskModeService active");
					}
				}
				else
				{
					_Logger?.LogInformation("[App] ExecuteSetFullScreen : Desactivation du plein ecran");

					// Désactiver le mode Kiosk AVANT de quitter le plein écran
					if (_KioskModeService != null && _KioskModeService.IsKioskModeEnabled)
					{
						_Logger?.LogInformation("[App] ExecuteSetFullScreen : Desactivation du KioskModeService");
						_KioskModeService.KioskModeExitRequested -= OnKioskModeExitRequested;
						_KioskModeService.DisableKioskMode();
					}

					_Logger?.LogInformation("[App] ExecuteSetFullScreen : Restauration du presenter par defaut");
					_AppWindow.SetPresenter(AppWindowPresenterKind.Default);
				}
				
				_Logger?.LogInformation("[App] ExecuteSetFullScreen termine avec succes");
			}
			catch (Exception ex)
			{
				_Logger?.LogError(ex, "Erreur critique dans ExecuteSetFullScreen (App.xaml.cs)");
			}
		}

#endif

		/// <summary>
		/// Gestionnaire de l'événement de sortie du mode Kiosk
		/// </summary>
		private async void OnKioskModeExitRequested(object sender, EventArgs e)
		{
			try
			{
				if (_KioskModeService == null)
					return;

				// Désactiver le mode Kiosk AVANT de quitter le plein écran
				_KioskModeService.KioskModeExitRequested -= OnKioskModeExitRequested;
				_KioskModeService.DisableKioskMode();

				_ViewModelService.KioskInactivityTimeoutService.Stop();

				await _ViewModelService.GotoHomeAsync();
			}
			catch
			{
				// Ignorer les exceptions dans le gestionnaire d'arrêt
			}
		}
	}
}
