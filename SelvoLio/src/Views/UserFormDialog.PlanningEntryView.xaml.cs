/*
 * Builds, in code, the view for one planning entry. The view has a header with a name field and a
 * delete button, three captioned value buttons for begin, end and hourly rate, and a scrolling row
 * of seven day toggles. Value properties bind to the view's own binding context. Commands bind
 * through ModelBinding to the ancestor UserFormDialogModel, with that context passed as the
 * parameter. Styles and the converter are looked up by FindResource.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views;

public partial class UserFormDialog : ContentPage
{
	/// <summary>
	/// Bindings without an explicit source read from the inherited binding context, so the grid
	/// must sit where that context exposes Name, MinHour, MaxHour, HourlyRate and Day1 to Day7.
	/// </summary>
	private View CreatePlanningEntryView()
	{
		var grid = new Grid
		{
			Margin = new Thickness(0, 0, 0, 20),
			Padding = new Thickness(0),
			RowDefinitions =
			{
				new RowDefinition(new GridLength(48)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(new GridLength(48))
			}
		};

		var headerGrid = new Grid
		{
			HeightRequest = 48,
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(48))
			}
		};
		Grid.SetRow(headerGrid, 0);

		var nameEntry = new Entry
		{
			Margin = new Thickness(2),
			HorizontalOptions = LayoutOptions.Fill,
			HorizontalTextAlignment = TextAlignment.Start,
			Placeholder = "",
			VerticalOptions = LayoutOptions.Start
		};
		Grid.SetRow(nameEntry, 0);
		nameEntry.SetBinding(Entry.TextProperty, new Binding("Name"));
		headerGrid.Children.Add(nameEntry);

		var deleteButton = new Button { Margin = new Thickness(0, 2, 4, 2) };
		Grid.SetColumn(deleteButton, 1);
		// The command comes from the dialog model, while the "." parameter is this view's own
		// context, so the command receives the entry to delete.
		deleteButton.SetBinding(Button.CommandProperty, ModelBinding("DeleteServiceCommand"));
		deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
		deleteButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "delete_blanc.png", "delete_blanc.png");
		headerGrid.Children.Add(deleteButton);
		grid.Children.Add(headerGrid);

		var dayFlexLayout = new FlexLayout
		{
			AlignContent = FlexAlignContent.Start,
			AlignItems = FlexAlignItems.Start,
			Direction = FlexDirection.Column,
			JustifyContent = FlexJustify.End,
			Wrap = FlexWrap.Wrap
		};
		Grid.SetRow(dayFlexLayout, 1);
		// Requested widths are 70, 70 and 100, and CreateValueColumn adds a right margin of 5 to
		// each.
		dayFlexLayout.Children.Add(CreateValueColumn(AppRes.Begin, 70, "SelectMinHourCommand", "MinHour"));
		dayFlexLayout.Children.Add(CreateValueColumn(AppRes.End, 70, "SelectMaxHourCommand", "MaxHour"));
		dayFlexLayout.Children.Add(CreateValueColumn("Taux horaire", 100, "SelectHourlyRateCommand", "HourlyRate"));
		grid.Children.Add(dayFlexLayout);

		var horizontalStackLayout = new HorizontalStackLayout();
		horizontalStackLayout.Children.Add(CreateDayButton(AppRes.MondayShort, "Day1", "ToggleDay1Command"));
		horizontalStackLayout.Children.Add(CreateDayButton(AppRes.TuesdayShort, "Day2", "ToggleDay2Command"));
		horizontalStackLayout.Children.Add(CreateDayButton(AppRes.WednesdayShort, "Day3", "ToggleDay3Command"));
		horizontalStackLayout.Children.Add(CreateDayButton(AppRes.ThursdayShort, "Day4", "ToggleDay4Command"));
		horizontalStackLayout.Children.Add(CreateDayButton(AppRes.FridayShort, "Day5", "ToggleDay5Command"));
		horizontalStackLayout.Children.Add(CreateDayButton(AppRes.SaturdayShort, "Day6", "ToggleDay6Command"));
		horizontalStackLayout.Children.Add(CreateDayButton(AppRes.SundayShort, "Day7", "ToggleDay7Command"));

		// Seven buttons 48 wide with margins of 2 on each side need 7 × 52 = 364 units, so
		// scrolling keeps every day reachable on narrow screens.
		var scrollView = new ScrollView
		{
			HeightRequest = 40,
			Orientation = ScrollOrientation.Horizontal,
			Content = horizontalStackLayout
		};
		Grid.SetRow(scrollView, 3);
		grid.Children.Add(scrollView);

		return grid;
	}

	/// <summary>
	/// The value is shown only as button text, and any change goes through the model's command,
	/// which receives the entry.
	/// </summary>
	private View CreateValueColumn(string caption, double width, string commandPath, string valuePath)
	{
		var column = new VerticalStackLayout
		{
			Margin = new Thickness(0, 0, 5, 0),
			WidthRequest = width
		};

		column.Children.Add(new Label
		{
			Margin = new Thickness(2),
			HorizontalTextAlignment = TextAlignment.Center,
			Text = caption,
			VerticalTextAlignment = TextAlignment.End
		});

		var valueButton = new Button
		{
			Margin = new Thickness(2),
			HeightRequest = 40,
			Style = FindResource("LabelButtonStyle") as Style
		};
		valueButton.SetBinding(Button.CommandProperty, ModelBinding(commandPath));
		valueButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
		valueButton.SetBinding(Button.TextProperty, new Binding(valuePath));
		column.Children.Add(valueButton);

		return column;
	}

	/// <summary>
	/// If the converter resource is missing, the as-cast yields null and the binding applies the
	/// raw boolean.
	/// </summary>
	private Button CreateDayButton(string text, string dayPath, string toggleCommandPath)
	{
		var dayButton = new Button
		{
			Margin = new Thickness(2),
			HeightRequest = 40,
			Style = FindResource("LabelButtonStyle") as Style,
			Text = text,
			WidthRequest = 48
		};
		dayButton.SetBinding(VisualElement.BackgroundColorProperty,
			new Binding(dayPath, converter: FindResource("BoolToSelectedBackgroundButtonColorConverter") as IValueConverter));
		dayButton.SetBinding(Button.CommandProperty, ModelBinding(toggleCommandPath));
		dayButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
		return dayButton;
	}

	/// <summary>
	/// Walks up the parents to the first one whose BindingContext is a UserFormDialogModel, so
	/// controls bound to an entry can still reach the dialog's commands.
	/// </summary>
	private static Binding ModelBinding(string path)
	{
		return new Binding(path, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UserFormDialogModel)));
	}

	/// <summary>
	/// Page resources win over application resources under the same key, and null means neither has
	/// the key.
	/// </summary>
	private object FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		return null;
	}
}
