/*
 * Builds the task-history page in code rather than markup, creating each control and binding it by
 * property name to members of UserTaskHistoryViewModel. None of the bindings name a source, so
 * they resolve against whatever BindingContext the page inherits. InitializeComponent puts a
 * four-row grid into Content: a header, then filters, then totals, then a grouped task list. An
 * options panel is layered over all four rows, and OptionsVisible controls whether it shows.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Behaviors;

namespace SelvoLio.Views
{
    public partial class UserTaskHistoryView : ContentPage
    {
        /// <summary>
        /// Each call builds a new control tree and replaces Content, so calling it again discards
        /// the old controls and their state.
        /// </summary>
        private void InitializeComponent() => Content = BuildContent();

        private View BuildContent()
        {
            var backButton = new Button();
            backButton.SetBinding(Button.CommandProperty, nameof(UserTaskHistoryViewModel.GoBackwardCommand));

            var titleLabel = new Label();
            titleLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(UserTaskHistoryViewModel.IsViewModelNameVisible));
            titleLabel.SetBinding(Label.TextProperty, nameof(UserTaskHistoryViewModel.ViewModelName));

            var titleTap = new TapGestureRecognizer();
            titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(UserTaskHistoryViewModel.DisplayViewModelNameCommand));

            var optionsButton = new Button();
            optionsButton.SetBinding(Button.CommandProperty, nameof(UserTaskHistoryViewModel.ShowOptionsCommand));

            var header = new HorizontalStackLayout { Children = { backButton, titleLabel, optionsButton } };
            // The tap recognizer is attached to the whole header row rather than to the title
            // label, so DisplayViewModelNameCommand responds to taps anywhere in the header.
            header.GestureRecognizers.Add(titleTap);

            // Each filter helper is called twice because a view can have only one parent. The wide
            // and narrow layouts therefore hold separate controls that are bound to the same
            // view-model properties.
            var wideFilters = new HorizontalStackLayout
            {
                Children = { CreateNameFilter(), CreateStatusFilter(), CreateWeekNavigator() }
            };
            var narrowFilters = new VerticalStackLayout
            {
                Children = { CreateWeekNavigator(), CreateNameFilter(), CreateStatusFilter() }
            };
            // The current device idiom picks one layout: phones get the stacked layout with the
            // week navigator first, and every other idiom gets the single row.
            View filters = new OnIdiom<View> { Phone = narrowFilters, Default = wideFilters };

            var totalCheckLabel = new Label();
            totalCheckLabel.SetBinding(Label.TextProperty, nameof(UserTaskHistoryViewModel.TotalCheck));

            var totalHoursLabel = new Label();
            totalHoursLabel.SetBinding(Label.TextProperty, nameof(UserTaskHistoryViewModel.Totalhours));

            var totalCostLabel = new Label();
            totalCostLabel.SetBinding(Label.TextProperty, nameof(UserTaskHistoryViewModel.TotalCost));

            var markAsPaidButton = new Button();
            markAsPaidButton.SetBinding(Button.CommandProperty, nameof(UserTaskHistoryViewModel.MarkAsPaidCommand));

            var totals = new HorizontalStackLayout
            {
                Children = { totalCheckLabel, totalHoursLabel, totalCostLabel, markAsPaidButton }
            };

            // With IsGrouped set, ItemsSource is read as a sequence of groups, each of which must
            // itself be enumerable.
            var taskList = new CollectionView { IsGrouped = true };
            taskList.SetBinding(ItemsView.ItemsSourceProperty, nameof(UserTaskHistoryViewModel.UserTaskGroupedByDate));

            // This button is bound to the same ShowOptionsCommand as the header's options button.
            // Whether it actually closes the panel depends on what that command does to
            // OptionsVisible.
            var closeOptionsButton = new Button();
            closeOptionsButton.SetBinding(Button.CommandProperty, nameof(UserTaskHistoryViewModel.ShowOptionsCommand));

            var exportSummaryButton = new Button();
            exportSummaryButton.SetBinding(Button.CommandProperty, nameof(UserTaskHistoryViewModel.ExportEmployeeSummaryPDFCommand));

            var exportTimeSheetButton = new Button();
            exportTimeSheetButton.SetBinding(Button.CommandProperty, nameof(UserTaskHistoryViewModel.ExportTimeSheetPDFCommand));

            var exportButton = new Button();
            exportButton.SetBinding(Button.CommandProperty, nameof(UserTaskHistoryViewModel.ExportPDFCommand));

            var refreshButton = new Button();
            refreshButton.SetBinding(Button.CommandProperty, nameof(UserTaskHistoryViewModel.RefreshUserTaskCommand));

            var optionsPanel = new VerticalStackLayout
            {
                Children = { closeOptionsButton, exportSummaryButton, exportTimeSheetButton, exportButton, refreshButton }
            };
            optionsPanel.SetBinding(VisualElement.IsVisibleProperty, nameof(UserTaskHistoryViewModel.OptionsVisible));

            // The last row is star-sized, so the task list takes the remaining height and scrolls
            // instead of pushing the page taller.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Star)
                }
            };
            grid.Add(header, 0, 0);
            grid.Add(filters, 0, 1);
            grid.Add(totals, 0, 2);
            grid.Add(taskList, 0, 3);
            // The options panel is added after the other children, which draws it on top of them.
            // Spanning all four rows lets it cover the whole page.
            grid.Add(optionsPanel, 0, 0);
            Grid.SetRowSpan(optionsPanel, 4);

            return grid;
        }

        private static View CreateNameFilter()
        {
            var searchBar = new SearchBar();
            // SearchCommand fires only when the search is submitted, while the Text binding keeps
            // NameFilter updated as the user types.
            searchBar.SetBinding(SearchBar.SearchCommandProperty, nameof(UserTaskHistoryViewModel.UserNameFilterCommand));
            searchBar.SetBinding(SearchBar.TextProperty, nameof(UserTaskHistoryViewModel.NameFilter));
            return searchBar;
        }

        private static View CreateStatusFilter()
        {
            var picker = new Picker();
            // The behavior runs StatutFilterCommand on every SelectedIndexChanged, which also
            // fires when the ValidationStatut binding changes the selection from code.
            var behavior = new EventToCommandBehavior { EventName = nameof(Picker.SelectedIndexChanged) };
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(UserTaskHistoryViewModel.StatutFilterCommand));
            picker.Behaviors.Add(behavior);
            picker.SetBinding(Picker.SelectedItemProperty, nameof(UserTaskHistoryViewModel.ValidationStatut));
            return picker;
        }

        private static View CreateWeekNavigator()
        {
            var previousButton = new Button();
            previousButton.SetBinding(Button.CommandProperty, nameof(UserTaskHistoryViewModel.PreviousWeekCommand));

            var weekLabel = new Label();
            weekLabel.SetBinding(Label.TextProperty, nameof(UserTaskHistoryViewModel.WeekLabel));

            var nextButton = new Button();
            nextButton.SetBinding(Button.CommandProperty, nameof(UserTaskHistoryViewModel.NextWeekCommand));
            // The next-week button's enabled state follows IsNextWeekEnabled, while the
            // previous-week button has no such binding.
            nextButton.SetBinding(VisualElement.IsEnabledProperty, nameof(UserTaskHistoryViewModel.IsNextWeekEnabled));

            return new HorizontalStackLayout { Children = { previousButton, weekLabel, nextButton } };
        }
    }
}
