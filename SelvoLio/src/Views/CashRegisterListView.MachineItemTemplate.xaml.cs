/*
 * Builds the row template for a list of point-of-sale machines. Each row is a grid with four
 * equal-width text columns bound to the item's name, server machine name, licence end date and
 * profile name, plus an auto-width checkbox bound to the active flag. Tapping the row runs the
 * edit command of the enclosing view model, passing the row's item.
 */
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Brimera.CarreWebComponents;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views;

public partial class CashRegisterListView : ContentPage
{

    /// <summary>
    /// The expression-bodied property creates a new DataTemplate each time it is read.
    /// </summary>
    public static DataTemplate MachineItemTemplate => new(() =>
    {
        var grid = new Grid
        {
            Padding = 10,
            ColumnSpacing = 10,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };

        var nameLabel = new Label { VerticalOptions = LayoutOptions.Center };
        nameLabel.SetBinding(Label.TextProperty, "PosMachine.Name");

        var serverLabel = new Label { VerticalOptions = LayoutOptions.Center };
        // Unlike the dotted paths, this binds a property directly on the row item.
        serverLabel.SetBinding(Label.TextProperty, nameof(PosMachineModel.ServerMachineName));

        var licenceLabel = new Label { VerticalOptions = LayoutOptions.Center };
        licenceLabel.SetBinding(Label.TextProperty, "LicenceReader.EndDateAsString");

        var profilLabel = new Label { VerticalOptions = LayoutOptions.Center };
        profilLabel.SetBinding(Label.TextProperty, "PosMachineProfil.Name");

        var activeCheckBox = new CheckBox { VerticalOptions = LayoutOptions.Center };
        activeCheckBox.SetBinding(CheckBox.IsCheckedProperty, "PosMachine.IsActive");

        var editTap = new TapGestureRecognizer();
        // The row's binding context is the item, so the command is looked up on the nearest
        // ancestor whose binding context is a CashRegisterListViewModel.
        editTap.SetBinding(
            TapGestureRecognizer.CommandProperty,
            new Binding(
                nameof(CashRegisterListViewModel.EditMachineCommand),
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CashRegisterListViewModel))));
        // "." passes the whole row item as the parameter.
        editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
        grid.GestureRecognizers.Add(editTap);

        grid.Add(nameLabel, 0);
        grid.Add(serverLabel, 1);
        grid.Add(licenceLabel, 2);
        grid.Add(profilLabel, 3);
        grid.Add(activeCheckBox, 4);

        return grid;
    });
}
