/*
 * Gives the partial class a public constructor that loads its XAML.
 */
namespace SelvoLio.Resources.Styles;

public partial class StylesDictionary
{
    public StylesDictionary()
    {
        // Without this call, the XAML-declared content is never loaded.
        InitializeComponent();
    }
}
