using Brimera.Objects;

namespace SelvoLio.Controls;

/// <summary>
/// Represents one line showing a <see cref="Product"/>.
/// </summary>
public partial class ProductLineView : ContentView
{
	/// <summary>
	/// BindingContext must be a Product; the XAML compiles its bindings against that type.
	/// </summary>
	public ProductLineView()
	{
		InitializeComponent();
	}
}
