/*
 * Gives the page a parameterless constructor that loads its compiled XAML layout.
 */
namespace SelvoLio.Views;


/// <summary>
/// Bibliothèque d'images.
/// </summary>

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BlobDataListNormalView : ContentPage
{
    public BlobDataListNormalView()
    {
        // Named XAML elements stay null until this call creates them.
        InitializeComponent();
    }
}
