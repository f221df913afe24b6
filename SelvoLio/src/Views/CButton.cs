/*
 * Builds a tappable button from a rounded Border holding a two-row Grid, with an optional image in
 * the star-sized top row and an optional wrapped label in a fixed-height bottom row. Each bindable
 * property's change callback pushes values onto the inner views through an Update method that
 * rereads every property in its group, so nothing reaches the inner views until some property in
 * that group changes. Taps run Command with CommandParameter, while pointer press, release and
 * exit animate the border's opacity and scale as feedback.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    /// <summary>
    /// A custom button control with image and text support
    /// </summary>
    public class CButton : ContentView
    {
        /// <summary>
        /// Has no change callback because it is only read when a tap arrives.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(CButton), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CButton), null);

        /// <summary>
        /// ImageSource, ImageHeight, ImageWidth and ImageAspect all route to UpdateImage, so
        /// changing any one of them reapplies all four; the 40 by 40 defaults reach the Image only
        /// once one of them changes.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(CButton), null, propertyChanged: (b, o, n) => ((CButton)b).UpdateImage());

        public static readonly BindableProperty ImageHeightProperty =
            BindableProperty.Create(nameof(ImageHeight), typeof(double), typeof(CButton), 40.0, propertyChanged: (b, o, n) => ((CButton)b).UpdateImage());

        public static readonly BindableProperty ImageWidthProperty =
            BindableProperty.Create(nameof(ImageWidth), typeof(double), typeof(CButton), 40.0, propertyChanged: (b, o, n) => ((CButton)b).UpdateImage());

        public static readonly BindableProperty ImageAspectProperty =
            BindableProperty.Create(nameof(ImageAspect), typeof(Aspect), typeof(CButton), Aspect.AspectFit, propertyChanged: (b, o, n) => ((CButton)b).UpdateImage());

        /// <summary>
        /// Text, TextColor, FontFamily and FontSize share UpdateLabel, so setting only Text also
        /// applies the default black colour, empty font family and size 14 to the label.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CButton), string.Empty, propertyChanged: (b, o, n) => ((CButton)b).UpdateLabel());

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CButton), Colors.Black, propertyChanged: (b, o, n) => ((CButton)b).UpdateLabel());

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(CButton), string.Empty, propertyChanged: (b, o, n) => ((CButton)b).UpdateLabel());

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CButton), 14.0, propertyChanged: (b, o, n) => ((CButton)b).UpdateLabel());

        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create(nameof(Spacing), typeof(double), typeof(CButton), 0.0, propertyChanged: (b, o, n) => ((CButton)b).UpdateLayout());

        /// <summary>
        /// CornerRadius, BorderColor and BorderWidth route to UpdateBorder; until one of them
        /// changes, the inner Border keeps the zero stroke from the constructor and gets no rounded
        /// StrokeShape.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(CButton), new CornerRadius(8), propertyChanged: (b, o, n) => ((CButton)b).UpdateBorder());

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CButton), Colors.Transparent, propertyChanged: (b, o, n) => ((CButton)b).UpdateBorder());

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(CButton), 0.0, propertyChanged: (b, o, n) => ((CButton)b).UpdateBorder());

        /// <summary>
        /// Read once in the constructor to size the label row, then reapplied through UpdateLayout
        /// on later changes.
        /// </summary>
        public static readonly BindableProperty LabelRowHeightProperty =
            BindableProperty.Create(nameof(LabelRowHeight), typeof(double), typeof(CButton), 20.0, propertyChanged: (b, o, n) => ((CButton)b).UpdateLayout());

        private readonly Border _Border;
        private readonly Grid _Layout;
        private readonly Image _Image;
        private readonly Label _Label;

        /// <summary>
        /// Builds the tree Border, then Grid, then Image and Label, and attaches the tap and
        /// pointer recognizers to the Border so the whole rounded area receives input, not just the
        /// image or the text.
        /// </summary>
        public CButton()
        {
            // Initialize base properties
            base.Padding = 0;
            // Assigning 0, which equals the default, raises no change callback, so UpdateBorder is
            // not reached here while _Border is still unassigned; a different value at this point
            // would run it before the fields exist.
            BorderWidth = 0;

            // Initialize image
            _Image = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false
            };
            // Row 0 is star-sized, so the image gets whatever height the fixed label row leaves
            // over.
            Grid.SetRow(_Image, 0);

            // Initialize label
            _Label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                IsVisible = false
            };
            // Row 1 has the fixed LabelRowHeight, so wrapped text taller than that row is not
            // given more room.
            Grid.SetRow(_Label, 1);

            // Initialize layout
            _Layout = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(LabelRowHeight) }
                }
            };
            _Layout.Children.Add(_Image);
            _Layout.Children.Add(_Label);

            // Initialize border
            _Border = new Border
            {
                Content = _Layout,
                StrokeThickness = 0,
                Padding = 0,
                Margin = 0
            };

            // The Border becomes the ContentView's content, and the zero Padding set above keeps
            // it flush with the control's bounds.
            base.Content = _Border;

            // Add gesture recognizers
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += OnTapped;
            _Border.GestureRecognizers.Add(tapGesture);

            // Add pointer gesture recognizer for press feedback
            var pointerGesture = new PointerGestureRecognizer();
            pointerGesture.PointerPressed += OnPointerPressed;
            pointerGesture.PointerReleased += OnPointerReleased;
            pointerGesture.PointerExited += OnPointerExited;
            // Both recognizers sit on the same Border, so a press animates and a completed tap
            // then executes the command.
            _Border.GestureRecognizers.Add(pointerGesture);
        }

        private async void OnPointerPressed(object sender, PointerEventArgs e)
        {
            // Dims to 0.6 opacity and shrinks to 0.98 scale over 100 ms, running both animations
            // together.
            await Task.WhenAll(_Border.FadeToAsync(0.6, 100), _Border.ScaleToAsync(0.98, 100));
        }

        private async void OnPointerReleased(object sender, PointerEventArgs e)
        {
            await Task.WhenAll(_Border.FadeToAsync(1, 100), _Border.ScaleToAsync(1, 100));
        }

        /// <summary>
        /// Restores the same state as release, so a pointer that leaves while still pressed does
        /// not leave the button dimmed.
        /// </summary>
        private async void OnPointerExited(object sender, PointerEventArgs e)
        {
            await Task.WhenAll(_Border.FadeToAsync(1, 100), _Border.ScaleToAsync(1, 100));
        }

        private void OnTapped(object sender, EventArgs e)
        {
            // A null Command makes the tap do nothing; CommandParameter is passed as is, null
            // included.
            Command?.Execute(CommandParameter);
        }

        private void UpdateImage()
        {
            _Image.Source = ImageSource;
            _Image.HeightRequest = ImageHeight;
            _Image.WidthRequest = ImageWidth;
            _Image.Aspect = ImageAspect;
            // Visibility follows the source alone; a null source hides the image, although its
            // star row still takes space.
            _Image.IsVisible = ImageSource != null;
        }

        private void UpdateLabel()
        {
            _Label.Text = Text;
            _Label.TextColor = TextColor;
            _Label.FontFamily = FontFamily;
            _Label.FontSize = FontSize;
            // Null or empty Text hides the label, but row 1 keeps its LabelRowHeight either way,
            // so the image area does not grow.
            _Label.IsVisible = !string.IsNullOrEmpty(Text);
        }

        /// <summary>
        /// Copies the outer view's background onto the inner border and leaves padding and margin to
        /// the outer view, but runs only when CornerRadius, BorderColor or BorderWidth change, so
        /// later changes to the background alone are not picked up.
        /// </summary>
        private void UpdateBorder()
        {
            // Update background color
            _Border.BackgroundColor = BackgroundColor;
            
            // Update stroke
            _Border.Stroke = BorderColor;
            // With the default transparent BorderColor the stroke takes the background colour, so
            // a nonzero BorderWidth such as 2 draws a band matching the fill rather than a visible
            // outline.
            if (BorderColor == Colors.Transparent)
            {
                _Border.Stroke = BackgroundColor;
            }
            _Border.StrokeThickness = BorderWidth;
            
            // A new RoundRectangle is built on every call, so each change in this group replaces
            // the shape with the current CornerRadius.
            _Border.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
            {
                CornerRadius = CornerRadius
            };
        }

        private void UpdateLayout()
        {
            // The constructor always creates two rows, so this guard only protects the index 1
            // access.
            if (_Layout.RowDefinitions.Count > 1)
            {
                _Layout.RowDefinitions[1].Height = new GridLength(LabelRowHeight);
            }
        }

        public System.Windows.Input.ICommand Command
        {
            get => (System.Windows.Input.ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public double ImageHeight
        {
            get => (double)GetValue(ImageHeightProperty);
            set => SetValue(ImageHeightProperty, value);
        }

        public double ImageWidth
        {
            get => (double)GetValue(ImageWidthProperty);
            set => SetValue(ImageWidthProperty, value);
        }

        public Aspect ImageAspect
        {
            get => (Aspect)GetValue(ImageAspectProperty);
            set => SetValue(ImageAspectProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        public double LabelRowHeight
        {
            get => (double)GetValue(LabelRowHeightProperty);
            set => SetValue(LabelRowHeightProperty, value);
        }
    }
}
