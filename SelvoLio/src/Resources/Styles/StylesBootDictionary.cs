/*
 * Defines a style resource dictionary whose entries are loaded from markup on construction.
 */
namespace SelvoLio.Resources.Styles;

public partial class StylesBootDictionary : ResourceDictionary
{
    public StylesBootDictionary()
    {
        // Without this call, the entries declared in markup are never loaded.
        InitializeComponent();
    }
}
