/*
 * Builds the font-size dialog's whole visual tree in code rather than markup. Color and converter
 * resources are registered on the page first, then a dimmed page is filled with a centered card (a
 * header row and a column of command buttons) and a busy overlay stacked over it. Each command,
 * text and visibility binding is by property name, so it resolves against whatever object is set
 * as the page's BindingContext.
 */
namespace SelvoLio.Views;

using SelvoLio.Converters;
using SelvoLio.ViewModels;

public partial class FontSizeSettingsDialog : ContentPage
{

    private void BuildLayout()
    {
        // Adding a key that is already in the dictionary throws, so BuildLayout must run only once
        // per page instance.
        Resources.Add("OverlayColor", Color.FromArgb("#88000000"));
        Resources.Add("BusyOverlayColor", Color.FromArgb("#99000000"));
        Resources.Add("StringNullOrEmptyToBoolConverter", new StringNullOrEmptyToBoolConverter());
        Resources.Add("Gray300", Color.FromArgb("#ACACAC"));
        Resources.Add("Gray600", Color.FromArgb("#404040"));
        Resources.Add("Gray900", Color.FromArgb("#212121"));
        Resources.Add("White", Colors.White);
        Resources.Add("Black", Colors.Black);
        Resources.Add("Gray200", Color.FromArgb("#C8C8C8"));
        Resources.Add("Gray500", Color.FromArgb("#6E6E6E"));
        Resources.Add("Gray100", Color.FromArgb("#E1E1E1"));
        Resources.Add("Gray400", Color.FromArgb("#919191"));

        // A dynamic resource rather than a fixed color lets a later change to the "OverlayColor"
        // entry update the page background.
        SetDynamicResource(BackgroundColorProperty, "OverlayColor");

        LabelTitle = new Label
        {
            FontSize = 22,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        LabelTitle.SetDynamicResource(Label.TextColorProperty, "Gray900");
        // Tapping the title runs DisplayViewModelNameCommand from the inherited binding context.
        var titleTap = new TapGestureRecognizer();
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(FontSizeSettingsDialogModel.DisplayViewModelNameCommand)));
        LabelTitle.GestureRecognizers.Add(titleTap);

        var cancelButton = CreateButton("Cancel");
        cancelButton.HorizontalOptions = LayoutOptions.End;
        cancelButton.SetBinding(Button.CommandProperty, new Binding(nameof(FontSizeSettingsDialogModel.CancelCommand)));

        // The star column takes all width the auto column leaves, so the title centers in the
        // space left of the cancel button, which keeps its natural width.
        var header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Auto }
            }
        };
        header.Add(LabelTitle, 0, 0);
        header.Add(cancelButton, 1, 0);

        var titleButton = CreateButton("Title");
        titleButton.SetBinding(Button.CommandProperty, new Binding(nameof(FontSizeSettingsDialogModel.SelectTitleFontSizeCommand)));

        var normalPlusButton = CreateButton("Normal +");
        normalPlusButton.SetBinding(Button.CommandProperty, new Binding(nameof(FontSizeSettingsDialogModel.SelectNormalPlusFontSizeCommand)));

        var normalButton = CreateButton("Normal");
        normalButton.SetBinding(Button.CommandProperty, new Binding(nameof(FontSizeSettingsDialogModel.SelectNormalFontSizeCommand)));

        var smallButton = CreateButton("Small");
        smallButton.SetBinding(Button.CommandProperty, new Binding(nameof(FontSizeSettingsDialogModel.SelectSmallFontSizeCommand)));

        var printButton = CreateButton("Print");
        // The command is found by walking up the tree to the nearest ancestor whose binding
        // context is a FontSizeSettingsDialogModel, not taken from the button's own context.
        printButton.SetBinding(Button.CommandProperty, new Binding(
            nameof(FontSizeSettingsDialogModel.PrintCommand),
            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FontSizeSettingsDialogModel))));
        // The "." path passes the button's own binding context as the command parameter.
        printButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

        var card = new Border
        {
            Padding = new Thickness(20),
            WidthRequest = 500,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            Content = new VerticalStackLayout
            {
                Spacing = 12,
                Children =
                {
                    header,
                    titleButton,
                    normalPlusButton,
                    normalButton,
                    smallButton,
                    printButton
                }
            }
        };
        card.SetDynamicResource(BackgroundColorProperty, "White");

        var busyIndicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center
        };
        busyIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "White");
        // IsRunning and IsVisible both follow IsBusy, so the spinner stops animating whenever it
        // is hidden.
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(FontSizeSettingsDialogModel.IsBusy)));
        busyIndicator.SetBinding(IsVisibleProperty, new Binding(nameof(FontSizeSettingsDialogModel.IsBusy), BindingMode.OneWay));

        var busyLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center
        };
        busyLabel.SetDynamicResource(Label.TextColorProperty, "White");
        busyLabel.SetBinding(Label.TextProperty, new Binding(nameof(FontSizeSettingsDialogModel.BusyMessage)));

        var busyOverlay = new Grid
        {
            Children =
            {
                new VerticalStackLayout
                {
                    Spacing = 10,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { busyIndicator, busyLabel }
                }
            }
        };
        busyOverlay.SetDynamicResource(BackgroundColorProperty, "BusyOverlayColor");
        // The overlay shows only while IsBusy is true.
        busyOverlay.SetBinding(IsVisibleProperty, new Binding(nameof(FontSizeSettingsDialogModel.IsBusy), BindingMode.OneWay));

        // Both children share the single cell of this Grid. The overlay is added last, so it draws
        // over the card when visible.
        Content = new Grid
        {
            Children = { card, busyOverlay }
        };
    }

    /// <summary>
    /// The dynamic-resource keys are not defined on the button itself. They resolve once the button
    /// sits inside the page, whose Resources hold "Gray200" and "Black".
    /// </summary>
    private static Button CreateButton(string text)
    {
        var button = new Button
        {
            Text = text,
            FontSize = 18
        };
        button.SetDynamicResource(BackgroundColorProperty, "Gray200");
        button.SetDynamicResource(Button.TextColorProperty, "Black");
        return button;
    }
}
