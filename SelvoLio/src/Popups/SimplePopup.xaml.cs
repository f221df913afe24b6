/*
 * Defines a MAUI content view whose layout comes from markup.
 */
namespace SelvoLio.Popups {
    public partial class SimplePopup : global::Microsoft.Maui.Controls.ContentView {

        public SimplePopup() {
            // Loads the markup's elements; without this call the view is empty.
            InitializeComponent();
        }
    }
}
