/*
 * Builds the user-options part of the user form dialog in code and wires it to the page's view
 * model through string binding paths: User.Options, User, OptionsVisible and several commands.
 * Two-way bindings write the user's edits straight back to the bound objects. A radio-button
 * handler sets StartOnPointOfSales when a matching button becomes checked.
 */
namespace SelvoLio.Views;


using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

using Microsoft.Extensions.DependencyInjection;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Brimera.Objects;
using Brimera.Objects.Services;

using SelvoLio.ViewModels;
using SelvoLio.Services;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UserFormDialog : ContentPage
{
	#region layout

	/// <summary>
	/// The controls get no BindingContext of their own, so they resolve their paths against the one
	/// inherited from the page. Paths are plain strings, so renaming a view-model property breaks
	/// the link without any compile error.
	/// </summary>
	private View CreateUserOptionsLayout()
	{
		var startOnPointOfSales = new CheckBox();
		startOnPointOfSales.SetBinding(CheckBox.IsCheckedProperty, new Binding("User.Options.StartOnPointOfSales", BindingMode.TwoWay));

		var selectKbButton = new Button();
		selectKbButton.SetBinding(Button.CommandProperty, new Binding("SelectKBCCommand"));

		var kbEntry = new Entry();
		kbEntry.SetBinding(Entry.TextProperty, new Binding("User.Options.Kb", BindingMode.TwoWay));

		var selectMaxPendingSalesOrderCountButton = new Button();
		selectMaxPendingSalesOrderCountButton.SetBinding(Button.CommandProperty, new Binding("SelectMaxPendingSalesOrderCountKeyboardCommand"));

		var maxPendingSalesOrderCountEntry = new Entry();
		maxPendingSalesOrderCountEntry.SetBinding(Entry.TextProperty, new Binding("User.Options.MaxPendingSalesOrderCount", BindingMode.TwoWay));

		var salesManagementSwitch = new Switch();
		salesManagementSwitch.SetBinding(Switch.IsToggledProperty, new Binding("User.SalesManagement", BindingMode.TwoWay));

		var optionsVisibleSwitch = new Switch();
		optionsVisibleSwitch.SetBinding(Switch.IsToggledProperty, new Binding("OptionsVisible", BindingMode.TwoWay));

		var cancelButton = new Button();
		cancelButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));

		var deleteUserButton = new Button();
		deleteUserButton.SetBinding(Button.CommandProperty, new Binding("DeleteUserCommand"));

		var copyUserButton = new Button();
		copyUserButton.SetBinding(Button.CommandProperty, new Binding("CopyUserCommand"));

		// The children show top to bottom in this order, with the cancel, delete and copy buttons
		// side by side in a row at the bottom.
		return new VerticalStackLayout
		{
			Children =
			{
				startOnPointOfSales,
				selectKbButton,
				kbEntry,
				selectMaxPendingSalesOrderCountButton,
				maxPendingSalesOrderCountEntry,
				salesManagementSwitch,
				optionsVisibleSwitch,
				new HorizontalStackLayout
				{
					Children =
					{
						cancelButton,
						deleteUserButton,
						copyUserButton,
					}
				}
			}
		};
	}

	#endregion

	#region event handler

	private void Group1_Role_RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
	{
		if (e.Value == true && this.BindingContext is UserFormDialogModel vm)
		{
			if (sender is RadioButton r)
			{
				// Value is an object, so the case matches only when it is the exact string
				// "StartOnPointOfSales". Any other value falls through and changes nothing.
				switch (r.Value)
				{
					case "StartOnPointOfSales":
						vm.User.Options.StartOnPointOfSales = e.Value;
						break;

				}
			}
		}
	}


	#endregion
}
