/*
 * Code-behind that fills a MAUI resource dictionary from its paired XAML markup.
 */
namespace SelvoLio.Resources.Styles
{
    public partial class StylesTabDictionary : Microsoft.Maui.Controls.ResourceDictionary
    {
        public StylesTabDictionary()
        {
            // Loads the resources declared in XAML; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
