/*
 * One option row inside an OptionsPanel: a full-width text button with an icon and a label. It
 * picks up the op-item, op-icon and op-label rules from the panel's style block. On click it first
 * closes the cascaded panel, then invokes its own OnClick.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Une option du <see cref="OptionsPanel"/>, ligne icône + libellé.
/// Déclenche son action puis se referme via le <see cref="OptionsPanel"/> englobant en cascade.
/// </summary>
public class OptionsPanelItem : ComponentBase
{
	/// <summary>
	/// Set only by the cascade of an enclosing OptionsPanel, so the item must be rendered inside
	/// one.
	/// </summary>
	[CascadingParameter]
	OptionsPanel Panel { get; set; }

	[Parameter, EditorRequired]
	public string Icon { get; set; } = string.Empty;

	[Parameter, EditorRequired]
	public string Label { get; set; } = string.Empty;

	[Parameter]
	public EventCallback OnClick { get; set; }

	[Parameter]
	public bool Disabled { get; set; }

	/// <summary>
	/// Closing runs to completion first, including the panel's OpenChanged callback. Only then does
	/// the item's action run.
	/// </summary>
	async Task RunAsync()
	{
		await Panel.CloseAsync();
		await OnClick.InvokeAsync();
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<MudButton>(0);
		builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RunAsync));
		builder.AddComponentParameter(2, "Disabled", Disabled);
		builder.AddComponentParameter(3, "Variant", Variant.Text);
		builder.AddComponentParameter(4, "FullWidth", true);
		builder.AddComponentParameter(5, "Class", "op-item");
		builder.AddComponentParameter(6, "aria-label", Label);
		builder.AddAttribute(7, "ChildContent", (RenderFragment)(button =>
		{
			button.OpenComponent<MudIcon>(8);
			button.AddComponentParameter(9, "Icon", Icon);
			button.AddComponentParameter(10, "Class", "op-icon");
			button.CloseComponent();

			// The op-label class comes from the panel's styles: it uppercases the text and lets
			// long labels wrap.
			button.OpenComponent<MudText>(12);
			button.AddComponentParameter(13, "Typo", Typo.subtitle1);
			button.AddComponentParameter(14, "Class", "op-label font-weight-bold");
			button.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, Label)));
			button.CloseComponent();
		}));
		builder.CloseComponent();
	}
}
