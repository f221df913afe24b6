/*
 * Loads the page's XAML at runtime and supplies the strongly typed pieces that XAML refers to:
 * bindings from controls to the dialog's view model, and factories for the page's resources. Each
 * binding method builds a TypedBinding from three parts: a getter that reads one view-model
 * member, a setter that writes back only for IsAutoEnabled, and a handler list naming the property
 * whose change notices refresh the target. ResourceFactories builds colors, a converter and an
 * image style on demand. Each call returns a fresh object, except the two that return the shared
 * Black and White constants.
 */
#pragma warning disable
namespace SelvoLio.Views;

using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Views;
using SelvoLio.Views;

public partial class CreditCartTransactionFormDialog : global::Microsoft.Maui.Controls.ContentPage
{
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
private void InitializeComponentRuntime()
{
// Looks up the XAML linked to this page type and applies it to this instance, building its element
// tree and resolving bindings and resources. Until this runs, the page holds no content from XAML.
global::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(this, typeof(global::SelvoLio.Views.CreditCartTransactionFormDialog));
}
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
internal static string @__GetXamlFilePathForType__(global::System.Type type)
{
		// Reads every XamlResourceIdAttribute declared on the type's assembly; each one pairs a
		// type with the path of its XAML file.
		var attributes = type.Assembly.GetCustomAttributes<XamlResourceIdAttribute>();

		foreach (var attribute in attributes)
		{
			// Matching is by exact Type equality, so a subclass gets no path from its base type's
			// attribute. If several attributes name the same type, the first one found wins.
			if (attribute.Type == type)
			{
				return attribute.Path;
			}
		}
		// Null when no attribute names the type, so callers must handle a missing path.
		return null;
}
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
internal static global::Microsoft.Maui.Controls.BindingBase BindingExtension_ProvideValue_10_0(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
{
#pragma warning disable
// The getter pairs the command with true, telling the binding the value resolved. The setter does
// nothing, so any value pushed back from the target is dropped. The handler entry listens on the
// view model itself for PropertyChanged naming OptionsCommand, so replacing the command object
// updates the bound control.
return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => (source.OptionsCommand, true), static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source, global::CommunityToolkit.Mvvm.Input.IRelayCommand value) => {}, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>[]{new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => source, "OptionsCommand")});
#pragma warning restore
}
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
internal static global::Microsoft.Maui.Controls.BindingBase BindingExtension_ProvideValue_22_0(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
{
#pragma warning disable
// Source and target are both strings, and the source is the binding context itself, as in a
// binding with no path. The handler list is empty and a string has no property to watch, so the
// target changes only when a new context string arrives.
return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::System.String, global::System.String>(static (global::System.String source) => (source, true), static (global::System.String source, global::System.String value) => {}, new global::System.Tuple<global::System.Func<global::System.String, object>, global::System.String>[]{});
#pragma warning restore
}
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
internal static global::Microsoft.Maui.Controls.BindingBase BindingExtension_ProvideValue_24_0(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
{
#pragma warning disable
// Follows the same pattern as the other command bindings but is typed as IAsyncRelayCommand, so
// the target receives the async command object that RefreshTraceCommand exposes.
return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => (source.RefreshTraceCommand, true), static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand value) => {}, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>[]{new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => source, "RefreshTraceCommand")});
#pragma warning restore
}
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
internal static global::Microsoft.Maui.Controls.BindingBase BindingExtension_ProvideValue_27_0(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
{
#pragma warning disable
// This is the only binding here with a working setter. In a two-way binding, the target's bool is
// written into IsAutoEnabled, and the handler on IsAutoEnabled carries model-side changes back to
// the control.
return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, global::System.Boolean>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => (source.IsAutoEnabled, true), static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source, global::System.Boolean value) => source.IsAutoEnabled = value, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>[]{new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => source, "IsAutoEnabled")});
#pragma warning restore
}
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
internal static global::Microsoft.Maui.Controls.BindingBase BindingExtension_ProvideValue_28_0(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
{
#pragma warning disable
// Read-only command binding. Writes from the target are ignored, and a PropertyChanged for
// AutoValidationCommand re-reads the command.
return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => (source.AutoValidationCommand, true), static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source, global::CommunityToolkit.Mvvm.Input.IRelayCommand value) => {}, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>[]{new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => source, "AutoValidationCommand")});
#pragma warning restore
}
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
internal static global::Microsoft.Maui.Controls.BindingBase BindingExtension_ProvideValue_29_0(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
{
#pragma warning disable
// Read-only binding to ManualValidationCommand, refreshed when the view model raises a change for
// that name.
return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => (source.ManualValidationCommand, true), static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source, global::CommunityToolkit.Mvvm.Input.IRelayCommand value) => {}, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>[]{new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => source, "ManualValidationCommand")});
#pragma warning restore
}
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
internal static global::Microsoft.Maui.Controls.BindingBase BindingExtension_ProvideValue_43_0(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
{
#pragma warning disable
// Repeats the OptionsCommand binding for a second element. Each call creates its own binding
// object, so the two elements hold separate instances.
return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => (source.OptionsCommand, true), static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source, global::CommunityToolkit.Mvvm.Input.IRelayCommand value) => {}, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>[]{new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => source, "OptionsCommand")});
#pragma warning restore
}
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
internal static global::Microsoft.Maui.Controls.BindingBase BindingExtension_ProvideValue_44_0(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
{
#pragma warning disable
// Read-only binding to CancelTransactionCommand; the empty setter means the target can never
// replace the view model's command.
return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => (source.CancelTransactionCommand, true), static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source, global::CommunityToolkit.Mvvm.Input.IRelayCommand value) => {}, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>[]{new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => source, "CancelTransactionCommand")});
#pragma warning restore
}
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
internal static global::Microsoft.Maui.Controls.BindingBase BindingExtension_ProvideValue_45_0(global::Microsoft.Maui.Controls.Xaml.BindingExtension @extension)
{
#pragma warning disable
// Second binding to ManualValidationCommand, built fresh per call like the other repeated binding.
return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => (source.ManualValidationCommand, true), static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source, global::CommunityToolkit.Mvvm.Input.IRelayCommand value) => {}, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>[]{new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel, object>, global::System.String>(static (global::SelvoLio.ViewModels.CreditCartTransactionFormDialogModel source) => source, "ManualValidationCommand")});
#pragma warning restore
}
private sealed partial class ResourceFactories
{
/// <summary>
/// Factories return object, leaving the caller to cast. This one builds a new AmountConverter on
/// each call, so instances are not shared between lookups.
/// </summary>
internal object CreateAmountConverter()
{
return new global::SelvoLio.Converters.AmountConverter();
}
internal object CreateShadowColor()
{
// Color components run from 0 to 1 in red, green, blue, alpha order. All three channels at zero
// with alpha below 1 give a partly see-through black.
return new global::Microsoft.Maui.Graphics.Color(0f, 0f, 0f, 0.53333336f);
}
internal object CreateOverlayColor()
{
// The same black with a higher alpha than the shadow color, so it hides more of what lies beneath
// it.
return new global::Microsoft.Maui.Graphics.Color(0f, 0f, 0f, 0.6f);
}
internal object CreateBlackColor()
{
// Returns the shared Colors.Black instance rather than constructing a new Color.
return global::Microsoft.Maui.Graphics.Colors.Black;
}
internal object CreateWhiteColor()
{
return global::Microsoft.Maui.Graphics.Colors.White;
}
internal object CreateIconStyle()
{
// The style targets Image, so it can only be applied to Image elements.
var style = new Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Image));
// Grid.Row 0 with RowSpan 2 and Column 0 places the icon in the first column across the top two
// rows of a parent Grid. These attached values have no effect outside a Grid.
var setter = new Microsoft.Maui.Controls.Setter {
Property = Microsoft.Maui.Controls.Grid.RowProperty,
Value = 0
};
style.Setters.Add(setter);
var setter1 = new Microsoft.Maui.Controls.Setter {
Property = Microsoft.Maui.Controls.Grid.RowSpanProperty,
Value = 2
};
style.Setters.Add(setter1);
var setter2 = new Microsoft.Maui.Controls.Setter {
Property = Microsoft.Maui.Controls.Grid.ColumnProperty,
Value = 0
};
style.Setters.Add(setter2);
// Sizes are written as double literals because HeightRequest and WidthRequest are double
// properties. Setting both to 36 keeps the icon square.
var setter3 = new Microsoft.Maui.Controls.Setter {
Property = Microsoft.Maui.Controls.VisualElement.HeightRequestProperty,
Value = 36d
};
style.Setters.Add(setter3);
var setter4 = new Microsoft.Maui.Controls.Setter {
Property = Microsoft.Maui.Controls.VisualElement.WidthRequestProperty,
Value = 36d
};
style.Setters.Add(setter4);
// Each call builds a new Style with its own five setters.
return style;
}
internal object CreateGray172Color()
{
// Equal red, green and blue with alpha 1 give an opaque neutral gray. The grays below differ only
// in that shared level, and a higher level is lighter.
return new global::Microsoft.Maui.Graphics.Color(0.6745098f, 0.6745098f, 0.6745098f, 1f);
}
internal object CreateGray64Color()
{
return new global::Microsoft.Maui.Graphics.Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
}
internal object CreateGray33Color()
{
return new global::Microsoft.Maui.Graphics.Color(0.12941177f, 0.12941177f, 0.12941177f, 1f);
}
internal object CreateGray200Color()
{
return new global::Microsoft.Maui.Graphics.Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
}
internal object CreateGray110Color()
{
return new global::Microsoft.Maui.Graphics.Color(0.43137255f, 0.43137255f, 0.43137255f, 1f);
}
internal object CreateGray225Color()
{
return new global::Microsoft.Maui.Graphics.Color(0.88235295f, 0.88235295f, 0.88235295f, 1f);
}
internal object CreateGray145Color()
{
return new global::Microsoft.Maui.Graphics.Color(0.5686275f, 0.5686275f, 0.5686275f, 1f);
}
internal object CreateGray20Color()
{
// The darkest of the grays here, close to black.
return new global::Microsoft.Maui.Graphics.Color(0.078431375f, 0.078431375f, 0.078431375f, 1f);
}
internal object CreateTranslucentBlackColor()
{
// Follows the same translucent-black pattern as the shadow and overlay colors, with the lowest
// alpha of the three.
return new global::Microsoft.Maui.Graphics.Color(0f, 0f, 0f, 0.2509804f);
}
internal object CreateGray241Color()
{
// The lightest gray in this set.
return new global::Microsoft.Maui.Graphics.Color(0.94509804f, 0.94509804f, 0.94509804f, 1f);
}
internal object CreateGray48Color()
{
return new global::Microsoft.Maui.Graphics.Color(0.1882353f, 0.1882353f, 0.1882353f, 1f);
}
}
}
