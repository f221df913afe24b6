/*
 * Builds this numeric field in code: themed styles and resources, plus a grid that binds to this
 * view and overlays a numeric entry, a floating label, and reset and keyboard buttons.
 */
using SelvoLio.Behaviors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UINumericEntryView : ContentView
{
    /// <summary>
    /// Registers this view as "Self" in its name scope, assigns Self, and sets StyleId only when it
    /// is null.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.MemberNotNull("Self")]
    private void InitializeComponent()
    {
        var iconClose = "\uE5CD";
        var iconKeyboard = "\uE312";
        var defaultFontFamily = "OpenSansRegular";
        var fontSizeNormal = 14d;
        var gray300 = Color.FromArgb("#ACACAC");
        var gray600 = Color.FromArgb("#404040");
        var gray900 = Color.FromArgb("#212121");
        var white = Colors.White;
        var gray100 = Color.FromArgb("#E1E1E1");
        var gray200 = Color.FromArgb("#C8C8C8");
        var ripple = Color.FromArgb("#40000000");
        var black = Colors.Black;
        var gray400 = Color.FromArgb("#919191");
        var gray500 = Color.FromArgb("#6E6E6E");
        var fontSizeMedium = 18d;

        global::Microsoft.Maui.Controls.BindingBase Themed(object light, object dark) => AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });

        VisualStateGroupList CommonStates(BindableProperty property, object disabledValue, object pressedValue)
        {
            var group = new VisualStateGroup { Name = "CommonStates" };
            group.States.Add(new VisualState { Name = "Normal" });
            group.States.Add(new VisualState { Name = "Disabled", Setters = { new Setter { Property = property, Value = disabledValue } } });
            if (pressedValue != null)
                group.States.Add(new VisualState { Name = "Pressed", Setters = { new Setter { Property = property, Value = pressedValue } } });
            return new VisualStateGroupList { group };
        }

        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("Self", this);
        if (StyleId == null)
            StyleId = "Self";
        Self = this;

        var entryFieldStyle = new Style(typeof(Entry))
        {
            Setters =
            {
                new Setter { Property = Entry.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Entry.FontSizeProperty, Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeNormal : fontSizeMedium },
                new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) },
            }
        };

        var labelFieldStyle = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal },
                new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.End },
                new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) },
            }
        };

        var transparentImageButton = new Style(typeof(ImageButton))
        {
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 },
                new Setter { Property = ImageButton.BorderWidthProperty, Value = 0d },
                new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = CommonStates(VisualElement.BackgroundColorProperty, Themed(gray200, gray600), Themed(ripple, ripple))
                },
            }
        };

        var labelStyle = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = Themed(gray900, white) },
                new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = CommonStates(Label.TextColorProperty, Themed(gray300, gray600), null)
                },
            }
        };

        var gridStyle = new Style(typeof(Grid))
        {
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
                new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
            }
        };

        var imageButtonStyle = new Style(typeof(ImageButton))
        {
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(gray100, gray600) },
                new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 },
                new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(10) },
                new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = CommonStates(VisualElement.BackgroundColorProperty, Themed(gray200, gray600), Themed(ripple, ripple))
                },
            }
        };

        var entryStyle = new Style(typeof(Entry))
        {
            Setters =
            {
                new Setter { Property = Entry.TextColorProperty, Value = Themed(black, white) },
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                new Setter { Property = Entry.FontFamilyProperty, Value = defaultFontFamily },
                new Setter { Property = Entry.FontSizeProperty, Value = fontSizeNormal },
                new Setter { Property = Entry.PlaceholderColorProperty, Value = Themed(gray400, gray500) },
                new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = CommonStates(Entry.TextColorProperty, Themed(gray300, gray600), null)
                },
            }
        };

        var resources = new ResourceDictionary();
        resources.Add("IconClose", iconClose);
        resources.Add("IconKeyboard", iconKeyboard);
        resources.Add("DefaultFontFamily", defaultFontFamily);
        resources.Add("FontSizeNormal", fontSizeNormal);
        resources.Add("Gray300", gray300);
        resources.Add("Gray600", gray600);
        resources.Add("Gray900", gray900);
        resources.Add("White", white);
        resources.Add("Gray100", gray100);
        resources.Add("Gray200", gray200);
        resources.Add("Ripple", ripple);
        resources.Add("Black", black);
        resources.Add("Gray400", gray400);
        resources.Add("Gray500", gray500);
        resources.Add("FontSizeMedium", fontSizeMedium);
        resources.Add("EntryFieldStyle", entryFieldStyle);
        resources.Add("LabelFieldStyle", labelFieldStyle);
        resources.Add("TransparentImageButton", transparentImageButton);
        resources.Add(labelStyle);
        resources.Add(gridStyle);
        resources.Add(imageButtonStyle);
        resources.Add(entryStyle);
        Resources = resources;

        var grid = new Grid { BindingContext = this };

        var entry = new Entry
        {
            Keyboard = Keyboard.Numeric,
            Margin = DeviceInfo.Platform == DevicePlatform.Android ? new Thickness(0, 12, 0, 0) : new Thickness(0),
        };
        entry.SetBinding(VisualElement.HeightRequestProperty, new Binding("HeightRequest"));
        entry.SetBinding(Entry.FontAttributesProperty, new Binding("FontAttributes"));
        entry.Style = entryFieldStyle;
        entry.SetBinding(Entry.PlaceholderProperty, new Binding("LabelText"));
        entry.SetBinding(Entry.TextProperty, new Binding("Text", BindingMode.TwoWay));
        entry.SetBinding(Entry.IsPasswordProperty, new Binding("IsPassword"));
        entry.SetBinding(InputView.IsReadOnlyProperty, new Binding("IsReadOnly"));
        entry.SetBinding(Entry.FontSizeProperty, new Binding("EntryFontSize"));
        entry.VerticalOptions = LayoutOptions.Fill;
        var numericValidation = new NumericValidationBehavior();
        numericValidation.SetValue(NumericValidationBehavior.AllowDecimalProperty, false);
        numericValidation.SetValue(NumericValidationBehavior.AllowNegativeProperty, false);
        entry.Behaviors.Add(numericValidation);
        grid.Children.Add(entry);

        var floatingLabel = new Label();
        floatingLabel.SetBinding(Label.TextProperty, new Binding("LabelText"));
        floatingLabel.SetBinding(Label.FontSizeProperty, new Binding("LabelFontSize"));
        floatingLabel.SetBinding(Label.FontAttributesProperty, new Binding("FontAttributes"));
        floatingLabel.Margin = new Thickness(8, 2, 0, 0);
        floatingLabel.VerticalOptions = LayoutOptions.Start;
        floatingLabel.HorizontalOptions = LayoutOptions.Start;
        floatingLabel.InputTransparent = true;
        floatingLabel.Style = labelFieldStyle;
        floatingLabel.SetBinding(Label.TextColorProperty, Themed(Colors.Gray, Colors.LightGray));
        floatingLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShouldShowFloatingLabel"));
        grid.Children.Add(floatingLabel);

        var buttons = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Fill,
        };

        var resetButton = new ImageButton
        {
            Margin = new Thickness(2),
            VerticalOptions = LayoutOptions.Fill,
            Style = transparentImageButton,
        };
        resetButton.SetBinding(ImageButton.CommandProperty, new Binding("ResetCommand"));
        resetButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("ResetCommandParameter"));
        resetButton.WidthRequest = 40d;
        resetButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShouldShowResetButton"));
        var closeIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = iconClose,
            Size = 28d,
        };
        closeIcon.SetBinding(FontImageSource.ColorProperty, Themed(Colors.Gray, Colors.LightGray));
        resetButton.Source = closeIcon;
        buttons.Children.Add(resetButton);

        var keyboardButton = new ImageButton
        {
            Margin = new Thickness(2),
            VerticalOptions = LayoutOptions.Fill,
            Style = transparentImageButton,
        };
        keyboardButton.SetBinding(ImageButton.CommandProperty, new Binding("KeyboardCommand"));
        keyboardButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("KeyboardCommandParameter"));
        keyboardButton.WidthRequest = 40d;
        keyboardButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShouldShowKeyboardButton"));
        var keyboardIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = iconKeyboard,
            Size = 28d,
        };
        keyboardIcon.SetBinding(FontImageSource.ColorProperty, Themed(Colors.Gray, Colors.LightGray));
        keyboardButton.Source = keyboardIcon;
        buttons.Children.Add(keyboardButton);

        grid.Children.Add(buttons);

        Content = grid;
    }
}
