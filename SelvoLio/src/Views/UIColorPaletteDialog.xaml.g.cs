namespace SelvoLio.Views;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Primitives;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.ViewModels;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen, Version=11.0.0.0, Culture=neutral, PublicKeyToken=null", "11.0.0.0")]
[global::Microsoft.Maui.Controls.Xaml.XamlFilePath("Views\\Kiosk\\Admin\\Config\\UIColorPaletteDialog.xaml")]
[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Skip)]
#if WINDOWS
[global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.Data.INotifyPropertyChanged")]
[global::WinRT.WinRTExposedType(typeof(global::WinRT.RenriLia_KioskVtableClasses.SelvoLio_Views_CreditCartTransactionFormDialogWinRTTypeDetails))]
#endif
public partial class UIColorPaletteDialog : global::Microsoft.Maui.Controls.ContentPage
{
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull("PaletteTemplatePicker")]
	private void InitializeComponentRuntime()
	{
		global::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(this, typeof(global::SelvoLio.Views.UIColorPaletteDialog));
		PaletteTemplatePicker = global::Microsoft.Maui.Controls.NameScopeExtensions.FindByName<global::Microsoft.Maui.Controls.Picker>((global::Microsoft.Maui.Controls.Element)this, "PaletteTemplatePicker");
	}
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	private global::Microsoft.Maui.Controls.Picker? PaletteTemplatePicker;

	internal static string ___XamlResourceIdOf(global::System.Type type)
	{
		foreach (global::Microsoft.Maui.Controls.Xaml.XamlResourceIdAttribute a in global::System.Reflection.CustomAttributeExtensions.GetCustomAttributes<global::Microsoft.Maui.Controls.Xaml.XamlResourceIdAttribute>(type.Assembly))
		{
			if (a.Type == type)
			{
				return a.Path;
			}
		}
		return null!;
	}

	internal static global::Microsoft.Maui.Controls.BindingBase ___CreateBinding_GoBackwardCommand_Path_4(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand? __f, bool __w)> getter = static (global::SelvoLio.ViewModels.UIColorPaletteDialogModel source) => (source.GoBackwardCommand, true);
		Action<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand?>? setter = null;
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand?>(
			getter,
			setter,
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, object?>, string?>[]
			{
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, object?>, string?>((global::SelvoLio.ViewModels.UIColorPaletteDialogModel source) => { return source; }, "GoBackwardCommand")
			}
			);
	}

	internal static global::Microsoft.Maui.Controls.BindingBase ___CreateBinding_DisplayViewModelNameCommand_Path_6(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, (global::CommunityToolkit.Mvvm.Input.IRelayCommand? __f, bool __w)> getter = static (global::SelvoLio.ViewModels.UIColorPaletteDialogModel source) => (source.DisplayViewModelNameCommand, true);
		Action<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand?>? setter = null;
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand?>(
			getter,
			setter,
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, object?>, string?>[]
			{
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, object?>, string?>((global::SelvoLio.ViewModels.UIColorPaletteDialogModel source) => { return source; }, "DisplayViewModelNameCommand")
			}
			);
	}

	internal static global::Microsoft.Maui.Controls.BindingBase ___CreateBinding_ApplyPaletteTemplateCommand_Path_8(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand? __f, bool __w)> getter = static (global::SelvoLio.ViewModels.UIColorPaletteDialogModel source) => (source.ApplyPaletteTemplateCommand, true);
		Action<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand?>? setter = null;
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand?>(
			getter,
			setter,
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, object?>, string?>[]
			{
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, object?>, string?>((global::SelvoLio.ViewModels.UIColorPaletteDialogModel source) => { return source; }, "ApplyPaletteTemplateCommand")
			}
			);
	}

	internal static global::Microsoft.Maui.Controls.BindingBase ___CreateBinding_ColorRows_Path_23(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, (global::System.Collections.Generic.IReadOnlyList<global::SelvoLio.ViewModels.PaletteColorRow> __f, bool __w)> getter = static (global::SelvoLio.ViewModels.UIColorPaletteDialogModel source) => (source.ColorRows, true);
		Action<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, global::System.Collections.Generic.IReadOnlyList<global::SelvoLio.ViewModels.PaletteColorRow>?>? setter = null;
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, global::System.Collections.Generic.IReadOnlyList<global::SelvoLio.ViewModels.PaletteColorRow>?>(
			getter,
			setter,
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, object?>, string?>[]
			{
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, object?>, string?>((global::SelvoLio.ViewModels.UIColorPaletteDialogModel source) => { return source; }, "ColorRows")
			}
			);
	}

	internal static global::Microsoft.Maui.Controls.BindingBase ___CreateBinding_Label_Path_26(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, (string __f, bool __w)> getter = static (global::SelvoLio.ViewModels.PaletteColorRow source) => (source.Label, true);
		Action<global::SelvoLio.ViewModels.PaletteColorRow, string?>? setter = null;
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.PaletteColorRow, string>(
			getter,
			setter,
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>[]
			{
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>((global::SelvoLio.ViewModels.PaletteColorRow source) => { return source; }, "Label")
			}
			);
	}

	internal static global::Microsoft.Maui.Controls.BindingBase ___CreateBinding_Description_Path_29(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, (string __f, bool __w)> getter = static (global::SelvoLio.ViewModels.PaletteColorRow source) => (source.Description, true);
		Action<global::SelvoLio.ViewModels.PaletteColorRow, string?>? setter = null;
		global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>[] path = new[]
		{
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>((global::SelvoLio.ViewModels.PaletteColorRow source) => { return source; }, "Description")
		};
		global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.PaletteColorRow, string> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.PaletteColorRow, string>(getter, setter, path);
		binding.StringFormat = extension.StringFormat;
		return binding;
	}

	internal static global::Microsoft.Maui.Controls.BindingBase ___CreateBinding_BackdropColor_Path_33(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, (string __f, bool __w)> getter = static (global::SelvoLio.ViewModels.PaletteColorRow source) => (source.BackdropColor, true);
		Action<global::SelvoLio.ViewModels.PaletteColorRow, string?>? setter = null;
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.PaletteColorRow, string>(
			getter,
			setter,
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>[]
			{
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>((global::SelvoLio.ViewModels.PaletteColorRow source) => { return source; }, "BackdropColor")
			}
			);
	}

	internal static global::Microsoft.Maui.Controls.BindingBase ___CreateBinding_Color_Path_38(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.PaletteColorRow, string?> setter = static (global::SelvoLio.ViewModels.PaletteColorRow source, string? value) => { source.Color = (value); };
		global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, (string __f, bool __w)> getter = static (global::SelvoLio.ViewModels.PaletteColorRow source) => (source.Color, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.PaletteColorRow, string>(
			getter,
			setter,
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>[]
			{
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>((global::SelvoLio.ViewModels.PaletteColorRow source) => { return source; }, "Color")
			}
			);
	}

	internal static global::Microsoft.Maui.Controls.BindingBase ___CreateBinding_Color_Path_46(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Action<global::SelvoLio.ViewModels.PaletteColorRow, string?> setter = static (global::SelvoLio.ViewModels.PaletteColorRow source, string? value) => { source.Color = (value); };
		global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, (string __f, bool __w)> getter = static (global::SelvoLio.ViewModels.PaletteColorRow source) => (source.Color, true);
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.PaletteColorRow, string>(
			getter,
			setter,
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>[]
			{
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>((global::SelvoLio.ViewModels.PaletteColorRow source) => { return source; }, "Color")
			}
			);
	}

	internal static global::Microsoft.Maui.Controls.BindingBase ___CreateBinding_SelectColorCommand_Source(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand? __f, bool __w)> getter = static (global::SelvoLio.ViewModels.UIColorPaletteDialogModel source) => (source.SelectColorCommand, true);
		Action<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand?>? setter = null;
		var binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand?>(
			getter,
			setter,
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, object?>, string?>[]
			{
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UIColorPaletteDialogModel, object?>, string?>((global::SelvoLio.ViewModels.UIColorPaletteDialogModel source) => { return source; }, "SelectColorCommand")
			}
			);
		binding.Source = extension.Source;
		return binding;
	}

	internal static global::Microsoft.Maui.Controls.BindingBase ___CreateBinding_PropertyName_Path_68(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
	{
		global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, (string __f, bool __w)> getter = static (global::SelvoLio.ViewModels.PaletteColorRow source) => (source.PropertyName, true);
		Action<global::SelvoLio.ViewModels.PaletteColorRow, string?>? setter = null;
		return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.PaletteColorRow, string>(
			getter,
			setter,
			new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>[]
			{
				new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.PaletteColorRow, object?>, string?>((global::SelvoLio.ViewModels.PaletteColorRow source) => { return source; }, "PropertyName")
			}
			);
	}
}
