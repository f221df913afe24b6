/*
 * Factory methods that build page-level UI resources and bindings: opaque gray colors, translucent
 * black overlays, white and black, two value converters, an Image style, and bindings to
 * view-model properties. Every method builds its result from its own constants or the mode passed
 * in; no method reads or writes shared state. The bindings name their paths with nameof, so
 * renaming the view-model properties changes the paths with them.
 */
namespace SelvoLio.Views
{
    using SelvoLio.Converters;
    using SelvoLio.ViewModels;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;

    public partial class BOGroupHomeView : ContentPage
    {
        private static class PageResources
        {
            /// <summary>
            /// Each component is the gray level over 255, so 145/255 gives 0.5686275; the other
            /// Gray methods follow the same pattern.
            /// </summary>
            internal static object CreateGray145Color()
            {
                return new Color(0.5686275f, 0.5686275f, 0.5686275f, 1f);
            }

            internal static object CreateSelectedBackgroundButtonColorConverter()
            {
                return new BoolToSelectedBackgroundButtonColorConverter();
            }

            internal static object CreateInverseBoolConverter()
            {
                return new InverseBoolConverter();
            }

            /// <summary>
            /// The black overlays vary only alpha: 0x88 is 136/255, about 0.533.
            /// </summary>
            internal static object CreateOverlay88Color()
            {
                return new Color(0f, 0f, 0f, 0.53333336f);
            }

            /// <summary>
            /// 0x99 is 153/255, which is exactly 0.6.
            /// </summary>
            internal static object CreateOverlay99Color()
            {
                return new Color(0f, 0f, 0f, 0.6f);
            }

            internal static object CreateIconImageStyle()
            {
                // Places the image in row 0, column 0, spanning two rows, at a fixed 36 by 36
                // size.
                Style style = new Style(typeof(Image));
                style.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
                style.Setters.Add(new Setter { Property = Grid.RowSpanProperty, Value = 2 });
                style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });
                // The d suffix makes the value a double to match the double-typed size properties;
                // the Grid values above stay ints.
                style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 36d });
                style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 36d });
                return style;
            }

            internal static object CreateGray172Color()
            {
                return new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f);
            }

            internal static object CreateGray64Color()
            {
                return new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
            }

            internal static object CreateGray33Color()
            {
                return new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f);
            }

            internal static object CreateWhiteColor()
            {
                // Returns the shared predefined color, not a new instance.
                return Colors.White;
            }

            internal static object CreateBlackColor()
            {
                return Colors.Black;
            }

            internal static object CreateGray200Color()
            {
                return new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
            }

            internal static object CreateGray110Color()
            {
                return new Color(0.43137255f, 0.43137255f, 0.43137255f, 1f);
            }

            internal static object CreateGray20Color()
            {
                return new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f);
            }

            internal static object CreateGray225Color()
            {
                return new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f);
            }

            internal static object CreateOverlay40Color()
            {
                // Alpha 64/255 gives a light black tint, 0.2509804.
                return new Color(0f, 0f, 0f, 0.2509804f);
            }

            internal static object CreateSecondGray64Color()
            {
                // Same components as CreateGray64Color, but built as a separate Color on each
                // call.
                return new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
            }

            internal static object CreateGray241Color()
            {
                return new Color(0.94509804f, 0.94509804f, 0.94509804f, 1f);
            }

            internal static object CreateGray48Color()
            {
                return new Color(0.1882353f, 0.1882353f, 0.1882353f, 1f);
            }

            internal static object CreateGray248Color()
            {
                return new Color(0.972549f, 0.972549f, 0.972549f, 1f);
            }
        }

        internal static BindingBase CreateIsBusyBinding()
        {
            // Uses the default binding mode, resolved against whatever BindingContext the target
            // holds.
            return new Binding(nameof(BOGroupHomeViewModel.IsBusy));
        }

        internal static BindingBase CreateBusyMessageBinding()
        {
            return new Binding(nameof(BOGroupHomeViewModel.BusyMessage));
        }

        internal static BindingBase CreateReadOnlyIsBusyBinding(BindingMode mode)
        {
            // Same IsBusy path as CreateIsBusyBinding, but with a mode the caller supplies instead
            // of the default.
            return new Binding(nameof(BOGroupHomeViewModel.IsBusy), mode);
        }
    }
}
