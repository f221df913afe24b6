using Microsoft.Maui.Controls;
using SelvoLio.Models;
using SelvoLio.Utils;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class FormSswitch : ContentView
{
    public FormSswitch()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The list is cleared before loading so the predefined switch item types are not added twice
    /// when the tab is reselected.
    /// </summary>
    private void OnElementsTabSelected(object? sender, EventArgs e)
    {
        if (BindingContext is SelvoLio.ViewModels.SswitchFormViewModel vm)
        {
            // onglet Struct. maintenant « Eléments »
            vm.StructItems.Clear(); // 👈 clean the list before loading it
            switchTypeStore.Load(vm.StructItems); // Load the pre-defined list Switch Item types
        }
    }

    /// <summary>
    /// In text mode the content zone is laid out again as well as the tab itself.
    /// </summary>
    private void OnColorEditorTabSelected(object? sender, EventArgs e)
    {
        // Force the layout refresh when the tab is selected since the other tabs (elements) were rendered
        if (sender is Microsoft.Maui.Controls.View view)
        {
            view.InvalidateMeasure();
            view.ForceLayout();
        }

        if (BindingContext is SelvoLio.ViewModels.SswitchFormViewModel vm)
        {
            if (vm.ViewMode == SswitchItemViewMode.Text)
                contentZone.ForceLayout();
        }
    }
}
