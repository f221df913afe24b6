/*
 * Builds, in code, the row template for a user list: each row is a grid with a selection check
 * box, a tappable user panel showing an image, login, role and status texts, and a separator line
 * below. Bindings read item properties such as IsSelected, User and RoleName, while the tap
 * command comes from the nearest UserListViewModel binding context up the tree. Styles and
 * converters come from LookupStaticResource, which checks the page's resources before the
 * application's.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class UserListView : ContentPage
{
	private DataTemplate CreateUserItemTemplate()
	{
		// The factory lambda runs once for each row created, so every row gets its own controls
		// and repeats the resource lookups.
		return new DataTemplate(() =>
		{
			var rootGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition(new GridLength(60)),
					new ColumnDefinition(GridLength.Star)
				},
				RowDefinitions =
				{
					new RowDefinition(GridLength.Star),
					new RowDefinition(new GridLength(10))
				}
			};

			var selectionCheckBox = new CheckBox
			{
				Margin = new Thickness(0, 0, 0, 0),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			// OneWay: the check box shows IsSelected but ticking it does not write the value back
			// to the item.
			selectionCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected", BindingMode.OneWay));
			rootGrid.Children.Add(selectionCheckBox);

			var userGrid = new Grid
			{
				Margin = new Thickness(0, 0, 0, 0),
				ColumnDefinitions =
				{
					new ColumnDefinition(new GridLength(150)),
					new ColumnDefinition(new GridLength(200)),
					new ColumnDefinition(GridLength.Star)
				},
				Style = LookupStaticResource("SelectableGrid") as Style
			};
			// Column 1 is the star-width column; column 0, fixed at 60 units, holds the check box.
			Grid.SetColumn(userGrid, 1);
			userGrid.Behaviors.Add(new PressTouchBehavior());

			var editTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			// FindAncestorBindingContext walks up from the row to the first ancestor whose binding
			// context is a UserListViewModel, so the command comes from the list's view model
			// while the "." parameter binding passes the row's own item.
			editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(
				"EditUserCommand",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UserListViewModel))));
			editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			userGrid.GestureRecognizers.Add(editTap);

			var userImage = new Image
			{
				HeightRequest = 60,
				HorizontalOptions = LayoutOptions.Start
			};
			// The converter runs first and its result is then formatted, so a converted value of
			// "alice" becomes "alice.png".
			userImage.SetBinding(Image.SourceProperty, new Binding(
				"User.ImageSource",
				converter: LookupStaticResource("ToLowerCaseConverter") as IValueConverter,
				stringFormat: "{0}.png"));
			userGrid.Children.Add(userImage);

			var identityStack = new VerticalStackLayout { VerticalOptions = LayoutOptions.Center };
			Grid.SetColumn(identityStack, 1);

			var loginLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				Style = LookupStaticResource("UserListLabelStyle") as Style
			};
			loginLabel.SetBinding(Label.TextProperty, new Binding("User.Login"));
			identityStack.Children.Add(loginLabel);

			var roleLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				Style = LookupStaticResource("UserListLabelStyle") as Style
			};
			roleLabel.SetBinding(Label.TextProperty, new Binding(
				"RoleName",
				converter: LookupStaticResource("RoleToRoleName") as IValueConverter));
			identityStack.Children.Add(roleLabel);
			userGrid.Children.Add(identityStack);

			var statusStack = new VerticalStackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(statusStack, 2);

			var salesLabel = new Label { Style = LookupStaticResource("UserListLabelStyle") as Style };
			salesLabel.SetBinding(Label.TextProperty, new Binding(
				"User.SalesManagement",
				converter: LookupStaticResource("BoolToSalesStringConverter") as IValueConverter));
			statusStack.Children.Add(salesLabel);

			var activeLabel = new Label { Style = LookupStaticResource("UserListLabelStyle") as Style };
			activeLabel.SetBinding(Label.TextProperty, new Binding(
				"User.IsActive",
				converter: LookupStaticResource("BoolToActiveStringConverter") as IValueConverter));
			statusStack.Children.Add(activeLabel);
			userGrid.Children.Add(statusStack);

			rootGrid.Children.Add(userGrid);

			var separatorLine = new BoxView
			{
				HorizontalOptions = LayoutOptions.Fill,
				Style = LookupStaticResource("BoxViewLineStyle") as Style
			};
			// Row 1 is the fixed 10-unit row; spanning two columns runs the line under both the
			// check box and the panel.
			Grid.SetRow(separatorLine, 1);
			Grid.SetColumnSpan(separatorLine, 2);
			rootGrid.Children.Add(separatorLine);

			return rootGrid;
		});
	}

	/// <summary>
	/// A missing key returns null, so the callers' "as" casts yield null and that property keeps
	/// its default.
	/// </summary>
	private object LookupStaticResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
		{
			return value;
		}

		// Also skipped when Application.Current is null.
		if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
		{
			return value;
		}

		return null;
	}
}
