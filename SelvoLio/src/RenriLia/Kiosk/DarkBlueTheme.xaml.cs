/*
 * Backs a MAUI resource dictionary whose constructor loads its XAML-declared resources.
 */
using Microsoft.Maui.Controls;

namespace RenriLia.Kiosk;

public partial class DarkBlueTheme : ResourceDictionary
{
    public DarkBlueTheme()
    {
        InitializeComponent();
    }
}
