/*
 * Backs a XAML resource dictionary, loading its markup-declared styles when constructed.
 */
using SelvoLio.ViewModels;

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
