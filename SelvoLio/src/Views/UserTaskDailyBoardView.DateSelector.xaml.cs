/*
 * Builds a centred row of a previous-day button, a date picker and a next-day button, each bound
 * by property name to the inherited binding context.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class UserTaskDailyBoardView : ContentPage
{

	private View CreateDateSelector()
	{
		var previousDateButton = new Button { Text = "‹", VerticalOptions = LayoutOptions.Center };
		previousDateButton.SetBinding(Button.CommandProperty, nameof(UserTaskDailyBoardViewModel.SelectPreviousDateCommand));

		var datePicker = new DatePicker { VerticalOptions = LayoutOptions.Center };
		// DatePicker.DateProperty binds two-way by default, so picking a date also writes back to
		// CurrentDateTime.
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
