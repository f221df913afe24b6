/*
 * Builds the per-item row of the time sheet as a two-column grid with a button and a date picker.
 * The button's command comes from the page's view model, while the picker edits the item itself.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class UserTaskTimeSheetView : ContentPage
{
    // Row template of the time sheet: opens the task list for the row and edits its begin date
    private static DataTemplate CreateUserTaskTemplate()
    {
        return new DataTemplate(() =>
        {
            // The row's binding context is the item, so the command is found on the nearest
            // ancestor whose context is the view model.
            var ancestorSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UserTaskTimeSheetViewModel));

            var taskButton = new Button();
            taskButton.SetBinding(Button.CommandProperty,
                new Binding(nameof(UserTaskTimeSheetViewModel.ShowUserTaskListCommand), source: ancestorSource));
            // "." passes the whole row item as the parameter.
            taskButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

            var beginDatePicker = new DatePicker();
            // TwoWay writes the picked date back into the item's BeginDate.
            beginDatePicker.SetBinding(DatePicker.DateProperty,
                new Binding(nameof(UserTaskModel.BeginDate), BindingMode.TwoWay));

            // The button's star column takes the width the auto-sized picker leaves.
            var row = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                }
            };
            row.Add(taskButton, 0, 0);
            row.Add(beginDatePicker, 1, 0);
            return row;
        });
    }
}
