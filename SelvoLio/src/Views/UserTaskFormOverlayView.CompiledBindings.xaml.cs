namespace SelvoLio.Views;

using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
#if WINDOWS
using WinRT;
#endif
using Brimera.Objects;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;

public partial class UserTaskFormOverlayView : global::Microsoft.Maui.Controls.ContentView
{
    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_3_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, global::System.Nullable<global::System.DateTime>> setter = (source, value) => source.UserTask?.EndDate = value;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (global::System.Nullable<global::System.DateTime>, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.UserTask?.EndDate, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, global::System.Nullable<global::System.DateTime>>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "UserTask")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.UserTask, "EndDate")
        });
        result.StringFormat = extension.StringFormat;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_4_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.OnSurface, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "OnSurface")
        });
        result.Mode = extension.Mode;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_6_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, bool> setter = (source, value) => source.IsImageVisible = value;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (bool, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.IsImageVisible, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, bool>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "IsImageVisible")
        });
        result.Converter = extension.Converter;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_11_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.OnSurface, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "OnSurface")
        });
        result.Mode = extension.Mode;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_15_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.Primary, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "Primary")
        });
        result.Mode = extension.Mode;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_27_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.OnSurface, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "OnSurface")
        });
        result.Mode = extension.Mode;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_28_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.Danger, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "Danger")
        });
        result.Mode = extension.Mode;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_30_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.Background, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "Background")
        });
        result.Mode = extension.Mode;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_42_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.Primary, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "Primary")
        });
        result.Mode = extension.Mode;
        result.Converter = extension.Converter;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_44_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.Background, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "Background")
        });
        result.Mode = extension.Mode;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_81_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.OnBackground, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "OnBackground")
        });
        result.Mode = extension.Mode;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_93_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, bool> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (bool, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.IsSummary, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, bool>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "IsSummary")
        });
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_106_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.OnSurface, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "OnSurface")
        });
        result.Mode = extension.Mode;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_108_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.Background, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "Background")
        });
        result.Mode = extension.Mode;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_109_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = null;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.ColorPalette?.Secondary, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "ColorPalette")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.ColorPalette, "Secondary")
        });
        result.Mode = extension.Mode;
        result.Converter = extension.Converter;
        return result;
    }

    [GeneratedCode("Microsoft.Maui.Controls.SourceGen", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static global::Microsoft.Maui.Controls.BindingBase __Binding_121_3(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::System.Action<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string> setter = (source, value) => source.UserTask?.Comment = value;

        global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, (string, bool)> getter = (global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel source) => 
            (source.UserTask?.Comment, true);

        var result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, string>(getter,setter, 
            new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>[]{
        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object)source, "UserTask")
        , new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.UserTaskFormOverlayViewModel, object>, string>(static (source) => (object?)source.UserTask, "Comment")
        });
        return result;
    }
}
