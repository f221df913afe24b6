using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

/// <summary>Saisie d'un code-barres au pavé numérique, même pavé que le reste du pad.</summary>
public partial class PadBarCodeModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Shared numeric layout with "." as the extra key, so this modal matches the rest of the pad.
    /// </summary>
    private static readonly PadKey[] _Keys = PadKeypadLayouts.Numpad(".");

    /// <summary>Vue-modèle de la saisie : titre, valeur et commandes.</summary>
    [Parameter, EditorRequired]
    public SelvoLio.ViewModels.BarCodeInputOverlayViewModel Vm { get; set; } = null!;

    private void Press(PadKey key)
    {
        // Only the Clear key is special; every other key, the "." included, is sent to the
        // view-model as its label text.
        if (key.Kind == EPadKey.Clear) Vm.ClearCommand.Execute(null);
        else Vm.CharCommand.Execute(key.Label);
    }

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
    }

    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
        // The view-model may raise changes off the UI thread, so the re-render goes through the
        // renderer's dispatcher.
        InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
    }
}
