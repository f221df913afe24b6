/*
 * Constructs the view without arguments, loading its markup-defined layout.
 */
namespace SelvoLio.Views;

public partial class DevelopperView
{
    public DevelopperView()
    {
        // Named controls stay null until this runs.
        InitializeComponent();
    }
}
