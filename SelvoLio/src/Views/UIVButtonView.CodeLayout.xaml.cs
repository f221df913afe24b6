/*
 * Builds the button's layout in code, binding its parts to the view's own configuration
 * properties.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

/// <summary>
/// Displays a configurable button: a border holding an image or an icon glyph above an optional text.
/// </summary>
public partial class UIVButtonView : ContentView
{
    /// <summary>
    /// The border's BindingContext is this, so nested bindings, including the tap command, read the
    /// view's own properties.
    /// </summary>
    private void InitializeComponent()
    {
        // Converters
        var stringToThicknessConverter = new StringToThicknessConverter();
        var stringToColorConverter = new StringToColorConverter();
        var stringToCornerRadiusConverter = new StringToCornerRadiusConverter();
        var stringNullOrEmptyToRowSpanConverter = new StringNullOrEmptyToRowSpanConverter();
        var stretchModeToAspectConverter = new EStretchModeToAspectConverter();
        var objectToBoolConverter = new ObjectToBoolConverter();
        var blobCodeToImageSourceConverter = new BlobCodeToImageSourceConverter();
        var fontAttributesConverter = new FontAttributesConverter();
        var horizontalAlignmentConverter = new EHorizontalAlignmentToTextAlignmentConverter();
        var stringNullOrEmptyToBoolConverter = new StringNullOrEmptyToBoolConverter();
        var verticalAlignmentConverter = new EVerticalAlignmentToTextAlignmentConverter();

        // Values
        const string defaultFontFamily = "OpenSansRegular";
        const double fontSizeNormal = 14d;
        var gray300 = Color.FromArgb("#ACACAC");
        var gray600 = Color.FromArgb("#404040");
        var gray900 = Color.FromArgb("#212121");
        var white = Colors.White;
        var gray200 = Color.FromArgb("#C8C8C8");
        var gray500 = Color.FromArgb("#6E6E6E");

        // Implicit styles
        var labelStyle = new Style(typeof(Label));
        labelStyle.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray900, Dark = white })
        });
        labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily });
        labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) });
        labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray300, Dark = gray600 })
        });
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(new VisualState { Name = "Normal" });
        commonStates.States.Add(disabledState);
        labelStyle.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = new VisualStateGroupList { commonStates }
        });

        var gridStyle = new Style(typeof(Grid));
        gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
        gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });

        var borderStyle = new Style(typeof(Border));
        borderStyle.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray200, Dark = gray500 })
        });
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() });
        borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

        // Resources
        var resourceDictionary = new ResourceDictionary
        {
            { "StringToThicknessConverter", stringToThicknessConverter },
            { "StringToColorConverter", stringToColorConverter },
            { "StringToCornerRadiusConverter", stringToCornerRadiusConverter },
            { "StringNullOrEmptyToRowSpanConverter", stringNullOrEmptyToRowSpanConverter },
            { "EStretchModeToAspectConverter", stretchModeToAspectConverter },
            { "ObjectToBoolConverter", objectToBoolConverter },
            { "BlobCodeToImageSourceConverter", blobCodeToImageSourceConverter },
            { "FontAttributesConverter", fontAttributesConverter },
            { "EHorizontalAlignmentToTextAlignmentConverter", horizontalAlignmentConverter },
            { "StringNullOrEmptyToBoolConverter", stringNullOrEmptyToBoolConverter },
            { "EVerticalAlignmentToTextAlignmentConverter", verticalAlignmentConverter },
            { "DefaultFontFamily", defaultFontFamily },
            { "FontSizeNormal", fontSizeNormal },
            { "Gray300", gray300 },
            { "Gray600", gray600 },
            { "Gray900", gray900 },
            { "White", white },
            { "Gray200", gray200 },
            { "Gray500", gray500 }
        };
        resourceDictionary.Add(labelStyle);
        resourceDictionary.Add(gridStyle);
        resourceDictionary.Add(borderStyle);
        Resources = resourceDictionary;

        // Border
        var border = new Border();
        border.SetBinding(View.MarginProperty, new Binding("ButtonConfig.Border.Margin", converter: stringToThicknessConverter));
        border.BindingContext = this;
        border.SetBinding(VisualElement.HeightRequestProperty, new Binding("ButtonConfig.Border.HeightOrDefault"));
        border.SetBinding(Border.StrokeProperty, new Binding("ButtonConfig.Border.BorderColor", converter: stringToColorConverter));
        border.SetBinding(Border.StrokeThicknessProperty, new Binding("ButtonConfig.Border.BorderWidthOrDefault"));
        border.SetBinding(View.HorizontalOptionsProperty, new Binding("ButtonHorizontalOptions"));
        border.SetBinding(View.VerticalOptionsProperty, new Binding("ButtonVerticalOptions"));
        border.SetBinding(VisualElement.WidthRequestProperty, new Binding("ButtonConfig.Border.WidthOrDefault"));

        var roundRectangle = new Microsoft.Maui.Controls.Shapes.RoundRectangle();
        roundRectangle.SetBinding(Microsoft.Maui.Controls.Shapes.RoundRectangle.CornerRadiusProperty, new Binding("ButtonConfig.Border.CornerRadius", converter: stringToCornerRadiusConverter));
        border.StrokeShape = roundRectangle;

        border.Behaviors.Add(new PressTouchBehavior());

        var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Command"));
        tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CommandParameter"));
        border.GestureRecognizers.Add(tapGestureRecognizer);

        // Content grid
        var grid = new Grid
        {
            VerticalOptions = LayoutOptions.Fill,
            RowDefinitions =
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Star }
            }
        };

        var forcedButtonImage = new Image
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        forcedButtonImage.SetBinding(Grid.RowSpanProperty, new Binding("Text", converter: stringNullOrEmptyToRowSpanConverter));
        forcedButtonImage.SetBinding(Image.AspectProperty, new Binding("ButtonConfig.Image.StretchMode", converter: stretchModeToAspectConverter));
        forcedButtonImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("ButtonConfig.Image.HeightOrDefault"));
        forcedButtonImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("ForcedImageSource", converter: objectToBoolConverter));
        forcedButtonImage.SetBinding(Image.SourceProperty, new Binding("ForcedImageSource"));
        forcedButtonImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("ButtonConfig.Image.WidthOrDefault"));
        grid.Children.Add(forcedButtonImage);

        var buttonImage = new Image
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        buttonImage.SetBinding(Grid.RowSpanProperty, new Binding("Text", converter: stringNullOrEmptyToRowSpanConverter));
        buttonImage.SetBinding(Image.AspectProperty, new Binding("ButtonConfig.Image.StretchMode", converter: stretchModeToAspectConverter));
        buttonImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("ButtonConfig.Image.HeightOrDefault"));
        buttonImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsButtonImageVisible"));
        buttonImage.SetBinding(Image.SourceProperty, new Binding("ButtonConfig.Image.ActualSource", converter: blobCodeToImageSourceConverter));
        buttonImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("ButtonConfig.Image.WidthOrDefault"));
        grid.Children.Add(buttonImage);

        var glyphLabel = new Label
        {
            FontFamily = "MaterialIcons",
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        Grid.SetRowSpan(glyphLabel, 2);
        glyphLabel.SetBinding(Label.FontSizeProperty, new Binding("ImageButtonConfig.Size"));
        glyphLabel.SetBinding(VisualElement.HeightRequestProperty, new Binding("ImageButtonConfig.Size"));
        glyphLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ImageButtonConfig", converter: objectToBoolConverter));
        glyphLabel.SetBinding(Label.TextProperty, new Binding("ImageButtonConfig.Glyph"));
        glyphLabel.SetBinding(Label.TextColorProperty, new Binding("ImageButtonConfig.Color", converter: stringToColorConverter));
        glyphLabel.SetBinding(VisualElement.WidthRequestProperty, new Binding("ImageButtonConfig.Size"));
        grid.Children.Add(glyphLabel);

        var textLabel = new Label
        {
            VerticalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(textLabel, 1);
        textLabel.SetBinding(View.MarginProperty, new Binding("ButtonConfig.Text.Margin", converter: stringToThicknessConverter));
        textLabel.SetBinding(Label.FontAttributesProperty, new Binding("ButtonConfig.Text.FontAttributes", converter: fontAttributesConverter));
        textLabel.SetBinding(Label.FontFamilyProperty, new Binding("ButtonConfig.Text.FontFamily"));
        textLabel.SetBinding(Label.FontSizeProperty, new Binding("ButtonConfig.Text.FontSizeOrDefault"));
        textLabel.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding("ButtonConfig.Text.HorizontalAlignmentOrDefault", converter: horizontalAlignmentConverter));
        textLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text", converter: stringNullOrEmptyToBoolConverter));
        textLabel.SetBinding(Label.LineBreakModeProperty, new Binding("LineBreakMode"));
        textLabel.SetBinding(Label.MaxLinesProperty, new Binding("MaxLines"));
        textLabel.SetBinding(Label.TextProperty, new Binding("Text"));
        textLabel.SetBinding(Label.TextColorProperty, new Binding("ButtonConfig.Text.ForeColor", converter: stringToColorConverter));
        textLabel.SetBinding(Label.VerticalTextAlignmentProperty, new Binding("ButtonConfig.Text.VerticalAlignmentOrDefault", converter: verticalAlignmentConverter));
        grid.Children.Add(textLabel);

        border.Content = grid;

        // Names
        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("Self", this);
        nameScope.RegisterName("ForcedButtonImage", forcedButtonImage);
        nameScope.RegisterName("ButtonImage", buttonImage);

        Self = this;
        ForcedButtonImage = forcedButtonImage;
        ButtonImage = buttonImage;

        Content = border;
    }
}
