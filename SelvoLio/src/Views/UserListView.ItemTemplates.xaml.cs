/*
 * Builds, in code, the visual tree for one row of the user list, which the enclosing page can use
 * as a data template. Each call to LoadDataTemplate returns a new grid whose bindings resolve
 * against the row's item: a checkbox bound to its selection flag, a tappable area showing login,
 * role, sales and active text plus an image, and a separator line. Converters come from the
 * application's resources through FindResource, so the application resources must be loaded before
 * a row is built.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace SelvoLio.Views
{
    public partial class UserListView : ContentPage
    {
        private sealed partial class ItemTemplates
        {
            internal sealed partial class UserItemTemplate
            {
                /// <summary>
                /// Returns a new tree on every call, so rows never share controls; the return type
                /// is object rather than a specific view.
                /// </summary>
                internal object LoadDataTemplate()
                {
                    // A fixed 40-unit column holds the checkbox and a star column holds the
                    // details; the star row holds content and the 10-unit row holds the separator.
                    var rowGrid = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection(
                            new ColumnDefinition(new GridLength(40)),
                            new ColumnDefinition(GridLength.Star)),
                        RowDefinitions = new RowDefinitionCollection(
                            new RowDefinition(GridLength.Star),
                            new RowDefinition(new GridLength(10)))
                    };
                    // Gives each row its own name scope, so any names registered inside a row
                    // cannot clash with other rows or the page.
                    NameScope.SetNameScope(rowGrid, new NameScope());

                    var selectCheckBox = new CheckBox
                    {
                        InputTransparent = false,
                        VerticalOptions = LayoutOptions.Center
                    };
                    Grid.SetRow(selectCheckBox, 0);
                    Grid.SetColumn(selectCheckBox, 0);
                    // Two-way, so ticking the box writes IsSelected back to the row's item, not
                    // only reads it.
                    selectCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected", BindingMode.TwoWay));
                    rowGrid.Children.Add(selectCheckBox);

                    var userGrid = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection(
                            new ColumnDefinition(GridLength.Star),
                            new ColumnDefinition(GridLength.Star))
                    };
                    Grid.SetRow(userGrid, 0);
                    Grid.SetColumn(userGrid, 1);
                    // A dynamic resource is resolved at runtime and reapplied if the
                    // SelectableGrid entry is replaced later.
                    userGrid.SetDynamicResource(VisualElement.StyleProperty, "SelectableGrid");
                    userGrid.Behaviors.Add(new PressTouchBehavior());

                    var editTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                    // The row's binding context is the item, so the command is found by walking up
                    // to the nearest ancestor whose binding context is a UserListViewModel.
                    editTap.SetBinding(TapGestureRecognizer.CommandProperty,
                        new Binding("EditUserCommand",
                            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UserListViewModel))));
                    // The path "." passes the whole row item as the command parameter.
                    editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    userGrid.GestureRecognizers.Add(editTap);

                    var detailsStack = new VerticalStackLayout { VerticalOptions = LayoutOptions.Center };

                    var loginLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                    loginLabel.SetDynamicResource(VisualElement.StyleProperty, "UserListLabelStyle");
                    loginLabel.SetBinding(Label.TextProperty, new Binding("User.Login"));
                    detailsStack.Children.Add(loginLabel);

                    var roleLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                    Grid.SetRow(roleLabel, 1);
                    roleLabel.SetDynamicResource(VisualElement.StyleProperty, "UserListLabelStyle");
                    roleLabel.SetBinding(Label.TextProperty,
                        new Binding("RoleName", converter: (IValueConverter)FindResource("RoleToRoleName")));
                    detailsStack.Children.Add(roleLabel);

                    var salesLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                    Grid.SetRow(salesLabel, 2);
                    salesLabel.SetDynamicResource(VisualElement.StyleProperty, "UserListLabelStyle");
                    salesLabel.SetBinding(Label.TextProperty,
                        new Binding("User.SalesManagement", converter: (IValueConverter)FindResource("BoolToSalesStringConverter")));
                    detailsStack.Children.Add(salesLabel);

                    userGrid.Children.Add(detailsStack);

                    var activeLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                    Grid.SetRow(activeLabel, 2);
                    Grid.SetColumn(activeLabel, 2);
                    activeLabel.SetDynamicResource(VisualElement.StyleProperty, "UserListLabelStyle");
                    activeLabel.SetBinding(Label.TextProperty,
                        new Binding("User.IsActive", converter: (IValueConverter)FindResource("BoolToActiveStringConverter")));
                    userGrid.Children.Add(activeLabel);

                    var userImage = new Image
                    {
                        HeightRequest = 54,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Center
                    };
                    Grid.SetRowSpan(userImage, 5);
                    Grid.SetColumn(userImage, 3);
                    // The converter runs first and the string format is applied to its result, so
                    // a converted value of x becomes the source x.png.
                    userImage.SetBinding(Image.SourceProperty,
                        new Binding("User.ImageSource",
                            converter: (IValueConverter)FindResource("ToLowerCaseConverter"),
                            stringFormat: "{0}.png"));
                    userGrid.Children.Add(userImage);

                    rowGrid.Children.Add(userGrid);

                    var separatorLine = new BoxView
                    {
                        HeightRequest = 1.0,
                        HorizontalOptions = LayoutOptions.Fill
                    };
                    // Row 1 with a column span of 2 stretches the line across both the checkbox
                    // and details columns, below the content.
                    Grid.SetRow(separatorLine, 1);
                    Grid.SetColumnSpan(separatorLine, 2);
                    separatorLine.SetDynamicResource(VisualElement.StyleProperty, "BoxViewLineStyle");
                    rowGrid.Children.Add(separatorLine);

                    return rowGrid;
                }

                /// <summary>
                /// Reads a shared application-level resource; returns null when there is no current
                /// application or the key is absent, and never throws for a missing key.
                /// </summary>
                private static object FindResource(string key)
                {
                    object value = null;
                    Application.Current?.Resources.TryGetValue(key, out value);
                    return value;
                }
            }
        }
    }
}
