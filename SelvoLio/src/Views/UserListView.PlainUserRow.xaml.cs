/*
 * Builds the data template for one row of the user list in code rather than markup. Each row is a
 * six-column grid whose controls bind to the item, some directly and some through its User object.
 * Tapping anywhere on the row sends that item to the page view model's edit command.
 */
using SelvoLio.ViewModels;
using SelvoLio.ViewModels.Settings.User;
using RenriLia.Kiosk.Services.Calculation;
using RenriLia.Kiosk.Services.Core.Input;
using RenriLia.Kiosk.Views.Dialogs;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views
{
    public partial class UserListView : ContentPage
    {
        /// <summary>
        /// Each call returns a new template, and its factory lambda runs once per realized item, so
        /// every row gets its own controls.
        /// </summary>
        private DataTemplate CreateUserItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var selectedCheckBox = new CheckBox();
                selectedCheckBox.SetBinding(CheckBox.IsCheckedProperty, nameof(UserModel.IsSelected));

                var userImage = new Image { WidthRequest = 40, HeightRequest = 40 };
                // String paths are used for nested properties reached through User, where nameof
                // can name only a single member.
                userImage.SetBinding(Image.SourceProperty, "User.ImageSource");

                var loginLabel = new Label { VerticalOptions = LayoutOptions.Center };
                loginLabel.SetBinding(Label.TextProperty, "User.Login");

                var roleLabel = new Label { VerticalOptions = LayoutOptions.Center };
                roleLabel.SetBinding(Label.TextProperty, nameof(UserModel.RoleName));

                var salesManagementCheckBox = new CheckBox();
                salesManagementCheckBox.SetBinding(CheckBox.IsCheckedProperty, "User.SalesManagement");

                var activeCheckBox = new CheckBox();
                activeCheckBox.SetBinding(CheckBox.IsCheckedProperty, "User.IsActive");

                // Auto columns fit the checkboxes and image; the two Star columns split the
                // remaining width equally between login and role.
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
                    }
                };

                // All six views go in row 0, one per column, in the same order as the column
                // definitions.
                row.Add(selectedCheckBox, 0, 0);
                row.Add(userImage, 1, 0);
                row.Add(loginLabel, 2, 0);
                row.Add(roleLabel, 3, 0);
                row.Add(salesManagementCheckBox, 4, 0);
                row.Add(activeCheckBox, 5, 0);

                var editTap = new TapGestureRecognizer();
                // The command lives on the page's UserListViewModel, not on the item, so the
                // binding walks up the visual tree to the nearest ancestor whose binding context
                // is of that type.
                editTap.SetBinding(
                    TapGestureRecognizer.CommandProperty,
                    new Binding(
                        nameof(UserListViewModel.EditUserCommand),
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UserListViewModel))));
                // The "." path passes the whole row item, not one of its properties, as the
                // command parameter.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                row.GestureRecognizers.Add(editTap);

                return row;
            });
        }
    }
}
