/*
 * Defines a MAUI content page that builds its controls when constructed.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    public partial class WebViewTestPage : ContentPage
    {
        public WebViewTestPage()
        {
            
            // The page's controls exist only after this call returns.
            InitializeComponent();
        }
    }
}
