/*
 * Builds the popup's layout in code (header with countdown circle and title, message, progress
 * bar, OK button), styling each part through bindings to the data context's properties. Data
 * triggers turn the countdown text and progress bar red while IsUrgent is true.
 */
using System;
using System.Globalization;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views.Dialogs;

public partial class InactivityTimeoutDialog : Popup
{
    private void InitializeComponent()
    {
        var countdownShape = new RoundRectangle();
        countdownShape.SetBinding(RoundRectangle.CornerRadiusProperty, nameof(InactivityTimeoutDialogModel.CountdownCircleCornerRadius));

        var countdownLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            TextColor = Colors.White
        };
        countdownLabel.SetBinding(Label.TextProperty, nameof(InactivityTimeoutDialogModel.CountdownText));
        countdownLabel.SetBinding(Label.FontSizeProperty, nameof(InactivityTimeoutDialogModel.CountdownCircleFontSize));
        var countdownUrgentTrigger = new DataTrigger(typeof(Label))
        {
            Binding = new Binding(nameof(InactivityTimeoutDialogModel.IsUrgent)),
            Value = true
        };
        countdownUrgentTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.Red });
        countdownLabel.Triggers.Add(countdownUrgentTrigger);

        var countdownBorder = new Border
        {
            StrokeShape = countdownShape,
            Stroke = Colors.White,
            StrokeThickness = 3,
            Content = countdownLabel
        };
        countdownBorder.SetBinding(VisualElement.WidthRequestProperty, nameof(InactivityTimeoutDialogModel.CountdownCircleSize));
        countdownBorder.SetBinding(VisualElement.HeightRequestProperty, nameof(InactivityTimeoutDialogModel.CountdownCircleSize));

        var titleLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Start,
            VerticalTextAlignment = TextAlignment.Center,
            Padding = new Thickness(20, 0, 0, 0)
        };
        titleLabel.SetBinding(Label.TextProperty, nameof(InactivityTimeoutDialogModel.TitleText));
        titleLabel.SetBinding(Label.FontSizeProperty, nameof(InactivityTimeoutDialogModel.TitleFontSize));
        titleLabel.SetBinding(Label.FontAttributesProperty, nameof(InactivityTimeoutDialogModel.TitleFontAttributes));
        titleLabel.SetBinding(Label.TextColorProperty, nameof(InactivityTimeoutDialogModel.TitleForeColor));
        titleLabel.SetBinding(VisualElement.BackgroundColorProperty, nameof(InactivityTimeoutDialogModel.TitleBackColor));
        titleLabel.SetBinding(VisualElement.HeightRequestProperty, nameof(InactivityTimeoutDialogModel.TitleHeight));
        titleLabel.SetBinding(VisualElement.WidthRequestProperty, nameof(InactivityTimeoutDialogModel.TitleWidth));

        var header = new HorizontalStackLayout
        {
            Spacing = 15,
            Padding = new Thickness(10),
            Children = { countdownBorder, titleLabel }
        };
        header.SetBinding(VisualElement.BackgroundColorProperty, nameof(InactivityTimeoutDialogModel.DialogHeaderColor));

        var messageLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            LineBreakMode = LineBreakMode.WordWrap
        };
        messageLabel.SetBinding(Label.TextProperty, nameof(InactivityTimeoutDialogModel.WarningMessage));
        messageLabel.SetBinding(Label.FontSizeProperty, nameof(InactivityTimeoutDialogModel.MessageFontSize));
        messageLabel.SetBinding(Label.FontAttributesProperty, nameof(InactivityTimeoutDialogModel.MessageFontAttributes));
        messageLabel.SetBinding(Label.TextColorProperty, nameof(InactivityTimeoutDialogModel.MessageForeColor));
        messageLabel.SetBinding(VisualElement.BackgroundColorProperty, nameof(InactivityTimeoutDialogModel.MessageBackColor));
        messageLabel.SetBinding(VisualElement.HeightRequestProperty, nameof(InactivityTimeoutDialogModel.MessageHeight));
        messageLabel.SetBinding(VisualElement.WidthRequestProperty, nameof(InactivityTimeoutDialogModel.MessageWidth));

        var progressBar = new ProgressBar
        {
            ProgressColor = Colors.Yellow,
            Margin = new Thickness(20, 0)
        };
        progressBar.SetBinding(ProgressBar.ProgressProperty, new Binding(nameof(InactivityTimeoutDialogModel.Progress), converter: new ProgressFractionConverter()));
        var progressUrgentTrigger = new DataTrigger(typeof(ProgressBar))
        {
            Binding = new Binding(nameof(InactivityTimeoutDialogModel.IsUrgent)),
            Value = true
        };
        progressUrgentTrigger.Setters.Add(new Setter { Property = ProgressBar.ProgressColorProperty, Value = Colors.Red });
        progressBar.Triggers.Add(progressUrgentTrigger);

        var okButton = new Button
        {
            HorizontalOptions = LayoutOptions.Center,
            WidthRequest = 100,
            HeightRequest = 40
        };
        okButton.SetBinding(Button.TextProperty, nameof(InactivityTimeoutDialogModel.OkButtonText));
        okButton.SetBinding(Button.CommandProperty, nameof(InactivityTimeoutDialogModel.ContinueWorkingCommand));

        var dialogBorder = new Border
        {
            StrokeThickness = 0,
            Content = new VerticalStackLayout
            {
                Spacing = 15,
                Children = { header, messageLabel, progressBar, okButton }
            }
        };
        dialogBorder.SetBinding(VisualElement.BackgroundColorProperty, nameof(InactivityTimeoutDialogModel.DialogBackColor));
        dialogBorder.SetBinding(VisualElement.WidthRequestProperty, nameof(InactivityTimeoutDialogModel.DialogWidth));
        dialogBorder.SetBinding(VisualElement.HeightRequestProperty, nameof(InactivityTimeoutDialogModel.DialogHeight));
        dialogBorder.SetBinding(Border.StrokeShapeProperty, new Binding(nameof(InactivityTimeoutDialogModel.DialogCornerRadius), converter: new CornerRadiusShapeConverter()));

        Content = dialogBorder;
    }

    private sealed class CornerRadiusShapeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double radius = 0;
            if (value is string text)
            {
                // Invariant culture makes "12.5" parse as 12.5 on any locale; a failed parse or a
                // non-string value leaves radius at 0, giving square corners.
                double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out radius);
            }
            return new RoundRectangle { CornerRadius = new CornerRadius(radius) };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    private sealed class ProgressFractionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-double values count as 0, and clamping shows 1.4 as a full bar and -0.2 as
            // empty.
            double progress = value is double number ? number : 0;
            return Math.Clamp(progress, 0.0, 1.0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
