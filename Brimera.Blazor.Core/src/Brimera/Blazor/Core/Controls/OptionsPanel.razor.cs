/*
 * Shows a header button that opens or closes a panel of options. The open state lives in _Open.
 * Clicks on the button, on the dimmed backdrop or on an OptionsPanelItem all go through
 * SetOpenAsync. That method updates the state, notifies OpenChanged and re-renders. The panel
 * passes itself down as a fixed cascading value, which lets each item close the panel without
 * being handed a callback. The embedded style block lays out the backdrop, the panel and the item
 * rows.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Bouton-menu : déroule un panel d'options sous le bouton, et le ferme au clic sur une option ou en dehors.
/// Les options, <see cref="OptionsPanelItem"/>, se déclarent dans <see cref="ChildContent"/>.
/// </summary>
public class OptionsPanel : ComponentBase
{
	/// <summary>
	/// The single source of truth for whether the panel is drawn. Both the Open parameter and
	/// SetOpenAsync write to it.
	/// </summary>
	bool _Open;

	[Parameter, EditorRequired]
	public string Label { get; set; } = string.Empty;

	[Parameter]
	public string Icon { get; set; } = MudBlazor.Icons.Material.Filled.Menu;

	[Parameter]
	public bool Disabled { get; set; }

	/// <summary>
	/// A parent that binds Open overwrites _Open on each of its re-renders, so it should keep its
	/// own copy in step through OpenChanged.
	/// </summary>
	[Parameter]
	public bool Open { get => _Open; set => _Open = value; }

	[Parameter]
	public EventCallback<bool> OpenChanged { get; set; }

	[Parameter]
	public RenderFragment ChildContent { get; set; }

	Task ToggleAsync() =>
		SetOpenAsync(!_Open);

	internal Task CloseAsync() =>
		SetOpenAsync(false);

	/// <summary>
	/// Shared by ToggleAsync, the backdrop click and CloseAsync from an item.
	/// </summary>
	async Task SetOpenAsync(bool open)
	{
		// Setting the state it already has does nothing: no callback and no re-render. For
		// example, closing an already closed panel.
		if (_Open == open)
			return;

		_Open = open;
		await OpenChanged.InvokeAsync(open);
		StateHasChanged(); // appelé aussi depuis une option enfant, dont l'événement ne re-rend pas ce composant
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "op-root d-flex align-center h-100");

		builder.OpenComponent<HeaderButton>(2);
		builder.AddComponentParameter(3, "Icon", Icon);
		builder.AddComponentParameter(4, "Label", Label);
		builder.AddComponentParameter(5, "Disabled", Disabled);
		builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create(this, ToggleAsync));
		builder.CloseComponent();

		// When the panel is closed, only the button and the styles are rendered.
		if (_Open)
		{
			// The backdrop starts just below the root (top: 100%). Any click on it closes the
			// panel.
			builder.OpenElement(7, "div");
			builder.AddAttribute(8, "class", "op-dim");
			builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAsync));
			builder.AddAttribute(10, "role", "presentation");
			builder.CloseElement();

			builder.OpenComponent<MudPaper>(12);
			builder.AddComponentParameter(13, "Square", true);
			builder.AddComponentParameter(14, "Elevation", 8);
			builder.AddComponentParameter(15, "Class", "op-panel");
			builder.AddComponentParameter(16, "role", "dialog");
			builder.AddComponentParameter(17, "aria-label", Label);
			// Items receive this panel through the cascade. IsFixed is true because the cascaded
			// instance never changes, so subscribers need no change tracking.
			builder.AddAttribute(18, "ChildContent", (RenderFragment)(panel =>
			{
				panel.OpenComponent<CascadingValue<OptionsPanel>>(19);
				panel.AddComponentParameter(20, "Value", this);
				panel.AddComponentParameter(21, "IsFixed", true);
				panel.AddComponentParameter(22, "ChildContent", (RenderFragment)(content => content.AddContent(23, ChildContent)));
				panel.CloseComponent();
			}));
			builder.CloseComponent();
		}

		// The panel's z-index (1301) sits one above the backdrop's (1300). Both heights fill the
		// keyboard-aware viewport, falling back to 100vh, minus 24px and the root's own height.
		builder.AddMarkupContent(24, """
			<style>
			    .op-dim { position: absolute; top: 100%; left: 0; right: 0; height: calc(var(--keyboard-viewport-height, 100vh) - 24px - 100%); z-index: 1300; background-color: var(--mud-palette-overlay-dark); }
			    .op-panel { position: absolute; top: 100%; right: 0; height: calc(var(--keyboard-viewport-height, 100vh) - 24px - 100%); z-index: 1301; width: 480px; max-width: 100%; overflow-y: auto; border-left: 1px solid var(--mud-palette-lines-default); }
			    .op-panel .op-item { display: flex; justify-content: flex-start; width: 100%; height: 72px; padding: 0 16px; border-radius: 0; text-transform: none; }
			    .op-panel .op-item .mud-button-label { justify-content: flex-start; width: 100%; }
			    .op-panel .op-item .op-icon { flex: none; width: 40px; font-size: 30px !important; }
			    .op-panel .op-item .op-label { min-width: 0; margin-left: 12px; text-align: left; text-transform: uppercase; white-space: normal; line-height: 1.2; }
			</style>
			""");
		builder.CloseElement();
	}
}
