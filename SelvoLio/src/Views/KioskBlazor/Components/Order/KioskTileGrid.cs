/*
 * Renders the product grid from the session's tile list, one article per tile, with its image,
 * name and price, a veil when the tile can't be sold and an info button when it has a description.
 * Taps call back into the session (TouchTileAsync, ShowProductDescriptionAsync). The session's
 * ProductAdded event comes back the other way and runs the browser function kioskFly with the
 * tile's key, the same value each article carries as data-key. The subscription made on
 * initialization is removed on disposal, and the veil component below sizes its badge text from
 * the grid's column count.
 */
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.State;
using Microsoft.JSInterop;

namespace SelvoLio.Views.KioskBlazor.Components.Order;

/// <summary>
/// Product grid: one tile per product. A tap touches the tile, the info button shows the product description,
/// an unsellable tile is veiled, and an added product plays the fly animation.
/// </summary>
public class KioskTileGrid : KioskComponentBase
{
	protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Language | EKioskChange.Tiles | EKioskChange.Stock;

	private Brimera.Objects.Kiosk.KioskOrderConfig? Order => this.Session.KioskAppearanceConfig?.Order;

	private Brimera.Objects.UIConfig.UIButtonConfig? ProductButton => this.Order?.ProductItemButton;

	/// <summary>
	/// Each column is minmax(0,1fr), so columns share the width equally and a long name cannot
	/// widen its own column; with 3 product columns this gives repeat(3,minmax(0,1fr)), and the gap
	/// falls back to 8 when no item spacing is configured.
	/// </summary>
	private string TilesStyle => $"grid-template-columns:repeat({this.Session.ProductColumns},minmax(0,1fr));gap:{Theming.KioskBlazorStyle.Px(this.Order?.ItemSpacing ?? 8)};{this.Theme.Border(this.Order?.CenterPanel)}";

	protected override void OnInitialized()
	{
		base.OnInitialized();
		this.Session.ProductAdded += this.OnProductAdded;
	}

	/// <summary>
	/// The event may be raised outside the renderer's context, so the call is marshalled with
	/// InvokeAsync; AsTask turns the JS ValueTask into the Task it expects, and the result is not
	/// awaited here.
	/// </summary>
	private void OnProductAdded(Models.KioskBlazorTile tile) => this.InvokeAsync(() => this.JS.InvokeVoidAsync("kioskFly", tile.Key).AsTask());

	public override void Dispose()
	{
		// Without this the session's event would keep a reference to the disposed grid and still
		// call into it on the next added product.
		this.Session.ProductAdded -= this.OnProductAdded;
		base.Dispose();
	}

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "section");
		__builder.AddAttribute(1, "class", "k-tiles");
		__builder.AddAttribute(2, "style", this.TilesStyle);
		foreach(Models.KioskBlazorTile tile in this.Session.Tiles) {
			__builder.OpenElement(3, "article");
			__builder.AddAttribute(4, "data-key", tile.Key);
			__builder.AddAttribute(5, "class", "k-tile");
			__builder.AddAttribute(6, "style", this.Theme.Tile(this.ProductButton));
			// Each foreach iteration has its own tile variable, so every click closure touches the
			// tile it was built for.
			__builder.AddAttribute(7, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => this.Session.TouchTileAsync(tile)));
			// Keying by the tile key lets the diff match articles by product rather than by
			// position when the tile list changes.
			__builder.SetKey(tile.Key);
			string? imageUrl = tile.ImageUrl;
			// With no image config the height counts as 1, so the photo shows; a configured height
			// of zero or less hides it.
			if(imageUrl is not null && (this.ProductButton?.Image?.Height ?? 1) > 0) {
				__builder.OpenComponent<KioskImage>(8);
				__builder.AddComponentParameter(9, "Config", this.ProductButton?.Image);
				__builder.AddComponentParameter(10, "Url", imageUrl);
				__builder.AddComponentParameter(11, "Class", "k-tile-img");
				__builder.AddComponentParameter(12, "Lazy", true);
				__builder.CloseComponent();
			}
			__builder.OpenComponent<KioskText>(13);
			__builder.AddComponentParameter(14, "Config", this.ProductButton?.Text);
			__builder.AddComponentParameter(15, "Text", tile.Name);
			__builder.AddComponentParameter(16, "Class", "k-tile-name");
			__builder.CloseComponent();
			__builder.AddMarkupContent(17, "\r\n            ");
			__builder.OpenComponent<KioskText>(18);
			__builder.AddComponentParameter(19, "Config", this.Order?.PriceText);
			__builder.AddComponentParameter(20, "Text", tile.UnitPriceText);
			__builder.AddComponentParameter(21, "Class", "k-tile-price");
			__builder.CloseComponent();
			if(tile.IsUnavailable) {
				__builder.OpenComponent<KioskTileVeil>(22);
				// An out-of-stock tile gets the out-of-stock text, any other unavailable tile the
				// unavailable text; the column count feeds the badge's font cap.
				__builder.AddComponentParameter(23, "Config", tile.IsOutOfStock ? this.Order?.OutOfStockProductText : this.Order?.UnavailableProductText);
				__builder.AddComponentParameter(24, "Columns", this.Session.ProductColumns);
				__builder.CloseComponent();
			}
			if(tile.HasDescription) {
				__builder.OpenComponent<KioskIconButton>(25);
				__builder.AddComponentParameter(26, "Config", InfoButton(this.Order?.OverrideInfoButton));
				__builder.AddComponentParameter(27, "MaxSize", 44);
				__builder.AddComponentParameter(28, "Class", "k-tile-info");
				// Stops the tap reaching the article's onclick, so opening the description does
				// not also touch the tile.
				__builder.AddComponentParameter(29, "StopPropagation", true);
				__builder.AddComponentParameter(30, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => this.Session.ShowProductDescriptionAsync(tile)));
				__builder.CloseComponent();
			}
			__builder.CloseElement();
		}
		__builder.CloseElement();
	}

	[Microsoft.AspNetCore.Components.Inject] private Microsoft.JSInterop.IJSRuntime JS { get; set; } = default!;
}

/// <summary>
/// Greys out an unsellable tile and badges it with the reason (stock-excluded vs unavailable).
/// </summary>
public class KioskTileVeil : Primitives.KioskPrimitiveBase
{
	[Microsoft.AspNetCore.Components.Parameter] public Brimera.Objects.UIConfig.UITextConfig? Config { get; set; }
	[Microsoft.AspNetCore.Components.Parameter] public string? Text { get; set; }

	// Caps the badge font so its text fits the tile: the viewport width shared by the columns and the badge's characters.
	private string FontCap => $"font-size:min({Theming.KioskBlazorStyle.Px(this.Config?.FontSizeOrDefault ?? 13d)},calc(110vw / {Math.Max(this.Columns, 1) * Math.Max(this.Text?.Length ?? this.Config?.Text?.Length ?? 1, 1)}));";

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "k-tile-veil");
		__builder.OpenComponent<KioskText>(2);
		__builder.AddComponentParameter(3, "Config", this.Config);
		__builder.AddComponentParameter(4, "Text", this.Text);
		__builder.AddComponentParameter(5, "Class", "k-tile-badge");
		// The cap divides 110vw by columns times badge length: with 4 columns and a 12-character
		// badge it is min(configured size, calc(110vw / 48)), with 13 as the size when none is
		// set, and the Math.Max guards keep a zero column count or empty text from dividing by
		// zero.
		__builder.AddComponentParameter(6, "Style", this.FontCap);
		__builder.CloseComponent();
		__builder.CloseElement();
	}

	/// <summary>
	/// Defaults to 1 so a veil used without a column count caps its badge as for a single column.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public int Columns { get; set; } = 1;
}
