using System.ComponentModel;

namespace Brimera.CarreWebComponents.Models;

/// <summary>
/// Base des modèles de dialogue affichés par <see cref="Services.BlazorDialogService"/> : titre, message,
/// notification des changements et demande de fermeture.
/// </summary>
public abstract class BlazorDialogModelBase : INotifyPropertyChanged
{
    public string? Title { get; set; }

    public string? Message { get; set; }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>Levé par <see cref="RequestClose"/> : le service retire alors le dialogue.</summary>
    public event Action? CloseRequested;

    /// <summary>Demande la fermeture du dialogue.</summary>
    public void RequestClose() => CloseRequested?.Invoke();

    protected void NotifyPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    protected bool SetProperty<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;
        field = value;
        NotifyPropertyChanged(propertyName);
        return true;
    }
}
