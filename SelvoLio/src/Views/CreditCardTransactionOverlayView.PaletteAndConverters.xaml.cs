/*
 * Static factories supply the value converters, a grayscale color palette, a zero-spacing Grid
 * style and a small text label for the credit card transaction overlay. None of the methods keeps
 * state or depends on another, so they can be called in any order. Most return object, so a caller
 * must cast before using type-specific members. Apart from the predefined White and Black, every
 * call builds a new instance.
 */
namespace SelvoLio.Views
{
    public partial class CreditCardTransactionOverlayView : global::Microsoft.Maui.Controls.ContentView
    {
        /// <summary>
        /// Returns a fresh AmountConverter on each call, typed only as object.
        /// </summary>
        private static object CreateAmountConverter()
        {
            global::SelvoLio.Converters.AmountConverter amountConverter = new global::SelvoLio.Converters.AmountConverter();
            return amountConverter;
        }

        /// <summary>
        /// Builds a new StringToBrushConverter per call; nothing is cached, so two calls give two
        /// separate converter instances.
        /// </summary>
        private static object CreateStringToBrushConverter()
        {
            global::SelvoLio.Converters.StringToBrushConverter stringToBrushConverter = new global::SelvoLio.Converters.StringToBrushConverter();
            return stringToBrushConverter;
        }

        /// <summary>
        /// Builds a new StringNullOrEmptyToBoolConverter per call, again typed as object.
        /// </summary>
        private static object CreateStringNullOrEmptyToBoolConverter()
        {
            global::SelvoLio.Converters.StringNullOrEmptyToBoolConverter stringNullOrEmptyToBoolConverter = new global::SelvoLio.Converters.StringNullOrEmptyToBoolConverter();
            return stringNullOrEmptyToBoolConverter;
        }

        private static object CreateSilverColor()
        {
            // Components are red, green, blue and alpha as floats from 0 to 1; equal red, green
            // and blue give a neutral gray, and alpha 1 makes it fully opaque.
            global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.6745098f, 0.6745098f, 0.6745098f, 1f);
            return color;
        }

        private static object CreateCharcoalColor()
        {
            global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
            return color;
        }

        private static object CreateNearBlackColor()
        {
            // Smaller equal components mean a darker gray, so this is darker than the charcoal
            // value of about 0.25.
            global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.12941177f, 0.12941177f, 0.12941177f, 1f);
            return color;
        }

        private static object CreateWhiteColor()
        {
            // Returns the library's predefined White rather than constructing a new Color.
            global::Microsoft.Maui.Graphics.Color color = global::Microsoft.Maui.Graphics.Colors.White;
            return color;
        }

        private static object CreateLightGrayColor()
        {
            global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
            return color;
        }

        private static object CreateDimGrayColor()
        {
            global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.43137255f, 0.43137255f, 0.43137255f, 1f);
            return color;
        }

        private static object CreateBlackColor()
        {
            // Returns the predefined Black, unlike the deep and near-black grays, which are built
            // from explicit components.
            global::Microsoft.Maui.Graphics.Color color = global::Microsoft.Maui.Graphics.Colors.Black;
            return color;
        }

        private static object CreatePaleGrayColor()
        {
            global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.88235295f, 0.88235295f, 0.88235295f, 1f);
            return color;
        }

        private static object CreateMediumGrayColor()
        {
            global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.5686275f, 0.5686275f, 0.5686275f, 1f);
            return color;
        }

        private static object CreateDeepBlackColor()
        {
            global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.078431375f, 0.078431375f, 0.078431375f, 1f);
            return color;
        }

        private static object CreateShadowColor()
        {
            // Red, green and blue of zero with alpha near 0.25 give a black that is about a
            // quarter opaque, so whatever lies behind it shows through.
            global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0f, 0f, 0f, 0.2509804f);
            return color;
        }

        private static object CreateSecondCharcoalColor()
        {
            // Uses the same components as CreateCharcoalColor, so both return equal colors, yet
            // each is a separate instance and editing one method leaves the other unchanged.
            global::Microsoft.Maui.Graphics.Color color = new global::Microsoft.Maui.Graphics.Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
            return color;
        }

        private static global::Microsoft.Maui.Controls.Style CreateCompactGridStyle()
        {
            // The style targets Grid, and its four setters together remove the outer margin, the
            // inner padding and the gaps between rows and columns, so cell positions come only
            // from the row and column definitions.
            global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Grid));
            global::Microsoft.Maui.Controls.Setter marginSetter = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty
                , Value = new global::Microsoft.Maui.Thickness(0d)
            };
            style.Setters.Add(marginSetter);
            global::Microsoft.Maui.Controls.Setter paddingSetter = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Layout.PaddingProperty
                , Value = new global::Microsoft.Maui.Thickness(0d)
            };
            style.Setters.Add(paddingSetter);
            global::Microsoft.Maui.Controls.Setter columnSpacingSetter = new global::Microsoft.Maui.Controls.Setter
            {
                // The value is the double 0d because ColumnSpacing is a double property; an int
                // literal here would be boxed as int and not match the property type.
                Property = global::Microsoft.Maui.Controls.Grid.ColumnSpacingProperty
                , Value = 0d
            };
            style.Setters.Add(columnSpacingSetter);
            global::Microsoft.Maui.Controls.Setter rowSpacingSetter = new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Grid.RowSpacingProperty
                , Value = 0d
            };
            style.Setters.Add(rowSpacingSetter);
            return style;
        }

        private static object CreateLineLabel()
        {
            global::Microsoft.Maui.Controls.Label label = new global::Microsoft.Maui.Controls.Label();
            // Font size is fixed at 10 units, and no style is applied.
            label.SetValue(global::Microsoft.Maui.Controls.Label.FontSizeProperty, 10d);
            // Binding to "." binds Text to the whole BindingContext, so the label shows the object
            // it is given, converted to text.
            label.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding("."));
            // The first color applies under the light theme and the second under the dark theme,
            // giving dark text on light backgrounds and light text on dark ones.
            global::Microsoft.Maui.Controls.BindableObjectExtensions.SetAppThemeColor(label, global::Microsoft.Maui.Controls.Label.TextColorProperty, global::Microsoft.Maui.Graphics.Color.FromArgb("#444"), global::Microsoft.Maui.Graphics.Color.FromArgb("#CCC"));
            return label;
        }
    }
}
