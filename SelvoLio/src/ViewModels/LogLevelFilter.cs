/*
 * Represents one selectable level filter whose background and text colors follow its selection
 * state.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Graphics;

namespace SelvoLio.ViewModels;

public partial class LogLevelFilter : ObservableObject
{
    public string Level { get; init; } = null!;
    public string Label { get; init; } = string.Empty;

    /// <summary>
    /// Setting IsSelected also raises change notifications for both derived colors, so bound views
    /// repaint them.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(BackgroundColor))]
    [NotifyPropertyChangedFor(nameof(TextColor))]
    private bool _isSelected;

    public Color BackgroundColor => IsSelected ? LogPalette.Selected : Colors.Transparent;
    public Color TextColor => IsSelected ? Colors.White : LogPalette.Neutral;
}
