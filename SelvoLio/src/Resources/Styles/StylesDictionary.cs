/*
 * Defines a MAUI resource dictionary whose entries are filled in by the generated
 * InitializeComponent call.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : ResourceDictionary
    {
        public StylesDictionary()
        {
            InitializeComponent();
        }
    }
}
