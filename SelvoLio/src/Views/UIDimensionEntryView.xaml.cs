/*
 * Builds this control's styles and layout in code, binding its labels to the control itself and
 * wiring the slider and buttons to handlers.
 */
#nullable disable
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
	public partial class UIDimensionEntryView : ContentView
	{
		private UIDimensionEntryView Self;
		private Slider PART_Slider;

		[MemberNotNull(nameof(Self))]
		[MemberNotNull(nameof(PART_Slider))]
		private void InitializeComponent()
		{
			const string iconClose = "\uE5CD";
			const string defaultFontFamily = "OpenSansRegular";
			const double fontSizeNormal = 14d;
			const double fontSizeSmall = 12d;

			var gray300 = new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f);
			var gray600 = new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
			var gray900 = new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f);
			var white = Colors.White;
			var black = Colors.Black;
			var gray100 = new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f);
			var gray200 = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
			var gray400 = new Color(0.5686275f, 0.5686275f, 0.5686275f, 1f);
			var gray950 = new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f);
			var ripple = new Color(0f, 0f, 0f, 0.2509804f);
			var primary = new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);

			static global::Microsoft.Maui.Controls.BindingBase Theme(object light, object dark) => AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
			static Setter Set(BindableProperty property, object value) => new Setter { Property = property, Value = value };

			var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("Self", this);
			if (StyleId == null)
				StyleId = "Self";

			var slider = new Slider();
			nameScope.RegisterName("PART_Slider", slider);
			if (slider.StyleId == null)
				slider.StyleId = "PART_Slider";

			Self = this;
			PART_Slider = slider;

			var resources = new ResourceDictionary();
			Resources = resources;
			resources["IconClose"] = iconClose;
			resources["DefaultFontFamily"] = defaultFontFamily;
			resources["FontSizeNormal"] = fontSizeNormal;
			resources["Gray300"] = gray300;
			resources["Gray600"] = gray600;
			resources["Gray900"] = gray900;
			resources["White"] = white;
			resources["Black"] = black;
			resources["Gray100"] = gray100;
			resources["Gray200"] = gray200;
			resources["Gray400"] = gray400;
			resources["Gray950"] = gray950;
			resources["Ripple"] = ripple;
			resources["Primary"] = primary;
			resources["FontSizeSmall"] = fontSizeSmall;

			var labelFieldStyle = new Style(typeof(Label));
			labelFieldStyle.Setters.Add(Set(Label.FontFamilyProperty, defaultFontFamily));
			labelFieldStyle.Setters.Add(Set(Label.FontSizeProperty, (double)new OnIdiom<double> { Phone = fontSizeNormal, Default = fontSizeNormal }));
			labelFieldStyle.Setters.Add(Set(Label.HorizontalTextAlignmentProperty, TextAlignment.Start));
			labelFieldStyle.Setters.Add(Set(View.VerticalOptionsProperty, LayoutOptions.End));
			labelFieldStyle.Setters.Add(Set(View.HorizontalOptionsProperty, LayoutOptions.Start));
			labelFieldStyle.Setters.Add(Set(View.MarginProperty, new Thickness(0, 0, 0, 0)));
			resources["LabelFieldStyle"] = labelFieldStyle;

			var transparentImageButton = new Style(typeof(ImageButton));
			transparentImageButton.Setters.Add(Set(VisualElement.BackgroundColorProperty, Colors.Transparent));
			transparentImageButton.Setters.Add(Set(ImageButton.CornerRadiusProperty, 8));
			transparentImageButton.Setters.Add(Set(ImageButton.BorderWidthProperty, 0d));
			transparentImageButton.Setters.Add(Set(ImageButton.PaddingProperty, new Thickness(0)));
			transparentImageButton.Setters.Add(Set(View.MarginProperty, new Thickness(0)));
			var transparentStates = new VisualStateGroup { Name = "CommonStates" };
			transparentStates.States.Add(new VisualState { Name = "Normal" });
			var transparentDisabled = new VisualState { Name = "Disabled" };
			transparentDisabled.Setters.Add(Set(VisualElement.BackgroundColorProperty, Theme(gray200, gray600)));
			transparentStates.States.Add(transparentDisabled);
			var transparentPressed = new VisualState { Name = "Pressed" };
			transparentPressed.Setters.Add(Set(VisualElement.BackgroundColorProperty, Theme(ripple, ripple)));
			transparentStates.States.Add(transparentPressed);
			var transparentGroups = new VisualStateGroupList { transparentStates };
			transparentImageButton.Setters.Add(Set(VisualStateManager.VisualStateGroupsProperty, transparentGroups));
			resources["TransparentImageButton"] = transparentImageButton;

			var labelSmallFieldStyle = new Style(typeof(Label)) { BasedOn = labelFieldStyle };
			labelSmallFieldStyle.Setters.Add(Set(Label.FontSizeProperty, fontSizeSmall));
			resources["LabelSmallFieldStyle"] = labelSmallFieldStyle;

			var labelStyle = new Style(typeof(Label));
			labelStyle.Setters.Add(Set(Label.TextColorProperty, Theme(gray900, white)));
			labelStyle.Setters.Add(Set(Label.FontFamilyProperty, defaultFontFamily));
			labelStyle.Setters.Add(Set(Label.PaddingProperty, new Thickness(0)));
			labelStyle.Setters.Add(Set(View.MarginProperty, new Thickness(0)));
			labelStyle.Setters.Add(Set(Label.FontSizeProperty, fontSizeNormal));
			var labelStates = new VisualStateGroup { Name = "CommonStates" };
			labelStates.States.Add(new VisualState { Name = "Normal" });
			var labelDisabled = new VisualState { Name = "Disabled" };
			labelDisabled.Setters.Add(Set(Label.TextColorProperty, Theme(gray300, gray600)));
			labelStates.States.Add(labelDisabled);
			labelStyle.Setters.Add(Set(VisualStateManager.VisualStateGroupsProperty, new VisualStateGroupList { labelStates }));
			resources.Add(labelStyle);

			var gridStyle = new Style(typeof(Grid));
			gridStyle.Setters.Add(Set(View.MarginProperty, new Thickness(0)));
			gridStyle.Setters.Add(Set(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(0)));
			gridStyle.Setters.Add(Set(Grid.ColumnSpacingProperty, 0d));
			gridStyle.Setters.Add(Set(Grid.RowSpacingProperty, 0d));
			resources.Add(gridStyle);

			var buttonStyle = new Style(typeof(Button));
			buttonStyle.Setters.Add(Set(Button.TextColorProperty, Theme(black, white)));
			buttonStyle.Setters.Add(Set(VisualElement.BackgroundColorProperty, Theme(gray100, gray600)));
			buttonStyle.Setters.Add(Set(Button.FontFamilyProperty, defaultFontFamily));
			buttonStyle.Setters.Add(Set(Button.FontSizeProperty, fontSizeNormal));
			buttonStyle.Setters.Add(Set(Button.CornerRadiusProperty, 8));
			buttonStyle.Setters.Add(Set(Button.PaddingProperty, new Thickness(10)));
			buttonStyle.Setters.Add(Set(View.MarginProperty, new Thickness(0)));
			var buttonStates = new VisualStateGroup { Name = "CommonStates" };
			buttonStates.States.Add(new VisualState { Name = "Normal" });
			var buttonDisabled = new VisualState { Name = "Disabled" };
			buttonDisabled.Setters.Add(Set(Button.TextColorProperty, Theme(gray400, gray200)));
			buttonDisabled.Setters.Add(Set(VisualElement.BackgroundColorProperty, Theme(gray200, gray600)));
			buttonStates.States.Add(buttonDisabled);
			var buttonPressed = new VisualState { Name = "Pressed" };
			buttonPressed.Setters.Add(Set(Button.TextColorProperty, Theme(gray950, gray200)));
			buttonPressed.Setters.Add(Set(VisualElement.BackgroundColorProperty, Theme(ripple, ripple)));
			buttonStates.States.Add(buttonPressed);
			buttonStyle.Setters.Add(Set(VisualStateManager.VisualStateGroupsProperty, new VisualStateGroupList { buttonStates }));
			resources.Add(buttonStyle);

			var sliderStyle = new Style(typeof(Slider));
			sliderStyle.Setters.Add(Set(Slider.MinimumTrackColorProperty, Theme(primary, white)));
			sliderStyle.Setters.Add(Set(Slider.MaximumTrackColorProperty, Theme(gray200, gray600)));
			sliderStyle.Setters.Add(Set(Slider.ThumbColorProperty, Theme(primary, white)));
			var sliderStates = new VisualStateGroup { Name = "CommonStates" };
			sliderStates.States.Add(new VisualState { Name = "Normal" });
			var sliderDisabled = new VisualState { Name = "Disabled" };
			sliderDisabled.Setters.Add(Set(Slider.MinimumTrackColorProperty, Theme(gray300, gray600)));
			sliderDisabled.Setters.Add(Set(Slider.MaximumTrackColorProperty, Theme(gray300, gray600)));
			sliderDisabled.Setters.Add(Set(Slider.ThumbColorProperty, Theme(gray300, gray600)));
			sliderStates.States.Add(sliderDisabled);
			sliderStyle.Setters.Add(Set(VisualStateManager.VisualStateGroupsProperty, new VisualStateGroupList { sliderStates }));
			resources.Add(sliderStyle);

			var imageButtonStyle = new Style(typeof(ImageButton));
			imageButtonStyle.Setters.Add(Set(VisualElement.BackgroundColorProperty, Theme(gray100, gray600)));
			imageButtonStyle.Setters.Add(Set(ImageButton.CornerRadiusProperty, 8));
			imageButtonStyle.Setters.Add(Set(ImageButton.PaddingProperty, new Thickness(10)));
			imageButtonStyle.Setters.Add(Set(View.MarginProperty, new Thickness(0)));
			var imageButtonStates = new VisualStateGroup { Name = "CommonStates" };
			imageButtonStates.States.Add(new VisualState { Name = "Normal" });
			var imageButtonDisabled = new VisualState { Name = "Disabled" };
			imageButtonDisabled.Setters.Add(Set(VisualElement.BackgroundColorProperty, Theme(gray200, gray600)));
			imageButtonStates.States.Add(imageButtonDisabled);
			var imageButtonPressed = new VisualState { Name = "Pressed" };
			imageButtonPressed.Setters.Add(Set(VisualElement.BackgroundColorProperty, Theme(ripple, ripple)));
			imageButtonStates.States.Add(imageButtonPressed);
			imageButtonStyle.Setters.Add(Set(VisualStateManager.VisualStateGroupsProperty, new VisualStateGroupList { imageButtonStates }));
			resources.Add(imageButtonStyle);

			var rootGrid = new Grid
			{
				BindingContext = this,
				RowSpacing = 2d,
				ColumnDefinitions =
				{
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Auto),
					new ColumnDefinition(GridLength.Auto)
				},
				RowDefinitions =
				{
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto),
					new RowDefinition(GridLength.Auto)
				}
			};

			var captionLabel = new Label { VerticalOptions = LayoutOptions.Center };
			captionLabel.SetBinding(Label.TextProperty, new Binding(nameof(LabelText)));
			rootGrid.Children.Add(captionLabel);

			var valueLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				HorizontalTextAlignment = TextAlignment.End,
				MinimumWidthRequest = 64d,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(valueLabel, 1);
			valueLabel.SetBinding(Label.TextProperty, new Binding(nameof(ValueText)));
			valueLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(ValueTextColor)));
			rootGrid.Children.Add(valueLabel);

			var clearIcon = new FontImageSource
			{
				FontFamily = "MaterialIcons",
				Glyph = iconClose,
				Size = 22d
			};
			clearIcon.SetBinding(FontImageSource.ColorProperty, Theme(Colors.Gray, Colors.LightGray));

			var autoButton = new ImageButton
			{
				HeightRequest = 34d,
				Margin = new Thickness(4, 0, 0, 0),
				Style = transparentImageButton,
				WidthRequest = 34d,
				Source = clearIcon
			};
			Grid.SetColumn(autoButton, 2);
			autoButton.Clicked += OnAutoClicked;
			autoButton.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(HasValue)));
			rootGrid.Children.Add(autoButton);

			var hintLabel = new Label { Style = labelSmallFieldStyle };
			Grid.SetRow(hintLabel, 1);
			Grid.SetColumnSpan(hintLabel, 3);
			hintLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(HasHint)));
			hintLabel.SetBinding(Label.TextProperty, new Binding(nameof(HintText)));
			rootGrid.Children.Add(hintLabel);

			var sliderGrid = new Grid
			{
				ColumnSpacing = 6d,
				ColumnDefinitions =
				{
					new ColumnDefinition(new GridLength(46, GridUnitType.Absolute)),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(new GridLength(46, GridUnitType.Absolute))
				}
			};
			Grid.SetRow(sliderGrid, 2);
			Grid.SetColumnSpan(sliderGrid, 3);

			var decrementButton = new Button
			{
				FontSize = 22d,
				HeightRequest = 42d,
				Padding = new Thickness(0),
				Text = "−"
			};
			decrementButton.Clicked += OnDecrementClicked;
			sliderGrid.Children.Add(decrementButton);

			Grid.SetColumn(slider, 1);
			slider.ValueChanged += OnSliderValueChanged;
			slider.VerticalOptions = LayoutOptions.Center;
			sliderGrid.Children.Add(slider);

			var incrementButton = new Button
			{
				FontSize = 22d,
				HeightRequest = 42d,
				Padding = new Thickness(0),
				Text = "+"
			};
			Grid.SetColumn(incrementButton, 2);
			incrementButton.Clicked += OnIncrementClicked;
			sliderGrid.Children.Add(incrementButton);

			rootGrid.Children.Add(sliderGrid);
			Content = rootGrid;
		}
	}
}
