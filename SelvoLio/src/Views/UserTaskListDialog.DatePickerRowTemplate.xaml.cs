/*
 * Builds the row template for a list of user tasks, binding two date pickers, two labels and a
 * read-only entry to each row's UserTask. The pickers bind one-way and their DateSelected handlers
 * write the new date back into the task. Tapping the row runs the view model's edit command with
 * that task.
 */
using Label = Microsoft.Maui.Controls.Label;
namespace SelvoLio.Views;

using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

public partial class UserTaskListDialog
{
    private static DataTemplate CreateUserTaskTemplate(UserTaskListDialogModel vm)
    {
        return new DataTemplate(() =>
        {
            var editTap = new TapGestureRecognizer();
            // The view model is set as the explicit source because the row's binding context is
            // the task.
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(UserTaskListDialogModel.ShowUserTaskEditCommand), source: vm));
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, static (UserTask t) => t);

            var beginDate = new DatePicker();
            // Picker changes are written back into the task's date while keeping its time of day.
            beginDate.SetBinding(DatePicker.DateProperty, static (UserTask t) => t.BeginDate, BindingMode.OneWay);
            // If NewDate is null, BeginDate stays unchanged; picking day B for a task beginning at
            // 09:30 on day A gives day B at 09:30.
            beginDate.DateSelected += (s, e) => { if (beginDate.BindingContext is UserTask t && e.NewDate is { } d) t.BeginDate = d.Date + t.BeginDate.TimeOfDay; };

            var endDate = new DatePicker();
            endDate.SetBinding(DatePicker.DateProperty, static (UserTask t) => t.EndDate, BindingMode.OneWay);
            // A null NewDate sets EndDate to null, because adding to a null date yields null; an
            // end date that was null gets a time of midnight.
            endDate.DateSelected += (s, e) => { if (endDate.BindingContext is UserTask t) t.EndDate = e.NewDate?.Date + (t.EndDate?.TimeOfDay ?? TimeSpan.Zero); };

            var duration = new Label();
            duration.SetBinding(Label.TextProperty, static (UserTask t) => t.DurationString);

            var amount = new Label();
            amount.SetBinding(Label.TextProperty, static (UserTask t) => t.CurrentAmount);

            var currentAmount = new Entry { IsReadOnly = true };
            currentAmount.SetBinding(Entry.TextProperty, static (UserTask t) => t.CurrentAmount);

            var row = new HorizontalStackLayout
            {
                Children = { beginDate, endDate, duration, amount, currentAmount }
            };
            // The tap is attached to the whole row.
            row.GestureRecognizers.Add(editTap);

            return row;
        });
    }
}
