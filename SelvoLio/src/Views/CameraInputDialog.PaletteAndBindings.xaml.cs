/*
 * Supplies the camera input dialog with a fixed colour palette, a Grid style with no spacing, and
 * factories for typed bindings. The bindings connect dialog elements to a CameraInputDialogModel,
 * or to a CapturedPhotoModel for each photo item. Every factory builds a TypedBinding from three
 * parts: a static getter, a null setter, and handler entries naming the property whose
 * PropertyChanged should refresh the target. Some factories copy settings such as Mode or
 * StringFormat from the markup's BindingExtension, and the rest never read it.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using SelvoLio.ViewModels;
using Camera.MAUI;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CameraInputDialog
{
    /// <summary>
    /// Each palette entry is an expression-bodied property, so every read builds a new Color.
    /// Components are RGBA floats from 0 to 1, and this one is black at 0.6 alpha, so content
    /// behind it stays partly visible.
    /// </summary>
    private static Color OverlayColor => new(0f, 0f, 0f, 0.6f);
    private static Color ConfirmGreenColor => new(0.2627451f, 0.627451f, 0.2784314f, 1f);
    private static Color LightGrayColor => new(0.6745098f, 0.6745098f, 0.6745098f, 1f);
    private static Color DarkGrayColor => new(0.2509804f, 0.2509804f, 0.2509804f, 1f);
    private static Color DarkerGrayColor => new(0.12941177f, 0.12941177f, 0.12941177f, 1f);
    private static Color WhiteColor => Colors.White;
    private static Color BlackColor => Colors.Black;
    private static Color SilverColor => new(0.78431374f, 0.78431374f, 0.78431374f, 1f);
    private static Color MidGrayColor => new(0.43137255f, 0.43137255f, 0.43137255f, 1f);
    private static Color PaleGrayColor => new(0.88235295f, 0.88235295f, 0.88235295f, 1f);
    private static Color GrayColor => new(0.5686275f, 0.5686275f, 0.5686275f, 1f);
    private static Color NearBlackColor => new(0.078431375f, 0.078431375f, 0.078431375f, 1f);
    /// <summary>
    /// The shadow and shutter-bar entries are also translucent black and differ only in their alpha
    /// values.
    /// </summary>
    private static Color ShadowColor => new(0f, 0f, 0f, 0.2509804f);
    private static Color PreviewBackgroundColor => new(0.043137256f, 0.043137256f, 0.043137256f, 1f);
    private static Color PanelBackgroundColor => new(0.08627451f, 0.08627451f, 0.08627451f, 1f);
    private static Color ShutterBarColor => new(0f, 0f, 0f, 0.7019608f);

    /// <summary>
    /// Returns a new Style on each call that sets margin, padding and both row and column spacing
    /// of a Grid to zero, so its children sit edge to edge with no gaps.
    /// </summary>
    private static Style CreateFlatGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }

    internal static global::Microsoft.Maui.Controls.BindingBase CreateDisplayViewModelNameCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        // The getter returns the command paired with true to report success. Because the setter is
        // null, the binding never writes a value back to the model. The single handler entry
        // listens on the model itself for changes to DisplayViewModelNameCommand.
        return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CameraInputDialogModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
            static source => (source.DisplayViewModelNameCommand, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CameraInputDialogModel, object?>, string>[]{
            new (static source => source, "DisplayViewModelNameCommand")
        });
    }
    internal static global::Microsoft.Maui.Controls.BindingBase CreateCapturedPhotosBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        // Follows the same pattern for CapturedPhotos. Replacing the property refreshes the
        // binding, but additions and removals inside the collection are signalled by the
        // ObservableCollection itself, not by this handler.
        return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CameraInputDialogModel, global::System.Collections.ObjectModel.ObservableCollection<global::SelvoLio.ViewModels.CapturedPhotoModel>>(
            static source => (source.CapturedPhotos, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CameraInputDialogModel, object?>, string>[]{
            new (static source => source, "CapturedPhotos")
        });
    }
    internal static global::Microsoft.Maui.Controls.BindingBase CreatePhotoImageBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::Microsoft.Maui.Controls.BindingBase result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CapturedPhotoModel, global::Microsoft.Maui.Controls.ImageSource?>(
            static source => (source.Image, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CapturedPhotoModel, object?>, string>[]{
            new (static source => source, "Image")
        });
        // Copies the Mode written in markup onto the binding. Only the Image and RemoveCommand
        // factories do this, and the others keep the binding's default mode.
        result.Mode = extension.Mode;
        return result;
    }
    internal static global::Microsoft.Maui.Controls.BindingBase CreateRemoveCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::Microsoft.Maui.Controls.BindingBase result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CapturedPhotoModel, global::System.Windows.Input.ICommand?>(
            static source => (source.RemoveCommand, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CapturedPhotoModel, object?>, string>[]{
            new (static source => source, "RemoveCommand")
        });
        // Mirrors the Image factory, so a Mode set in markup on the remove button is kept.
        result.Mode = extension.Mode;
        return result;
    }
    /// <summary>
    /// Binds to the CapturedPhotoModel item itself rather than to one of its properties. With no
    /// property to watch, the handler array is empty, and the value changes only when the binding
    /// context changes.
    /// </summary>
    internal static global::Microsoft.Maui.Controls.BindingBase CreatePhotoSelfBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CapturedPhotoModel, global::SelvoLio.ViewModels.CapturedPhotoModel>(
            static source => (source, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CapturedPhotoModel, object?>, string>[0]);
    }
    internal static global::Microsoft.Maui.Controls.BindingBase CreateCaptureCountTextBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        global::Microsoft.Maui.Controls.BindingBase result = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CameraInputDialogModel, string>(
            static source => (source.CaptureCountText, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CameraInputDialogModel, object?>, string>[]{
            new (static source => source, "CaptureCountText")
        });
        // Carries the markup's StringFormat over, so a format such as "{0} photos" wraps
        // CaptureCountText. This is the only factory here that reads it.
        result.StringFormat = extension.StringFormat;
        return result;
    }
    internal static global::Microsoft.Maui.Controls.BindingBase CreateCanCaptureBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension)
    {
        // The bool getter feeds CanCapture to its target, which refreshes whenever the model
        // raises PropertyChanged for that name. The null setter keeps this binding read-only as
        // well.
        return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.CameraInputDialogModel, bool>(
            static source => (source.CanCapture, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.CameraInputDialogModel, object?>, string>[]{
            new (static source => source, "CanCapture")
        });
    }
}
