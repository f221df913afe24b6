/*
 * Builds, in code, the row template for a list of planning entries in a MAUI dialog. Each row's
 * binding context is one PlanningEntry: the name is edited in place, while the hour, rate, day and
 * delete buttons call commands on the nearest ancestor context of type UserFormDialogModel,
 * passing the entry itself.
 */
using SelvoLio.ViewModels;
using Brimera.Objects;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UserFormDialog : ContentPage
{
	private static Binding ModelCommand(string path)
	{
		// FindAncestorBindingContext walks up the visual tree, so commands resolve on the dialog
		// model rather than on the row's entry.
		return new Binding(path, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UserFormDialogModel)));
	}

	private static DataTemplate CreatePlanningEntryTemplate()
	{
		// The factory runs for each row it builds, so no control or trigger is shared between
		// rows.
		return new DataTemplate(() =>
		{
			var row = new HorizontalStackLayout { Spacing = 8 };

			var nameEntry = new Entry { WidthRequest = 160 };
			nameEntry.SetBinding(Entry.TextProperty, new Binding(nameof(PlanningEntry.Name), BindingMode.TwoWay));
			row.Children.Add(nameEntry);

			var minHourButton = new Button();
			minHourButton.SetBinding(Button.TextProperty, new Binding(nameof(PlanningEntry.MinHour), stringFormat: "{0:hh\\:mm}"));
			minHourButton.SetBinding(Button.CommandProperty, ModelCommand(nameof(UserFormDialogModel.SelectMinHourCommand)));
			// Binding "." passes the whole row entry, telling the model which entry to change.
			minHourButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
			row.Children.Add(minHourButton);

			var maxHourButton = new Button();
			maxHourButton.SetBinding(Button.TextProperty, new Binding(nameof(PlanningEntry.MaxHour), stringFormat: "{0:hh\\:mm}"));
			maxHourButton.SetBinding(Button.CommandProperty, ModelCommand(nameof(UserFormDialogModel.SelectMaxHourCommand)));
			maxHourButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
			row.Children.Add(maxHourButton);

			var hourlyRateButton = new Button();
			hourlyRateButton.SetBinding(Button.TextProperty, new Binding(nameof(PlanningEntry.HourlyRate), stringFormat: "{0:N2}"));
			hourlyRateButton.SetBinding(Button.CommandProperty, ModelCommand(nameof(UserFormDialogModel.SelectHourlyRateCommand)));
			hourlyRateButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
			row.Children.Add(hourlyRateButton);

			// Command and flag names are built as strings, so day 3 uses ToggleDay3Command and
			// Day3, which are not checked at compile time.
			for (int day = 1; day <= 7; day++)
			{
				var dayButton = new Button
				{
					Text = day.ToString(),
					BackgroundColor = Colors.LightGray
				};
				dayButton.SetBinding(Button.CommandProperty, ModelCommand($"ToggleDay{day}Command"));
				dayButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

				// The button stays light gray until the entry's matching day flag is true, then
				// turns steel blue.
				var selectedTrigger = new DataTrigger(typeof(Button))
				{
					Binding = new Binding($"Day{day}"),
					Value = true
				};
				selectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.SteelBlue });
				dayButton.Triggers.Add(selectedTrigger);

				row.Children.Add(dayButton);
			}

			var deleteButton = new Button { Text = "✕" };
			deleteButton.SetBinding(Button.CommandProperty, ModelCommand(nameof(UserFormDialogModel.DeleteServiceCommand)));
			deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
			row.Children.Add(deleteButton);

			return row;
		});
	}
}
