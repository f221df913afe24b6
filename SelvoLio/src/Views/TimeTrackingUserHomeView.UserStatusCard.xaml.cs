/*
 * Builds, in code, the status card on the time-tracking user home page: a rounded card that greets
 * the selected user and shows one of two banners depending on whether the user has clocked in.
 * CreateContent reads colours, the shadow brush and a converter from the owning page's Resources
 * through the constructor-captured __root. All bindings are created without a source, so they
 * resolve against whatever BindingContext the returned card inherits from its parent.
 * IsStartService drives the card colour, the greeting area's backdrop and which banner is visible.
 */
using SelvoLio.Views.TimeTracking;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
namespace SelvoLio.Views;

public partial class TimeTrackingUserHomeView : ContentPage
{
	private sealed partial class UserStatusCardTemplate(TimeTrackingUserHomeView __root)
	{
		/// <summary>
		/// Returns a new element tree on each call, so every call yields an independent card. The
		/// return type is object, so callers receive the Border without a static type.
		/// </summary>
		internal object CreateContent()
		{
			// Each resource key must exist in the page's Resources and hold the cast type, or the
			// lookup or cast fails at build time.
			Border statusCard = new Border
			{
				StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 20.0 },
				StrokeThickness = 0.0,
				Margin = new Thickness(0.0, 0.0, 0.0, 10.0),
				Shadow = new Shadow
				{
					Brush = (SolidColorBrush)__root.Resources["CardShadowBrush"],
					Radius = 6f,
					Offset = new Microsoft.Maui.Graphics.Point(0.0, 4.0)
				}
			};
			// This theme colour is the base value. The two triggers below override it whenever
			// IsStartService matches either value, so it shows only while the binding matches
			// neither.
			statusCard.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)__root.Resources["White"], (Color)__root.Resources["DeepBlue850"]);
			// Sets the card grey when not on duty. The same property is bound by the
			// notClockedInBorder and onDutyBorder visibility bindings, so the card colour and the
			// visible banner switch together.
			statusCard.Triggers.Add(new DataTrigger(typeof(Border))
			{
				Binding = new Binding("IsStartService"),
				Value = "False",
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = (Color)__root.Resources["Gray400"] }
				}
			});
			statusCard.Triggers.Add(new DataTrigger(typeof(Border))
			{
				Binding = new Binding("IsStartService"),
				Value = "True",
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = (Color)__root.Resources["Green500"] }
				}
			});

			VerticalStackLayout cardContent = new VerticalStackLayout
			{
				Padding = new Thickness(20.0),
				Spacing = 14.0
			};

			HorizontalStackLayout greetingRow = new HorizontalStackLayout
			{
				Spacing = 14.0,
				VerticalOptions = LayoutOptions.Center
			};
			VerticalStackLayout greetingColumn = new VerticalStackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				Spacing = 3.0
			};
			// OnIdiom picks 20 on phones and 28 on every other idiom such as tablet or desktop.
			Label greetingLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = new OnIdiom<double> { Phone = 20.0, Default = 28.0 },
				CharacterSpacing = 1.0,
				TextColor = (Color)__root.Resources["White"]
			};
			// The format string from TimeTrackingRes wraps SelectedUser.Login. If SelectedUser is
			// null, the path yields no value and the label shows no login.
			greetingLabel.SetBinding(Label.TextProperty, new Binding("SelectedUser.Login", stringFormat: TimeTrackingRes.GreetingFormat));
			greetingColumn.Children.Add(greetingLabel);
			greetingRow.Children.Add(greetingColumn);
			cardContent.Children.Add(greetingRow);

			Border notClockedInBorder = new Border
			{
				Stroke = new SolidColorBrush((Color)__root.Resources["Gray200"]),
				StrokeThickness = 1.0,
				StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 12.0 },
				Padding = new Thickness(14.0, 12.0)
			};
			notClockedInBorder.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)__root.Resources["White"], (Color)__root.Resources["DeepBlue850"]);
			// The inverse converter makes this banner visible exactly when IsStartService is
			// false, the opposite of onDutyBorder.
			notClockedInBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStartService", converter: (IValueConverter)__root.Resources["InverseBoolConverter"]));
			HorizontalStackLayout notClockedInRow = new HorizontalStackLayout
			{
				Spacing = 10.0,
				VerticalOptions = LayoutOptions.Center
			};
			notClockedInRow.Children.Add(new Image
			{
				HeightRequest = 18.0,
				WidthRequest = 18.0,
				VerticalOptions = LayoutOptions.Center,
				Source = new FontImageSource
				{
					FontFamily = "MaterialIcons",
					Glyph = "\ue5c9",
					Size = 16.0,
					Color = (Color)__root.Resources["Gray400"]
				}
			});
			notClockedInRow.Children.Add(new Label
			{
				Text = TimeTrackingRes.NotClockedInYet,
				FontSize = new OnIdiom<double> { Phone = 12.0, Default = 14.0 },
				CharacterSpacing = 1.0,
				TextColor = (Color)__root.Resources["Gray500"],
				VerticalOptions = LayoutOptions.Center
			});
			notClockedInBorder.Content = notClockedInRow;
			cardContent.Children.Add(notClockedInBorder);

			Border onDutyBorder = new Border
			{
				BackgroundColor = (Color)__root.Resources["GreenSurface"],
				StrokeThickness = 0.0,
				StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 12.0 },
				Padding = new Thickness(14.0, 12.0)
			};
			// A direct bool binding, so this banner shows only while IsStartService is true.
			// Together with the inverted binding above, at most one banner is visible at a time.
			onDutyBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStartService"));
			HorizontalStackLayout onDutyRow = new HorizontalStackLayout
			{
				Spacing = 10.0,
				VerticalOptions = LayoutOptions.Center
			};
			onDutyRow.Children.Add(new Image
			{
				HeightRequest = 18.0,
				WidthRequest = 18.0,
				VerticalOptions = LayoutOptions.Center,
				Source = new FontImageSource
				{
					FontFamily = "MaterialIcons",
					Glyph = "\ue5ca",
					Size = 16.0,
					Color = (Color)__root.Resources["Green900"]
				}
			});
			onDutyRow.Children.Add(new Label
			{
				Text = TimeTrackingRes.CurrentlyOnDuty,
				FontSize = new OnIdiom<double> { Phone = 12.0, Default = 14.0 },
				FontAttributes = FontAttributes.Bold,
				CharacterSpacing = new OnIdiom<double> { Phone = 0.5, Default = 1.0 },
				TextColor = (Color)__root.Resources["Green900"],
				VerticalOptions = LayoutOptions.Center
			});
			onDutyBorder.Content = onDutyRow;
			cardContent.Children.Add(onDutyBorder);

			// The stack is attached last, so the whole tree is assembled before the caller
			// receives the card.
			statusCard.Content = cardContent;
			return statusCard;
		}
	}
}
