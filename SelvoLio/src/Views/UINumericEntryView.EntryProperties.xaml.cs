/*
 * Builds a numeric input control that pairs an entry, NumericEntry, with a second element,
 * NumericEntryLabel. The constructor first registers colours and two styles in the instance's own
 * resources, then loads the markup. Each bindable property after that has a static change callback
 * that casts the sender back to this view and copies the new value onto one of the two children.
 * The entry receives the font, placeholder, text colour, value, password, read-only and length
 * settings, while the properties ending in 2 and Text go to NumericEntryLabel. Font sizes come
 * from the application-wide resources FontSizeSmall, FontSizeNormal and FontSizeMedium, which must
 * exist and hold doubles.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class UINumericEntryView : ContentView
    {
        public UINumericEntryView()
        {
            // The keys must already be in Resources when InitializeComponent loads the markup,
            // because static resource lookups made during that load search this dictionary.
            // Swapping these two calls would leave those lookups without the keys.
            LoadResources();
            InitializeComponent();
        }

        // Colours and default styles of the control
        private void LoadResources()
        {
            // ResourceDictionary.Add throws if a key is already present, so this method can run
            // only once per instance. Each control instance gets its own copies of these colours
            // and styles.
            Resources.Add("Gray300", Color.FromArgb("#ACACAC"));
            Resources.Add("Gray600", Color.FromArgb("#404040"));
            Resources.Add("Gray900", Color.FromArgb("#212121"));
            Resources.Add("White", Colors.White);
            Resources.Add("Gray100", Color.FromArgb("#E1E1E1"));
            Resources.Add("Gray200", Color.FromArgb("#C8C8C8"));
            Resources.Add("ShadowColor", Color.FromArgb("#40000000"));
            Resources.Add("Black", Colors.Black);
            Resources.Add("Gray400", Color.FromArgb("#919191"));
            Resources.Add("Gray500", Color.FromArgb("#6E6E6E"));

            // Both casts need Application.Current to be set and to hold these keys as doubles. A
            // missing key or a non-double value throws here, inside the constructor.
            double fontSizeMedium = (double)Microsoft.Maui.Controls.Application.Current.Resources["FontSizeMedium"];
            double fontSizeNormal = (double)Microsoft.Maui.Controls.Application.Current.Resources["FontSizeNormal"];

            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = "OpenSansRegular" });
            // Phones get FontSizeNormal. Every other idiom, such as tablet or desktop, gets
            // FontSizeMedium.
            entryStyle.Setters.Add(new Setter
            {
                Property = Entry.FontSizeProperty,
                Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeNormal : fontSizeMedium
            });
            entryStyle.Setters.Add(new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            // The d suffix boxes the height as a double to match the property's type. A plain 50
            // would be stored as a boxed int.
            entryStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d });
            entryStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) });
            Resources.Add("NumericEntryDefaultStyle", entryStyle);

            // Margin, padding and both spacings are zeroed so a grid using this style adds no gaps
            // around or between its children.
            var gridStyle = new Style(typeof(Grid));
            gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
            gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
            gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
            gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            Resources.Add("NumericEntryGridStyle", gridStyle);
        }

        /// <summary>
        /// No change callback is registered for this property, so setting it does nothing in this
        /// file. It only stores the style.
        /// </summary>
        public static readonly BindableProperty NumericEntryStyleProperty =
        BindableProperty.Create(nameof(NumericEntryStyle), typeof(Style), typeof(UINumericEntryView), null);

        public Style NumericEntryStyle
        {
            get => (Style)GetValue(NumericEntryStyleProperty);
            set => SetValue(NumericEntryStyleProperty, value);
        }

        /// <summary>
        /// The default is read from application resources once, when the static fields are
        /// initialised, so the application and its FontSizeNormal resource must exist before the
        /// type is first used. A default value does not raise propertyChanged, so the entry keeps
        /// its own size until FontSize is set explicitly.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
        nameof(FontSize),
        typeof(double),
        typeof(UINumericEntryView),
        defaultValue: (double)Microsoft.Maui.Controls.Application.Current.Resources["FontSizeNormal"],
        propertyChanged: OnFontSizeChanged);
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// The callback runs only when the stored value actually changes. Setting the same size
        /// again does not reach the entry.
        /// </summary>
        private static void OnFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UINumericEntryView btn)
            {
                btn.NumericEntry.FontSize = (double)newValue;
            }
        }

        // FontAttributes
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(
        nameof(FontAttributes),
        typeof(FontAttributes),
        typeof(UINumericEntryView),
        defaultValue: FontAttributes.None,
        propertyChanged: OnFontAttributesChanged);

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        private static void OnFontAttributesChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UINumericEntryView btn)
            {
                btn.NumericEntry.FontAttributes = (FontAttributes)newValue;
            }
        }


        // Placeholder
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
            nameof(Placeholder),
            typeof(string),
            typeof(UINumericEntryView),
        propertyChanged: OnPlaceholderChanged);

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Unlike the other callbacks, this one also checks that NumericEntry is assigned. A
            // placeholder set before the child exists is skipped rather than applied.
            if (bindable is UINumericEntryView btn && btn.NumericEntry != null)
            {
                btn.NumericEntry.Placeholder = (string)newValue;
            }
        }

        // TextColor
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColor),
            typeof(string),
            typeof(UINumericEntryView),
            propertyChanged: OnTextColorChanged);

        /// <summary>
        /// The string is a resource key, not a colour value. For example, "Gray600" binds the
        /// entry's text colour to the colour registered in LoadResources.
        /// </summary>
        public string TextColor
        {
            get => (string)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        private static void OnTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UINumericEntryView view)
            {
                // SetDynamicResource keeps the entry linked to the key, so replacing that resource
                // later recolours the text without setting TextColor again.
                view.NumericEntry.SetDynamicResource(Entry.TextColorProperty, (string)newValue);
            }
        }

        // Whether if use small font size
        public static readonly BindableProperty IsSmallFontSizeProperty = BindableProperty.Create(
            nameof(IsSmallFontSize),
            typeof(bool),
            typeof(UINumericEntryView),
            defaultValue: false,
            propertyChanged: OnIsSmallFontSizeChanged);

        public bool IsSmallFontSize
        {
            get => (bool)GetValue(IsSmallFontSizeProperty);
            set => SetValue(IsSmallFontSizeProperty, value);
        }

        /// <summary>
        /// True selects FontSizeSmall and false selects FontSizeMedium, not FontSizeNormal. This
        /// callback and OnFontSizeChanged both write NumericEntry.FontSize, so whichever property
        /// changed last decides the size.
        /// </summary>
        private static void OnIsSmallFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UINumericEntryView view)
            {
                view.NumericEntry.FontSize = (bool)newValue ?
                    (double)Microsoft.Maui.Controls.Application.Current.Resources["FontSizeSmall"] :
                    (double)Microsoft.Maui.Controls.Application.Current.Resources["FontSizeMedium"];
            }
        }

        // Value
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
           nameof(Value),
           typeof(string),
           typeof(UINumericEntryView),
           propertyChanged: OnValueChanged);

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// The value is pushed one way into the entry's Text. This callback does not copy anything
        /// from the entry back into Value.
        /// </summary>
        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UINumericEntryView view)
            {
                view.NumericEntry.Text = (string)newValue;
            }
        }


        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        /// <summary>
        /// Copies the flag straight onto the entry, so true masks the characters already entered as
        /// well as later ones.
        /// </summary>
        private static void OnIsPasswordChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UINumericEntryView view)
            {
                view.NumericEntry.IsPassword = (bool)newValue;
            }
        }


        // IsReadOnly
        public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(
            nameof(IsReadOnly),
            typeof(bool),
            typeof(UINumericEntryView),
            defaultValue: false,
            propertyChanged: OnIsReadOnlyChanged);

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>
        /// The entry keeps showing its text while read-only; only editing is blocked.
        /// </summary>
        private static void OnIsReadOnlyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UINumericEntryView view)
            {
                view.NumericEntry.IsReadOnly = (bool)newValue;
            }
        }


        // MaxLength
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(
            nameof(MaxLength),
            typeof(double),
            typeof(UINumericEntryView),
            propertyChanged: OnMaxLengthChanged);

        /// <summary>
        /// The property is a double, but the entry's MaxLength is an int. Its unset default is 0.0,
        /// and that default raises no callback.
        /// </summary>
        public double MaxLength
        {
            get => (double)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        private static void OnMaxLengthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UINumericEntryView view)
            {
                // The double is unboxed first and then truncated toward zero. For example, 6.9
                // becomes a limit of 6 characters.
                view.NumericEntry.MaxLength = (int)(double)newValue;
            }
        }


        // FontAttributes2
        public static readonly BindableProperty FontAttributes2Property = BindableProperty.Create(
        nameof(FontAttributes2), typeof(FontAttributes), typeof(UINumericEntryView), defaultValue: FontAttributes.None,
        propertyChanged: OnFontAttributes2Changed);

        /// <summary>
        /// This property and its counterparts ending in 2 target NumericEntryLabel, not the entry.
        /// That lets the label and the entry be styled separately.
        /// </summary>
        public FontAttributes FontAttributes2
        {
            get => (FontAttributes)GetValue(FontAttributes2Property);
            set => SetValue(FontAttributes2Property, value);
        }

        private static void OnFontAttributes2Changed(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UINumericEntryView view)
            {
                view.NumericEntryLabel.FontAttributes = (FontAttributes)newValue;
            }
        }


        // IsBarcodeOnlyMode
        public static readonly BindableProperty IsBarcodeOnlyModeProperty =
            BindableProperty.Create(
                nameof(IsBarcodeOnlyMode),
                typeof(bool),
                typeof(UINumericEntryView),
                defaultValue: false
            );

        /// <summary>
        /// No callback is registered, so changing this flag affects nothing in this file. It only
        /// holds the value for whatever reads IsBarcodeOnlyMode.
        /// </summary>
        public bool IsBarcodeOnlyMode
        {
            get => (bool)GetValue(IsBarcodeOnlyModeProperty);
            set => SetValue(IsBarcodeOnlyModeProperty, value);
        }


        // Text
        public static readonly BindableProperty TextProperty =
                BindableProperty.Create(
                    nameof(Text),
                    typeof(string),
                    typeof(UINumericEntryView),
                    defaultValue: null,
                    propertyChanged: OnTextChanged);

        /// <summary>
        /// Text sets the content of NumericEntryLabel, while Value sets the entry's text. The two
        /// are independent, and neither updates the other.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The default is null, and that default raises no callback. NumericEntryLabel keeps its
        /// content from the markup until Text is first set.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UINumericEntryView view)
            {
                view.NumericEntryLabel.Text = (string)newValue;
            }
        }

        // TextColor2
        public static readonly BindableProperty TextColor2Property = BindableProperty.Create(
            nameof(TextColor2),
            typeof(string),
            typeof(UINumericEntryView),
            propertyChanged: OnTextColor2Changed);

        public string TextColor2
        {
            get => (string)GetValue(TextColor2Property);
            set => SetValue(TextColor2Property, value);
        }

        /// <summary>
        /// As with TextColor, the new value is treated as a resource key and bound dynamically.
        /// Here the binding goes onto NumericEntryLabel through Entry.TextColorProperty.
        /// </summary>
        private static void OnTextColor2Changed(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UINumericEntryView view)
            {
                view.NumericEntryLabel.SetDynamicResource(Entry.TextColorProperty, (string)newValue);
            }
        }
    }
}
