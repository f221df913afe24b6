/*
 * Builds the transaction overlay's visual tree in code: a padded full-size grid holds a centred
 * 480-wide rounded card stacking a header, a payment panel and an instruction panel. Every binding
 * resolves against a CreditCardTransactionOverlayViewModel set as BindingContext, so colours
 * follow its ColorPalette and the text follows PaymentType and AmountToDebit. When ColorPalette is
 * null, the null-conditional paths yield null for the colour bindings. Two private converters turn
 * palette hex strings into brushes and decimal amounts into currency text.
 */
using System;
using System.Globalization;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CreditCardTransactionOverlayView : ContentView
{
    private void InitializeComponentRuntime()
    {
        var overlay = new Grid { Padding = 24 };
        // Background takes a Brush, so this palette value goes through HexToBrushConverter.
        // Anything other than a non-blank string gives null, which leaves no background brush.
        overlay.SetBinding(VisualElement.BackgroundProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.ColorPalette?.Primary, BindingMode.OneWay, new HexToBrushConverter());

        var card = new Border
        {
            StrokeShape = new RoundRectangle { CornerRadius = 16 },
            StrokeThickness = 0,
            WidthRequest = 480,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        card.SetBinding(VisualElement.BackgroundColorProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.ColorPalette?.Background, BindingMode.OneWay);

        var header = new Grid
        {
            Padding = 16,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        header.SetBinding(VisualElement.BackgroundColorProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.ColorPalette?.Primary, BindingMode.OneWay);

        var title = new Label
        {
            Text = "Card payment",
            FontSize = 20,
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.Center
        };
        title.SetBinding(Label.TextColorProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.ColorPalette?.OnPrimary, BindingMode.OneWay);

        var cancelButton = new Button
        {
            Text = "Cancel",
            BackgroundColor = Colors.Transparent
        };
        // The command is bound by property-name path, not with a typed lambda, so the button runs
        // the view model's CancelCommand and follows its CanExecute.
        cancelButton.SetBinding(Button.CommandProperty, nameof(CreditCardTransactionOverlayViewModel.CancelCommand));
        cancelButton.SetBinding(Button.TextColorProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.ColorPalette?.OnPrimary, BindingMode.OneWay);
        // Column 1 is Auto-sized, so the button is as wide as its text and the title's star column
        // fills the rest of the header.
        Grid.SetColumn(cancelButton, 1);

        header.Add(title);
        header.Add(cancelButton);

        var paymentPanel = new Border
        {
            StrokeShape = new RoundRectangle { CornerRadius = 12 },
            StrokeThickness = 0,
            Margin = 16,
            Padding = 16
        };
        paymentPanel.SetBinding(VisualElement.BackgroundColorProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.ColorPalette?.Secondary, BindingMode.OneWay);

        var paymentTypeLabel = new Label { FontSize = 16 };
        // The format wraps the bound value, so a PaymentType of "Debit" shows as "Payment method:
        // Debit".
        paymentTypeLabel.SetBinding(Label.TextProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.PaymentType, stringFormat: "Payment method: {0}");
        paymentTypeLabel.SetBinding(Label.TextColorProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.ColorPalette?.OnSecondary, BindingMode.OneWay);

        var amountLabel = new Label
        {
            FontSize = 32,
            FontAttributes = FontAttributes.Bold
        };
        // The converter formats with the binding's culture, so 12.5m shows as "$12.50" under
        // en-US; a value that is not a decimal shows an empty label.
        amountLabel.SetBinding(Label.TextProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.AmountToDebit, converter: new AmountToCurrencyConverter());
        amountLabel.SetBinding(Label.TextColorProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.ColorPalette?.OnSecondary, BindingMode.OneWay);

        paymentPanel.Content = new VerticalStackLayout
        {
            Spacing = 8,
            Children = { paymentTypeLabel, amountLabel }
        };

        var instructionPanel = new Border
        {
            StrokeShape = new RoundRectangle { CornerRadius = 12 },
            StrokeThickness = 1,
            Margin = new Thickness(16, 0, 16, 16),
            Padding = 16
        };
        instructionPanel.SetBinding(VisualElement.BackgroundColorProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.ColorPalette?.Surface, BindingMode.OneWay);
        instructionPanel.SetBinding(Border.StrokeProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.ColorPalette?.Primary, BindingMode.OneWay, new HexToBrushConverter());

        var instructionLabel = new Label
        {
            Text = "Follow the instructions on the payment terminal.",
            FontSize = 16,
            HorizontalTextAlignment = TextAlignment.Center
        };
        instructionLabel.SetBinding(Label.TextColorProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.ColorPalette?.OnSurface, BindingMode.OneWay);

        var pollingIndicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center };
        // The spinner runs only while IsPolling is true and stops when it turns false.
        pollingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, static (CreditCardTransactionOverlayViewModel vm) => vm.IsPolling);

        instructionPanel.Content = new VerticalStackLayout
        {
            Spacing = 12,
            Children = { instructionLabel, pollingIndicator }
        };

        card.Content = new VerticalStackLayout
        {
            Children = { header, paymentPanel, instructionPanel }
        };

        overlay.Add(card);
        // Setting Content replaces whatever the view held before, so the tree built above becomes
        // the view's only content.
        Content = overlay;
    }

    private sealed class HexToBrushConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is string hex && !string.IsNullOrWhiteSpace(hex))
            {
                // Color.FromArgb parses the hex text, for example "#3366CC", into a colour, which
                // is then wrapped as a solid brush for Brush-typed properties.
                return new SolidColorBrush(Color.FromArgb(hex));
            }

            return null;
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The bindings only flow one way, so nothing is written back to the view model.
            return Binding.DoNothing;
        }
    }

    private sealed class AmountToCurrencyConverter : IValueConverter
    {
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The "C" format applies the culture's currency symbol, separators and decimal places,
            // and null or non-decimal input returns an empty string.
            return value is decimal amount ? amount.ToString("C", culture) : string.Empty;
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
