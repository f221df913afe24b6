/*
 * Shows a modal, hosted in PadModal, where four font sizes (title, large, normal, small) are
 * picked from fixed lists and previewed on a ticket. Row builds each size row, and a click writes
 * the chosen value straight back into the FontSizeSettingsDialogModel parameter. The component
 * subscribes to that model's PropertyChanged in OnInitialized and unsubscribes in Dispose, so each
 * property change re-renders the highlighted buttons and the preview. Close, print and confirm run
 * the model's commands.
 */
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using System.ComponentModel;
using System.Windows.Input;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Taille d'affichage POS, dans le panneau portrait PAD.
/// Les tailles proposées sont classées du plus grand au plus petit.
/// </summary>
public class PadFontSizeModal : ComponentBase, IDisposable
{
	/// <summary>
	/// Required: rendering and both event hooks use it without a null check.
	/// </summary>
	[Parameter, EditorRequired]
	public FontSizeSettingsDialogModel Vm { get; set; } = null!;

	/// <summary>
	/// Each list runs from largest to smallest and gives one row of buttons in that order. Lists
	/// may share values, such as 14 in the large and normal lists, because each row is compared
	/// only with its own current size.
	/// </summary>
	private static readonly double[] S_TitleSizes  = new[] { 26d, 25d, 24d, 23d, 22d, 21d, 20d };
	private static readonly double[] S_LargeSizes  = new[] { 18d, 17d, 16d, 15d, 14d };
	private static readonly double[] S_NormalSizes = new[] { 14d, 13d, 12d, 11d, 10d };
	private static readonly double[] S_SmallSizes  = new[] { 12d, 11d, 10d, 9d, 8d };

	/// <summary>
	/// Emitted as raw markup on every render. Each var(--p-...) colour falls back to its literal
	/// when the theme does not define it, and .on marks the selected size in each row.
	/// </summary>
	private const string Styles = """
	<style>
	.fsz-panel { width: 94%; max-width: 380px; max-height: 94%; border-radius: 16px; background: var(--p-background, #fafafa); color: var(--p-on-surface, #1e1e2e); }
	.fsz-head { flex-shrink: 0; display: flex; align-items: center; padding: 10px 8px 10px 16px; background: var(--p-primary, #dddddd); color: var(--p-on-primary, #111111); font-size: 17px; font-weight: 700; }
	.fsz-head span { flex: 1; min-width: 0; }
	.fsz-head button { width: 40px; height: 40px; border: none; border-radius: 20px; background: transparent; color: inherit; font-size: 16px; font-weight: 700; cursor: pointer; touch-action: manipulation; }
	.fsz-body { flex: 1; min-height: 0; overflow-y: auto; padding: 8px 10px; }
	.fsz-row { margin: 0 0 8px; }
	.fsz-row b { display: block; margin: 0 0 4px; font-size: 14px; }
	.fsz-row button { min-width: 44px; min-height: 40px; margin: 0 6px 6px 0; padding: 0 10px; border: 1px solid var(--p-divider, #c9c9d0); border-radius: 8px; background: var(--p-surface, #ffffff); color: inherit; font: inherit; font-size: 15px; cursor: pointer; touch-action: manipulation; }
	.fsz-row button.on { border-color: var(--p-accent, #1e1e2e); background: var(--p-accent, #1e1e2e); color: var(--p-on-accent, #ffffff); font-weight: 700; }
	.fsz-ticket { margin-top: 4px; padding: 4px; border: 1px solid var(--p-divider, #c9c9d0); font-family: monospace; white-space: pre-wrap; }
	.fsz-print { display: block; height: 44px; margin: 2px 2px 4px auto; padding: 0 14px; border: 0; border-radius: 8px; background: var(--p-control, #e3e3e8); color: inherit; font: inherit; font-weight: 700; cursor: pointer; touch-action: manipulation; }
	.fsz-foot { flex-shrink: 0; padding: 8px 12px 12px; }
	.fsz-foot button { width: 100%; height: 48px; border: 0; border-radius: 8px; background: var(--p-primary, #dddddd); color: var(--p-on-primary, #111111); font: inherit; font-size: 17px; font-weight: 700; cursor: pointer; touch-action: manipulation; }
	</style>
	""";

	/// <summary>Crée une ligne d'échelle (titre, gros, normal, petit).</summary>
	private RenderFragment Row(string label, double current, double[] sizes, Action<double> choose) => __builder =>
	{
		__builder.OpenElement(44, "div");
		__builder.AddAttribute(45, "class", "fsz-row");
		__builder.OpenElement(46, "b");
		__builder.AddContent(47, label);
		__builder.CloseElement();
		foreach (double size in sizes)
		{
			__builder.OpenElement(48, "button");
			__builder.AddAttribute(49, "type", "button");
			// A null value makes Blazor leave out the class attribute, so only the button that
			// exactly equals current is highlighted. A current value missing from the list
			// highlights none.
			__builder.AddAttribute(50, "class", size == current ? "on" : null);
			// The foreach variable is new on each iteration, so each closure passes its own size
			// to choose, which sets the model property.
			__builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => choose(size)));
			__builder.AddContent(52, size);
			__builder.CloseElement();
		}
		__builder.CloseElement();
	};

	/// <summary>
	/// Must stay paired with the unsubscription in Dispose, or the model would keep calling
	/// StateHasChanged on a disposed component.
	/// </summary>
	protected override void OnInitialized() => Vm.PropertyChanged += OnChanged;

	/// <summary>
	/// PropertyChanged may be raised on any thread, so InvokeAsync moves StateHasChanged onto the
	/// renderer's synchronization context.
	/// </summary>
	private void OnChanged(object? sender, PropertyChangedEventArgs args) =>
		InvokeAsync(StateHasChanged);

	public void Dispose() => Vm.PropertyChanged -= OnChanged;

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<PadModal>(0);
		__builder.AddComponentParameter(1, "ZIndex", 9300);
		__builder.AddComponentParameter(2, "PanelClass", "fsz-panel");
		__builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
		{
			content.OpenElement(4, "div");
			content.AddAttribute(5, "class", "fsz-head");
			content.OpenElement(6, "span");
			content.AddContent(7, AppRes.FontSizeSettings);
			content.CloseElement();
			content.OpenElement(9, "button");
			content.AddAttribute(10, "type", "button");
			content.AddAttribute(11, "aria-label", PadRes.Back);
			content.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CancelCommand.Execute(null)));
			content.AddMarkupContent(13, "✕");
			content.CloseElement();
			content.CloseElement();

			content.OpenElement(15, "div");
			content.AddAttribute(16, "class", "fsz-body");
			// Each row gets the model's current value for highlighting and a setter for its own
			// property. The large row is bound to NormalPlusFontSize.
			content.AddContent(17, Row(AppRes.Title, Vm.TitleFontSize, S_TitleSizes, size => Vm.TitleFontSize = size));
			content.AddContent(19, Row(AppRes.Large, Vm.NormalPlusFontSize, S_LargeSizes, size => Vm.NormalPlusFontSize = size));
			content.AddContent(21, Row(AppRes.Normal, Vm.NormalFontSize, S_NormalSizes, size => Vm.NormalFontSize = size));
			content.AddContent(23, Row(AppRes.Small, Vm.SmallFontSize, S_SmallSizes, size => Vm.SmallFontSize = size));

			content.OpenElement(25, "section");
			content.AddAttribute(26, "class", "fsz-ticket");
			content.OpenElement(27, "button");
			content.AddAttribute(28, "type", "button");
			content.AddAttribute(29, "class", "fsz-print");
			content.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.PrintCommand.Execute(null)));
			content.AddContent(31, AppRes.Print);
			content.CloseElement();
			// The displayed items are enumerated again on every render, and each line is styled by
			// PadTextItemStyle.Of.
			foreach (TextItem item in Vm.TextItemsModel.DisplayedTextItems)
			{
				content.OpenElement(32, "div");
				content.AddAttribute(33, "style", PadTextItemStyle.Of(item));
				content.AddContent(34, item.Text);
				content.CloseElement();
			}
			content.CloseElement();
			content.CloseElement();

			content.OpenElement(36, "div");
			content.AddAttribute(37, "class", "fsz-foot");
			content.OpenElement(38, "button");
			content.AddAttribute(39, "type", "button");
			content.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.ValidCommand.Execute(null)));
			content.AddContent(41, PadRes.Confirm);
			content.CloseElement();
			content.CloseElement();
		}));
		__builder.CloseComponent();
		// A style element applies to the whole document, so emitting it next to the component
		// still styles the classes used inside the modal.
		__builder.AddMarkupContent(43, Styles);
	}
}
