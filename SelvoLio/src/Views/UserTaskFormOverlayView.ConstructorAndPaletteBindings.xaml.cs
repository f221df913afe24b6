/*
 * Builds the task-form overlay, gives it converters and gray and white colors as resources, and
 * offers factories for bindings that read palette colors or the cancel command from a
 * UserTaskFormOverlayViewModel source.
 */
namespace SelvoLio.Views;

using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui.Graphics;

public partial class UserTaskFormOverlayView : ContentView
{
	public UserTaskFormOverlayView()
	{
		InitializeComponent();

		// Assigned after InitializeComponent, so this dictionary becomes the view's Resources in
		// place of whatever it held at that point.
		Resources = new ResourceDictionary
		{
			{ "StringToBrushConverter", new StringToBrushConverter() },
			{ "InverseBoolConverter", new InverseBoolConverter() },
			{ "Gray400", Color.FromArgb("#ACACAC") },
			{ "Gray700", Color.FromArgb("#404040") },
			{ "Gray900", Color.FromArgb("#212121") },
			{ "White", Colors.White }
		};
	}

	/// <summary>
	/// The ?. makes a null ColorPalette yield a null value instead of throwing; the other palette
	/// factories below follow the same pattern.
	/// </summary>
	internal static BindingBase CreateOnBackgroundBinding(BindingMode mode) =>
		BindingBase.Create(static (UserTaskFormOverlayViewModel source) => source.ColorPalette?.OnBackground, mode);

	internal static BindingBase CreateSurfaceBinding(BindingMode mode) =>
		BindingBase.Create(static (UserTaskFormOverlayViewModel source) => source.ColorPalette?.Surface, mode);

	internal static BindingBase CreateOnSurfaceBinding(BindingMode mode) =>
		BindingBase.Create(static (UserTaskFormOverlayViewModel source) => source.ColorPalette?.OnSurface, mode);

	/// <summary>
	/// Unlike the palette factories, this binds by a string property path and uses the default
	/// binding mode.
	/// </summary>
	internal static BindingBase CreateCancelCommandBinding() =>
		new Binding(nameof(UserTaskFormOverlayViewModel.CancelCommand));

	internal static BindingBase CreatePrimaryBinding(BindingMode mode) =>
		BindingBase.Create(static (UserTaskFormOverlayViewModel source) => source.ColorPalette?.Primary, mode);

	internal static BindingBase CreateOnPrimaryBinding(BindingMode mode) =>
		BindingBase.Create(static (UserTaskFormOverlayViewModel source) => source.ColorPalette?.OnPrimary, mode);
}
