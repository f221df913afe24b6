using Brimera.Objects.UIConfig;

namespace SelvoLio.Views.KioskBlazor.Components.Primitives;

/// <summary>
/// A kiosk action button styled by a <see cref="UIButtonConfig"/>: image, icon glyph, label and optional child content,
/// laid out vertically (the default) or horizontally.
/// </summary>
public class KioskButton : KioskPrimitiveBase
{
	[Microsoft.AspNetCore.Components.Parameter] public UIButtonConfig? Config { get; set; }

	/// <summary>
	/// An explicit text overriding the config's label.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public string? Text { get; set; }

	/// <summary>
	/// An imperative image URL (e.g. a product photo) overriding the config's URL.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public string? ImageUrl { get; set; }

	/// <summary>
	/// A glyph resolved by the icon font, rendered with the icon's style.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public UIImageButtonConfig? Icon { get; set; }

	/// <summary>
	/// An imperative glyph overriding the icon's.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public string? Glyph { get; set; }

	/// <summary>
	/// Replaces the configured width with an automatic one.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public bool Fill { get; set; }

	/// <summary>
	/// Lays the content out in a row instead of a column.
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public bool Horizontal { get; set; }
	[Microsoft.AspNetCore.Components.Parameter] public bool Disabled { get; set; }

	/// <summary>
	/// Consumes the tap so an enclosing tile's own click does not also fire (a tile's info button).
	/// </summary>
	[Microsoft.AspNetCore.Components.Parameter] public bool StopPropagation { get; set; }
	[Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.EventCallback OnClick { get; set; }
	[Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.RenderFragment? ChildContent { get; set; }

	/// <summary>
	/// A label shows without a config, for the default capacity, and for every capacity that includes the text.
	/// </summary>
	private bool HasText => this.Config is null || this.Config.Capacity == default || this.Config.Capacity.HasFlag(UIButtonCapacity.CanEditText);

	/// <summary>
	/// The label actually rendered: none for an image-only capacity, else the explicit override, else the design text --
	/// but never both, since a child content (e.g. a language flag) already is the caption.
	/// </summary>
	private string? EffectiveText => !this.HasText ? null : (this.ChildContent is not null ? this.Text : this.Text ?? this.Config?.Text?.Text);

	/// <summary>
	/// The explicit URL, else the configured image.
	/// </summary>
	private string? EffectiveImageUrl => this.ImageUrl ?? this.Theme.ImageUrl(this.Config?.Image);

	/// <summary>
	/// A button with neither label nor child content fills itself edge to edge with its image; otherwise the configured image style applies.
	/// </summary>
	private string EffectiveImageStyle => string.IsNullOrEmpty(this.EffectiveText) && this.ChildContent is null
		? $"width:100%;height:100%;flex:1 1 100%;object-fit:{(this.Config?.Image?.StretchMode == EStretchMode.Uniform ? "contain" : "cover")};{(string.IsNullOrEmpty(this.Config?.Image?.BackColor) ? "" : $"background-color:{this.Config!.Image!.BackColor};")}"
		: this.Theme.Image(this.Config?.Image);

	/// <summary>
	/// An empty glyph counts as none, so no empty icon span is rendered.
	/// </summary>
	private string? EffectiveGlyph => (this.Glyph ?? this.Icon?.Glyph) is { Length: > 0 } glyph ? glyph : null;

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "button");
		__builder.AddAttribute(1, "class", "k-ui-btn " + (this.Horizontal ? "k-ui-btn-h" : "k-ui-btn-v") + " " + (this.Class ?? ""));
		// An image-only button drops padding and clips overflow so its image can fill the button;
		// a caller Style is appended last and wins.
		__builder.AddAttribute(2, "style", this.Theme.Button(this.Config) + (this.Fill ? "width:auto;" : null) + (string.IsNullOrEmpty(this.EffectiveText) && this.ChildContent is null ? "padding:0;overflow:hidden;" : null) + this.Style);
		// A false value omits the disabled attribute entirely.
		__builder.AddAttribute(3, "disabled", this.Disabled);
		__builder.AddAttribute(4, "onclick", this.OnClick);
		// Only stops the click from bubbling to ancestors; this button's own OnClick still runs.
		Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder, 5, "onclick", this.StopPropagation);
		if(this.EffectiveImageUrl is string url) {
			__builder.OpenElement(6, "img");
			__builder.AddAttribute(7, "src", url);
			__builder.AddAttribute(8, "style", this.EffectiveImageStyle);
			__builder.AddAttribute(9, "loading", "lazy");
			__builder.AddAttribute(10, "decoding", "async");
			__builder.AddAttribute(11, "alt");
			__builder.CloseElement();
		}
		if(this.EffectiveGlyph is string glyph) {
			__builder.OpenElement(12, "span");
			__builder.AddAttribute(13, "class", "k-ui-glyph");
			__builder.AddAttribute(14, "style", this.Theme.Icon(this.Icon));
			__builder.AddContent(15, glyph);
			__builder.CloseElement();
		}
		if(!string.IsNullOrEmpty(this.EffectiveText)) {
			__builder.OpenElement(16, "span");
			__builder.AddAttribute(17, "class", "k-ui-btn-text");
			__builder.AddAttribute(18, "style", this.Theme.Label(this.Config?.Text));
			__builder.AddContent(19, this.EffectiveText);
			__builder.CloseElement();
		}
		// Child content renders after the label, so it follows image, glyph and text.
		__builder.AddContent(20, this.ChildContent);
		__builder.CloseElement();
	}
}
