/*
 * Supplies the page's XAML loading and the factory methods that build its bindings, resources and
 * back-button style, each member standing alone as a static helper except the instance loader.
 * Every binding factory targets TimeTrackerConfigHomeViewModel as its source: a getter pulls one
 * member, and a handler entry names the property whose change notification makes the binding read
 * it again. Color and converter factories return fresh objects typed as object so they can be
 * dropped into a resource dictionary, and the style factory combines a themed font icon with a
 * base style found by key.
 */
namespace SelvoLio.Views {
    [Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class TimeTrackerConfigHomeView : global::Microsoft.Maui.Controls.ContentPage
    {
        /// <summary>
        /// Parses the page's XAML at runtime and applies it to this instance, creating its child
        /// elements, resources and bindings.
        /// </summary>
        private void InitializeComponentRuntime()
        {
            global::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(this, typeof(global::SelvoLio.Views.TimeTrackerConfigHomeView));
        }

        /// <summary>
        /// Looks up which embedded XAML resource belongs to a page type by scanning the
        /// assembly-level XamlResourceIdAttribute entries.
        /// </summary>
        internal static global::System.String GetXamlResourcePath(global::System.Type type)
        {
            foreach (var attribute in global::System.Reflection.CustomAttributeExtensions.GetCustomAttributes<global::Microsoft.Maui.Controls.Xaml.XamlResourceIdAttribute>(type.Assembly))
            {
                // The first attribute whose Type equals the requested type wins, so a duplicate
                // entry later in the list is never returned.
                if (attribute.Type == type)
                {
                    return attribute.Path;
                }
            }
            // A null result means the type's assembly declares no resource for it, and callers
            // must handle that case.
            return null;
        }

        /// <summary>
        /// Builds a compiled binding to the async ValidCommand; the null setter means values only
        /// flow from the view model to the view.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase CreateValidCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) =>
            new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(
                source => (source.ValidCommand, true),
                null,
                new[] { global::System.Tuple.Create<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, object>, string>(source => source, "ValidCommand") });

        internal static global::Microsoft.Maui.Controls.BindingBase CreateIsViewModelNameVisibleBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) =>
            new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, global::System.Boolean>(
                source => (source.IsViewModelNameVisible, true),
                (source, value) => source.IsViewModelNameVisible = value,
                new[] { global::System.Tuple.Create<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, object>, string>(source => source, "IsViewModelNameVisible") });

        internal static global::Microsoft.Maui.Controls.BindingBase CreateViewModelNameBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) =>
            new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, global::System.String>(
                source => (source.ViewModelName, true),
                null,
                new[] { global::System.Tuple.Create<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, object>, string>(source => source, "ViewModelName") });

        internal static global::Microsoft.Maui.Controls.BindingBase CreateDisplayViewModelNameCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) =>
            new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                source => (source.DisplayViewModelNameCommand, true),
                null,
                new[] { global::System.Tuple.Create<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, object>, string>(source => source, "DisplayViewModelNameCommand") });

        /// <summary>
        /// This and the following factory share the same getter and property name, and each call
        /// returns a new binding object.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase CreateChangeIsSettingsVisibleCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) =>
            new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                source => (source.ChangeIsSettingsVisibleCommand, true),
                null,
                new[] { global::System.Tuple.Create<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, object>, string>(source => source, "ChangeIsSettingsVisibleCommand") });

        internal static global::Microsoft.Maui.Controls.BindingBase CreateChangeIsSettingsVisibleCommandSecondBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) =>
            new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>(
                source => (source.ChangeIsSettingsVisibleCommand, true),
                null,
                new[] { global::System.Tuple.Create<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, object>, string>(source => source, "ChangeIsSettingsVisibleCommand") });

        /// <summary>
        /// The getter casts SelectImgCommand to IAsyncRelayCommand so its result matches the
        /// binding's declared target type.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase CreateSelectImgCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) =>
            new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>(
                source => ((global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand)source.SelectImgCommand, true),
                null,
                new[] { global::System.Tuple.Create<global::System.Func<global::SelvoLio.ViewModels.TimeTrackerConfigHomeViewModel, object>, string>(source => source, "SelectImgCommand") });

        /// <summary>
        /// Returns a new InverseBoolConverter each call, for use where a boolean must be flipped
        /// before reaching the view.
        /// </summary>
        internal static object CreateInverseBoolConverter() =>
            new global::SelvoLio.Converters.InverseBoolConverter();

        /// <summary>
        /// Each color factory builds an opaque color from 0–255 channel values, so 172,172,172
        /// gives a light gray and 20,20,20 a near-black.
        /// </summary>
        internal static object CreateGrayACColor() =>
            global::Microsoft.Maui.Graphics.Color.FromRgb(172, 172, 172);

        internal static object CreateGray40Color() =>
            global::Microsoft.Maui.Graphics.Color.FromRgb(64, 64, 64);

        internal static object CreateGray21Color() =>
            global::Microsoft.Maui.Graphics.Color.FromRgb(33, 33, 33);

        internal static object CreateWhiteColor() =>
            global::Microsoft.Maui.Graphics.Colors.White;

        internal static object CreateBlackColor() =>
            global::Microsoft.Maui.Graphics.Colors.Black;

        internal static object CreateGrayC8Color() =>
            global::Microsoft.Maui.Graphics.Color.FromRgb(200, 200, 200);

        internal static object CreateGray6EColor() =>
            global::Microsoft.Maui.Graphics.Color.FromRgb(110, 110, 110);

        internal static object CreateGrayE1Color() =>
            global::Microsoft.Maui.Graphics.Color.FromRgb(225, 225, 225);

        internal static object CreateGray91Color() =>
            global::Microsoft.Maui.Graphics.Color.FromRgb(145, 145, 145);

        internal static object CreateGray14Color() =>
            global::Microsoft.Maui.Graphics.Color.FromRgb(20, 20, 20);

        /// <summary>
        /// The fourth channel is alpha on the same 0–255 scale, so 64 gives black at about 25
        /// percent opacity (64 / 255 ≈ 0.25).
        /// </summary>
        internal static object CreateShadowColor() =>
            global::Microsoft.Maui.Graphics.Color.FromRgba(0, 0, 0, 64);

        internal static object CreateGrayF8Color() =>
            global::Microsoft.Maui.Graphics.Color.FromRgb(248, 248, 248);

        /// <summary>
        /// Builds a Button style whose image is a font glyph, layered on top of a shared header
        /// button style.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.Style CreateBackButtonStyle()
        {
            // The glyph is drawn from the MaterialIcons font family at size 36, so that font must
            // be registered with the app for the icon to render.
            var icon = new global::Microsoft.Maui.Controls.FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = "\uE5C4",
                Size = 36d
            };
            // Ties the icon color to the app theme: black under the light theme and white under
            // the dark theme.
            global::Microsoft.Maui.Controls.BindableObjectExtensions.SetAppThemeColor(
                icon,
                global::Microsoft.Maui.Controls.FontImageSource.ColorProperty,
                global::Microsoft.Maui.Graphics.Colors.Black,
                global::Microsoft.Maui.Graphics.Colors.White);

            // BaseResourceKey makes the style inherit from whatever style the resources hold under
            // "HeaderButtonStyle", resolved when the style is applied, so that key must exist.
            var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button))
            {
                BaseResourceKey = "HeaderButtonStyle"
            };
            // Only the image source is set here; every other button property comes from the base
            // style.
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Button.ImageSourceProperty,
                Value = icon
            });
            return style;
        }
    }
}
