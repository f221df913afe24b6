/*
 * Builds the profile edit page in code: a header with back and options buttons, three tabs whose
 * backgrounds and panels bind to the view model's selection flags, and a cancel-menu overlay shown
 * by OptionsVisible.
 */
using System.Reflection;
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views;

public partial class PosMachineProfilFormDialog : ContentPage
{
	public PosMachineProfilFormDialog() => InitializeComponent();

	private void InitializeComponent()
	{
		object fontSize = DeviceInfo.Idiom == DeviceIdiom.Phone ? FindResource("FontSizeNormal") : FindResource("FontSizeLarge");

		this.SetBinding(TitleProperty, nameof(PosMachineProfilFormDialogModel.Title));
		this.SetAppTheme(VisualElement.BackgroundColorProperty, FindResource("OpacityLight"), FindResource("OpacityDark"));
		Shell.SetNavBarIsVisible(this, false);

		var formBorderStyle = new Style(typeof(Border));
		formBorderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 4, 4, 0) });
		formBorderStyle.Setters.Add(new Setter { Property = Border.PaddingProperty, Value = new Thickness(4, 0, 4, 0) });
		formBorderStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
		formBorderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new RoundRectangle { CornerRadius = new CornerRadius(10) } });
		Resources.Add("PosMachineProfilFormBorderStyle", formBorderStyle);

		var formLabelStyle = new Style(typeof(Label));
		formLabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
		formLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
		formLabelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		formLabelStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.MiddleTruncation });
		formLabelStyle.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });
		formLabelStyle.Setters.Add(CreateTextColorSetter());
		formLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
		Resources.Add("PosMachineProfilFormLabelStyle", formLabelStyle);

		var dialogLabelStyle = new Style(typeof(Label));
		dialogLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
		dialogLabelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(6, 0, 0, 0) });
		dialogLabelStyle.Setters.Add(CreateTextColorSetter());
		dialogLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
		Resources.Add("PosMachineProfilFormDialogLabelStyle", dialogLabelStyle);

		var validButton = new Button();
		Grid.SetColumn(validButton, 0);
		validButton.SetBinding(Button.CommandProperty, nameof(PosMachineProfilFormDialogModel.ValidCommand));
		validButton.SetValue(VisualElement.StyleProperty, FindResource("HeaderGoBackwardButtonStyle"));

		var titleLabel = new Label();
		Grid.SetColumn(titleLabel, 1);
		titleLabel.SetValue(VisualElement.StyleProperty, FindResource("LabelDialogTitleStyle"));
		titleLabel.SetBinding(Label.TextProperty, nameof(PosMachineProfilFormDialogModel.Title));
		var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
		titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PosMachineProfilFormDialogModel.DisplayViewModelNameCommand));
		titleLabel.GestureRecognizers.Add(titleTap);

		var optionsButton = new Button();
		Grid.SetColumn(optionsButton, 2);
		optionsButton.SetBinding(Button.CommandProperty, nameof(PosMachineProfilFormDialogModel.ShowOptionsCommand));
		optionsButton.SetValue(VisualElement.StyleProperty, FindResource("HeaderOptionsButtonStyle"));

		var header = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(new GridLength(60)), new ColumnDefinition(GridLength.Star), new ColumnDefinition(new GridLength(60)) },
			Children = { validButton, titleLabel, optionsButton }
		};

		var tabs = new FlexLayout
		{
			AlignItems = FlexAlignItems.End,
			Direction = FlexDirection.Column,
			JustifyContent = FlexJustify.End,
			Wrap = FlexWrap.Wrap
		};
		Grid.SetRow(tabs, 1);
		tabs.Children.Add(CreateTab(nameof(PosMachineProfilFormDialogModel.IsGeneralSelected), "General", "Général"));
		tabs.Children.Add(CreateTab(nameof(PosMachineProfilFormDialogModel.IsManagerSelected), "Manager", "Manager"));
		tabs.Children.Add(CreateTab(nameof(PosMachineProfilFormDialogModel.IsOtherSelected), "Other", "Autres"));

		var nameEntry = new Entry();
		nameEntry.SetBinding(Entry.TextProperty, "PosMachineProfil.Name");
		Grid.SetColumn(nameEntry, 1);
		nameEntry.SetValue(Entry.FontSizeProperty, fontSize);
		var nameStack = new VerticalStackLayout
		{
			Children = { new Label { Style = dialogLabelStyle, Text = "Nom" }, nameEntry }
		};

		var descriptionEntry = new Entry();
		descriptionEntry.SetBinding(Entry.TextProperty, "PosMachineProfil.Description");
		Grid.SetColumn(descriptionEntry, 1);
		descriptionEntry.SetValue(Entry.FontSizeProperty, fontSize);
		var descriptionStack = new VerticalStackLayout
		{
			Children = { new Label { Style = dialogLabelStyle, Text = "Description" }, descriptionEntry }
		};

		var generalPanel = CreatePanel(nameof(PosMachineProfilFormDialogModel.IsGeneralSelected), new StackLayout
		{
			Spacing = 30,
			Children = { nameStack, descriptionStack }
		});

		var managerPanel = CreatePanel(nameof(PosMachineProfilFormDialogModel.IsManagerSelected), new StackLayout
		{
			Spacing = 50,
			Children =
			{
				CreateApplicationRow("App produits et claviers", "ProductAdminApp"),
				CreateApplicationRow("App compteur d'espèces", "CashCounterApp"),
				CreateApplicationRow("app développeur", "DevelopperApp"),
				CreateApplicationRow("CustomerManagementAPP", "CustomerManagementApp"),
				CreateApplicationRow("App caisse", "PosApp"),
				CreateApplicationRow("UserAdmin", "UserAdminApp")
			}
		});

		var otherPanel = CreatePanel(nameof(PosMachineProfilFormDialogModel.IsOtherSelected), new StackLayout { Spacing = 50 });

		var optionImage = new Image();
		optionImage.SetValue(VisualElement.StyleProperty, FindResource("ImageMenuOption"));
		optionImage.SetAppTheme<ImageSource>(Image.SourceProperty, "export_pdf_noir.png", "export_pdf_blanc.png");

		var optionLabel = new Label();
		optionLabel.SetValue(VisualElement.StyleProperty, FindResource("LabelMenuOption"));
		optionLabel.Text = "Annuler modification";

		var optionGrid = new Grid
		{
			Margin = new Thickness(0),
			ColumnDefinitions = { new ColumnDefinition(new GridLength(60)), new ColumnDefinition(GridLength.Star) },
			Children = { optionImage, optionLabel }
		};

		var cancelOption = new ContentView { Padding = new Thickness(0), HeightRequest = 60, Content = optionGrid };
		cancelOption.Behaviors.Add(new PressTouchBehavior());
		var cancelTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		cancelTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PosMachineProfilFormDialogModel.CancelCommand));
		cancelOption.GestureRecognizers.Add(cancelTap);

		var menuStack = new StackLayout { Margin = new Thickness(10), Children = { cancelOption } };
		Grid.SetRow(menuStack, 0);

		var menuGrid = new Grid { HorizontalOptions = LayoutOptions.End, Children = { menuStack } };
		menuGrid.SetValue(VisualElement.StyleProperty, FindResource("MenuGrid"));
		menuGrid.WidthRequest = 360;

		var optionsOverlay = new Grid { Children = { menuGrid } };
		Grid.SetRow(optionsOverlay, 1);
		Grid.SetRowSpan(optionsOverlay, 2);
		optionsOverlay.SetAppTheme(VisualElement.BackgroundColorProperty, FindResource("OpacityLight"), FindResource("OpacityDark"));
		optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, nameof(PosMachineProfilFormDialogModel.OptionsVisible));
		var optionsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		optionsTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PosMachineProfilFormDialogModel.ShowOptionsCommand));
		optionsOverlay.GestureRecognizers.Add(optionsTap);

		var mainGrid = new Grid
		{
			RowDefinitions = { new RowDefinition(new GridLength(60)), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) },
			Children = { header, tabs, generalPanel, managerPanel, otherPanel, optionsOverlay }
		};

		var rootBorder = new Border
		{
			Margin = new Thickness(0, 10, 0, 10),
			Padding = new Thickness(10),
			HorizontalOptions = LayoutOptions.Fill,
			MaximumWidthRequest = 720,
			VerticalOptions = LayoutOptions.Fill,
			Content = mainGrid
		};
		rootBorder.SetValue(VisualElement.StyleProperty, FindResource("FormBorderStyle"));

		Content = rootBorder;

		Setter CreateTextColorSetter()
		{
			var setter = new Setter { Property = Label.TextColorProperty };
			setter.Value = ProvideAppThemeBinding(setter, FindResource("Black"), FindResource("White"));
			return setter;
		}

		Border CreateTab(string selectedPath, string tabName, string text)
		{
			var tabLabel = new Label { Style = formLabelStyle, Text = text };
			var tabTap = new TapGestureRecognizer { CommandParameter = tabName, NumberOfTapsRequired = 1 };
			tabTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PosMachineProfilFormDialogModel.SelectTabCommand));
			var tabGrid = new Grid { Children = { tabLabel } };
			tabGrid.GestureRecognizers.Add(tabTap);
			var tab = new Border { Style = formBorderStyle, Content = tabGrid };
			tab.SetBinding(VisualElement.BackgroundColorProperty, new Binding(selectedPath, converter: (IValueConverter)FindResource("BoolToSelectedBackgroundColorConverter")));
			return tab;
		}

		Border CreatePanel(string visiblePath, StackLayout content)
		{
			var panel = new Border
			{
				Margin = new Thickness(0, 10, 0, 0),
				Padding = new Thickness(10),
				Content = new ScrollView { Orientation = ScrollOrientation.Vertical, Content = content }
			};
			Grid.SetRow(panel, 2);
			panel.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
			panel.SetValue(VisualElement.StyleProperty, FindResource("FormBorderStyle"));
			return panel;
		}

		Grid CreateApplicationRow(string text, string applicationPath)
		{
			var applicationLabel = new Label { Style = dialogLabelStyle, Text = text };
			var applicationCheckBox = new CheckBox();
			Grid.SetColumn(applicationCheckBox, 1);
			applicationCheckBox.SetBinding(CheckBox.IsCheckedProperty, "PosMachineProfil.PosMachineApplication1." + applicationPath);
			return new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition(DeviceInfo.Idiom == DeviceIdiom.Phone ? new GridLength(250) : new GridLength(400)),
					new ColumnDefinition(GridLength.Auto)
				},
				Children = { applicationLabel, applicationCheckBox }
			};
		}
	}

	private object FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;
		// Falls back to application resources; returns null when neither dictionary has the key or
		// there is no current application.
		return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
	}

	private static BindingBase ProvideAppThemeBinding(Setter setter, object light, object dark)
	{
		var serviceProvider = new XamlServiceProvider();
		// Points the markup extension at the setter's Value property, so the theme binding is
		// produced for a setter.
		serviceProvider.Add(typeof(IProvideValueTarget), new ValueTargetProvider(setter, typeof(Setter).GetRuntimeProperty(nameof(Setter.Value))));
		var appTheme = new AppThemeBindingExtension { Light = light, Dark = dark };
		return ((IMarkupExtension<BindingBase>)appTheme).ProvideValue(serviceProvider);
	}
}
