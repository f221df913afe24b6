/*
 * Static factories for the launch page's bindings, value converter, colours and back-button style,
 * kept as code rather than XAML markup. The binding factories take their paths from
 * LaunchViewModel and ApplicationObject member names through nameof, so renaming one of those
 * members updates the path here. Each call builds a new object, so two callers never share one
 * instance.
 */
using Brimera.Objects;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;


namespace SelvoLio.Views
{
    public partial class LaunchView : ContentPage
    {
        /// <summary>
        /// A Binding built without a source resolves its path against the target element's
        /// BindingContext, which is expected to be a LaunchViewModel here.
        /// </summary>
        private static BindingBase CreateGoBackwardCommandBinding()
        {
            return new Binding(nameof(LaunchViewModel.GoBackwardCommand));
        }

        private static BindingBase CreateIsViewModelNameVisibleBinding()
        {
            return new Binding(nameof(LaunchViewModel.IsViewModelNameVisible));
        }

        private static BindingBase CreateViewModelNameBinding()
        {
            return new Binding(nameof(LaunchViewModel.ViewModelName));
        }

        private static BindingBase CreateTitleBinding()
        {
            return new Binding(nameof(LaunchViewModel.Title));
        }

        private static BindingBase CreateDisplayViewModelNameCommandBinding()
        {
            return new Binding(nameof(LaunchViewModel.DisplayViewModelNameCommand));
        }

        /// <summary>
        /// Same path as CreateDisplayViewModelNameCommandBinding; it is a separate factory so that
        /// a second element gets its own Binding instance.
        /// </summary>
        private static BindingBase CreateSecondDisplayViewModelNameCommandBinding()
        {
            return new Binding(nameof(LaunchViewModel.DisplayViewModelNameCommand));
        }

        private static BindingBase CreateGotoSettingsCommandBinding()
        {
            return new Binding(nameof(LaunchViewModel.GotoSettingsCommand));
        }

        /// <summary>
        /// The explicit source makes the path resolve against that object instead of the target's
        /// BindingContext, so the command can be reached from an element whose context is a
        /// different object.
        /// </summary>
        private static BindingBase CreateGotoAppCommandBinding(object source)
        {
            return new Binding(nameof(LaunchViewModel.GotoAppCommand), source: source);
        }

        private static BindingBase CreateApplicationBinding()
        {
            // The "." path binds to the BindingContext object itself rather than to one of its
            // properties.
            return new Binding(".");
        }

        /// <summary>
        /// The converter turns the bound value of ApplicationObject.Image into what the target
        /// property receives.
        /// </summary>
        private static BindingBase CreateApplicationImageBinding(IValueConverter converter)
        {
            return new Binding(nameof(ApplicationObject.Image), converter: converter);
        }

        private static object CreateStringToImageSourceConverter()
        {
            return new StringToImageSourceConverter();
        }

        private static object CreateGray172Color()
        {
            return Color.FromRgb(172, 172, 172);
        }

        private static object CreateGray64Color()
        {
            return Color.FromRgb(64, 64, 64);
        }

        private static object CreateGray33Color()
        {
            return Color.FromRgb(33, 33, 33);
        }

        private static object CreateWhiteColor()
        {
            return Colors.White;
        }

        private static object CreateBlackColor()
        {
            return Colors.Black;
        }

        private static object CreateGray200Color()
        {
            return Color.FromRgb(200, 200, 200);
        }

        private static object CreateGray110Color()
        {
            return Color.FromRgb(110, 110, 110);
        }

        private static object CreateGray225Color()
        {
            return Color.FromRgb(225, 225, 225);
        }

        private static object CreateGray145Color()
        {
            return Color.FromRgb(145, 145, 145);
        }

        private static object CreateGray20Color()
        {
            return Color.FromRgb(20, 20, 20);
        }

        /// <summary>
        /// Components run from 0 to 255, so an alpha of 64 gives black at about 25% opacity (64 /
        /// 255 ≈ 0.25).
        /// </summary>
        private static object CreateShadowColor()
        {
            return Color.FromRgba(0, 0, 0, 64);
        }

        private static object CreateGray248Color()
        {
            return Color.FromRgb(248, 248, 248);
        }

        private static Style CreateBackButtonStyle()
        {
            var icon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = "\uE5C4",
                Size = 36d
            };
            // The icon is black under the light theme and white under the dark theme.
            icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

            // BaseResourceKey makes this style inherit the setters of the "HeaderButtonStyle"
            // resource, which is looked up by key at runtime.
            var style = new Style(typeof(Button))
            {
                BaseResourceKey = "HeaderButtonStyle"
            };
            style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
            return style;
        }
    }
}
