/*
 * Builds the countdown overlay's controls in code and binds each one by property name to
 * KioskInactivityTimeoutOverlayViewModel. None of the bindings name a Source, so they resolve
 * against the BindingContext the controls inherit once they are added to the overlay. The
 * countdown label and the progress bar each carry a DataTrigger on IsUrgent that turns them red.
 * When IsUrgent goes false again, the trigger's setter is withdrawn and their normal colour comes
 * back.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class KioskInactivityTimeoutOverlayView : ContentView
{
    private Label CreateCountdownLabel()
    {
        var label = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        // Text and font size both come from the view model. If a property is renamed there, this
        // binding stops updating but throws no exception.
        label.SetBinding(Label.TextProperty, nameof(KioskInactivityTimeoutOverlayViewModel.CountdownText));
        label.SetBinding(Label.FontSizeProperty, nameof(KioskInactivityTimeoutOverlayViewModel.CountdownCircleFontSize));

        // The label's TextColor has no binding, so while the trigger is inactive the label keeps
        // its default colour. While IsUrgent is true, the trigger's Red overrides it.
        var urgentTrigger = new DataTrigger(typeof(Label))
        {
            Binding = new Binding(nameof(KioskInactivityTimeoutOverlayViewModel.IsUrgent)),
            Value = true
        };
        urgentTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.Red });
        label.Triggers.Add(urgentTrigger);

        return label;
    }

    /// <summary>
    /// The text alignments centre the message inside the box set by the bound HeightRequest and
    /// WidthRequest. HorizontalOptions then centres that box in its parent.
    /// </summary>
    private Label CreateWarningMessageLabel()
    {
        var label = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        label.SetBinding(Label.TextProperty, nameof(KioskInactivityTimeoutOverlayViewModel.WarningMessage));
        label.SetBinding(Label.FontSizeProperty, nameof(KioskInactivityTimeoutOverlayViewModel.MessageFontSize));
        label.SetBinding(Label.FontAttributesProperty, nameof(KioskInactivityTimeoutOverlayViewModel.MessageFontAttributes));
        label.SetBinding(Label.TextColorProperty, nameof(KioskInactivityTimeoutOverlayViewModel.MessageForeColor));
        label.SetBinding(VisualElement.BackgroundColorProperty, nameof(KioskInactivityTimeoutOverlayViewModel.MessageBackColor));
        label.SetBinding(VisualElement.HeightRequestProperty, nameof(KioskInactivityTimeoutOverlayViewModel.MessageHeight));
        label.SetBinding(VisualElement.WidthRequestProperty, nameof(KioskInactivityTimeoutOverlayViewModel.MessageWidth));
        return label;
    }

    private ProgressBar CreateCountdownProgressBar(IValueConverter progressConverter)
    {
        var progressBar = new ProgressBar
        {
            HorizontalOptions = LayoutOptions.Fill
        };
        // The converter the caller passes in is applied to Progress before the value reaches
        // ProgressBar.Progress, which is a double.
        progressBar.SetBinding(ProgressBar.ProgressProperty,
            new Binding(nameof(KioskInactivityTimeoutOverlayViewModel.Progress), converter: progressConverter));

        // The urgent trigger changes only ProgressColor, so the bar's track colour stays the same.
        var urgentTrigger = new DataTrigger(typeof(ProgressBar))
        {
            Binding = new Binding(nameof(KioskInactivityTimeoutOverlayViewModel.IsUrgent)),
            Value = true
        };
        urgentTrigger.Setters.Add(new Setter { Property = ProgressBar.ProgressColorProperty, Value = Colors.Red });
        progressBar.Triggers.Add(urgentTrigger);

        return progressBar;
    }

    private Button CreateContinueWorkingButton()
    {
        var button = new Button
        {
            HorizontalOptions = LayoutOptions.Center
        };
        button.SetBinding(Button.TextProperty, nameof(KioskInactivityTimeoutOverlayViewModel.OkButtonText));
        // Binding Command also ties the button's enabled state to the command's CanExecute. The
        // command runs against the view model on each tap.
        button.SetBinding(Button.CommandProperty, nameof(KioskInactivityTimeoutOverlayViewModel.ContinueWorkingCommand));
        button.SetBinding(VisualElement.BackgroundColorProperty, nameof(KioskInactivityTimeoutOverlayViewModel.OkButtonBackColor));
        button.SetBinding(Button.TextColorProperty, nameof(KioskInactivityTimeoutOverlayViewModel.OkButtonForeColor));
        button.SetBinding(Button.FontSizeProperty, nameof(KioskInactivityTimeoutOverlayViewModel.OkButtonFontSize));
        button.SetBinding(Button.FontAttributesProperty, nameof(KioskInactivityTimeoutOverlayViewModel.OkButtonFontAttributes));
        button.SetBinding(Button.CornerRadiusProperty, nameof(KioskInactivityTimeoutOverlayViewModel.OkButtonCornerRadius));
        button.SetBinding(VisualElement.HeightRequestProperty, nameof(KioskInactivityTimeoutOverlayViewModel.OkButtonHeight));
        return button;
    }
}
