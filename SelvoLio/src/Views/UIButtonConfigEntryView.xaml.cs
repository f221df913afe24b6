/*
 * A MAUI content view that edits one button configuration and shows or hides its border, image and
 * text parts according to a Capacity flag set. Callers bind a button config, three command and
 * parameter pairs, and four size bounds, all held as bindable properties. A change to ButtonConfig
 * or Capacity runs UpdateVisibilityFlags, which recomputes ShouldShowBorder, ShouldShowImage and
 * ShouldShowText from Capacity alone. The constructor runs the same step once, so the flags match
 * Capacity before any binding changes it.
 */
using Brimera.Objects.UIConfig;
using System.Windows.Input;

namespace SelvoLio.Views
{
    public partial class UIButtonConfigEntryView : ContentView
    {
        /// <summary>
        /// The default UIButtonConfig is created once, when this static field is initialized, so
        /// every view that never sets ButtonConfig shares that same instance. A change calls
        /// OnButtonConfigChanged.
        /// </summary>
        public static readonly BindableProperty ButtonConfigProperty =
            BindableProperty.Create(
                nameof(ButtonConfig),
                typeof(UIButtonConfig),
                typeof(UIButtonConfigEntryView),
                new UIButtonConfig(),
                propertyChanged: OnButtonConfigChanged);
        
        /// <summary>
        /// The Image, Text and Border commands and their parameters have no default value, so each
        /// reads as null until bound. Nothing in this class executes them.
        /// </summary>
        public static readonly BindableProperty ImageCommandProperty =
            BindableProperty.Create(
                nameof(ImageCommand),
                typeof(ICommand),
                typeof(UIButtonConfigEntryView));

        public static readonly BindableProperty ImageCommandParameterProperty =
            BindableProperty.Create(
                nameof(ImageCommandParameter),
                typeof(object),
                typeof(UIButtonConfigEntryView));

        public static readonly BindableProperty TextCommandProperty =
            BindableProperty.Create(
                nameof(TextCommand),
                typeof(ICommand),
                typeof(UIButtonConfigEntryView));

        public static readonly BindableProperty TextCommandParameterProperty =
            BindableProperty.Create(
                nameof(TextCommandParameter),
                typeof(object),
                typeof(UIButtonConfigEntryView));

        public static readonly BindableProperty BorderCommandProperty =
            BindableProperty.Create(
                nameof(BorderCommand),
                typeof(ICommand),
                typeof(UIButtonConfigEntryView));

        public static readonly BindableProperty BorderCommandParameterProperty =
            BindableProperty.Create(
                nameof(BorderCommandParameter),
                typeof(object),
                typeof(UIButtonConfigEntryView));


        /// <summary>
        /// Defaults to UIButtonCapacity.All. Each change recomputes the three ShouldShow flags
        /// through OnCapacityChanged.
        /// </summary>
        public static readonly BindableProperty CapacityProperty =
            BindableProperty.Create(
                nameof(Capacity),
                typeof(UIButtonCapacity),
                typeof(UIButtonConfigEntryView),
                UIButtonCapacity.All,
                propertyChanged: OnCapacityChanged);

        /// <summary>
        /// The default of true lasts only until the constructor's UpdateVisibilityFlags call
        /// replaces it with the value derived from Capacity.
        /// </summary>
        public static readonly BindableProperty ShouldShowTextProperty =
            BindableProperty.Create(
                nameof(ShouldShowText),
                typeof(bool),
                typeof(UIButtonConfigEntryView),
                true);

        public static readonly BindableProperty ShouldShowBorderProperty =
            BindableProperty.Create(
                nameof(ShouldShowBorder),
                typeof(bool),
                typeof(UIButtonConfigEntryView),
                true);
        public static readonly BindableProperty ShouldShowImageProperty =
            BindableProperty.Create(
                nameof(ShouldShowImage),
                typeof(bool),
                typeof(UIButtonConfigEntryView),
                true);

        /// <summary>
        /// The four size bounds only store values, with defaults of 60 to 200 for height and 200 to
        /// 600 for width. Nothing here checks that a minimum stays at or below its maximum.
        /// </summary>
        public static readonly BindableProperty MinimumButtonViewHeightRequestProperty =
            BindableProperty.Create(
                nameof(MinimumButtonViewHeightRequest),
                typeof(double),
                typeof(UIButtonConfigEntryView),
                60.0);

        public static readonly BindableProperty MaximumButtonViewHeightRequestProperty =
            BindableProperty.Create(
                nameof(MaximumButtonViewHeightRequest),
                typeof(double),
                typeof(UIButtonConfigEntryView),
                200.0);

        public static readonly BindableProperty MinimumButtonViewWidthRequestProperty =
            BindableProperty.Create(
                nameof(MinimumButtonViewWidthRequest),
                typeof(double),
                typeof(UIButtonConfigEntryView),
                200.0);

        public static readonly BindableProperty MaximumButtonViewWidthRequestProperty =
            BindableProperty.Create(
                nameof(MaximumButtonViewWidthRequest),
                typeof(double),
                typeof(UIButtonConfigEntryView),
                600.0);
        public UIButtonConfig? ButtonConfig
        {
            // The cast to the non-nullable type still passes null through, so a ButtonConfig
            // explicitly set to null reads back as null.
            get => (UIButtonConfig)GetValue(ButtonConfigProperty);
            set => SetValue(ButtonConfigProperty, value);
        }

        public ICommand? TextCommand
        {
            get => (ICommand?)GetValue(TextCommandProperty);
            set => SetValue(TextCommandProperty, value);
        }

        public object? TextCommandParameter
        {
            get => GetValue(TextCommandParameterProperty);
            set => SetValue(TextCommandParameterProperty, value);
        }

        public ICommand? ImageCommand
        {
            get => (ICommand?)GetValue(ImageCommandProperty);
            set => SetValue(ImageCommandProperty, value);
        }

        public object? ImageCommandParameter
        {
            get => GetValue(ImageCommandParameterProperty);
            set => SetValue(ImageCommandParameterProperty, value);
        }

        public ICommand? BorderCommand
        {
            get => (ICommand?)GetValue(BorderCommandProperty);
            set => SetValue(BorderCommandProperty, value);
        }

        public object? BorderCommandParameter
        {
            get => GetValue(BorderCommandParameterProperty);
            set => SetValue(BorderCommandParameterProperty, value);
        }


        public UIButtonCapacity Capacity
        {
            get => (UIButtonCapacity)GetValue(CapacityProperty);
            set => SetValue(CapacityProperty, value);
        }

        public bool ShouldShowText
        {
            get => (bool)GetValue(ShouldShowTextProperty);
            set => SetValue(ShouldShowTextProperty, value);
        }

        public bool ShouldShowBorder
        {
            get => (bool)GetValue(ShouldShowBorderProperty);
            set => SetValue(ShouldShowBorderProperty, value);
        }

        public bool ShouldShowImage
        {
            get => (bool)GetValue(ShouldShowImageProperty);
            set => SetValue(ShouldShowImageProperty, value);
        }

        public double MinimumButtonViewHeightRequest
        {
            get => (double)GetValue(MinimumButtonViewHeightRequestProperty);
            set => SetValue(MinimumButtonViewHeightRequestProperty, value);
        }

        public double MaximumButtonViewHeightRequest
        {
            get => (double)GetValue(MaximumButtonViewHeightRequestProperty);
            set => SetValue(MaximumButtonViewHeightRequestProperty, value);
        }

        public double MinimumButtonViewWidthRequest
        {
            get => (double)GetValue(MinimumButtonViewWidthRequestProperty);
            set => SetValue(MinimumButtonViewWidthRequestProperty, value);
        }

        public double MaximumButtonViewWidthRequest
        {
            get => (double)GetValue(MaximumButtonViewWidthRequestProperty);
            set => SetValue(MaximumButtonViewWidthRequestProperty, value);
        }
        public UIButtonConfigEntryView()
        {
            InitializeComponent();
            // This call must come after InitializeComponent. A property-changed callback does not
            // fire for a default value, so without this call the flags would keep their true
            // defaults whatever the default Capacity allows.
            UpdateVisibilityFlags();
        }

        /// <summary>
        /// Static, because a BindableProperty callback is shared by all instances. The bindable
        /// argument identifies which view changed, and the pattern check skips any other object
        /// type. The config's contents are not read here; it only reruns the flag update.
        /// </summary>
        private static void OnButtonConfigChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UIButtonConfigEntryView view)
            {
                view.UpdateVisibilityFlags();
            }
        }

        /// <summary>
        /// The same dispatch as OnButtonConfigChanged, triggered by Capacity instead.
        /// </summary>
        private static void OnCapacityChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is UIButtonConfigEntryView view)
            {
                view.UpdateVisibilityFlags();
            }
        }

        /// <summary>
        /// Each flag is tested on its own with HasFlag. For example, a Capacity holding Image and
        /// Text but not Border sets ShouldShowBorder to false and the other two to true. A value
        /// set directly on a ShouldShow property is overwritten the next time ButtonConfig or
        /// Capacity changes.
        /// </summary>
        private void UpdateVisibilityFlags()
        {
            ShouldShowBorder = Capacity.HasFlag(UIButtonCapacity.Border);
            ShouldShowImage = Capacity.HasFlag(UIButtonCapacity.Image);
            ShouldShowText = Capacity.HasFlag(UIButtonCapacity.Text);
        }
    }
}
