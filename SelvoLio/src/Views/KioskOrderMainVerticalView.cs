/*
 * Builds the visual tree for one product tile of the kiosk order page: a rounded, bordered card
 * whose grid stacks an image, a name and a price, with a grey overlay for unavailable items and an
 * info button in the top corner. Most values use one-time bindings to the tile's binding context,
 * so later changes to them do not update the tile, while the overlay's visibility and text follow
 * changes. The root field must be set before LoadDataTemplate runs, because the tap handler and
 * the resource lookups read it.
 */
#pragma warning disable

namespace SelvoLio.Views;
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SelvoLio.ViewModels;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Maui.Markup;
using Microsoft.Maui.Controls.Shapes;
using CommunityToolkit.Maui.Views;

public partial class KioskOrderMainVerticalView : global::Microsoft.Maui.Controls.ContentPage
{
	private sealed partial class ProductItemTemplate
	{
		// The page whose handlers and resources the tile uses.
		internal KioskOrderMainVerticalView root;

		/// <summary>
		/// Each call creates a new, separate element tree and returns its outer Border.
		/// </summary>
		internal object LoadDataTemplate()
		{
			var itemBorder = new Border();
			itemBorder.Padding = new Thickness(0);
			// OneTime bindings read the style value once, when the binding context is set.
			itemBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Style.BackColor", BindingMode.OneTime));
			itemBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("Style.TileHeight", BindingMode.OneTime));
			itemBorder.HorizontalOptions = LayoutOptions.Fill;
			itemBorder.SetBinding(Border.StrokeProperty, new Binding("Style.BorderColor", BindingMode.OneTime));
			itemBorder.SetBinding(Border.StrokeThicknessProperty, new Binding("Style.BorderWidth", BindingMode.OneTime));
			itemBorder.VerticalOptions = LayoutOptions.Start;

			var itemShape = new RoundRectangle();
			itemShape.SetBinding(RoundRectangle.CornerRadiusProperty, new Binding("Style.CornerRadius", BindingMode.OneTime));
			itemBorder.StrokeShape = itemShape;

			var itemGrid = new Grid();
			// The star row gives the image whatever height is left after the name and price rows
			// take their content size.
			itemGrid.RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto));

			var itemTap = new TapGestureRecognizer();
			itemTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("TouchItemCommand", BindingMode.OneTime));
			// Binding to "." passes the item itself to the command.
			itemTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			itemTap.NumberOfTapsRequired = 1;
			// A tap both runs the bound command and raises the page's handler; if root is null
			// this line throws a NullReferenceException.
			itemTap.Tapped += root.OnItemTapped;
			itemGrid.GestureRecognizers.Add(itemTap);

			var productImage = new UIImageView();
			Grid.SetRow(productImage, 0);
			productImage.SetBinding(UIImageView.ImageConfigProperty, new Binding("ImageConfig"));
			productImage.SetBinding(UIImageView.ImageSourceProperty, new Binding("ProductImage", BindingMode.OneTime));
			itemGrid.Children.Add(productImage);

			var nameText = new UITextView();
			Grid.SetRow(nameText, 1);
			nameText.SetBinding(UITextView.TextProperty, new Binding("Name", BindingMode.OneTime));
			nameText.SetBinding(UITextView.TextConfigProperty, new Binding("TextConfig"));
			itemGrid.Children.Add(nameText);

			var priceText = new UITextView();
			Grid.SetRow(priceText, 2);
			priceText.HorizontalOptions = LayoutOptions.Center;
			priceText.SetBinding(UITextView.TextProperty, new Binding("UnitPriceString", BindingMode.OneTime));
			priceText.SetBinding(UITextView.TextConfigProperty, new Binding("PriceTextConfig"));
			itemGrid.Children.Add(priceText);

			// The overlay spans all three rows and is added after the image and texts, so it is
			// drawn over them; with InputTransparent false it takes touches itself instead of
			// letting them pass to elements below it.
			var unavailableOverlay = new Border();
			Grid.SetRowSpan(unavailableOverlay, 3);
			// Components are red, green, blue and alpha from 0 to 1: mid grey at about two-thirds
			// opacity.
			unavailableOverlay.BackgroundColor = new Color(0.5019608f, 0.5019608f, 0.5019608f, 0.6666667f);
			unavailableOverlay.HorizontalOptions = LayoutOptions.Fill;
			unavailableOverlay.InputTransparent = false;
			// OneWay, unlike most bindings here, so the overlay shows or hides whenever
			// IsUnavailable changes.
			unavailableOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsUnavailable", BindingMode.OneWay));
			unavailableOverlay.StrokeThickness = 0d;
			unavailableOverlay.VerticalOptions = LayoutOptions.Fill;
			unavailableOverlay.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(0) };

			var unavailableText = new UITextView();
			unavailableText.HorizontalOptions = LayoutOptions.Center;
			unavailableText.Rotation = -30d;
			unavailableText.SetBinding(UITextView.TextProperty, new Binding("UnavailableMessage"));
			unavailableText.SetBinding(UITextView.TextConfigProperty, new Binding("UnavailableTextConfig"));
			unavailableText.VerticalOptions = LayoutOptions.Center;
			unavailableOverlay.Content = unavailableText;
			itemGrid.Children.Add(unavailableOverlay);

			// With no row set the button sits in row 0, and End/Start alignment places it top
			// right; being added last, it is drawn above the overlay.
			var infoButton = new ImageButton();
			infoButton.Margin = new Thickness(4);
			infoButton.Padding = new Thickness(0);
			infoButton.BackgroundColor = Colors.Transparent;
			infoButton.BorderWidth = 0d;
			infoButton.SetBinding(ImageButton.CommandProperty, new Binding("ShowInfoProductCommand", BindingMode.OneTime));
			infoButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
			infoButton.CornerRadius = 25;
			infoButton.HeightRequest = 48d;
			infoButton.HorizontalOptions = LayoutOptions.End;
			// Visibility comes from the value of ShowInfoProductCommand, passed through the
			// ObjectToBoolConverter resource.
			infoButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowInfoProductCommand", BindingMode.OneTime, (IValueConverter)FindTemplateResource("ObjectToBoolConverter")));
			infoButton.SetValue(VisualElement.StyleProperty, FindTemplateResource("TransparentImageButton"));
			infoButton.VerticalOptions = LayoutOptions.Start;
			infoButton.WidthRequest = 48d;

			var infoIcon = new FontImageSource();
			infoIcon.FontFamily = "MaterialIcons";
			infoIcon.SetValue(FontImageSource.GlyphProperty, FindTemplateResource("IconInfo"));
			infoIcon.Size = 64d;
			infoIcon.SetBinding(FontImageSource.ColorProperty, new Binding("Style.InfoColor", BindingMode.OneTime));
			infoButton.Source = infoIcon;
			itemGrid.Children.Add(infoButton);

			itemBorder.Content = itemGrid;
			return itemBorder;
		}

		/// <summary>
		/// Looks in the page's resources first, then the application's, and throws
		/// KeyNotFoundException if neither holds the key, which stops the tile from being built.
		/// </summary>
		private object FindTemplateResource(string key)
		{
			if (root.Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
