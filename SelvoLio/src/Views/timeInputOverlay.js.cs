/*
 * Defines a MAUI content view whose constructor loads its markup-defined layout.
 */
namespace SelvoLio.Views
{
    public partial class TimeInputOverlayView : Microsoft.Maui.Controls.ContentView
    {
        public TimeInputOverlayView()
        {
            InitializeComponent();
        }
    }
}
