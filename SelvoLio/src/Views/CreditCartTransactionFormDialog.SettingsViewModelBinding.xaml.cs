namespace SelvoLio.Views;

using System.Resources;
using SelvoLio.Converters;
using SelvoLio.Models;
using SelvoLio.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Platform;
using Color = Microsoft.Maui.Graphics.Color;
using Size = Microsoft.Maui.Graphics.Size;
using Brimera.ZalneRex.Agent.Contracts;
using System.Diagnostics;
public partial class CreditCartTransactionFormDialog : ContentPage
{
	private readonly ResourceManager _resourceManager = ResourcesManager.ResMgr;
	private SettingsViewModel _viewModel;
	
	public CreditCartTransactionFormDialog()
	{
		InitializeComponent();
		BindingContext = SettingsViewModel.GetInstance();
		_viewModel = (SettingsViewModel)BindingContext;

		// Load the Associate List
		TerminalAssociateProvider provider = TerminalAssociateProvider.Instance;
		TPE.ItemsSource = provider.TerminalAssociateList;
	}

	protected override void OnBindingContextChanged()
	{
		base.OnBindingContextChanged();
		BindingContext = SettingsViewModel.GetInstance();
	}

	public async void OnCmdPaiementClicked(object? sender, EventArgs? e)
	{
		#if DEBUG
		Debug.Indent();
		Debug.WriteLine($"OnCmdPaiementClicked");
		#endif
		
		string strAmount1 = Tpe_tpm_montantLtTotal.Text;
		await _viewModel.ProcessTransaction(strAmount1);
	}
	
	private async void OnCloseButtonClicked(object? sender, EventArgs? e)
	{
		TpeViewModel tpeViewModel = TpeViewModel.GetInstance();
		await tpeViewModel.CloseTransaction();
		(Shell.Current as NavigationView)?.NavigateTo("Tpe");
		(Shell.Current as NavigationView)?.RemoveLeftView();
	}
	
	private async void OnCmdEditFormClicked(object? sender, EventArgs? args)
	{
		// Copy settings
		TpeViewModel tpeViewModel = TpeViewModel.GetInstance();
		await tpeViewModel.CopySettings();
	}

	private Label CreateKioskSettingsLabel()
	{
		Label label = new Label();
		NameScope.SetNameScope(label, new NameScope());
		label.SetBinding(Label.TextProperty, new Binding("."));
		label.Style = (Style)Resources["KioskSettingsLabelStyle"];
		return label;
	}
}
