/*
 * Builds the time-sheet page's view tree in code rather than XAML, and binds every control to a
 * UserTaskTimeSheetViewModel member by name. The header, filter bar, task list, totals row and
 * options panel are assembled into a single vertical stack that is returned to the caller. The
 * bindings take their paths from nameof, so renaming a view-model member updates the path at
 * compile time. They resolve at runtime against whatever BindingContext the returned view
 * inherits.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    public partial class UserTaskTimeSheetView : ContentPage
    {
        /// <summary>
        /// Returns the root stack with its sections in a fixed top-to-bottom order. Nothing here
        /// sets a BindingContext, so the bindings stay inert until the view inherits one.
        /// </summary>
        private View BuildTimeSheetContent()
        {
            var backButton = new Button();
            backButton.SetBinding(Button.CommandProperty, nameof(UserTaskTimeSheetViewModel.GoBackwardCommand));

            var titleLabel = new Label();
            // The title label's visibility and its text come from two separate view-model
            // properties, so the label can hold text while hidden.
            titleLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(UserTaskTimeSheetViewModel.IsViewModelNameVisible));
            titleLabel.SetBinding(Label.TextProperty, nameof(UserTaskTimeSheetViewModel.ViewModelName));

            var displayNameButton = new Button();
            displayNameButton.SetBinding(Button.CommandProperty, nameof(UserTaskTimeSheetViewModel.DisplayViewModelNameCommand));

            var optionsButton = new Button();
            optionsButton.SetBinding(Button.CommandProperty, nameof(UserTaskTimeSheetViewModel.ShowOptionsCommand));

            var header = new HorizontalStackLayout();
            header.Add(backButton);
            header.Add(titleLabel);
            header.Add(displayNameButton);
            header.Add(optionsButton);

            var nameEntry = new Entry();
            // Pressing Return and tapping nameFilterButton run the same UserNameFilterCommand.
            nameEntry.SetBinding(Entry.ReturnCommandProperty, nameof(UserTaskTimeSheetViewModel.UserNameFilterCommand));
            // Entry.Text binds two-way by default, so NameFilter follows the typed text before the
            // command runs.
            nameEntry.SetBinding(Entry.TextProperty, nameof(UserTaskTimeSheetViewModel.NameFilter));

            var nameFilterButton = new Button();
            nameFilterButton.SetBinding(Button.CommandProperty, nameof(UserTaskTimeSheetViewModel.UserNameFilterCommand));

            // The buttons on either side of dateMinPicker both run SelectDateMinCommand.
            var dateMinButton = new Button();
            dateMinButton.SetBinding(Button.CommandProperty, nameof(UserTaskTimeSheetViewModel.SelectDateMinCommand));

            var dateMinPicker = new DatePicker();
            // DatePicker.Date binds two-way by default, so picking a date writes DateMin back.
            dateMinPicker.SetBinding(DatePicker.DateProperty, nameof(UserTaskTimeSheetViewModel.DateMin));

            var dateMinConfirmButton = new Button();
            dateMinConfirmButton.SetBinding(Button.CommandProperty, nameof(UserTaskTimeSheetViewModel.SelectDateMinCommand));

            var dateMaxButton = new Button();
            dateMaxButton.SetBinding(Button.CommandProperty, nameof(UserTaskTimeSheetViewModel.SelectDateMaxCommand));

            var dateMaxPicker = new DatePicker();
            dateMaxPicker.SetBinding(DatePicker.DateProperty, nameof(UserTaskTimeSheetViewModel.DateMax));

            var dateMaxConfirmButton = new Button();
            dateMaxConfirmButton.SetBinding(Button.CommandProperty, nameof(UserTaskTimeSheetViewModel.SelectDateMaxCommand));

            var filterBar = new HorizontalStackLayout();
            filterBar.Add(nameEntry);
            filterBar.Add(nameFilterButton);
            filterBar.Add(dateMinButton);
            filterBar.Add(dateMinPicker);
            filterBar.Add(dateMinConfirmButton);
            filterBar.Add(dateMaxButton);
            filterBar.Add(dateMaxPicker);
            filterBar.Add(dateMaxConfirmButton);

            var taskList = new CollectionView();
            // No ItemTemplate is set, so each item in UserTaskModels is shown through its
            // ToString().
            taskList.SetBinding(ItemsView.ItemsSourceProperty, nameof(UserTaskTimeSheetViewModel.UserTaskModels));

            var totalCheckLabel = new Label();
            totalCheckLabel.SetBinding(Label.TextProperty, nameof(UserTaskTimeSheetViewModel.TotalCheck));

            var totalHoursLabel = new Label();
            // Binding paths are case-sensitive, so the path must keep the view model's spelling
            // Totalhours.
            totalHoursLabel.SetBinding(Label.TextProperty, nameof(UserTaskTimeSheetViewModel.Totalhours));

            var totalCostLabel = new Label();
            totalCostLabel.SetBinding(Label.TextProperty, nameof(UserTaskTimeSheetViewModel.TotalCost));

            var totals = new HorizontalStackLayout();
            totals.Add(totalCheckLabel);
            totals.Add(totalHoursLabel);
            totals.Add(totalCostLabel);

            var exportButton = new Button();
            exportButton.SetBinding(Button.CommandProperty, nameof(UserTaskTimeSheetViewModel.ExportPDFCommand));

            var optionsPanel = new VerticalStackLayout();
            // The panel and its export button appear only while OptionsVisible is true.
            optionsPanel.SetBinding(VisualElement.IsVisibleProperty, nameof(UserTaskTimeSheetViewModel.OptionsVisible));
            optionsPanel.Add(exportButton);

            // The order of the Add calls sets the vertical order of the sections on screen.
            var root = new VerticalStackLayout();
            root.Add(header);
            root.Add(filterBar);
            root.Add(taskList);
            root.Add(totals);
            root.Add(optionsPanel);

            return root;
        }
    }
}
