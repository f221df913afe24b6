/*
 * Sets up the task-history page with its view model as binding context, then calls the view
 * model's Loaded method. It also builds an item template for date groups. Each group shows its
 * date and a PDF button, then its own list of tasks. The button's command comes from the page's
 * view model, and the group's date is passed as the command parameter.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Views;

namespace SelvoLio.Views;

public partial class UserTaskHistoryView : ContentPage
{
    public UserTaskHistoryView(UserTaskHistoryViewModel viewModel)
    {
        InitializeComponent();
        
        BindingContext = viewModel;
        // Loaded is called after BindingContext is assigned, once per page construction.
        viewModel.Loaded();
    }

    // Template for one day of task history: date header, PDF export and the day's tasks.
    private static DataTemplate CreateTaskGroupTemplate()
    {
        return new DataTemplate(() =>
        {
            var dateLabel = new Label();
            dateLabel.SetBinding(Label.TextProperty, static (UserTaskGroupByDate group) => group.GroupDateDisplay);

            var exportButton = new Button { Text = "PDF" };
            // The export command lives on the page's view model, not on the group. The binding
            // therefore walks up to the nearest ancestor whose BindingContext is a
            // UserTaskHistoryViewModel.
            exportButton.SetBinding(
                Button.CommandProperty,
                new Binding(nameof(UserTaskHistoryViewModel.ExportPDFOfDateCommand),
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UserTaskHistoryViewModel))));
            exportButton.SetBinding(Button.CommandParameterProperty, static (UserTaskGroupByDate group) => group.GroupDate);

            // The star column gives the date label all leftover width, and the auto column sizes
            // to the button.
            var header = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                }
            };
            header.Add(dateLabel, 0, 0);
            header.Add(exportButton, 1, 0);

            // Each group gets its own nested list, bound to that group's tasks.
            var tasksView = new CollectionView();
            tasksView.SetBinding(ItemsView.ItemsSourceProperty, static (UserTaskGroupByDate group) => group.UserTasks);

            return new VerticalStackLayout
            {
                Children =
                {
                    header,
                    tasksView
                }
            };
        });
    }
}
