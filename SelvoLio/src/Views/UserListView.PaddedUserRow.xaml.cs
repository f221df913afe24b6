/*
 * Builds the user list's item template in code. Each item becomes a one-row grid of a selection
 * check box, a photo, the login, the role name and two flag check boxes, all bound to that item.
 * Tapping anywhere on the row runs the list view model's edit command for that item.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
	/// <summary>
    /// Page for managing users, roles, and permissions.
    /// </summary>
    public partial class UserListView : ContentPage
    {
        /// <summary>
        /// Builds the row shown for each user in the list.
        /// </summary>
        internal static DataTemplate CreateUserItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var selectedCheckBox = new CheckBox();
                // Bindings with no source resolve against the row's binding context. IsSelected
                // and RoleName sit on the item itself, while dotted paths such as User.Login reach
                // through its User property.
                selectedCheckBox.SetBinding(CheckBox.IsCheckedProperty, nameof(UserModel.IsSelected));

                var photo = new Image
                {
                    WidthRequest = 48,
                    HeightRequest = 48,
                    Aspect = Aspect.AspectFill
                };
                photo.SetBinding(Image.SourceProperty, "User.ImageSource");

                var loginLabel = new Label { VerticalOptions = LayoutOptions.Center };
                loginLabel.SetBinding(Label.TextProperty, "User.Login");

                var roleLabel = new Label { VerticalOptions = LayoutOptions.Center };
                roleLabel.SetBinding(Label.TextProperty, nameof(UserModel.RoleName));

                var salesManagementCheckBox = new CheckBox();
                salesManagementCheckBox.SetBinding(CheckBox.IsCheckedProperty, "User.SalesManagement");

                var activeCheckBox = new CheckBox();
                activeCheckBox.SetBinding(CheckBox.IsCheckedProperty, "User.IsActive");

                // The Auto columns size to the check boxes and the 48-unit photo. The two Star
                // columns split the remaining width equally between the login and the role.
                var row = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(GridLength.Auto),
                        new ColumnDefinition(GridLength.Auto),
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(GridLength.Auto),
                        new ColumnDefinition(GridLength.Auto)
                    },
                    ColumnSpacing = 10,
                    Padding = new Thickness(10, 5)
                };
                row.Add(selectedCheckBox, 0, 0);
                row.Add(photo, 1, 0);
                row.Add(loginLabel, 2, 0);
                row.Add(roleLabel, 3, 0);
                row.Add(salesManagementCheckBox, 4, 0);
                row.Add(activeCheckBox, 5, 0);

                var editTap = new TapGestureRecognizer();
                // The row's binding context is the item, so the command is looked up on the
                // nearest ancestor whose binding context is a UserListViewModel.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(
                    nameof(UserListViewModel.EditUserCommand),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UserListViewModel))));
                // The path "." passes the whole bound item as the command parameter.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                row.GestureRecognizers.Add(editTap);

                return row;
            });
        }
    }
}
