/*
 * Builds in code the row template for a list of product modifiers in an admin dialog. Each row is
 * a ten-column grid of buttons showing one modifier's values, plus one entry that edits its page
 * name. Each button's command comes from the dialog's view model, found by searching up the
 * element tree. Its command parameter is the row's own modifier, so one set of view-model commands
 * serves all rows.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;
public partial class ProductModifierOpeAdminDialog : ContentPage
{
    private static DataTemplate CreateProductModifierTemplate()
    {
        return new DataTemplate(() =>
        {
            // The two Star columns (0 and 2) split the leftover width equally between the title
            // button and the page-name entry, while the eight Auto columns size to their buttons.
            var row = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Auto)
                }
            };

            var titleButton = new Button();
            SetCommandBindings(titleButton, nameof(ProductModifierOpeAdminDialogModel.SelectTitleCommand));
            titleButton.SetBinding(Button.TextProperty, new Binding(nameof(ProductModifier.Title)));
            row.Add(titleButton, 0, 0);

            var deleteButton = new Button { Text = "Delete" };
            SetCommandBindings(deleteButton, nameof(ProductModifierOpeAdminDialogModel.DeleteProductModifierCommand));
            row.Add(deleteButton, 1, 0);

            var pageNameEntry = new Entry();
            // TwoWay writes typed text straight back to the modifier's PageName, with no command
            // involved.
            pageNameEntry.SetBinding(Entry.TextProperty, new Binding(nameof(ProductModifier.PageName), BindingMode.TwoWay));
            row.Add(pageNameEntry, 2, 0);

            // Columns 3 to 9 each hold a button whose text is one modifier property and whose
            // command is the matching Select command on the view model.
            row.Add(CreateValueButton(nameof(ProductModifier.GMinSelCount), nameof(ProductModifierOpeAdminDialogModel.SelectGMinSelCountCommand)), 3, 0);
            row.Add(CreateValueButton(nameof(ProductModifier.GMaxSelCount), nameof(ProductModifierOpeAdminDialogModel.SelectGMaxSelCountCommand)), 4, 0);
            row.Add(CreateValueButton(nameof(ProductModifier.IncludingQty), nameof(ProductModifierOpeAdminDialogModel.SelectIncludingQtyCommand)), 5, 0);
            row.Add(CreateValueButton(nameof(ProductModifier.ExtraUnitPrice), nameof(ProductModifierOpeAdminDialogModel.SelectExtraUnitPriceCommand)), 6, 0);
            row.Add(CreateValueButton(nameof(ProductModifier.IDefQty), nameof(ProductModifierOpeAdminDialogModel.SelectIDefQtyCommand)), 7, 0);
            row.Add(CreateValueButton(nameof(ProductModifier.IMinSelCount), nameof(ProductModifierOpeAdminDialogModel.SelectIMinSelCountCommand)), 8, 0);
            row.Add(CreateValueButton(nameof(ProductModifier.IMaxSelCount), nameof(ProductModifierOpeAdminDialogModel.SelectIMaxSelCountCommand)), 9, 0);

            return row;
        });
    }

    private static Button CreateValueButton(string valuePath, string commandPath)
    {
        var button = new Button();
        // No source is given, so the text binds against the row's binding context, which is the
        // modifier item.
        button.SetBinding(Button.TextProperty, new Binding(valuePath));
        SetCommandBindings(button, commandPath);
        return button;
    }

    private static void SetCommandBindings(Button button, string commandPath)
    {
        // The search walks up the button's ancestors to the first binding context of type
        // ProductModifierOpeAdminDialogModel. The row's own context is the modifier, so a plain
        // binding would look for the command on the modifier instead.
        var modelSource = new RelativeBindingSource(
            RelativeBindingSourceMode.FindAncestorBindingContext,
            typeof(ProductModifierOpeAdminDialogModel));
        button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: modelSource));
        // The "." path passes the whole binding context, the row's modifier, so the shared command
        // can tell which row was clicked.
        button.SetBinding(Button.CommandParameterProperty, new Binding("."));
    }
}
