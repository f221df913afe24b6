/*
 * Builds the data template for one machine row in the kiosk list. Each row binds its entries,
 * label and switch to properties of the bound item. A tap on the row sends that item to the edit
 * command of the nearest ancestor whose binding context is a KioskListViewModel.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Core.Views;

namespace SelvoLio.Views;

public partial class KioskListView : ContentPage
{

    private static DataTemplate CreateMachineTemplate()
    {
        // The factory runs once for each row created, so every row gets its own controls and tap
        // recognizer.
        return new DataTemplate(() =>
        {
            var nameEntry = new Entry();
            // Two-way mode writes user edits in the entry back to the bound item.
            nameEntry.SetBinding(Entry.TextProperty, "PosMachine.Name", BindingMode.TwoWay);

            var serverMachineEntry = new Entry();
            serverMachineEntry.SetBinding(Entry.TextProperty, nameof(PosMachineModel.ServerMachineName), BindingMode.TwoWay);

            var licenceEndLabel = new Label();
            // One-way binding: the licence end date is shown as text and can't be edited here.
            licenceEndLabel.SetBinding(Label.TextProperty, "LicenceReader.EndDateAsString");

            var profilEntry = new Entry();
            profilEntry.SetBinding(Entry.TextProperty, "PosMachineProfil.Name", BindingMode.TwoWay);

            var activeSwitch = new Switch();
            activeSwitch.SetBinding(Switch.IsToggledProperty, "PosMachine.IsActive", BindingMode.TwoWay);

            var editTap = new TapGestureRecognizer();
            // The row's binding context is the machine item, not the view model, so the command is
            // found through a relative source that searches up the visual tree.
            editTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding(nameof(KioskListViewModel.EditMachineCommand),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(KioskListViewModel))));
            // "." passes the whole row item as the parameter of the edit command.
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            var row = new HorizontalStackLayout
            {
                Children =
                {
                    nameEntry,
                    serverMachineEntry,
                    licenceEndLabel,
                    profilEntry,
                    activeSwitch
                }
            };
            row.GestureRecognizers.Add(editTap);
            return row;
        });
    }
}
