/*
 * Code-behind for a MAUI resource dictionary whose entries come from the compiled Colors.xaml
 * markup.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls;
using Microsoft.Maui;

namespace SelvoLio.Resources.Styles
{
	[XamlFilePath("Resources\\Styles\\Colors.xaml")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ColorsDictionary : ResourceDictionary
	{
		public ColorsDictionary()
		{
			// Loads the markup's entries into this dictionary.
			InitializeComponent();
		}
	}
}
