/*
 * Builds the row template for a list of BlobDataLine items, placing code and name, then
 * description, then a button in a three-row grid. Tapping the header or description, or pressing
 * the button, runs the same selection command from the dialog's view model with the row's own
 * item, so any of the three selects that line.
 */
using SelvoLio.ViewModels;
using Brimera.Objects;
using CommunityToolkit.Maui;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Label = Microsoft.Maui.Controls.Label;


namespace SelvoLio.Views;

public partial class BlobDataSelectDialog : ContentPage
{
    private static DataTemplate CreateBlobDataLineTemplate()
    {
        return new DataTemplate(() =>
        {
            var codeLabel = new Label();
            codeLabel.SetBinding(Label.TextProperty, nameof(BlobDataLine.Code));

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, nameof(BlobDataLine.Name));

            var header = new VerticalStackLayout { codeLabel, nameLabel };
            // Screen readers announce the header by the row's code.
            header.SetBinding(SemanticProperties.DescriptionProperty, nameof(BlobDataLine.Code));

            var headerTap = new TapGestureRecognizer();
            BindSelection(headerTap, TapGestureRecognizer.CommandProperty, TapGestureRecognizer.CommandParameterProperty);
            header.GestureRecognizers.Add(headerTap);

            var descriptionLabel = new Label();
            descriptionLabel.SetBinding(Label.TextProperty, nameof(BlobDataLine.Description));

            var descriptionTap = new TapGestureRecognizer();
            BindSelection(descriptionTap, TapGestureRecognizer.CommandProperty, TapGestureRecognizer.CommandParameterProperty);
            descriptionLabel.GestureRecognizers.Add(descriptionTap);

            var selectButton = new Button();
            BindSelection(selectButton, Button.CommandProperty, Button.CommandParameterProperty);

            // Auto rows take the height of their content, so a long description makes its row
            // taller.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                }
            };
            grid.Add(header, 0, 0);
            grid.Add(descriptionLabel, 0, 1);
            grid.Add(selectButton, 0, 2);

            return grid;
        });
    }

    /// <summary>
    /// Binds the command to the view model's selection command and the parameter to the item
    /// itself. The command is found on the nearest ancestor whose binding context is a
    /// BlobDataSelectDialogModel, because the row's own context is the BlobDataLine.
    /// </summary>
    private static void BindSelection(BindableObject target, BindableProperty commandProperty, BindableProperty parameterProperty)
    {
        target.SetBinding(commandProperty, new Binding(
            nameof(BlobDataSelectDialogModel.ProcessBlobDataSelectionCommand),
            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BlobDataSelectDialogModel))));
        // The "." path passes the whole bound BlobDataLine, not one of its properties.
        target.SetBinding(parameterProperty, new Binding("."));
    }
}
