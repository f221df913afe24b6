/*
 * Builds MAUI bindings from this page to user-list view-model properties, using nameof so the
 * paths follow renames of those properties.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class UserListView : ContentPage
{
	/// <summary>
	/// Each call returns a new Binding with no Source, so it resolves against whatever
	/// BindingContext the target element has.
	/// </summary>
	private static Binding CreateIsAllSelectedBinding() => new Binding(nameof(UserListViewModel.IsAllSelected));

	private static Binding CreateUsersBinding() => new Binding(nameof(UserListViewModel.Users));

	private static Binding CreateTotalUserBinding() => new Binding(nameof(UserListViewModel.TotalUser));
}
