using SelvoLio.ViewModels;
using DorveVex.Services.Audio;
using DorveVex.Services.ResourceManager;

namespace SelvoLio.Views;

public partial class UserTaskDailyBoardView : ContentPage
{
	public UserTaskDailyBoardView()
	{
		InitializeComponent();
		// The page builds its own view model, so bindings in the view resolve against a fresh
		// instance per page.
		BindingContext = new UserTaskDailyBoardViewModel();
	}

	/// <summary>
	/// The options panel is added last and spans all rows, so it draws above the board while
	/// OptionsVisible is true.
	/// </summary>
	private void InitializeComponent()
	{
		var backButton = new Button { Text = "‹", VerticalOptions = LayoutOptions.Center };
		backButton.SetBinding(Button.CommandProperty, nameof(UserTaskDailyBoardViewModel.GoBackwardCommand));

		var titleLabel = new Label { FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
		titleLabel.SetBinding(IsVisibleProperty, nameof(UserTaskDailyBoardViewModel.IsViewModelNameVisible));
		titleLabel.SetBinding(Label.TextProperty, nameof(UserTaskDailyBoardViewModel.ViewModelName));

		var titleTap = new TapGestureRecognizer();
		titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(UserTaskDailyBoardViewModel.DisplayViewModelNameCommand));
		var titleArea = new ContentView { Content = titleLabel, Padding = new Thickness(8, 0) };
		titleArea.GestureRecognizers.Add(titleTap);

		var optionsButton = new Button { Text = "⋮", VerticalOptions = LayoutOptions.Center };
		optionsButton.SetBinding(Button.CommandProperty, nameof(UserTaskDailyBoardViewModel.ShowOptionsCommand));

		var wideDateSelector = CreateDateSelector();
		wideDateSelector.IsVisible = DeviceInfo.Idiom != DeviceIdiom.Phone;

		var header = new Grid
		{
			Padding = new Thickness(8),
			ColumnSpacing = 8,
			ColumnDefinitions =
			{
				new ColumnDefinition { Width = GridLength.Auto },
				new ColumnDefinition { Width = GridLength.Star },
				new ColumnDefinition { Width = GridLength.Auto },
				new ColumnDefinition { Width = GridLength.Auto }
			}
		};
		header.Add(backButton, 0, 0);
		header.Add(titleArea, 1, 0);
		header.Add(wideDateSelector, 2, 0);
		header.Add(optionsButton, 3, 0);

		var narrowDateSelector = CreateDateSelector();
		narrowDateSelector.IsVisible = DeviceInfo.Idiom == DeviceIdiom.Phone;

		var taskCountLabel = new Label { VerticalOptions = LayoutOptions.Center };
		taskCountLabel.SetBinding(Label.TextProperty, "UserTaskModels.Count");

		var totalHoursLabel = new Label { VerticalOptions = LayoutOptions.Center };
		totalHoursLabel.SetBinding(Label.TextProperty, nameof(UserTaskDailyBoardViewModel.Totalhours));

		var totalCostLabel = new Label { VerticalOptions = LayoutOptions.Center };
		totalCostLabel.SetBinding(Label.TextProperty, nameof(UserTaskDailyBoardViewModel.TotalCost));

		var closeUnfinishedTasksButton = new Button { Text = "Close unfinished tasks" };
		closeUnfinishedTasksButton.SetBinding(Button.CommandProperty, nameof(UserTaskDailyBoardViewModel.CloseUnfinishTasksCommand));

		var summary = new HorizontalStackLayout
		{
			Padding = new Thickness(8),
			Spacing = 16,
			Children = { taskCountLabel, totalHoursLabel, totalCostLabel, closeUnfinishedTasksButton }
		};

		var taskList = new CollectionView();
		taskList.SetBinding(ItemsView.ItemsSourceProperty, nameof(UserTaskDailyBoardViewModel.UserTaskModels));

		var closeOptionsButton = new Button { Text = "✕", HorizontalOptions = LayoutOptions.End };
		closeOptionsButton.SetBinding(Button.CommandProperty, nameof(UserTaskDailyBoardViewModel.ShowOptionsCommand));

		var addUserButton = new Button { Text = "Add user" };
		addUserButton.SetBinding(Button.CommandProperty, nameof(UserTaskDailyBoardViewModel.AddUserCommand));

		var exportPdfButton = new Button { Text = "Export PDF" };
		exportPdfButton.SetBinding(Button.CommandProperty, nameof(UserTaskDailyBoardViewModel.ExportPDFCommand));

		var optionsPanel = new Border
		{
			Padding = new Thickness(12),
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.Start,
			Content = new VerticalStackLayout
			{
				Spacing = 8,
				Children = { closeOptionsButton, addUserButton, exportPdfButton }
			}
		};
		optionsPanel.SetBinding(IsVisibleProperty, nameof(UserTaskDailyBoardViewModel.OptionsVisible));

		var root = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Star }
			}
		};
		root.Add(header, 0, 0);
		root.Add(narrowDateSelector, 0, 1);
		root.Add(summary, 0, 2);
		root.Add(taskList, 0, 3);
		root.Add(optionsPanel, 0, 0);
		Grid.SetRowSpan(optionsPanel, 4);

		Content = root;
	}

	/// <summary>
	/// Called twice: phones show the selector under the header, other idioms inside it.
	/// </summary>
	private View CreateDateSelector()
	{
		var previousDateButton = new Button { Text = "‹", VerticalOptions = LayoutOptions.Center };
		previousDateButton.SetBinding(Button.CommandProperty, nameof(UserTaskDailyBoardViewModel.SelectPreviousDateCommand));

		var datePicker = new DatePicker { VerticalOptions = LayoutOptions.Center };
		datePicker.SetBinding(DatePicker.DateProperty, nameof(UserTaskDailyBoardViewModel.CurrentDateTime));

		var nextDateButton = new Button { Text = "›", VerticalOptions = LayoutOptions.Center };
		nextDateButton.SetBinding(Button.CommandProperty, nameof(UserTaskDailyBoardViewModel.SelectNextDateCommand));

		return new HorizontalStackLayout
		{
			Spacing = 8,
			HorizontalOptions = LayoutOptions.Center,
			Children = { previousDateButton, datePicker, nextDateButton }
		};
	}
}
