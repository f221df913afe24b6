/*
 * Edits the Pad display profile selected in the server configuration and writes it back. When the
 * page appears, it reads every profile for editing, the saved mode and the ordered rooms. It then
 * copies the selected profile into Appearance and flattens its functions into Rows, without the
 * order zone. A serialized snapshot in _Baseline decides whether anything changed. SaveAsync
 * writes the profile only in that case and then runs a follow-up action, so switching profile,
 * going back and leaving the page all try to store pending edits first.
 */
using Brimera.Objects;
using Brimera.Objects.Pad;
using Brimera.Objects.Services.Models;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;

namespace SelvoLio.ViewModels;

/// <summary>
/// Réglage serveur des profils d'affichage du Pad.
/// </summary>
public partial class PadConfigSettingsViewModel : BaseBusinessPageViewModel
{
	[ObservableProperty]
	List<string> _Themes;

	[ObservableProperty]
	PadSystemConfigurationManager _Manager;

	[ObservableProperty]
	PadAppearanceConfig _Appearance = PadAppearanceConfig.CreateDefault();

	/// <summary>
	/// Holds every profile as last read or written; null when loading failed, and then SelectMode
	/// and SaveAsync do not call the API.
	/// </summary>
	PadAppearancesConfig _Appearances;
	/// <summary>
	/// Last mode known to be stored on the server; restored when saving a new choice fails and the
	/// retry is declined.
	/// </summary>
	EPadAppearanceMode? _SavedMode;
	/// <summary>
	/// Appearance serialized as last loaded or saved; IsChanged compares against it.
	/// </summary>
	string _Baseline;
	/// <summary>
	/// Set while a profile write is in flight and cleared in both the success and error callbacks.
	/// </summary>
	bool _IsSaving;

	public IReadOnlyList<(EPadAppearanceMode Mode, string Label)> Profiles { get; private set; } =
		Array.Empty<(EPadAppearanceMode, string)>();

	/// <summary>Salles disponibles pour la carte de navigation (ordre opérationnel de la caisse).</summary>
	public IReadOnlyList<SalesLocation> Rooms { get; private set; } = Array.Empty<SalesLocation>();

	public List<PadFunctionRow> Rows { get; private set; } = new();

	public PadConfigSettingsViewModel(ViewModelService viewModelService) : base(viewModelService)
	{
		_Manager = new PadSystemConfigurationManager(new SystemConfigurationState());
		_Themes = new List<string>
		{
			AppTheme.Unspecified.ToString(),
			AppTheme.Light.ToString(),
			AppTheme.Dark.ToString()
		};
	}

	public static string ThemeLabel(string theme)
	=> theme switch
	{
		nameof(AppTheme.Light) => Views.PosHost.PadRes.ThemeLight,
		nameof(AppTheme.Dark) => Views.PosHost.PadRes.ThemeDark,
		_ => Views.PosHost.PadRes.ThemeAuto,
	};

	public EPadAppearanceMode SelectedMode
	=> Manager.ConfigGeneral.AppearanceMode.GetValueOrDefault();

	/// <summary>
	/// Deep copy by a serialize/deserialize round trip, so editing Appearance leaves the object
	/// held in _Appearances untouched.
	/// </summary>
	static T Copy<T>(T source)
	=> Brimera.Objects.ObjectHelper.DeserializeObject<T>(
		Brimera.Objects.ObjectHelper.SerializeObject(source));

	void ApplyRows()
	=> Appearance.Functions = PadFunctionRow.ToFunctions(Rows);

	bool IsChanged
	{
		get
		{
			// Rows are pushed into Appearance.Functions before comparing, so a row edit counts as
			// a change; reading this property therefore modifies Appearance.
			ApplyRows();
			return Brimera.Objects.ObjectHelper.SerializeObject(Appearance) != _Baseline;
		}
	}

	public override void Loaded()
	{
		base.Loaded();
		Manager = ViewModelService.SystemConfigurationStateService.GetPadSystemConfiguration();
	}

	public override void OnAppearing()
	=> FireAndForget.Forget(OnAppearingAsync());

	async Task OnAppearingAsync()
	{
		base.OnAppearing();
		BusyMessage = AppRes.Loading;
		IsBusy = true;
		try
		{
			_Appearances = await ViewModelService.PadConfigBlobService.ReadPadAppearancesConfigForEditAsync();
			_SavedMode = Manager.ConfigGeneral.AppearanceMode;
			// Salles configurées (OrderIndex >= 0).
			var rooms = new List<SalesLocation>();
			// Rooms with a negative OrderIndex are dropped, and the rest are sorted ascending.
			rooms.AddRange(ViewModelService.SalesLocationService.GetSalesLocations()
				.Where(room => room.OrderIndex >= 0)
				.OrderBy(room => room.OrderIndex));
			Rooms = rooms;

			if (_Appearances is not null) LoadProfile();
		}
		catch (Exception exception)
		{
			// A null here makes the check after the finally block warn the user and leave the
			// page.
			_Appearances = null!;
			ViewModelService.Logger.LogError(exception, "Erreur au chargement des profils du Pad.");
		}
		finally
		{
			// Runs even after a failure; profile names are then built with a null appearance.
			RefreshProfiles();
			OnPropertyChanged(nameof(Rooms));
			OnPropertyChanged(nameof(SelectedMode));
			IsBusy = false;
		}

		// Toujours vérifié en dehors du try.
		if (_Appearances is null)
		{
			// Runs after the finally block has cleared IsBusy.
			await ViewModelService.ShowMessageBoxOverlayAsync(
				MessageBoxType.Warning,
				Views.PosHost.PadRes.GeneralSettingsTitle,
				Views.PosHost.PadRes.ProfilesNotLoaded,
				null,
				AppRes.Ok);
			await ViewModelService.GoBackwardAsync();
		}
	}

	void RefreshProfiles()
	{
		var items = new List<(EPadAppearanceMode, string)>();
		// Lists the three modes in this fixed order, each labelled from its loaded profile.
		items.AddRange(new[] { EPadAppearanceMode.Pinpad, EPadAppearanceMode.NumericKeypad, EPadAppearanceMode.Rooms }.Select(mode => (mode, mode.NameOf(_Appearances?.GetAppearance(mode)))));
		Profiles = items;
		OnPropertyChanged(nameof(Profiles));
	}

	/// <summary>Ouvre le profil sélectionné, sans la zone de commande.</summary>
	void LoadProfile()
	{
		Appearance = Copy(_Appearances.GetAppearance(SelectedMode));
		// The order-zone row is filtered out; ApplyRows then rebuilds Functions from these rows
		// before the baseline is taken, so later comparisons use the same rebuilt form.
		Rows = PadFunctionRow.Build(Appearance.Functions).Where(row => row.Function != EPadFunction.OrderZone).ToList();
		ApplyRows();
		_Baseline = Brimera.Objects.ObjectHelper.SerializeObject(Appearance);
		OnPropertyChanged(nameof(Rows));
		OnPropertyChanged(nameof(KeyboardStyleLabel));
	}

	// ----- Changement de profil -----

	[RelayCommand]
	async Task SelectMode(EPadAppearanceMode mode)
	{
		// Nothing to do when the mode is unchanged or no profiles were loaded.
		if (mode == SelectedMode || _Appearances is null) return;
		// The displayed profile is saved first, and the switch runs only after that save succeeds
		// or when nothing changed.
		await SaveAsync(async () =>
		{
			// The mode changes locally before the API call; the error path restores _SavedMode
			// when the user declines a retry.
			Manager.ConfigGeneral.AppearanceMode = mode;
			OnPropertyChanged(nameof(SelectedMode));
			LoadProfile();
			await SaveChoiceAsync();
		});
	}

	async Task SaveChoiceAsync()
	{
		await CallApiAsync(
		() => ViewModelService.SystemConfigurationStateService.SavePadSystemConfigurationApiAsync(),
		nameof(SaveChoiceAsync),
		_ =>
		{
			_SavedMode = Manager.ConfigGeneral.AppearanceMode;
			// The theme comes from the current appearance held by the blob service, which follows
			// the newly chosen mode.
			Views.PosHost.PadTheme.Set(ViewModelService.PadConfigBlobService.GetCurrentPadAppearanceConfig().PadTheme);
			return Task.CompletedTask;
		},
		(errorMessage, exception) => ConfirmRetry(AppRes.ConfirmRetry, errorMessage, exception, false, async (result) =>
		{
			if (result == true)
				await SaveChoiceAsync();
			else
			{
				Manager.ConfigGeneral.AppearanceMode = _SavedMode;
				Manager.Synchronize();
				OnPropertyChanged(nameof(SelectedMode));
				LoadProfile();
			}
		}),
		true,
		AppRes.Loading);
	}

	// ----- Sauvegarde -----

	/// <summary>
	/// Sauvegarde le profil affiché s'il a changé, puis exécute l'action. Sans changement,
	/// l'action est exécutée directement.
	/// </summary>
	async Task SaveAsync(Func<Task> then)
	{
		// With no profiles or no change, the follow-up runs directly; for example, Back then
		// navigates without any API call.
		if (_Appearances is null || !IsChanged)
		{
			if (then is not null) await then();
			return;
		}
		// A call made while a write is in flight returns at once, and its follow-up action does
		// not run.
		if (_IsSaving) return;
		// At least one visible row is required; the warning is shown only when there is a
		// follow-up, so the exit save (null) just skips writing.
		if (!Rows.Any(row => row.IsVisible))
		{
			if (then is not null)
				await ViewModelService.ShowMessageBoxOverlayAsync(
					MessageBoxType.Warning,
					Views.PosHost.PadRes.ActionButtons,
					Views.PosHost.PadRes.AtLeastOneFunction,
					null,
					AppRes.Ok);
			return;
		}
		_IsSaving = true;
		// Profil écrit après la fusion.
		PadAppearancesConfig written = null;
		// The service hands a fresh copy of all profiles, and a copy of the edited profile is set
		// on it for the current mode; on success that merged object replaces _Appearances.
		await CallApiAsync(
		() => ViewModelService.PadConfigBlobService.UpdatePadAppearancesConfigAsync(
			fresh =>
			{
				fresh.SetAppearance(Copy(Appearance), SelectedMode);
				written = fresh;
			}),
		nameof(SaveAsync),
		async _ =>
		{
			_IsSaving = false;
			// The saved state becomes the new reference for IsChanged.
			_Baseline = Brimera.Objects.ObjectHelper.SerializeObject(Appearance);
			_Appearances = written;
			RefreshProfiles();
			Views.PosHost.PadTheme.Set(Appearance.PadTheme);
			if (then is not null) await then();
		},
		(errorMessage, exception) =>
		{
			_IsSaving = false;
			ConfirmRetry(AppRes.ConfirmRetry, errorMessage, exception, false, async (result) =>
			{
				// A retry reruns the whole of SaveAsync, change check included, with the same
				// follow-up; declining keeps the edits unsaved and skips the follow-up.
				if (result == true) await SaveAsync(then);
			});
		},
		true,
		AppRes.Loading);
	}

	/// <summary>Sauvegarde silencieuse en quittant la page.</summary>
	public void SaveOnExit() => FireAndForget.Forget(SaveAsync(null));

	// ----- Sélections -----

	[RelayCommand]
	async Task SelectTheme()
	{
		var items = new List<ChoiceItem>();
		foreach (var theme in Themes)
			items.Add(new ChoiceItem { Name = ThemeLabel(theme), Value = theme });

		await ViewModelService.ShowChoiceDialog(
		title: "Choisir un thème",
		message: null, initialValue: null, columnCount: 1,
		callback: (dialogResult, choice) =>
		{
			if (dialogResult == true && choice is not null && choice.Value is not null)
			{
				// Stores the AppTheme name string; the Pad theme is applied only after a
				// successful save.
				Appearance.PadTheme = choice.Value;
				OnPropertyChanged(nameof(Appearance));
			}
		},
		choices: items);
	}

	[RelayCommand]
	async Task SelectKeyboardStyle()
	{
		var items = new List<ChoiceItem>
		{
			new ChoiceItem
			{
				Name = "Grille du Pad — touches placées comme sur le clavier de la caisse",
				Tag = EPadKeyboardStyle.IdeKeyboard
			},
			new ChoiceItem
			{
				Name = "Fluide — les produits se suivent",
				Tag = EPadKeyboardStyle.ProductFlow
			}
		};

		await ViewModelService.ShowChoiceDialog(
		title: "Grille de produits",
		message: null, initialValue: null, columnCount: 1,
		callback: (dialogResult, choice) =>
		{
			// The chosen style travels in Tag rather than Value.
			if (dialogResult == true && choice?.Tag is EPadKeyboardStyle style)
			{
				Appearance.ProductKeyboardStyle = style;
				OnPropertyChanged(nameof(KeyboardStyleLabel));
			}
		},
		choices: items);
	}

	/// <summary>
	/// Any effective style other than ProductFlow is shown as the Pad grid.
	/// </summary>
	public string KeyboardStyleLabel
	=> Appearance.EffectiveProductKeyboardStyle != EPadKeyboardStyle.ProductFlow
		? "Grille du Pad"
		: "Fluide";

	[RelayCommand]
	async Task Back()
	{
		// Saves, then navigates back; if the save fails and the retry is declined, the page stays
		// open.
		await SaveAsync(() => ViewModelService.GoBackwardAsync());
	}
}
