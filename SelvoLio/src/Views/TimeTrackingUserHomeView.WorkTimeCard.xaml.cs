/*
 * Builds in code the card that shows the working-time stopwatch and the shift buttons. The
 * stopwatch text and each visibility switch are bindings with no explicit source, so they resolve
 * against the inherited BindingContext. Two stacked layouts share one grid cell, and
 * IsStartService shows one of them. Inside the on-duty layout, IsPauseModeEnabled and
 * IsTogglePause choose which buttons appear. Colors, the shadow brush and the converter are read
 * from the page's Resources by key, so those keys must be defined there with matching types.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using SelvoLio.Views.TimeTracking;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views;

/// <summary>
/// Home screen for a signed-in time-tracking user.
/// 
/// Shows the big working-time stopwatch, wires the Start/End Service and
/// Pause/Resume buttons to the view-model's commands, and renders the current
/// attendance state (Not started / On duty).
/// </summary>
public partial class TimeTrackingUserHomeView : ContentPage
{

	/// <summary>
	/// Assembles the card from the top down: title, stopwatch, separator, then a state area. Every
	/// button comes from CreateActionButton, and every color comes from ResourceColor, except where
	/// Colors is used directly.
	/// </summary>
	private Border CreateWorkTimeCard()
	{
		var card = new Border
		{
			StrokeShape = new RoundRectangle { CornerRadius = 24 },
			StrokeThickness = 0,
			Padding = new Thickness(32, 28),
			Shadow = new Shadow
			{
				Brush = (Brush)Resources["CardBlueShadowBrush"],
				Radius = 30,
				Offset = new Point(0, 12)
			}
		};
		// The first color is used under the light theme and the second under the dark theme, so
		// the background follows theme changes without rebuilding the card.
		card.SetAppThemeColor(VisualElement.BackgroundColorProperty, ResourceColor("White"), ResourceColor("DeepBlue850"));

		var layout = new VerticalStackLayout { Spacing = 36 };

		var titleLabel = new Label
		{
			Text = TimeTrackingRes.WorkTimeLabel,
			FontSize = 14,
			FontAttributes = FontAttributes.Bold,
			CharacterSpacing = 1
		};
		titleLabel.SetAppThemeColor(Label.TextColorProperty, ResourceColor("TimerLabelColor"), ResourceColor("BlueGray200"));
		layout.Children.Add(titleLabel);

		// Phones get a 66-point stopwatch and every other idiom gets 96, so the large digits fit
		// narrower screens.
		var stopwatchLabel = new Label
		{
			FontSize = DeviceInfo.Idiom == DeviceIdiom.Phone ? 66 : 96,
			FontAttributes = FontAttributes.Bold,
			HorizontalTextAlignment = TextAlignment.Center
		};
		stopwatchLabel.SetBinding(Label.TextProperty, new Binding("StopwatchDisplay"));
		stopwatchLabel.SetAppThemeColor(Label.TextColorProperty, ResourceColor("TimerTextColor"), Colors.White);
		layout.Children.Add(stopwatchLabel);

		var separator = new BoxView { HeightRequest = 1 };
		separator.SetAppThemeColor(BoxView.ColorProperty, ResourceColor("SeparatorSubtle"), Colors.White);
		layout.Children.Add(separator);

		// Neither child layout is given a row or column, so both sit in cell 0,0 on top of each
		// other. Only their opposite IsVisible bindings keep one of them showing at a time.
		var stateGrid = new Grid { VerticalOptions = LayoutOptions.Center };
		var inverseBool = (IValueConverter)Resources["InverseBoolConverter"];

		var notStartedLayout = new VerticalStackLayout
		{
			Spacing = 16,
			VerticalOptions = LayoutOptions.Center
		};
		// Shows while IsStartService is false, via the inverse converter. The on-duty layout binds
		// the same property without it, so exactly one of the two is visible.
		notStartedLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStartService", converter: inverseBool));

		var notStartedBadge = new Border
		{
			BackgroundColor = ResourceColor("DangerSurface"),
			StrokeThickness = 0,
			StrokeShape = new RoundRectangle { CornerRadius = 20 },
			HeightRequest = 40,
			Padding = new Thickness(12, 6),
			HorizontalOptions = LayoutOptions.Center
		};
		var notStartedRow = new HorizontalStackLayout
		{
			Spacing = 6,
			VerticalOptions = LayoutOptions.Center,
			HorizontalOptions = LayoutOptions.Center
		};
		notStartedRow.Children.Add(CreateStatusDot(ResourceColor("DangerRed")));
		notStartedRow.Children.Add(new Label
		{
			Text = TimeTrackingRes.NotStartedBadge,
			FontSize = 14,
			TextColor = ResourceColor("DangerRed"),
			VerticalOptions = LayoutOptions.Center
		});
		notStartedBadge.Content = notStartedRow;
		notStartedLayout.Children.Add(notStartedBadge);

		notStartedLayout.Children.Add(CreateActionButton(ResourceColor("Green400"), "StartServiceCommand", TimeTrackingRes.StartShiftButton, 19));
		stateGrid.Children.Add(notStartedLayout);

		var onDutyLayout = new VerticalStackLayout { Spacing = 16 };
		onDutyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStartService"));

		var onDutyBadge = new Border
		{
			BackgroundColor = ResourceColor("GreenSurface"),
			StrokeThickness = 0,
			StrokeShape = new RoundRectangle { CornerRadius = 20 },
			Padding = new Thickness(12, 6),
			HeightRequest = 40,
			HorizontalOptions = LayoutOptions.Center
		};
		var onDutyRow = new HorizontalStackLayout
		{
			Spacing = 6,
			VerticalOptions = LayoutOptions.Center
		};
		onDutyRow.Children.Add(CreateStatusDot(ResourceColor("Green500")));
		onDutyRow.Children.Add(new Label
		{
			Text = TimeTrackingRes.OnDutyBadge,
			FontSize = 14,
			TextColor = ResourceColor("Green700"),
			VerticalOptions = LayoutOptions.Center
		});
		onDutyBadge.Content = onDutyRow;
		onDutyLayout.Children.Add(onDutyBadge);

		// End Shift appears in two forms. This full-width one shows only when pause mode is off.
		// When pause mode is on, it is replaced by the pause row below.
		var endShiftButton = CreateActionButton(Colors.Red, "EndServiceCommand", TimeTrackingRes.EndShiftButton, 19);
		endShiftButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPauseModeEnabled", converter: inverseBool));
		onDutyLayout.Children.Add(endShiftButton);

		var pauseGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)),
			ColumnSpacing = 12
		};
		// The pause row is the counterpart of the large End Shift button, and the two bind
		// IsPauseModeEnabled in opposite senses.
		pauseGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPauseModeEnabled"));

		var takeBreakButton = CreateActionButton(ResourceColor("Gray500"), "TogglePauseCommand", TimeTrackingRes.TakeBreakButton, 16);
		// Take Break and Resume both sit in column 0 and both invoke TogglePauseCommand.
		// IsTogglePause decides which label is visible; for example, when it is true, only Resume
		// shows.
		Grid.SetColumn(takeBreakButton, 0);
		takeBreakButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTogglePause", converter: inverseBool));
		pauseGrid.Children.Add(takeBreakButton);

		var resumeButton = CreateActionButton(ResourceColor("Gray400"), "TogglePauseCommand", TimeTrackingRes.ResumeButton, 16);
		Grid.SetColumn(resumeButton, 0);
		resumeButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTogglePause"));
		pauseGrid.Children.Add(resumeButton);

		var smallEndShiftButton = CreateActionButton(ResourceColor("DangerRed"), "EndServiceCommand", TimeTrackingRes.EndShiftButton, 14);
		Grid.SetColumn(smallEndShiftButton, 1);
		// Column 1 is Auto-sized, so this fixed 160 width sets the column's size, and column 0
		// takes the rest of the row.
		smallEndShiftButton.WidthRequest = 160;
		pauseGrid.Children.Add(smallEndShiftButton);

		onDutyLayout.Children.Add(pauseGrid);
		stateGrid.Children.Add(onDutyLayout);

		layout.Children.Add(stateGrid);
		card.Content = layout;
		return card;
	}

	/// <summary>
	/// Casts the resource straight to Color, so a key holding another type fails at the cast.
	/// </summary>
	private Color ResourceColor(string key) => (Color)Resources[key];

	/// <summary>
	/// An 8 by 8 border with an ellipse shape renders as a small filled circle beside the badge
	/// text.
	/// </summary>
	private static Border CreateStatusDot(Color color)
	{
		return new Border
		{
			StrokeShape = new Ellipse(),
			BackgroundColor = color,
			StrokeThickness = 0,
			HeightRequest = 8,
			WidthRequest = 8,
			VerticalOptions = LayoutOptions.Center
		};
	}

	/// <summary>
	/// Builds a tappable Border rather than a Button. The tap's command is looked up by name on the
	/// view-model, so commandPath must match a command property there.
	/// </summary>
	private Border CreateActionButton(Color background, string commandPath, string text, double fontSize)
	{
		var button = new Border
		{
			BackgroundColor = background,
			StrokeThickness = 0,
			HeightRequest = 72,
			HorizontalOptions = LayoutOptions.Fill,
			StrokeShape = new RoundRectangle { CornerRadius = 16 }
		};
		button.Behaviors.Add(new PressTouchBehavior());

		var tap = new TapGestureRecognizer();
		// Ancestor level 1 picks the nearest ancestor whose BindingContext is a
		// TimeTrackingUserHomeViewModel. This lets the command resolve even if the button's own
		// context differs.
		tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath,
			source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(TimeTrackingUserHomeViewModel), 1)));
		// The path "." passes the button's own BindingContext to the command as its parameter.
		tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
		button.GestureRecognizers.Add(tap);

		button.Content = new Label
		{
			Text = text,
			FontSize = fontSize,
			FontAttributes = FontAttributes.Bold,
			TextColor = ResourceColor("White"),
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center,
			HorizontalTextAlignment = TextAlignment.Center
		};
		return button;
	}
}
