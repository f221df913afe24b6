// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: a colour pair
// that follows the app's light or dark theme. Holds only what the app calls.
using System.ComponentModel;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui;

public class AppThemeColor
{
    public Color Light { get; set; }

    public Color Dark { get; set; }

    /// <summary>A binding whose value is <see cref="Light"/> or <see cref="Dark"/> as the app's theme is, and changes with it.</summary>
    public BindingBase GetBinding() => new Binding(nameof(ThemeColor.Value), source: new ThemeColor(this));

    private sealed class ThemeColor : INotifyPropertyChanged
    {
        private readonly AppThemeColor _Colors;

        public ThemeColor(AppThemeColor colors)
        {
            _Colors = colors;
            if (Application.Current is { } app)
                app.RequestedThemeChanged += (_, _) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Color Value => Application.Current?.RequestedTheme == AppTheme.Dark ? _Colors.Dark : _Colors.Light;
    }
}
