/*
 * Builds the visual tree for one work-period row in code: a coloured status dot, the begin time,
 * an arrow, the end time and a print button, placed in a five-column grid inside a rounded border.
 * LoadDataTemplate reads shared colours and the status converter from the owning page's Resources,
 * so those keys must exist there before a row is built or the lookups throw. Every binding
 * resolves against the row's item, except the print command, which comes from an ancestor view
 * model.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using SelvoLio.Views.TimeTracking;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackingUserHomeView : ContentPage
{
	private sealed partial class WorkPeriodRowTemplate(TimeTrackingUserHomeView __root)
	{
		/// <summary>
		/// Creates new controls on every call, so no control is shared between rows.
		/// </summary>
		internal object LoadDataTemplate()
		{
			// Looked up once and reused as the light-theme colour for both time labels and the
			// icon, with white used in the dark theme.
			Color black = (Color)__root.Resources["Black"];

			Border statusDot = new Border
			{
				StrokeShape = new Ellipse(),
				HeightRequest = 15.0,
				WidthRequest = 15.0,
				StrokeThickness = 0.0,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(0.0, 0.0, 10.0, 0.0)
			};
			Grid.SetColumn(statusDot, 0);
			TaskStatusToBackgroundColorConverter taskStatusToBackgroundColorConverter = (TaskStatusToBackgroundColorConverter)__root.Resources["TaskStatusToBackgroundColorConverter"];
			// Only the fill follows TaskStatus; StrokeThickness 0 leaves the 15x15 ellipse without
			// an outline.
			statusDot.SetBinding(VisualElement.BackgroundColorProperty, new Binding("TaskStatus", converter: taskStatusToBackgroundColorConverter));

			Label beginLabel = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				FontSize = 18.0
			};
			Grid.SetColumn(beginLabel, 1);
			beginLabel.SetAppThemeColor(Label.TextColorProperty, black, Colors.White);
			// HH:mm gives 24-hour time, so 2:05 PM shows as 14:05.
			beginLabel.SetBinding(Label.TextProperty, new Binding("BeginDate", stringFormat: "{0:HH:mm}"));

			Label arrowLabel = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				TextColor = (Color)__root.Resources["Gray400"],
				FontSize = 18.0,
				Margin = new Thickness(6.0, 0.0),
				Text = "→"
			};
			Grid.SetColumn(arrowLabel, 2);

			Label endLabel = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				FontSize = 18.0
			};
			Grid.SetColumn(endLabel, 3);
			endLabel.SetAppThemeColor(Label.TextColorProperty, black, Colors.White);
			// A null EndDate shows the localized in-progress text instead of a time.
			endLabel.SetBinding(Label.TextProperty, new Binding("EndDate", stringFormat: "{0:HH:mm}")
			{
				TargetNullValue = TimeTrackingRes.InProgress
			});

			FontImageSource printIcon = new FontImageSource
			{
				FontFamily = "MaterialIcons",
				Glyph = "\uE8AD",
				Size = 36.0
			};
			printIcon.SetAppThemeColor(FontImageSource.ColorProperty, black, Colors.White);

			Button printButton = new Button
			{
				HeightRequest = 40.0,
				WidthRequest = 40.0,
				HorizontalOptions = LayoutOptions.End,
				ImageSource = printIcon
			};
			Grid.SetColumn(printButton, 4);
			// Ancestor level 1 picks the nearest TimeTrackingUserHomeViewModel context above the
			// row, because the row's own context is the item.
			printButton.SetBinding(Button.CommandProperty, new Binding("PrintCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(TimeTrackingUserHomeViewModel), 1)));
			// Passes the whole row item as the command parameter.
			printButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

			// The Auto columns fit the dot and the end time, and the three Star columns split the
			// remaining width evenly.
			Grid grid = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection(
					new ColumnDefinition(GridLength.Auto),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Auto),
					new ColumnDefinition(GridLength.Star))
			};
			grid.Children.Add(statusDot);
			grid.Children.Add(beginLabel);
			grid.Children.Add(arrowLabel);
			grid.Children.Add(endLabel);
			grid.Children.Add(printButton);

			// Transparent fill and stroke keep the shape invisible, so it only adds padding and a
			// 4-unit vertical gap between rows.
			Border border = new Border
			{
				BackgroundColor = Colors.Transparent,
				StrokeShape = new RoundRectangle { CornerRadius = 12 },
				Stroke = Brush.Transparent,
				Padding = new Thickness(20.0, 0.0),
				Margin = new Thickness(0.0, 4.0),
				Content = grid
			};
			return border;
		}
	}
}
