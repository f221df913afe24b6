/*
 * Builds the login dialog entirely in code. InitializeComponent fills a ResourceDictionary with
 * colours, sizes and named and implicit styles, assigns it to Resources, then builds a header with
 * the title and close button, a message label and a form with user, password, show-password
 * checkbox and validate button, all bound by property name. The constructor runs that build, then
 * passes the callback to the view model and makes it the binding context, which the string-path
 * bindings resolve against. The three static helpers build the themed values and visual states the
 * styles use.
 */
using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CarreBOLoginDialog : ContentPage
{
	/// <summary>
	/// Assigned in InitializeComponent, as its MemberNotNull attribute declares.
	/// </summary>
	private Label LabelTitle;

	public CarreBOLoginDialog(CarreBOLoginDialogModel viewModel, Action<bool?> callback)
	{
		InitializeComponent();
		// The view model calls this callback to return the login's result.
		viewModel.Callback = callback;
		BindingContext = viewModel;
		// As the hosted panel does, the view model loads once the dialog is built.
		viewModel.Loaded();
	}

	/// <summary>
	/// Builds the dialog in code; Resources is assigned before Content, so the implicit styles
	/// added here apply to every control created below. The message label shows only when Message
	/// is non-empty.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(LabelTitle))]
	private void InitializeComponent()
	{
		var opacityLight = new Color(0f, 0f, 0f, 0.53333336f);
		var opacityDark = new Color(0f, 0f, 0f, 0.6f);
		var stringNullOrEmptyToBoolConverter = new StringNullOrEmptyToBoolConverter();
		var inverseBoolConverter = new InverseBoolConverter();
		var defaultFontFamily = "OpenSansRegular";
		var fontSizeNormal = 14d;
		var gray300 = new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f);
		var gray600 = new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
		var gray900 = new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f);
		var white = Colors.White;
		var black = Colors.Black;
		var gray200 = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
		var gray500 = new Color(0.43137255f, 0.43137255f, 0.43137255f, 1f);
		var primary = new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
		var gray100 = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f);
		var gray400 = new Color(0.5686275f, 0.5686275f, 0.5686275f, 1f);
		var gray950 = new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f);
		var ripple = new Color(0f, 0f, 0f, 0.2509804f);
		var gray025 = new Color(0.972549f, 0.972549f, 0.972549f, 1f);
		var fontSizeLarge = 22d;
		var fontSizeMedium = 18d;
		var titleFontFamily = "NunitoRegular";
		var iconClose = "\ue5cd";

		var resourceDictionary = new ResourceDictionary();
		resourceDictionary["OpacityLight"] = opacityLight;
		resourceDictionary["OpacityDark"] = opacityDark;
		resourceDictionary["StringNullOrEmptyToBoolConverter"] = stringNullOrEmptyToBoolConverter;
		resourceDictionary["InverseBoolConverter"] = inverseBoolConverter;
		resourceDictionary["DefaultFontFamily"] = defaultFontFamily;
		resourceDictionary["FontSizeNormal"] = fontSizeNormal;
		resourceDictionary["Gray300"] = gray300;
		resourceDictionary["Gray600"] = gray600;
		resourceDictionary["Gray900"] = gray900;
		resourceDictionary["White"] = white;
		resourceDictionary["Black"] = black;
		resourceDictionary["Gray200"] = gray200;
		resourceDictionary["Gray500"] = gray500;
		resourceDictionary["Primary"] = primary;
		resourceDictionary["Gray100"] = gray100;
		resourceDictionary["Gray400"] = gray400;
		resourceDictionary["Gray950"] = gray950;
		resourceDictionary["Ripple"] = ripple;
		resourceDictionary["Gray025"] = gray025;
		resourceDictionary["FontSizeLarge"] = fontSizeLarge;
		resourceDictionary["FontSizeMedium"] = fontSizeMedium;
		resourceDictionary["TitleFontFamily"] = titleFontFamily;
		resourceDictionary["IconClose"] = iconClose;

		var formBorderStyle = new Style(typeof(Border))
		{
			Setters =
			{
				new Setter { Property = Border.StrokeProperty, Value = ThemedValue(gray200, gray200) },
				new Setter { Property = Border.StrokeShapeProperty, Value = new RoundRectangle { CornerRadius = new CornerRadius(8d) } },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
				new Setter { Property = Border.StrokeThicknessProperty, Value = 1d },
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemedValue(white, gray900) },
			}
		};
		resourceDictionary["FormBorderStyle"] = formBorderStyle;

		var headerGridStyle = new Style(typeof(Grid))
		{
			Setters =
			{
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemedValue(gray025, gray600) },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
				new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) },
			}
		};
		resourceDictionary["HeaderGridStyle"] = headerGridStyle;

		var labelDialogTitleStyle = new Style(typeof(Label))
		{
			Setters =
			{
				new Setter { Property = Label.FontFamilyProperty, Value = titleFontFamily },
				new Setter { Property = Label.FontSizeProperty, Value = (double)new OnIdiom<double> { Default = fontSizeLarge, Phone = fontSizeMedium, Tablet = fontSizeLarge } },
				new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
				new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
				new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
			}
		};
		resourceDictionary["LabelDialogTitleStyle"] = labelDialogTitleStyle;

		var closeIcon = new FontImageSource { FontFamily = "MaterialIcons", Glyph = iconClose, Size = 36d };
		closeIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);
		var headerCloseButtonStyle = new Style(typeof(Button))
		{
			BaseResourceKey = "HeaderButtonStyle",
			Setters =
			{
				new Setter { Property = Button.ImageSourceProperty, Value = closeIcon },
			}
		};
		resourceDictionary["HeaderCloseButtonStyle"] = headerCloseButtonStyle;

		var labelMessageStyle = new Style(typeof(Label))
		{
			Setters =
			{
				new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily },
				new Setter { Property = Label.FontSizeProperty, Value = fontSizeMedium },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 10d) },
				new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
				new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
			}
		};
		resourceDictionary["LabelMessageStyle"] = labelMessageStyle;

		var labelFieldStyle = new Style(typeof(Label))
		{
			Setters =
			{
				new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily },
				new Setter { Property = Label.FontSizeProperty, Value = (double)new OnIdiom<double> { Phone = fontSizeNormal, Default = fontSizeNormal } },
				new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
				new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.End },
				new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 0d) },
			}
		};
		resourceDictionary["LabelFieldStyle"] = labelFieldStyle;

		resourceDictionary.Add(new Style(typeof(Label))
		{
			Setters =
			{
				new Setter { Property = Label.TextColorProperty, Value = ThemedValue(gray900, white) },
				new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily },
				new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
				new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal },
				new Setter
				{
					Property = VisualStateManager.VisualStateGroupsProperty,
					Value = CommonStatesGroups(
						VisualStateWithSetters("Normal"),
						VisualStateWithSetters("Disabled",
							new Setter { Property = Label.TextColorProperty, Value = ThemedValue(gray300, gray600) }))
				},
			}
		});

		resourceDictionary.Add(new Style(typeof(Page))
		{
			ApplyToDerivedTypes = true,
			Setters =
			{
				new Setter { Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, Value = false },
				new Setter { Property = Page.PaddingProperty, Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding") },
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemedValue(white, black) },
			}
		});

		resourceDictionary.Add(new Style(typeof(Grid))
		{
			Setters =
			{
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
				new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) },
				new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
				new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
			}
		});

		resourceDictionary.Add(new Style(typeof(Border))
		{
			Setters =
			{
				new Setter { Property = Border.StrokeProperty, Value = ThemedValue(gray200, gray500) },
				new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
				new Setter { Property = Border.StrokeThicknessProperty, Value = 1d },
			}
		});

		resourceDictionary.Add(new Style(typeof(CheckBox))
		{
			Setters =
			{
				new Setter { Property = CheckBox.ColorProperty, Value = ThemedValue(primary, white) },
				new Setter
				{
					Property = VisualStateManager.VisualStateGroupsProperty,
					Value = CommonStatesGroups(
						VisualStateWithSetters("Normal"),
						VisualStateWithSetters("Disabled",
							new Setter { Property = CheckBox.ColorProperty, Value = ThemedValue(gray300, gray600) }))
				},
			}
		});

		resourceDictionary.Add(new Style(typeof(Button))
		{
			Setters =
			{
				new Setter { Property = Button.TextColorProperty, Value = ThemedValue(black, white) },
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemedValue(gray100, gray600) },
				new Setter { Property = Button.FontFamilyProperty, Value = defaultFontFamily },
				new Setter { Property = Button.FontSizeProperty, Value = fontSizeNormal },
				new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
				new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
				new Setter
				{
					Property = VisualStateManager.VisualStateGroupsProperty,
					Value = CommonStatesGroups(
						VisualStateWithSetters("Normal"),
						VisualStateWithSetters("Disabled",
							new Setter { Property = Button.TextColorProperty, Value = ThemedValue(gray400, gray200) },
							new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemedValue(gray200, gray600) }),
						VisualStateWithSetters("Pressed",
							new Setter { Property = Button.TextColorProperty, Value = ThemedValue(gray950, gray200) },
							new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemedValue(ripple, ripple) }))
				},
			}
		});

		resourceDictionary.Add(new Style(typeof(Entry))
		{
			Setters =
			{
				new Setter { Property = Entry.TextColorProperty, Value = ThemedValue(black, white) },
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
				new Setter { Property = Entry.FontFamilyProperty, Value = defaultFontFamily },
				new Setter { Property = Entry.FontSizeProperty, Value = fontSizeNormal },
				new Setter { Property = Entry.PlaceholderColorProperty, Value = ThemedValue(gray400, gray500) },
				new Setter
				{
					Property = VisualStateManager.VisualStateGroupsProperty,
					Value = CommonStatesGroups(
						VisualStateWithSetters("Normal"),
						VisualStateWithSetters("Disabled",
							new Setter { Property = Entry.TextColorProperty, Value = ThemedValue(gray300, gray600) }))
				},
			}
		});

		this.Resources = resourceDictionary;

		this.SetBinding(Page.TitleProperty, "Title");
		this.SetAppThemeColor(VisualElement.BackgroundColorProperty, opacityLight, opacityDark);
		Shell.SetNavBarIsVisible(this, false);

		var headerGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(new GridLength(48d, GridUnitType.Absolute)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(48d, GridUnitType.Absolute))),
			Style = headerGridStyle,
		};

		LabelTitle = new Label
		{
			FontAutoScalingEnabled = true,
			LineBreakMode = LineBreakMode.NoWrap,
			Style = labelDialogTitleStyle,
		};
		Grid.SetColumn(LabelTitle, 1);
		LabelTitle.SetBinding(Label.TextProperty, "Title");
		var titleTapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
		titleTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "DisplayViewModelNameCommand");
		LabelTitle.GestureRecognizers.Add(titleTapGesture);
		headerGrid.Children.Add(LabelTitle);

		var closeButton = new Button { Style = headerCloseButtonStyle };
		Grid.SetColumn(closeButton, 2);
		closeButton.SetBinding(Button.CommandProperty, "CancelCommand");
		headerGrid.Children.Add(closeButton);

		var labelMessage = new Label
		{
			LineBreakMode = LineBreakMode.WordWrap,
			Style = labelMessageStyle,
		};
		Grid.SetRow(labelMessage, 1);
		labelMessage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Message", converter: stringNullOrEmptyToBoolConverter));
		labelMessage.SetBinding(Label.TextProperty, "Message");

		var formLayout = new VerticalStackLayout
		{
			Padding = new Thickness(10d),
			Spacing = 10d,
		};
		Grid.SetRow(formLayout, 2);

		formLayout.Children.Add(new Label
		{
			LineBreakMode = LineBreakMode.WordWrap,
			Style = labelFieldStyle,
			Text = "Identifiants BO WEB",
		});

		var entryUser = new Entry
		{
			Keyboard = Keyboard.Email,
			Placeholder = AccountSettingsRes.Id,
		};
		entryUser.SetBinding(Entry.TextProperty, "WebApiUser");
		formLayout.Children.Add(entryUser);

		var entryPassword = new Entry
		{
			Placeholder = AccountSettingsRes.Password,
		};
		entryPassword.SetBinding(Entry.IsPasswordProperty, new Binding("IsPasswordClearText", converter: inverseBoolConverter));
		entryPassword.SetBinding(Entry.TextProperty, "WebApiPassword");
		formLayout.Children.Add(entryPassword);

		var showPasswordLayout = new HorizontalStackLayout
		{
			Margin = new Thickness(4d, 0d, 0d, 0d),
			HorizontalOptions = LayoutOptions.Start,
			Spacing = 10d,
			VerticalOptions = LayoutOptions.Center,
		};
		showPasswordLayout.Children.Add(new Label
		{
			Style = labelFieldStyle,
			Text = "Afficher le mot de passe",
			VerticalOptions = LayoutOptions.Center,
		});
		var showPasswordCheckBox = new CheckBox
		{
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center,
			WidthRequest = 40d,
		};
		showPasswordCheckBox.SetBinding(CheckBox.IsCheckedProperty, "IsPasswordClearText");
		showPasswordLayout.Children.Add(showPasswordCheckBox);
		formLayout.Children.Add(showPasswordLayout);

		var validButton = new Button { Text = AppRes.Valid };
		validButton.SetBinding(Button.CommandProperty, "ValidCommand");
		formLayout.Children.Add(validButton);

		var mainGrid = new Grid
		{
			RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(new GridLength(60d, GridUnitType.Absolute)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star)),
		};
		mainGrid.Children.Add(headerGrid);
		mainGrid.Children.Add(labelMessage);
		mainGrid.Children.Add(formLayout);

		var border = new Border
		{
			Margin = new Thickness(0d, 10d),
			HorizontalOptions = LayoutOptions.Fill,
			MaximumWidthRequest = 360d,
			Style = formBorderStyle,
			VerticalOptions = LayoutOptions.Center,
			Content = mainGrid,
		};

		this.Content = new ScrollView { Content = border };
	}

	/// <summary>
	/// Returns a binding that switches between light and dark values when the app theme changes.
	/// </summary>
	private static BindingBase ThemedValue(object light, object dark)
	{
		return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
	}

	/// <summary>
	/// With no setters the state is empty, as Normal is, so leaving another state restores the
	/// style's base values.
	/// </summary>
	private static VisualState VisualStateWithSetters(string name, params Setter[] setters)
	{
		var state = new VisualState { Name = name };
		foreach (var setter in setters)
			state.Setters.Add(setter);
		return state;
	}

	/// <summary>
	/// Wraps states in one "CommonStates" group, the group name the visual state manager uses for
	/// Normal, Disabled and Pressed.
	/// </summary>
	private static VisualStateGroupList CommonStatesGroups(params VisualState[] states)
	{
		var group = new VisualStateGroup { Name = "CommonStates" };
		foreach (var state in states)
			group.States.Add(state);
		return new VisualStateGroupList { group };
	}
}
