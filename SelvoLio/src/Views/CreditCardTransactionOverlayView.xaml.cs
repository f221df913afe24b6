/*
 * Builds a card-payment overlay in code, binding its colors, status, trace list and buttons to a
 * view model.
 */
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CreditCardTransactionOverlayView : ContentView
{
	/// <summary>
	/// Palette bindings are OneTime, so later changes to ColorPalette properties never reach the
	/// screen.
	/// </summary>
	private void InitializeComponent()
	{
		static global::Microsoft.Maui.Controls.BindingBase Themed(Color light, Color dark) => AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });

		var resourceDictionary = new ResourceDictionary();
		Resources = resourceDictionary;

		const string iconClose = "\uE5CD";
		const double fontSizeMedium = 18d;
		const double fontSizeLarge = 22d;
		const string defaultFontFamily = "OpenSansRegular";
		const double fontSizeNormal = 14d;
		const string titleFontFamily = "NunitoRegular";

		var amountConverter = new AmountConverter();
		var stringToBrushConverter = new StringToBrushConverter();
		var stringNullOrEmptyToBoolConverter = new StringNullOrEmptyToBoolConverter();

		Color gray300 = Color.FromArgb("#ACACAC");
		Color gray600 = Color.FromArgb("#404040");
		Color gray900 = Color.FromArgb("#212121");
		Color white = Colors.White;
		Color gray200 = Color.FromArgb("#C8C8C8");
		Color gray500 = Color.FromArgb("#6E6E6E");
		Color black = Colors.Black;
		Color gray100 = Color.FromArgb("#E1E1E1");
		Color gray400 = Color.FromArgb("#919191");
		Color gray950 = Color.FromArgb("#141414");
		Color ripple = Color.FromArgb("#40000000");
		Color primary = Color.FromArgb("#404040");

		resourceDictionary.Add("AmountConverter", amountConverter);
		resourceDictionary.Add("StringToBrushConverter", stringToBrushConverter);
		resourceDictionary.Add("IconClose", iconClose);
		resourceDictionary.Add("FontSizeMedium", fontSizeMedium);
		resourceDictionary.Add("FontSizeLarge", fontSizeLarge);
		resourceDictionary.Add("StringNullOrEmptyToBoolConverter", stringNullOrEmptyToBoolConverter);
		resourceDictionary.Add("DefaultFontFamily", defaultFontFamily);
		resourceDictionary.Add("FontSizeNormal", fontSizeNormal);
		resourceDictionary.Add("Gray300", gray300);
		resourceDictionary.Add("Gray600", gray600);
		resourceDictionary.Add("Gray900", gray900);
		resourceDictionary.Add("White", white);
		resourceDictionary.Add("Gray200", gray200);
		resourceDictionary.Add("Gray500", gray500);
		resourceDictionary.Add("Black", black);
		resourceDictionary.Add("Gray100", gray100);
		resourceDictionary.Add("Gray400", gray400);
		resourceDictionary.Add("Gray950", gray950);
		resourceDictionary.Add("Ripple", ripple);
		resourceDictionary.Add("Primary", primary);
		resourceDictionary.Add("TitleFontFamily", titleFontFamily);

		var labelDialogTitleStyle = new Style(typeof(Label))
		{
			Setters =
			{
				new Setter { Property = Label.FontFamilyProperty, Value = titleFontFamily },
				new Setter { Property = Label.FontSizeProperty, Value = (double)new OnIdiom<double> { Default = fontSizeLarge, Phone = fontSizeMedium, Tablet = fontSizeLarge } },
				new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
				new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
				new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
			}
		};
		resourceDictionary.Add("LabelDialogTitleStyle", labelDialogTitleStyle);

		var headerButtonStyle = new Style(typeof(Button))
		{
			Setters =
			{
				new Setter { Property = Button.BorderWidthProperty, Value = 0d },
				new Setter { Property = View.MarginProperty, Value = new Thickness(2d) },
				new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) },
				new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
				new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
				new Setter { Property = Button.BorderColorProperty, Value = gray200 },
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
				new Setter
				{
					Property = VisualStateManager.VisualStateGroupsProperty,
					Value = new VisualStateGroupList
					{
						new VisualStateGroup
						{
							Name = "CommonStates",
							States =
							{
								new VisualState { Name = "Normal" },
								new VisualState
								{
									Name = "Disabled",
									Setters =
									{
										new Setter { Property = Button.TextColorProperty, Value = Themed(gray950, gray200) },
										new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent }
									}
								},
								new VisualState
								{
									Name = "Pressed",
									Setters =
									{
										new Setter { Property = Button.TextColorProperty, Value = Themed(gray950, gray200) },
										new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(ripple, ripple) }
									}
								}
							}
						}
					}
				}
			}
		};
		resourceDictionary.Add("HeaderButtonStyle", headerButtonStyle);

		var transparentButtonStyle = new Style(typeof(Button))
		{
			Setters =
			{
				new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
				new Setter { Property = Button.BorderWidthProperty, Value = 0d },
				new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d, 10d) },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
				new Setter { Property = Button.TextColorProperty, Value = Themed(gray900, white) },
				new Setter
				{
					Property = VisualStateManager.VisualStateGroupsProperty,
					Value = new VisualStateGroupList
					{
						new VisualStateGroup
						{
							Name = "CommonStates",
							States =
							{
								new VisualState
								{
									Name = "Normal",
									Setters =
									{
										new Setter { Property = VisualElement.OpacityProperty, Value = 1d }
									}
								},
								new VisualState
								{
									Name = "Disabled",
									Setters =
									{
										new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
										new Setter { Property = VisualElement.OpacityProperty, Value = 0.25 }
									}
								},
								new VisualState
								{
									Name = "Pressed",
									Setters =
									{
										new Setter { Property = VisualElement.OpacityProperty, Value = 1d },
										new Setter { Property = Button.TextColorProperty, Value = Themed(gray950, gray200) },
										new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(ripple, ripple) }
									}
								}
							}
						}
					}
				}
			}
		};
		resourceDictionary.Add("TransparentButton", transparentButtonStyle);

		resourceDictionary.Add(new Style(typeof(Label))
		{
			Setters =
			{
				new Setter { Property = Label.TextColorProperty, Value = Themed(gray900, white) },
				new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily },
				new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
				new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal },
				new Setter
				{
					Property = VisualStateManager.VisualStateGroupsProperty,
					Value = new VisualStateGroupList
					{
						new VisualStateGroup
						{
							Name = "CommonStates",
							States =
							{
								new VisualState { Name = "Normal" },
								new VisualState
								{
									Name = "Disabled",
									Setters =
									{
										new Setter { Property = Label.TextColorProperty, Value = Themed(gray300, gray600) }
									}
								}
							}
						}
					}
				}
			}
		});

		resourceDictionary.Add(new Style(typeof(Grid))
		{
			Setters =
			{
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
				new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) },
				new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
				new Setter { Property = Grid.RowSpacingProperty, Value = 0d }
			}
		});

		resourceDictionary.Add(new Style(typeof(Border))
		{
			Setters =
			{
				new Setter { Property = Border.StrokeProperty, Value = Themed(gray200, gray500) },
				new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
				new Setter { Property = Border.StrokeThicknessProperty, Value = 1d }
			}
		});

		resourceDictionary.Add(new Style(typeof(Button))
		{
			Setters =
			{
				new Setter { Property = Button.TextColorProperty, Value = Themed(black, white) },
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(gray100, gray600) },
				new Setter { Property = Button.FontFamilyProperty, Value = defaultFontFamily },
				new Setter { Property = Button.FontSizeProperty, Value = fontSizeNormal },
				new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
				new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0d) },
				new Setter
				{
					Property = VisualStateManager.VisualStateGroupsProperty,
					Value = new VisualStateGroupList
					{
						new VisualStateGroup
						{
							Name = "CommonStates",
							States =
							{
								new VisualState { Name = "Normal" },
								new VisualState
								{
									Name = "Disabled",
									Setters =
									{
										new Setter { Property = Button.TextColorProperty, Value = Themed(gray400, gray200) },
										new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(gray200, gray600) }
									}
								},
								new VisualState
								{
									Name = "Pressed",
									Setters =
									{
										new Setter { Property = Button.TextColorProperty, Value = Themed(gray950, gray200) },
										new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed(ripple, ripple) }
									}
								}
							}
						}
					}
				}
			}
		});

		resourceDictionary.Add(new Style(typeof(ActivityIndicator))
		{
			Setters =
			{
				new Setter { Property = ActivityIndicator.ColorProperty, Value = Themed(primary, white) }
			}
		});

		var ContainerBorder = new Border
		{
			StrokeThickness = 1d,
			WidthRequest = new OnIdiom<double> { Default = 420d, Phone = 360d },
			HeightRequest = 480d,
			StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10d) }
		};
		ContainerBorder.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime, stringToBrushConverter));

		var rootGrid = new Grid
		{
			RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(new GridLength(60d)),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Auto))
		};
		rootGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Background", BindingMode.OneTime));

		var headerGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(60d)))
		};
		headerGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));

		var titleLabel = new Label
		{
			Margin = new Thickness(16d, 0d),
			Style = labelDialogTitleStyle,
			Text = "PAIEMENT PAR CARTE",
			VerticalOptions = LayoutOptions.Center
		};
		titleLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
		headerGrid.Children.Add(titleLabel);

		var closeButton = new Button
		{
			BackgroundColor = Colors.Transparent,
			Style = headerButtonStyle
		};
		Grid.SetColumn(closeButton, 1);
		closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
		var closeIcon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Glyph = iconClose,
			Size = 30d
		};
		closeIcon.SetBinding(FontImageSource.ColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
		closeButton.ImageSource = closeIcon;
		headerGrid.Children.Add(closeButton);
		rootGrid.Children.Add(headerGrid);

		var contentStack = new VerticalStackLayout
		{
			Padding = new Thickness(20d, 16d),
			Spacing = 16d
		};
		Grid.SetRow(contentStack, 1);

		var amountBorder = new Border
		{
			Padding = new Thickness(16d, 12d),
			StrokeThickness = 0d,
			StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10d) }
		};
		amountBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Secondary", BindingMode.OneTime));

		var amountGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto))
		};

		var paymentTypeLabel = new Label
		{
			FontAttributes = FontAttributes.Bold,
			FontSize = fontSizeMedium,
			VerticalOptions = LayoutOptions.Center
		};
		paymentTypeLabel.SetBinding(Label.TextProperty, new Binding("PaymentType", stringFormat: "MONTANT {0}"));
		paymentTypeLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSecondary", BindingMode.OneTime));
		amountGrid.Children.Add(paymentTypeLabel);

		var amountLabel = new Label
		{
			FontAttributes = FontAttributes.Bold,
			FontSize = fontSizeLarge,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(amountLabel, 1);
		amountLabel.SetBinding(Label.TextProperty, new Binding("AmountToDebit", converter: amountConverter));
		amountLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSecondary", BindingMode.OneTime));
		amountGrid.Children.Add(amountLabel);

		amountBorder.Content = amountGrid;
		contentStack.Children.Add(amountBorder);

		var statusBorder = new Border
		{
			Padding = new Thickness(16d, 20d),
			StrokeThickness = 1d,
			StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10d) }
		};
		statusBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Surface", BindingMode.OneTime));
		statusBorder.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime, stringToBrushConverter));

		var statusStack = new VerticalStackLayout
		{
			Spacing = 12d,
			HorizontalOptions = LayoutOptions.Center
		};

		var activityIndicator = new ActivityIndicator
		{
			HeightRequest = 40d,
			WidthRequest = 40d,
			HorizontalOptions = LayoutOptions.Center
		};
		activityIndicator.SetBinding(ActivityIndicator.ColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
		activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsPolling"));
		activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPolling"));
		statusStack.Children.Add(activityIndicator);

		var statusLabel = new Label
		{
			FontAttributes = FontAttributes.Bold,
			FontSize = fontSizeLarge,
			HorizontalTextAlignment = TextAlignment.Center
		};
		statusLabel.SetBinding(Label.TextProperty, new Binding("TransactionStatus"));
		statusLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
		statusLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TransactionStatus", converter: stringNullOrEmptyToBoolConverter));
		statusStack.Children.Add(statusLabel);

		var abortedLabel = new Label
		{
			FontAttributes = FontAttributes.Bold,
			FontSize = fontSizeLarge,
			HorizontalTextAlignment = TextAlignment.Center,
			Text = "TRANSACTION ANNULÉE",
			TextColor = Colors.Red
		};
		abortedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAborded"));
		statusStack.Children.Add(abortedLabel);

		statusBorder.Content = statusStack;
		contentStack.Children.Add(statusBorder);

		var traceBorder = new Border
		{
			Padding = new Thickness(8d),
			StrokeThickness = 0d,
			StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8d) },
			MaximumHeightRequest = 180d
		};
		traceBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTraceMode"));
		traceBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Surface", BindingMode.OneTime));

		var traceStack = new VerticalStackLayout
		{
			Spacing = 2d
		};
		traceStack.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("TraceMessages"));
		BindableLayout.SetItemTemplate(traceStack, new DataTemplate(() =>
		{
			var traceLabel = new Label
			{
				FontSize = 10d
			};
			traceLabel.SetBinding(Label.TextProperty, new Binding("."));
			traceLabel.SetAppThemeColor(Label.TextColorProperty, Color.FromArgb("#444"), Color.FromArgb("#CCC"));
			return traceLabel;
		}));

		var traceScrollView = new ScrollView
		{
			Content = traceStack
		};
		traceBorder.Content = traceScrollView;
		contentStack.Children.Add(traceBorder);
		rootGrid.Children.Add(contentStack);

		var footerGrid = new Grid
		{
			Padding = new Thickness(16d, 8d, 16d, 16d),
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star)),
			ColumnSpacing = 12d
		};
		Grid.SetRow(footerGrid, 2);

		var cancelButton = new Button
		{
			BackgroundColor = Colors.Transparent,
			BorderWidth = 1d,
			HeightRequest = 50d,
			Text = "ANNULER",
			Style = transparentButtonStyle
		};
		cancelButton.SetBinding(Button.BorderColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));
		cancelButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
		cancelButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));
		footerGrid.Children.Add(cancelButton);

		var manualValidationButton = new Button
		{
			HeightRequest = 50d,
			Text = "FORCER VALIDATION"
		};
		Grid.SetColumn(manualValidationButton, 1);
		manualValidationButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));
		manualValidationButton.SetBinding(Button.CommandProperty, new Binding("ManualValidationCommand"));
		manualValidationButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsManualValidationVisible"));
		manualValidationButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
		footerGrid.Children.Add(manualValidationButton);
		rootGrid.Children.Add(footerGrid);

		ContainerBorder.Content = rootGrid;
		Content = ContainerBorder;
	}
}
