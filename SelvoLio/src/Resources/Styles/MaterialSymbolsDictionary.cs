/*
 * A MAUI resource dictionary whose markup is compiled at build time and loaded on construction.
 */
namespace SelvoLio.Resources.Styles
{
	[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
	public partial class MaterialSymbolsDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
	{
		public MaterialSymbolsDictionary()
		{
			// Loads the resources declared in the companion XAML into this dictionary.
			InitializeComponent();
		}
	}
}
