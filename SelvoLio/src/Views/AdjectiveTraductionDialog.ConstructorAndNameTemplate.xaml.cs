/*
 * Builds the adjective translation dialog and, in code, the item template that shows an
 * adjective's French, English, Spanish and German names. Each name is a styled label above a grid
 * holding an entry bound to that name. Tapping the grid runs the matching select command on the
 * dialog's model, passing the tapped item.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class AdjectiveTraductionDialog
{
    public AdjectiveTraductionDialog(AdjectiveTraductionDialogModel dialogModel)
    {
        // The model is assigned before the markup loads, so its bindings resolve against it as
        // soon as they are created.
        BindingContext = dialogModel;
        InitializeComponent();
    }

    // Item template showing the four translated names of an adjective.
    private static DataTemplate CreateAdjectiveNameTemplate()
    {
        // The factory runs once for each displayed item, giving every item its own border and four
        // rows.
        return new DataTemplate(() =>
        {
            Border border = new Border { Padding = new Thickness(8) };
            border.SetDynamicResource(VisualElement.StyleProperty, "FormBorderStyle");

            VerticalStackLayout stack = new VerticalStackLayout { Spacing = 6 };

            AddLanguageField(stack, "FR", "SelectNameFRCommand", "NameFR");
            AddLanguageField(stack, "EN", "SelectNameENCommand", "NameEN");
            AddLanguageField(stack, "ES", "SelectNameESCommand", "NameES");
            AddLanguageField(stack, "DE", "SelectNameDECommand", "NameDE");

            border.Content = stack;
            return border;
        });
    }

    private static void AddLanguageField(VerticalStackLayout stack, string language, string commandPath, string namePath)
    {
        Label label = new Label { Text = language };
        label.SetDynamicResource(VisualElement.StyleProperty, "LabelFieldStyle");
        stack.Children.Add(label);

        Grid grid = new Grid { Margin = new Thickness(0, 0, 0, 4) };

        TapGestureRecognizer tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        // The select commands live on the dialog model, not on the item. This binding therefore
        // climbs to the nearest ancestor whose binding context is that model.
        tap.SetBinding(TapGestureRecognizer.CommandProperty,
            new Binding(commandPath,
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(AdjectiveTraductionDialogModel))));
        // "." passes the item itself as the command parameter.
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        grid.GestureRecognizers.Add(tap);

        Entry entry = new Entry();
        entry.SetDynamicResource(VisualElement.StyleProperty, "IsReadOnlyEntryFieldStyle");
        entry.SetBinding(Entry.TextProperty, new Binding(namePath));
        grid.Children.Add(entry);

        stack.Children.Add(grid);
    }
}
