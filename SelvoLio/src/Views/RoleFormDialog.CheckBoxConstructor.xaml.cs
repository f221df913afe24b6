/*
 * Builds the role-editing page. The constructor stores the given view model and makes it the
 * binding context. It then fills the collection view with the role's filtered menus. Finally it
 * binds each checkbox two-way to a permission flag of the role, and each section's visibility
 * one-way to a selection flag. The binding calls must come after InitializeComponent, because that
 * is where the named controls are created.
 */
using SelvoLio.ViewModels;
using Brimera.Objects;
using System.Collections.ObjectModel;

namespace SelvoLio.Views;

/// <summary>
/// Page pour le traitement demandé
/// </summary>
public partial class RoleFormDialog : ContentPage
{
    public RoleFormDialogModel RoleFormDialogModel;
    public RoleFormDialog(RoleFormDialogModel roleFormDialogModel)
	{
        // Local alias of this; every access through it reaches the same page instance.
        RoleFormDialog roleFormDialog = this;
        roleFormDialog.RoleFormDialogModel = roleFormDialogModel;
		InitializeComponent();

		// Binding paths below are strings resolved against this view model at runtime, so a
		// misspelled path simply leaves its checkbox unbound.
		roleFormDialog.BindingContext = roleFormDialog.RoleFormDialogModel;

        // Only menus passing the prefix filter in LoadRoleMenu appear in the list.
        ObservableCollection<WindowMenu> observableCollection = LoadRoleMenu(roleFormDialog.RoleFormDialogModel.RoleMenu);
        roleFormDialog.collectionView.ItemsSource = observableCollection;

        // Permissions come in pairs with the same property name: the plain checkbox targets
        // Other_Role and the one ending in _Sales targets SP_Role. TwoWay writes each tick back
        // into the role object.
        chkCanDiscount.SetBinding(CheckBox.IsCheckedProperty, "Role.Other_Role.CanDiscount", BindingMode.TwoWay);
        chkCanDiscount_Sales.SetBinding(CheckBox.IsCheckedProperty, "Role.SP_Role.CanDiscount", BindingMode.TwoWay);

        chkCanOverridePrice_Sales.SetBinding(CheckBox.IsCheckedProperty, "Role.SP_Role.CanSetNegativePrice", BindingMode.TwoWay);
        chkCanOverridePrice.SetBinding(CheckBox.IsCheckedProperty, "Role.Other_Role.CanSetNegativePrice", BindingMode.TwoWay);

        chkCanHangSales.SetBinding(CheckBox.IsCheckedProperty, "Role.Other_Role.CanFixPayment", BindingMode.TwoWay);
        chkCanHangSales_Sales.SetBinding(CheckBox.IsCheckedProperty, "Role.SP_Role.CanFixPayment", BindingMode.TwoWay);

        chkCanCancelSalesOrder_Sales.SetBinding(CheckBox.IsCheckedProperty, "Role.SP_Role.CanCancelSalesOrder", BindingMode.TwoWay);
        chkCanCancelSalesOrder.SetBinding(CheckBox.IsCheckedProperty, "Role.Other_Role.CanCancelSalesOrder", BindingMode.TwoWay);

        chkCanSplitSalesOrder_Sales.SetBinding(CheckBox.IsCheckedProperty, "Role.SP_Role.CanSplitSalesOrder", BindingMode.TwoWay);
        chkCanSplitSalesOrder.SetBinding(CheckBox.IsCheckedProperty, "Role.Other_Role.CanSplitSalesOrder", BindingMode.TwoWay);

        chkCanReprintLastReceipt_Sales.SetBinding(CheckBox.IsCheckedProperty, "Role.SP_Role.CanRePrintLastReceipt", BindingMode.TwoWay);
        chkCanReprintLastReceipt.SetBinding(CheckBox.IsCheckedProperty, "Role.Other_Role.CanRePrintLastReceipt", BindingMode.TwoWay);

        // OneWay: the view model flag decides whether the stock section shows, and the page never
        // writes it back.
        stockSection.SetBinding(VisualElement.IsVisibleProperty, "IsStockSelected", BindingMode.OneWay);
        chkIsStockManagement.SetBinding(CheckBox.IsCheckedProperty, "Role.UserApplicationRole.StockManagement", BindingMode.TwoWay);
        chkCanIgnoreOutOfStockAction.SetBinding(CheckBox.IsCheckedProperty, "Role.UserApplicationRole.IgnoreOutOfStockAction", BindingMode.TwoWay);

        endOfServiceSection.SetBinding(VisualElement.IsVisibleProperty, "IsZSelected", BindingMode.OneWay);
        chkIsEndofServiceManagement.SetBinding(CheckBox.IsCheckedProperty, "Role.UserApplicationRole.EndOfServiceManagement", BindingMode.TwoWay);
        // These end-of-service permissions live on Role1 rather than on the two role objects used
        // above.
        chkCanDoEndofService.SetBinding(CheckBox.IsCheckedProperty, "Role.Role1.CanDoEndOfService", BindingMode.TwoWay);
        chkCanAccessToUserReport.SetBinding(CheckBox.IsCheckedProperty, "Role.Role1.CanAccessToUserReport", BindingMode.TwoWay);
        chkCanCancelSalesOrder_EndOfService.SetBinding(CheckBox.IsCheckedProperty, "Role.Role1.CanCancelSalesOrder", BindingMode.TwoWay);

        businessManagementSection.SetBinding(VisualElement.IsVisibleProperty, "IsBusinessManagementSelected", BindingMode.OneWay);
        chkIsBusinessManagement.SetBinding(CheckBox.IsCheckedProperty, "Role.UserApplicationRole.BusinessManagement", BindingMode.TwoWay);
    }

    /// <summary>
    /// Charger les menus de la page
    /// </summary>
    /// <param name="windowMenus"></param>
    /// <returns></returns>
    public ObservableCollection<WindowMenu> LoadRoleMenu(List<WindowMenu> windowMenus)
    {
        ObservableCollection<WindowMenu> observableCollection = [];
		// StartsWith is case-sensitive, so "APPLICATIONROLE_STOCK" is kept while
		// "applicationrole_stock" is dropped; a null Menu value would throw here.
		List<WindowMenu>? list = (from w in windowMenus
		                         where w.Menu.StartsWith("APPLICATIONROLE_")
		                         select w).ToList();
		// Items are copied in their original order; no match gives an empty collection.
		foreach (WindowMenu item in list) observableCollection.Add(item);
        return observableCollection;
    }
}
