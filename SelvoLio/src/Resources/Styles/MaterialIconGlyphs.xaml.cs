using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles;

/// <summary>
/// Shared Material Icons glyph aliases.
/// </summary>
public partial class MaterialIconGlyphsDictionary : ResourceDictionary
{
    /// <summary>
    /// Loads the XAML-defined glyph keys; merge it into app resources before screens look keys up.
    /// </summary>
    public MaterialIconGlyphsDictionary()
    {
        // Without this call the dictionary stays empty and every icon lookup fails.
        InitializeComponent();
    }
}
