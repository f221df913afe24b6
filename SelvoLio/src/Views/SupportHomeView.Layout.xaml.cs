/*
 * Builds the page in code: theme-aware styles, a header bound to back and double-tap commands, and
 * a scrolling, wrapping tile list of ApplicationObjects.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views
{
    public partial class SupportHomeView : ContentPage
    {
        /// <summary>
        /// Resources must be filled before any style or element reads them by key; each tile's tap
        /// passes its item to the ancestor SupportHomeViewModel's GotoAppCommand.
        /// </summary>
        private void InitializeComponent()
        {
            global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey) => AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = Resources[lightKey],
                Dark = Resources[darkKey],
            });

            Resources = new ResourceDictionary();
            Resources.Add("StringToImageSourceConverter", new StringToImageSourceConverter());
            Resources.Add("FontSizeMedium", 18d);
            Resources.Add("DefaultFontFamily", "OpenSansRegular");
            Resources.Add("FontSizeNormal", 14d);
            Resources.Add("Gray300", new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f));
            Resources.Add("Gray600", new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f));
            Resources.Add("Gray900", new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f));
            Resources.Add("White", Colors.White);
            Resources.Add("Black", Colors.Black);
            Resources.Add("Gray200", new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f));
            Resources.Add("Gray500", new Color(0.43137255f, 0.43137255f, 0.43137255f, 1f));
            Resources.Add("Gray100", new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f));
            Resources.Add("Gray400", new Color(0.5686275f, 0.5686275f, 0.5686275f, 1f));
            Resources.Add("Gray950", new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f));
            Resources.Add("Ripple", new Color(0f, 0f, 0f, 0.2509804f));
            Resources.Add("IconArrowBack", "\ue5c4");
            Resources.Add("FontSizeLarge", 22d);
            Resources.Add("TitleFontFamily", "NunitoRegular");
            Resources.Add("Gray025", new Color(0.972549f, 0.972549f, 0.972549f, 1f));

            var arrowBackImage = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = (string)Resources["IconArrowBack"],
                Size = 36d,
            };
            arrowBackImage.SetBinding(FontImageSource.ColorProperty, AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = Colors.Black,
                Dark = Colors.White,
            }));
            var headerGoBackwardButtonStyle = new Style(typeof(Button))
            {
                BaseResourceKey = "HeaderButtonStyle",
            };
            headerGoBackwardButtonStyle.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = arrowBackImage });
            Resources.Add("HeaderGoBackwardButtonStyle", headerGoBackwardButtonStyle);

            var labelViewModelNameStyle = new Style(typeof(Label));
            labelViewModelNameStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Resources["DefaultFontFamily"] });
            labelViewModelNameStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            labelViewModelNameStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            labelViewModelNameStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
            labelViewModelNameStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ThemeColor("Gray900", "White") });
            Resources.Add("LabelViewModelNameStyle", labelViewModelNameStyle);

            var labelTitleStyle = new Style(typeof(Label));
            labelTitleStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Resources["TitleFontFamily"] });
            labelTitleStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ThemeColor("Gray900", "White") });
            labelTitleStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            labelTitleStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            labelTitleStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelTitleStyle.Setters.Add(new Setter
            {
                Property = Label.FontSizeProperty,
                Value = (double)new OnIdiom<double>
                {
                    Default = (double)Resources["FontSizeLarge"],
                    Phone = (double)Resources["FontSizeMedium"],
                    Tablet = (double)Resources["FontSizeLarge"],
                },
            });
            Resources.Add("LabelTitleStyle", labelTitleStyle);

            var headerGridStyle = new Style(typeof(Grid));
            headerGridStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray025", "Gray600") });
            headerGridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            headerGridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            Resources.Add("HeaderGridStyle", headerGridStyle);

            var pageHeaderGridStyle = new Style(typeof(Grid))
            {
                BasedOn = (Style)Resources["HeaderGridStyle"],
            };
            pageHeaderGridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
            pageHeaderGridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
            Resources.Add("PageHeaderGridStyle", pageHeaderGridStyle);

            var labelDisabledState = new VisualState { Name = "Disabled" };
            labelDisabledState.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ThemeColor("Gray300", "Gray600") });
            var labelCommonStates = new VisualStateGroup { Name = "CommonStates" };
            labelCommonStates.States.Add(new VisualState { Name = "Normal" });
            labelCommonStates.States.Add(labelDisabledState);
            var labelStateGroups = new VisualStateGroupList();
            labelStateGroups.Add(labelCommonStates);
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ThemeColor("Gray900", "White") });
            labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Resources["DefaultFontFamily"] });
            labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
            labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Resources["FontSizeNormal"] });
            labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = labelStateGroups });
            Resources.Add(labelStyle);

            var pageStyle = new Style(typeof(Page))
            {
                ApplyToDerivedTypes = true,
            };
            pageStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, Value = false });
            pageStyle.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });
            pageStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("White", "Black") });
            Resources.Add(pageStyle);

            var gridStyle = new Style(typeof(Grid));
            gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
            gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            Resources.Add(gridStyle);

            var borderStyle = new Style(typeof(Border));
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = ThemeColor("Gray200", "Gray500") });
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
            borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
            Resources.Add(borderStyle);

            var buttonDisabledState = new VisualState { Name = "Disabled" };
            buttonDisabledState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
            buttonDisabledState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
            var buttonPressedState = new VisualState { Name = "Pressed" };
            buttonPressedState.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
            buttonPressedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
            var buttonCommonStates = new VisualStateGroup { Name = "CommonStates" };
            buttonCommonStates.States.Add(new VisualState { Name = "Normal" });
            buttonCommonStates.States.Add(buttonDisabledState);
            buttonCommonStates.States.Add(buttonPressedState);
            var buttonStateGroups = new VisualStateGroupList();
            buttonStateGroups.Add(buttonCommonStates);
            var buttonStyle = new Style(typeof(Button));
            buttonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Black", "White") });
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
            buttonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = Resources["DefaultFontFamily"] });
            buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Resources["FontSizeNormal"] });
            buttonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
            buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
            buttonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            buttonStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = buttonStateGroups });
            Resources.Add(buttonStyle);

            Title = CarreAppRes.SupportApp;
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetBackButtonBehavior(this, new BackButtonBehavior
            {
                IsEnabled = false,
                IsVisible = false,
            });

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(60d, GridUnitType.Absolute)),
                    new RowDefinition(GridLength.Star),
                },
            };

            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(60d, GridUnitType.Absolute)),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(60d, GridUnitType.Absolute)),
                },
                Style = (Style)Resources["PageHeaderGridStyle"],
            };
            Grid.SetRow(headerGrid, 0);

            var goBackwardButton = new Button
            {
                Style = (Style)Resources["HeaderGoBackwardButtonStyle"],
            };
            Grid.SetColumn(goBackwardButton, 0);
            goBackwardButton.SetBinding(Button.CommandProperty, new Binding("GoBackwardCommand"));
            headerGrid.Children.Add(goBackwardButton);

            var viewModelNameLabel = new Label
            {
                Style = (Style)Resources["LabelViewModelNameStyle"],
            };
            Grid.SetColumn(viewModelNameLabel, 1);
            viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsViewModelNameVisible"));
            viewModelNameLabel.SetBinding(Label.TextProperty, new Binding("ViewModelName"));
            headerGrid.Children.Add(viewModelNameLabel);

            var titleLabel = new Label
            {
                Style = (Style)Resources["LabelTitleStyle"],
                Text = CarreAppRes.SupportApp,
            };
            Grid.SetColumn(titleLabel, 1);
            var displayViewModelNameTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 2,
            };
            displayViewModelNameTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
            titleLabel.GestureRecognizers.Add(displayViewModelNameTap);
            headerGrid.Children.Add(titleLabel);

            rootGrid.Children.Add(headerGrid);

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);
            var contentGrid = new Grid();

            var flexLayout = new FlexLayout
            {
                Padding = new Thickness(4d, 4d),
                AlignContent = FlexAlignContent.End,
                AlignItems = FlexAlignItems.End,
                Direction = FlexDirection.Row,
                HorizontalOptions = LayoutOptions.Center,
                Wrap = FlexWrap.Wrap,
            };
            flexLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ApplicationObjects"));

            var imageConverter = (IValueConverter)Resources["StringToImageSourceConverter"];
            var fontSizeMedium = Resources["FontSizeMedium"];
            var applicationTemplate = new DataTemplate(() =>
            {
                var border = new Border
                {
                    Margin = new Thickness(10d),
                    Padding = new Thickness(0d),
                    HeightRequest = 140d,
                    Stroke = Brush.Transparent,
                    WidthRequest = 140d,
                    StrokeShape = new RoundRectangle
                    {
                        CornerRadius = new CornerRadius(10d),
                    },
                };

                var itemGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition(GridLength.Star),
                        new RowDefinition(new GridLength(24d, GridUnitType.Absolute)),
                    },
                };
                itemGrid.Behaviors.Add(new PressTouchBehavior());

                var gotoAppTap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1,
                };
                gotoAppTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(
                    "GotoAppCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SupportHomeViewModel), 1)));
                gotoAppTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                itemGrid.GestureRecognizers.Add(gotoAppTap);

                var image = new Image
                {
                    Margin = new Thickness(0d),
                    HeightRequest = 60d,
                    WidthRequest = 60d,
                };
                Grid.SetRow(image, 0);
                image.SetBinding(Image.SourceProperty, new Binding("Image", converter: imageConverter));
                itemGrid.Children.Add(image);

                var nameLabel = new Label
                {
                    Margin = new Thickness(0d),
                    Padding = new Thickness(0d),
                    FontSize = (double)fontSizeMedium,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                Grid.SetRow(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                itemGrid.Children.Add(nameLabel);

                border.Content = itemGrid;
                return border;
            });
            BindableLayout.SetItemTemplate(flexLayout, applicationTemplate);

            contentGrid.Children.Add(flexLayout);
            scrollView.Content = contentGrid;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }
    }
}
