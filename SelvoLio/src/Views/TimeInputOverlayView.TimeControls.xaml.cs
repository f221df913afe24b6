/*
 * Builds parts of the time-entry overlay in code: an hour decrement button, the ":" separator, the
 * minute column, the cancel button, and the text color of a confirm button. None of the bindings
 * names a source, so each one resolves against the control's inherited BindingContext, which the
 * typed bindings expect to be a TimeInputOverlayViewModel. Commands bind by property name, and
 * colors bind through typed lambdas that read ColorPalette. None of these methods adds its control
 * to the tree, so the caller has to place what they return.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Overlay view déclaratif pour la saisie d'une heure.
/// </summary>
public partial class TimeInputOverlayView : ContentView
{
    private Button CreateDecrementHourButton()
    {
        var button = new Button { Text = "▼", BackgroundColor = Colors.Transparent };
        // This path binding is looked up by name at runtime, and nameof keeps the path in step if
        // the command is renamed.
        button.SetBinding(Button.CommandProperty, nameof(TimeInputOverlayViewModel.DecrementHourCommand));
        // If ColorPalette is null, the null-conditional makes the binding yield null instead of
        // throwing.
        button.SetBinding(Button.TextColorProperty, static (TimeInputOverlayViewModel vm) => vm.ColorPalette?.OnSurface, BindingMode.OneWay);
        return button;
    }

    private Label CreateTimeSeparator()
    {
        var separator = new Label
        {
            Text = ":",
            FontSize = 32,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        separator.SetBinding(Label.TextColorProperty, static (TimeInputOverlayViewModel vm) => vm.ColorPalette?.OnSurface, BindingMode.OneWay);
        return separator;
    }

    /// <summary>
    /// Stacks ▲, the bordered picker and ▼ with spacing 4. The converter that is passed in is used
    /// only for the border stroke.
    /// </summary>
    private VerticalStackLayout CreateMinuteColumn(IValueConverter selectionStrokeConverter)
    {
        var incrementButton = new Button { Text = "▲", BackgroundColor = Colors.Transparent };
        incrementButton.SetBinding(Button.CommandProperty, nameof(TimeInputOverlayViewModel.IncrementMinuteCommand));
        incrementButton.SetBinding(Button.TextColorProperty, static (TimeInputOverlayViewModel vm) => vm.ColorPalette?.OnSurface, BindingMode.OneWay);

        var minutePicker = new Picker { HorizontalTextAlignment = TextAlignment.Center };
        minutePicker.SetBinding(Picker.ItemsSourceProperty, static (TimeInputOverlayViewModel vm) => vm.Minutes);
        // TwoWay writes a picker selection back to SelectedMinuteIndex. It also shows any later
        // change the view model makes to that index.
        minutePicker.SetBinding(Picker.SelectedIndexProperty, nameof(TimeInputOverlayViewModel.SelectedMinuteIndex), BindingMode.TwoWay);
        minutePicker.SetBinding(Picker.TextColorProperty, static (TimeInputOverlayViewModel vm) => vm.ColorPalette?.OnSurface, BindingMode.OneWay);
        minutePicker.SetBinding(Picker.TitleColorProperty, static (TimeInputOverlayViewModel vm) => vm.ColorPalette?.OnSurface, BindingMode.OneWay);

        var selectionBorder = new Border
        {
            StrokeThickness = 1,
            Padding = 4,
            Content = minutePicker
        };
        // The Secondary color passes through selectionStrokeConverter before it reaches Stroke, so
        // the converter decides the final stroke value.
        selectionBorder.SetBinding(Border.StrokeProperty, static (TimeInputOverlayViewModel vm) => vm.ColorPalette?.Secondary, BindingMode.OneWay, selectionStrokeConverter);
        selectionBorder.SetBinding(Border.BackgroundColorProperty, static (TimeInputOverlayViewModel vm) => vm.ColorPalette?.Surface, BindingMode.OneWay);

        var decrementButton = new Button { Text = "▼", BackgroundColor = Colors.Transparent };
        decrementButton.SetBinding(Button.CommandProperty, nameof(TimeInputOverlayViewModel.DecrementMinuteCommand));
        decrementButton.SetBinding(Button.TextColorProperty, static (TimeInputOverlayViewModel vm) => vm.ColorPalette?.OnSurface, BindingMode.OneWay);

        return new VerticalStackLayout
        {
            Spacing = 4,
            Children = { incrementButton, selectionBorder, decrementButton }
        };
    }

    private Button CreateCancelButton()
    {
        // The background is transparent with a 1-unit border, whose color is bound to Outline
        // below.
        var button = new Button { Text = "Annuler", BackgroundColor = Colors.Transparent, BorderWidth = 1 };
        button.SetBinding(Button.CommandProperty, nameof(TimeInputOverlayViewModel.CancelCommand));
        button.SetBinding(Button.TextColorProperty, static (TimeInputOverlayViewModel vm) => vm.ColorPalette?.Primary, BindingMode.OneWay);
        button.SetBinding(Button.BorderColorProperty, static (TimeInputOverlayViewModel vm) => vm.ColorPalette?.Outline, BindingMode.OneWay);
        return button;
    }

    /// <summary>
    /// This method is static and sets only the text color, on a button built elsewhere. The caller
    /// keeps responsibility for that button's command and all its other properties.
    /// </summary>
    private static void ApplyConfirmButtonTextColor(Button confirmButton)
    {
        confirmButton.SetBinding(Button.TextColorProperty, static (TimeInputOverlayViewModel vm) => vm.ColorPalette?.OnPrimary, BindingMode.OneWay);
    }
}
