/*
 * Drives the settings menu, where each command opens one sub-page route and Valid returns to the
 * previous page. IsSecuritySettingsVisible hides the security entry on kiosk configurations. Entry
 * to the system-administration page goes through a numeric prompt in the static AskSysAdminAsync,
 * and each caller supplies its own open callback.
 */
using System.Threading.Tasks;
using SelvoLio.Services;
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.ViewModels;

public partial class SettingsViewModel : BaseBusinessPageViewModel
{
    public const int SysAdminCode = 1221;
	
	public SettingsViewModel(ViewModelService viewModelService) : base(viewModelService)
	{
	}

	public bool IsPrintingVisible => true;
	public bool IsSecuritySettingsVisible => !SystemConfig.IsCarreKiosk;
	
	[RelayCommand]
	async Task Valid()
	{
		await ViewModelService.GoBackwardAsync();
	}

	[RelayCommand]
	async Task GotoAccountSettings()
	{
		await ViewModelService.GotoAsync("AccountSettingsView", true);
		
		// This is the same check as on the settings home page. With the web API connection on and
		// no user name stored, this menu closes too.
		if (string.IsNullOrEmpty(BusinessContext.Current.WebApiUserName) && BusinessContext.Current.UseWebApiConnection)
		{
			await Valid();
		}
	}
	
	[RelayCommand]
	async Task GotoAboutSettings()
	{
		await ViewModelService.GotoAsync("AboutSettingsView", true);
	}
	
	[RelayCommand]
	async Task GotoSecuritySettings()
	{
		await ViewModelService.GotoAsync("SecuritySettingsView", true);
	}
	
	[RelayCommand]
	async Task GotoTechnicalLogs()
	{
		await ViewModelService.GotoAsync("TechnicalLogsView", true);
	}
    
	[RelayCommand]
	private Task GotoSysAdmin()
	{
		return AskSysAdminAsync(this.ViewModelService, async (route) => await this.ViewModelService.GotoAsync(route, true));
	}
    
	public static Task AskSysAdminAsync(ViewModelService viewModelService, Func<string, Task> open)
	{
		return viewModelService.ShowNumberInputDialog("Entrer mot de passe", "", string.Empty, false, false, true, async (dialogResult, value) =>
		{
			// The route opens only when the dialog is confirmed and the entered number equals
			// SysAdminCode. A cancel or any other number does nothing.
			if(dialogResult == true && value == SysAdminCode)
				await open("SysAdminSettingsView");
		});
	}
}
