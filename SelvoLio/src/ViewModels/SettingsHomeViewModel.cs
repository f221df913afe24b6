/*
 * Builds the tiles shown on the settings home page from the running configuration flag. The flags
 * are checked in the order manager, kiosk, time tracking, and any other case gets the full tablet
 * list. Each appearance clears and refills the observable ApplicationObjects collection, so tiles
 * do not pile up across visits. Each tile carries its own callback that opens an in-app route or a
 * back-office path. The GotoApp command just invokes the callback of the tapped tile.
 */
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;

using SelvoLio.Views;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Services;
using SelvoLio.Views.Settings.SalesType;
using System.Collections.ObjectModel;
using SelvoLio.Resources.Languages;
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.ViewModels;

public partial class SettingsHomeViewModel : BaseBusinessPageViewModel
{

	public SettingsHomeViewModel(ViewModelService viewModelService) : base(viewModelService)
	{
	}
	
	[ObservableProperty]
	ObservableCollection<ApplicationObject> _ApplicationObjects = new();

	public override void Loaded()
	{
		base.Loaded();

	}
	
	public override void OnAppearing()
	{
		// Only the first matching flag counts: if several are set, manager takes precedence over
		// kiosk, and kiosk over time tracking.
		if (SystemConfig.IsCarreManager)
			OnCarreManagerAppearing();
		else if (SystemConfig.IsCarreKiosk)
			OnCarreKioskAppearing();
		else if(SystemConfig.IsCarreTimeTracking)
			OnCarreTimeTrackingAppearing();
		else
			OnCarreTabAppearing();
	}
	
	private void AddMachineSettings()
	{
		// Used only by the tablet list, where it is appended after the fixed tiles. It opens the
		// machine-settings section of the back office.
		ApplicationObjects.Add(new ApplicationObject("Réglages de la machine", false, "devicesapp.png", "devicesapp.png", 
			async () =>
			{
				await ViewModelService.GotoBackOfficeAsync("/section/machine-settings");
			}));
	}
	
	private void AddHubPairing()
	{
	}
	
	private void OnCarreTimeTrackingAppearing()
	{
		// The time-tracking configuration gets a single printer tile.
		ApplicationObjects.Clear();

		ApplicationObjects.Add(new ApplicationObject(AppRes.Printer, false, "imprimanteapp.png",
			"imprimanteapp.png", 
			async () =>
			{
				await ViewModelService.GotoAsync("PrintersSettingsView", true);
			}));			
		
	}
	
	private void OnCarreKioskAppearing()
	{
		// The kiosk configuration gets the printer tile followed by the payment terminal tile.
		ApplicationObjects.Clear();

		ApplicationObjects.Add(new ApplicationObject(AppRes.Printer, false, "imprimanteapp.png",
			"imprimanteapp.png", 
			async () =>
			{
				await ViewModelService.GotoAsync("PrintersSettingsView", true);
			}));	
		
		ApplicationObjects.Add(new ApplicationObject("Tpe bancaire", false, "tpeapp.png",
			"tpeapp.png", 
			async () =>
			{
				await ViewModelService.GotoAsync("TpeTechAdminView", true);
			}));
	}	
	
	private void OnCarreManagerAppearing()
	{
		// The manager configuration gets only the sales-type tile, which opens a back-office page.
		ApplicationObjects.Clear();
		
		ApplicationObjects.Add(new ApplicationObject(SalesTypeRes.SalesType, false, "typesventesapp.png",
			"typesventesapp.png", 
			async () =>
			{
				await ViewModelService.GotoBackOfficeAsync("/administration/salestypes");
			}));

	}
	
	private void OnCarreTabAppearing()
	{
		// The order of the Add calls is the display order of the tiles.
		ApplicationObjects.Clear();

		ApplicationObjects.Add(new ApplicationObject(AppRes.Printer, false, "imprimanteapp.png",
			"imprimanteapp.png", 
			async () =>
			{
				await ViewModelService.GotoAsync("PrintersSettingsView", true);
			}));
		
		ApplicationObjects.Add(new ApplicationObject(SalesTypeRes.SalesType, false, "typesventesapp.png",
			"typesventesapp.png", 
			async () =>
			{
				await ViewModelService.GotoBackOfficeAsync("/administration/salestypes");
			}));
		
		ApplicationObjects.Add(new ApplicationObject("Tpe bancaire", false, "tpeapp.png",
			"tpeapp.png", 
			async () =>
			{
				await ViewModelService.GotoAsync("TpeTechAdminView", true);
			}));
		
		ApplicationObjects.Add(new ApplicationObject(AppRes.ProductGridTitle, false, "listeproduitsapp.png", "listeproduitsapp.png",
			async () =>
			{
				// This tile hands control to ProductGridSetting with the service rather than
				// opening a fixed route.
				await ProductGridSetting.ChooseAsync(ViewModelService);
			}));
		
		ApplicationObjects.Add(new ApplicationObject("Mes machines", false, "machinesapp.png", "machinesapp.png",
			async () =>
			{			
				await ViewModelService.GotoBackOfficeAsync("/settings/machines");
			}));
		
		ApplicationObjects.Add(new ApplicationObject("Tablettes", false, "devicesapp.png", "devicesapp.png",
			async () =>
			{
				await ViewModelService.GotoBackOfficeAsync("/settings/tablets");
			}));
		
		ApplicationObjects.Add(new ApplicationObject("Bornes", false, "cartekioskapp.png", "cartekioskapp.png",
			async () =>
			{
				await ViewModelService.GotoBackOfficeAsync("/settings/kiosks");
			}));
		
		ApplicationObjects.Add(new ApplicationObject("Télécommandes", false, "cartepadapp.png", "cartepadapp.png",
			async () =>
			{			
				await ViewModelService.GotoBackOfficeAsync("/settings/remotes");
			}));

		ApplicationObjects.Add(new ApplicationObject("Config pointeuses", false, "pointeuseapp.png", "pointeuseapp.png",
			async () =>
			{			
				await ViewModelService.GotoAsync("TimeTrackerConfigSettingsView", true);
			}));
		
		AddMachineSettings();

		AddHubPairing();
	}

	[RelayCommand]
	void GoBackward()
	{
		ViewModelService.GoBackwardAsync();
	}

	bool HasChanges()
	{
		return BusinessContext.Current.TransferConfigDataFlagValue != 0;
	}

	[RelayCommand]
	void GotoApp(ApplicationObject applicationObject)
	{
		// The null-conditional call means a tile built without a callback does nothing when
		// tapped.
		applicationObject.GoToCallback?.Invoke();
	}
	
	[RelayCommand]
	async Task GotoSettings()
	{
		await ViewModelService.GotoAsync("SettingsView", true);

		// This is checked after GotoAsync returns. When the web API connection is enabled but no
		// user name is stored, this page navigates back as well.
		if (string.IsNullOrEmpty(BusinessContext.Current.WebApiUserName) && BusinessContext.Current.UseWebApiConnection)
		{
			await ViewModelService.GoBackwardAsync();
		}
	}
}
