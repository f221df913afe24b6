/*
 * Builds in code the row shown for each machine in the time tracker list: four labels and a check
 * box placed in one grid row, each bound to a path on the row's binding context. Tapping the row
 * runs the edit command of the nearest ancestor whose binding context is a
 * TimeTrackerListViewModel, passing the row item. The shared static template calls
 * CreateMachineItem to build each row's view.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class TimeTrackerListView : ContentPage
{
    #region -------------------- Constructor
    #endregion

    #region -------------------- Layout
    /// <summary>
    /// Item template of the machine list.
    /// </summary>
    internal static readonly DataTemplate MachineItemTemplate = new(CreateMachineItem);

    /// <summary>
    /// Builds the view displaying one machine.
    /// </summary>
    /// <returns>The machine item view.</returns>
    private static View CreateMachineItem()
    {
        // Dotted string paths are resolved at run time against the row item, so a misspelt path
        // shows an empty label instead of failing to build.
        var machineName = new Label { VerticalOptions = LayoutOptions.Center };
        machineName.SetBinding(Label.TextProperty, "PosMachine.Name");

        var serverMachineName = new Label { VerticalOptions = LayoutOptions.Center };
        serverMachineName.SetBinding(Label.TextProperty, nameof(PosMachineModel.ServerMachineName));

        var licenceEndDate = new Label { VerticalOptions = LayoutOptions.Center };
        licenceEndDate.SetBinding(Label.TextProperty, "LicenceReader.EndDateAsString");

        var profilName = new Label { VerticalOptions = LayoutOptions.Center };
        profilName.SetBinding(Label.TextProperty, "PosMachineProfil.Name");

        var isActive = new CheckBox { VerticalOptions = LayoutOptions.Center };
        isActive.SetBinding(CheckBox.IsCheckedProperty, "PosMachine.IsActive");

        var editGesture = new TapGestureRecognizer();
        // The command is taken from the list's view model, found by walking up the ancestors, not
        // from the row item.
        editGesture.SetBinding(
            TapGestureRecognizer.CommandProperty,
            new Binding(
                nameof(TimeTrackerListViewModel.EditMachineCommand),
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(TimeTrackerListViewModel))));
        // The path "." makes the command parameter the row item itself.
        editGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

        // The four star columns split evenly whatever width the auto column, sized to the check
        // box, leaves.
        var grid = new Grid
        {
            Padding = new Thickness(10, 5),
            ColumnSpacing = 10,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto))
        };

        grid.Add(machineName, 0, 0);
        grid.Add(serverMachineName, 1, 0);
        grid.Add(licenceEndDate, 2, 0);
        grid.Add(profilName, 3, 0);
        grid.Add(isActive, 4, 0);
        // Attached to the grid, the gesture makes a tap on any cell start editing.
        grid.GestureRecognizers.Add(editGesture);

        return grid;
    }
    #endregion
}
