/*
 * Builds the role-editing page in code and drives it through bindings to a RoleFormDialogModel.
 * The constructor builds the layout, hands the caller's callback to the view model, then sets it
 * as the binding context. A header holds the OK, title, options and cancel controls. A scrolling
 * row of tab buttons picks which section is shown. The general section edits name and description;
 * the other sections are stacks of switches bound to flags reached through the view model's Role.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;
using Label = Microsoft.Maui.Controls.Label;

namespace SelvoLio.Views;

public partial class RoleFormDialog : ContentPage
{
	public RoleFormDialog(RoleFormDialogModel viewModel, Action<bool?, Role> callback)
	{
		// The layout is built before BindingContext is set. Every binding here uses a path, and
		// children inherit the context, so they all resolve once the context is assigned below.
		Content = CreateLayout();
		// The view model calls this callback to return the edited role.
		viewModel.Callback = callback;
		BindingContext = viewModel;
	}

	private View CreateLayout()
	{
		// The page title and the header label both bind to the same Title property.
		this.SetBinding(TitleProperty, nameof(RoleFormDialogModel.Title));

		var validButton = new Button { Text = "OK" };
		validButton.SetBinding(Button.CommandProperty, nameof(RoleFormDialogModel.ValidCommand));

		var titleLabel = new Label { VerticalOptions = LayoutOptions.Center };
		titleLabel.SetBinding(Label.TextProperty, nameof(RoleFormDialogModel.Title));
		var titleTap = new TapGestureRecognizer();
		// The recognizer is attached to the label, so its command binding resolves against the
		// same view model as the label's text.
		titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(RoleFormDialogModel.DisplayViewModelNameCommand));
		titleLabel.GestureRecognizers.Add(titleTap);

		var optionsButton = new Button { Text = "..." };
		optionsButton.SetBinding(Button.CommandProperty, nameof(RoleFormDialogModel.ShowOptionsCommand));

		// The options button shows the cancel button, which cancels the role's changes and closes the dialog.
		var cancelButton = new Button { Text = "Cancel" };
		cancelButton.SetBinding(Button.CommandProperty, nameof(RoleFormDialogModel.CancelCommand));
		cancelButton.SetBinding(IsVisibleProperty, nameof(RoleFormDialogModel.OptionsVisible));

		var header = new HorizontalStackLayout
		{
			Spacing = 10,
			Children = { validButton, titleLabel, optionsButton, cancelButton }
		};

		// For each tab, the first argument is the visible text and the second is the key sent to
		// SelectTabCommand. For example, "Business management" sends "BusinessManagement". The
		// third names the flag that bolds the button; the matching section binds to the same flag.
		var tabs = new HorizontalStackLayout
		{
			Spacing = 5,
			Children =
			{
				CreateTabButton("General", "General", nameof(RoleFormDialogModel.IsGeneralSelected)),
				CreateTabButton("Sale", "Sale", nameof(RoleFormDialogModel.IsSaleSelected)),
				CreateTabButton("Stock", "Stock", nameof(RoleFormDialogModel.IsStockSelected)),
				CreateTabButton("Z", "Z", nameof(RoleFormDialogModel.IsZSelected)),
				CreateTabButton("Business management", "BusinessManagement", nameof(RoleFormDialogModel.IsBusinessManagementSelected)),
				CreateTabButton("Products", "Products", nameof(RoleFormDialogModel.IsProductsSelected)),
				CreateTabButton("Users", "Users", nameof(RoleFormDialogModel.IsUsersSelected)),
				CreateTabButton("Settings", "Settings", nameof(RoleFormDialogModel.IsSettingsSelected)),
				CreateTabButton("Others", "Others", nameof(RoleFormDialogModel.IsOthersSelected))
			}
		};

		var nameEntry = new Entry { Placeholder = "Name" };
		// Entry.Text binds two-way by default, so typing writes straight into Role.Name; the
		// editor below does the same for Description.
		nameEntry.SetBinding(Entry.TextProperty, "Role.Name");

		var descriptionEditor = new Editor { Placeholder = "Description" };
		descriptionEditor.SetBinding(Editor.TextProperty, "Role.Description");

		// This section and the sale section are built inline. They get the same spacing and
		// visibility binding that CreateSection gives the others.
		var generalSection = new VerticalStackLayout
		{
			Spacing = 10,
			Children = { nameEntry, descriptionEditor }
		};
		generalSection.SetBinding(IsVisibleProperty, nameof(RoleFormDialogModel.IsGeneralSelected));

		var saleSection = new VerticalStackLayout
		{
			Spacing = 10,
			Children =
			{
				CreateSwitchRow("Sales management", "Role.UserApplicationRole.SalesManagement"),
				CreateSwitchRow("Access to sales app", "Role.Role1.CanAccessToSalesApp"),
				CreateSwitchRow("Access to closed sales orders", "Role.Role1.CanAccessClosedSalesOrdersApp"),
				CreateSwitchRow("Access to customers", "Role.Role1.CanAccessToCustomers"),
				CreateSwitchRow("Create losses", "Role.Role1.CanCreateLost"),
				CreateSwitchRow("Order", "Role.SP_Role.CanOrder")
			}
		};
		saleSection.SetBinding(IsVisibleProperty, nameof(RoleFormDialogModel.IsSaleSelected));

		var stockSection = CreateSection(nameof(RoleFormDialogModel.IsStockSelected),
			CreateSwitchRow("Stock management", "Role.UserApplicationRole.StockManagement"),
			CreateSwitchRow("Ignore out of stock", "Role.UserApplicationRole.IgnoreOutOfStockAction"));

		var zSection = CreateSection(nameof(RoleFormDialogModel.IsZSelected),
			CreateSwitchRow("End of service management", "Role.UserApplicationRole.EndOfServiceManagement"),
			CreateSwitchRow("Do end of service", "Role.Role1.CanDoEndOfService"),
			CreateSwitchRow("Access to user report", "Role.Role1.CanAccessToUserReport"),
			CreateSwitchRow("Cancel sales orders", "Role.Role1.CanCancelSalesOrder"));

		var businessManagementSection = CreateSection(nameof(RoleFormDialogModel.IsBusinessManagementSelected),
			CreateSwitchRow("Business management", "Role.UserApplicationRole.BusinessManagement"),
			CreateSwitchRow("Access to statistics app", "Role.Role1.CanAccessToStatisticApp"),
			CreateSwitchRow("Access to archive app", "Role.Role1.CanAccessToArchiveApp"),
			CreateSwitchRow("Log management", "Role.UserApplicationRole.LogManagement"));

		var productsSection = CreateSection(nameof(RoleFormDialogModel.IsProductsSelected),
			CreateSwitchRow("Product management", "Role.UserApplicationRole.ProductManagement"));

		var usersSection = CreateSection(nameof(RoleFormDialogModel.IsUsersSelected),
			CreateSwitchRow("User management", "Role.UserApplicationRole.UserManagement"));

		var settingsSection = CreateSection(nameof(RoleFormDialogModel.IsSettingsSelected),
			CreateSwitchRow("Technical administration", "Role.UserApplicationRole.TechAdmin"));

		var othersSection = CreateSection(nameof(RoleFormDialogModel.IsOthersSelected),
			CreateSwitchRow("Quit", "Role.UserApplicationRole.Quit"),
			CreateSwitchRow("Cash drawer", "Role.UserApplicationRole.CashDrawer"),
			CreateSwitchRow("Calculator", "Role.UserApplicationRole.Calc"),
			CreateSwitchRow("Cash counter", "Role.UserApplicationRole.CashCounter"));

		// The nine sections share one vertical scroll view. A section whose flag is false is
		// collapsed out of the layout, so only the selected tab's rows take space. The tab row
		// scrolls horizontally so its buttons fit narrow screens.
		var root = new Border
		{
			Padding = 10,
			Content = new VerticalStackLayout
			{
				Spacing = 10,
				Children =
				{
					header,
					new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tabs },
					new ScrollView
					{
						Content = new VerticalStackLayout
						{
							Children = { generalSection, saleSection, stockSection, zSection, businessManagementSection, productsSection, usersSection, settingsSection, othersSection }
						}
					}
				}
			}
		};
		// The vertical placement of the whole dialog comes from the view model rather than being
		// fixed here.
		root.SetBinding(View.VerticalOptionsProperty, nameof(RoleFormDialogModel.VerticalOptions));

		return root;
	}

	/// <summary>
	/// The trigger sets Bold while the bound flag equals true. When the flag turns false, the
	/// trigger restores the button's previous font attributes.
	/// </summary>
	private static Button CreateTabButton(string text, string tab, string selectedPath)
	{
		var button = new Button { Text = text, CommandParameter = tab };

		var selectedTrigger = new DataTrigger(typeof(Button))
		{
			Binding = new Binding(selectedPath),
			Value = true
		};
		selectedTrigger.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold });
		button.Triggers.Add(selectedTrigger);

		// All tab buttons share one command and differ only by their CommandParameter.
		button.SetBinding(Button.CommandProperty, nameof(RoleFormDialogModel.SelectTabCommand));
		return button;
	}

	/// <summary>
	/// A tab's section: its rows, shown while the tab's flag is true.
	/// </summary>
	private static View CreateSection(string selectedPath, params View[] rows)
	{
		// Rows are added in the order given, which is their display order. With no rows, the
		// section is an empty stack that still toggles visibility.
		var section = new VerticalStackLayout { Spacing = 10 };
		foreach (var row in rows)
			section.Add(row);
		section.SetBinding(IsVisibleProperty, selectedPath);
		return section;
	}

	/// <summary>
	/// The switch sits left of its label. IsToggled binds two-way by default, so flipping the
	/// switch writes the flag at the given path. The path resolves against the inherited view model
	/// only after the row is placed in the page.
	/// </summary>
	private static View CreateSwitchRow(string text, string path)
	{
		var toggle = new Switch();
		toggle.SetBinding(Switch.IsToggledProperty, path);

		return new HorizontalStackLayout
		{
			Spacing = 10,
			Children =
			{
				toggle,
				new Label { Text = text, VerticalOptions = LayoutOptions.Center }
			}
		};
	}
}
