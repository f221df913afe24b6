/*
 * Builds the popup's view tree in code: a header title, a scrolling message and detail area, and
 * an OK button, all bound to the binding context's PopupConfig.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class KioskMessagePopupOverlayView : ContentView
    {
        public KioskMessagePopupOverlayView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var fontAttributesConverter = new SelvoLio.Converters.FontAttributesConverter();
            var textDecorationsConverter = new TextDecorationsConverter();
            Resources = new ResourceDictionary();
            Resources.Add("FontAttributesConverter", fontAttributesConverter);
            Resources.Add("TextDecorationsConverter", textDecorationsConverter);

            var stringToColorConverter = FindResource("StringToColorConverter") as IValueConverter;
            var textAlignmentConverter = FindResource("ETextAlignmentToTextAlignmentConverter") as IValueConverter;
            var horizontalAlignmentConverter = FindResource("EHorizontalAlignmentToLayoutOptionsConverter") as IValueConverter;
            var verticalAlignmentConverter = FindResource("EVerticalAlignmentToLayoutOptionsConverter") as IValueConverter;

            // Root layout: header, scrollable message area, button bar
            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(80)),
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Auto)
                }
            };
            rootGrid.SetAppThemeColor(VisualElement.BackgroundColorProperty, FindResource("White") as Color, FindResource("Black") as Color);
            rootGrid.GestureRecognizers.Add(new TapGestureRecognizer());

            // Header
            var headerGrid = new Grid { Padding = new Thickness(20) };
            Grid.SetRow(headerGrid, 0);
            headerGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PopupConfig.HeaderColor", converter: stringToColorConverter));

            var titleLabel = new Label { LineBreakMode = LineBreakMode.WordWrap };
            titleLabel.SetBinding(Label.TextProperty, new Binding("PopupConfig.Title.Text"));
            titleLabel.SetBinding(Label.FontSizeProperty, new Binding("PopupConfig.Title.FontSizeOrDefault"));
            titleLabel.SetBinding(Label.FontAttributesProperty, new Binding("PopupConfig.Title.FontAttributes", converter: fontAttributesConverter));
            titleLabel.SetBinding(Label.TextColorProperty, new Binding("PopupConfig.Title.ForeColor", converter: stringToColorConverter));
            titleLabel.SetBinding(Label.TextDecorationsProperty, new Binding("PopupConfig.Title.TextDecorations", converter: textDecorationsConverter));
            titleLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PopupConfig.Title.BackColor", converter: stringToColorConverter));
            titleLabel.SetBinding(VisualElement.HeightRequestProperty, new Binding("PopupConfig.Title.HeightOrDefault"));
            titleLabel.SetBinding(VisualElement.WidthRequestProperty, new Binding("PopupConfig.Title.WidthOrDefault"));
            titleLabel.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding("PopupConfig.Title.HorizontalAlignmentOrDefault", converter: textAlignmentConverter));
            titleLabel.SetBinding(Label.VerticalTextAlignmentProperty, new Binding("PopupConfig.Title.VerticalAlignmentOrDefault", converter: textAlignmentConverter));
            headerGrid.Children.Add(titleLabel);
            rootGrid.Children.Add(headerGrid);

            // Message and detail
            var contentScrollView = new ScrollView { Padding = new Thickness(30, 20) };
            Grid.SetRow(contentScrollView, 1);
            contentScrollView.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PopupConfig.BackColor", converter: stringToColorConverter));

            var contentStack = new VerticalStackLayout
            {
                Spacing = 20,
                VerticalOptions = LayoutOptions.Center
            };

            var messageLabel = new Label();
            messageLabel.SetBinding(Label.TextProperty, new Binding("PopupConfig.Message.Text"));
            messageLabel.SetBinding(Label.FontSizeProperty, new Binding("PopupConfig.Message.FontSizeOrDefault"));
            messageLabel.SetBinding(Label.FontAttributesProperty, new Binding("PopupConfig.Message.FontAttributes", converter: fontAttributesConverter));
            messageLabel.SetBinding(Label.TextColorProperty, new Binding("PopupConfig.Message.ForeColor", converter: stringToColorConverter));
            messageLabel.SetBinding(Label.TextDecorationsProperty, new Binding("PopupConfig.Message.TextDecorations", converter: textDecorationsConverter));
            messageLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PopupConfig.Message.BackColor", converter: stringToColorConverter));
            messageLabel.SetBinding(VisualElement.HeightRequestProperty, new Binding("PopupConfig.Message.HeightOrDefault"));
            messageLabel.SetBinding(VisualElement.WidthRequestProperty, new Binding("PopupConfig.Message.WidthOrDefault"));
            messageLabel.LineBreakMode = LineBreakMode.WordWrap;
            messageLabel.SetBinding(View.HorizontalOptionsProperty, new Binding("PopupConfig.Message.HorizontalTextAlignment", converter: horizontalAlignmentConverter));
            messageLabel.SetBinding(View.VerticalOptionsProperty, new Binding("PopupConfig.Message.VerticalTextAlignment", converter: verticalAlignmentConverter));
            messageLabel.HorizontalTextAlignment = TextAlignment.Center;
            messageLabel.VerticalTextAlignment = TextAlignment.Center;
            contentStack.Children.Add(messageLabel);

            var detailLabel = new Label();
            detailLabel.SetBinding(Label.TextProperty, new Binding("PopupConfig.Detail.Text"));
            detailLabel.SetBinding(Label.FontSizeProperty, new Binding("PopupConfig.Detail.FontSizeOrDefault"));
            detailLabel.SetBinding(Label.FontAttributesProperty, new Binding("PopupConfig.Detail.FontAttributes", converter: fontAttributesConverter));
            detailLabel.SetBinding(Label.TextColorProperty, new Binding("PopupConfig.Detail.ForeColor", converter: stringToColorConverter));
            detailLabel.SetBinding(Label.TextDecorationsProperty, new Binding("PopupConfig.Detail.TextDecorations", converter: textDecorationsConverter));
            detailLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PopupConfig.Detail.BackColor", converter: stringToColorConverter));
            detailLabel.SetBinding(VisualElement.HeightRequestProperty, new Binding("PopupConfig.Detail.HeightOrDefault"));
            detailLabel.SetBinding(VisualElement.WidthRequestProperty, new Binding("PopupConfig.Detail.WidthOrDefault"));
            detailLabel.LineBreakMode = LineBreakMode.WordWrap;
            detailLabel.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding("PopupConfig.Detail.HorizontalAlignmentOrDefault", converter: textAlignmentConverter));
            detailLabel.SetBinding(Label.VerticalTextAlignmentProperty, new Binding("PopupConfig.Detail.VerticalAlignmentOrDefault", converter: textAlignmentConverter));
            detailLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasDetail"));
            contentStack.Children.Add(detailLabel);

            contentScrollView.Content = contentStack;
            rootGrid.Children.Add(contentScrollView);

            // Button bar
            var buttonGrid = new Grid { Padding = new Thickness(20, 20, 20, 25) };
            Grid.SetRow(buttonGrid, 2);
            buttonGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PopupConfig.BackColor", converter: stringToColorConverter));

            var okButton = new Button();
            okButton.SetBinding(Button.TextProperty, new Binding("PopupConfig.OkButton.Text.Text"));
            okButton.SetBinding(Button.CommandProperty, new Binding("OkCommand"));
            okButton.SetBinding(Button.FontSizeProperty, new Binding("PopupConfig.OkButton.Text.FontSizeOrDefault"));
            okButton.SetBinding(Button.FontAttributesProperty, new Binding("PopupConfig.OkButton.Text.FontAttributes", converter: fontAttributesConverter));
            okButton.SetBinding(Button.TextColorProperty, new Binding("PopupConfig.OkButton.Text.ForeColor", converter: stringToColorConverter));
            okButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("PopupConfig.OkButton.Border.BackColor", converter: stringToColorConverter));
            okButton.SetBinding(VisualElement.HeightRequestProperty, new Binding("PopupConfig.OkButton.Border.HeightOrDefault"));
            okButton.SetBinding(VisualElement.WidthRequestProperty, new Binding("PopupConfig.OkButton.Border.WidthOrDefault"));
            okButton.SetBinding(Button.CornerRadiusProperty, new Binding("PopupConfig.OkButton.Border.CornerRadius"));
            okButton.HorizontalOptions = LayoutOptions.Fill;
            buttonGrid.Children.Add(okButton);
            rootGrid.Children.Add(buttonGrid);

            Content = rootGrid;
        }

        private object FindResource(string key)
        {
            // The view's own resources win over application resources. A missing key returns null,
            // so bindings that use it run without a converter.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
