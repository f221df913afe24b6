#nullable disable
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views.Kiosk.Admin.Config {

	public partial class ColorPalettePreview : ContentView {

		private ColorPalettePreview Root;

		private void InitializeComponent() {
			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("Root", this);
			if (StyleId == null) {
				StyleId = "Root";
			}
			Root = this;

			double fontSizeNormal = 14d;
			string defaultFontFamily = "OpenSansRegular";
			Color gray025 = Color.FromRgb(248, 248, 248);
			Color gray950 = Color.FromRgb(20, 20, 20);
			Color gray300 = Color.FromRgb(172, 172, 172);
			Color gray600 = Color.FromRgb(64, 64, 64);
			Color gray900 = Color.FromRgb(33, 33, 33);
			Color white = Colors.White;
			Color gray200 = Color.FromRgb(200, 200, 200);
			Color gray500 = Color.FromRgb(110, 110, 110);

			ResourceDictionary resources = new ResourceDictionary();
			resources.Add("Gray025", gray025);
			resources.Add("Gray950", gray950);
			resources.Add("FontSizeNormal", fontSizeNormal);
			resources.Add("StringToColorConverter", new StringToColorConverter());
			resources.Add("Gray300", gray300);
			resources.Add("Gray600", gray600);
			resources.Add("DefaultFontFamily", defaultFontFamily);
			resources.Add("Gray900", gray900);
			resources.Add("White", white);
			resources.Add("Gray200", gray200);
			resources.Add("Gray500", gray500);

			Style labelStyle = new Style(typeof(Label));
			labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray900, Dark = white }) });
			labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = defaultFontFamily });
			labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
			labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
			labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });
			VisualState normalState = new VisualState { Name = "Normal" };
			VisualState disabledState = new VisualState { Name = "Disabled" };
			disabledState.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray300, Dark = gray600 }) });
			VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
			commonStates.States.Add(normalState);
			commonStates.States.Add(disabledState);
			VisualStateGroupList visualStateGroups = new VisualStateGroupList();
			visualStateGroups.Add(commonStates);
			labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });
			resources.Add(labelStyle);

			Style gridStyle = new Style(typeof(Grid));
			gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
			gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
			gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
			gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
			resources.Add(gridStyle);

			Style borderStyle = new Style(typeof(Border));
			borderStyle.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray200, Dark = gray500 }) });
			borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() });
			borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
			borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
			resources.Add(borderStyle);

			Resources = resources;

			StringToColorConverter stringToColorConverter = (StringToColorConverter)Resources["StringToColorConverter"];

			Border CreateSwatch(int column, string backgroundPath, string text, string textColorPath, bool isBold) {
				Border swatch = new Border();
				Grid.SetColumn(swatch, column);
				swatch.HeightRequest = 40d;
				swatch.SetBinding(VisualElement.BackgroundColorProperty, new Binding(backgroundPath, converter: stringToColorConverter));
				swatch.StrokeThickness = 1d;
				swatch.SetAppThemeColor(Border.StrokeProperty, gray300, gray600);
				swatch.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(6d) };

				Label label = new Label { Text = text };
				label.SetBinding(Label.TextColorProperty, new Binding(textColorPath, converter: stringToColorConverter));
				if (isBold) {
					label.FontAttributes = FontAttributes.Bold;
				}
				label.FontSize = fontSizeNormal;
				label.HorizontalOptions = LayoutOptions.Center;
				label.VerticalOptions = LayoutOptions.Center;

				swatch.Content = label;
				return swatch;
			}

			Grid CreateSwatchRow() {
				return new Grid {
					RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto)),
					ColumnDefinitions = new ColumnDefinitionCollection(
						new ColumnDefinition(GridLength.Star),
						new ColumnDefinition(GridLength.Star),
						new ColumnDefinition(GridLength.Star),
						new ColumnDefinition(GridLength.Star)),
					ColumnSpacing = 6d
				};
			}

			Border card = new Border { Padding = new Thickness(8d) };
			card.SetAppThemeColor(VisualElement.BackgroundColorProperty, gray025, gray950);
			card.StrokeThickness = 0d;
			card.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(6d) };

			VerticalStackLayout stack = new VerticalStackLayout { Spacing = 8d };

			Label nameLabel = new Label();
			nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
			nameLabel.FontSize = fontSizeNormal;
			nameLabel.FontAttributes = FontAttributes.Bold;
			nameLabel.HorizontalOptions = LayoutOptions.Center;
			stack.Children.Add(nameLabel);

			Grid mainColors = CreateSwatchRow();
			mainColors.Children.Add(CreateSwatch(0, "Primary", "Primary", "OnPrimary", true));
			mainColors.Children.Add(CreateSwatch(1, "Secondary", "Secondary", "OnSecondary", true));
			mainColors.Children.Add(CreateSwatch(2, "Surface", "Surface", "OnSurface", false));
			mainColors.Children.Add(CreateSwatch(3, "Background", "Background", "OnBackground", false));
			stack.Children.Add(mainColors);

			Grid statusColors = CreateSwatchRow();
			statusColors.Children.Add(CreateSwatch(0, "Success", "✓ Valider", "OnPrimary", true));
			statusColors.Children.Add(CreateSwatch(1, "Danger", "✕ Supprimer", "OnPrimary", true));
			statusColors.Children.Add(CreateSwatch(2, "Warning", "⚠ Attention", "OnPrimary", true));
			statusColors.Children.Add(CreateSwatch(3, "Info", "ℹ Information", "OnPrimary", true));
			stack.Children.Add(statusColors);

			card.Content = stack;
			Content = card;
		}
	}
}
