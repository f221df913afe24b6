/*
 * Two hand-built Blazor components for the pad WebView host, each appending its own style block
 * after its markup. PadMultiSelectModal wraps a PadModal and shows a view model's title, optional
 * message, one toggle row per item, and a footer with select-all, a selected count and a confirm
 * button. It subscribes to the view model's PropertyChanged in OnInitialized and unsubscribes in
 * Dispose, so view model changes re-render it. PadHealthLine fetches a health report once at
 * initialization and keeps only its Critical points. It then shows either a dim no-report note or
 * a clickable count that opens a list of those points.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brimera.Objects.Services.ApiServices;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>Multi-select overlay for the pad WebView host (the .NET MAUI native one does not exist there).</summary>
public class PadMultiSelectModal : ComponentBase, IDisposable
{
	/// <summary>
	/// Emitted as raw markup next to the modal so the pms-* classes used in BuildPanel resolve;
	/// each colour reads a CSS variable and falls back to a fixed value when the host defines none.
	/// </summary>
	private const string Styles =
		"<style>\r\n" +
		".pms-panel { width: 94%; max-width: 380px; max-height: 94%; border-radius: 16px; background: var(--p-surface, #ffffff); color: var(--p-on-surface, #1e1e2e); }\r\n" +
		".pms-head { flex-shrink: 0; display: flex; align-items: center; padding: 10px 8px 10px 16px; background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); font-size: 17px; font-weight: 700; }\r\n" +
		".pms-head span { flex: 1; min-width: 0; }\r\n" +
		".pms-head button { width: 40px; height: 40px; border: none; border-radius: 20px; background: transparent; color: inherit; font-size: 16px; font-weight: 700; cursor: pointer; touch-action: manipulation; }\r\n" +
		".pms-msg { flex-shrink: 0; margin: 8px 12px 0; text-align: center; }\r\n" +
		".pms-body { flex: 1; min-height: 0; overflow-y: auto; padding: 8px 12px; }\r\n" +
		".pms-row { display: block; width: 100%; margin: 0 0 6px; padding: 8px 12px; border: 1px solid var(--p-divider, #c9c9d0); border-radius: 10px; background: var(--p-surface, #ffffff); color: inherit; font: inherit; text-align: left; cursor: pointer; touch-action: manipulation; }\r\n" +
		".pms-row.on { border-color: var(--p-primary, #1a1a2e); background: var(--p-selection, #ececf2); }\r\n" +
		".pms-box { margin-right: 10px; font-size: 20px; }\r\n" +
		".pms-row b { font-size: 16px; }\r\n" +
		".pms-row small { display: block; margin-left: 32px; color: var(--p-muted, #707078); font-size: 12px; }\r\n" +
		".pms-foot { flex-shrink: 0; display: flex; align-items: center; padding: 8px 12px 12px; }\r\n" +
		".pms-foot span { flex: 1; text-align: center; font-size: 14px; }\r\n" +
		".pms-foot button { min-height: 46px; padding: 0 14px; border: 0; border-radius: 8px; font: inherit; font-weight: 700; cursor: pointer; touch-action: manipulation; }\r\n" +
		".pms-all { background: var(--p-control, #e3e3e8); color: var(--p-on-surface, #1e1e2e); }\r\n" +
		".pms-ok { background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); }\r\n" +
		".pms-ok[disabled] { opacity: .4; }\r\n" +
		"</style>";

	/// <summary>
	/// Must be set before initialization, because OnInitialized dereferences it to subscribe.
	/// </summary>
	[Parameter][EditorRequired] public MultiSelectChoiceOverlayViewModel Vm { get; set; } = null!;

	protected override void OnInitialized() => Vm.PropertyChanged += OnChanged;

	/// <summary>
	/// PropertyChanged may be raised off the renderer's thread, so StateHasChanged is marshalled
	/// through InvokeAsync; the returned task is not awaited.
	/// </summary>
	private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args) =>
		InvokeAsync(StateHasChanged);

	/// <summary>
	/// Runs inside a click callback already on the renderer's thread, so StateHasChanged is called
	/// directly; the row repaints even when toggling raises no PropertyChanged on Vm.
	/// </summary>
	private void Toggle(MultiSelectChoiceItem item) { Vm.ToggleCommand.Execute(item); StateHasChanged(); }

	/// <summary>
	/// Detaches the handler so the view model no longer triggers renders on a disposed component.
	/// </summary>
	public void Dispose() => Vm.PropertyChanged -= OnChanged;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Sequence numbers are fixed per source position so the diff matches frames between
		// renders; they must stay constant, not computed.
		builder.OpenComponent<PadModal>(0);
		builder.AddComponentParameter(1, "ZIndex", 9300);
		builder.AddComponentParameter(2, "PanelClass", "pms-panel");
		// BuildPanel is passed as a RenderFragment, so it reads Vm afresh each time PadModal
		// renders its child content.
		builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildPanel);
		builder.CloseComponent();
		builder.AddMarkupContent(4, "\r\n\r\n");
		builder.AddMarkupContent(5, Styles);
	}

	private void BuildPanel(RenderTreeBuilder panel)
	{
		// Header: title and close button
		panel.OpenElement(0, "div");
		panel.AddAttribute(1, "class", "pms-head");
		panel.OpenElement(2, "span");
		panel.AddContent(3, Vm.Title);
		panel.CloseElement();
		panel.AddMarkupContent(4, "\r\n        ");
		panel.OpenElement(5, "button");
		panel.AddAttribute(6, "type", "button");
		panel.AddAttribute(7, "aria-label", PadRes.Back);
		// The ✕ button runs CancelCommand with a null parameter.
		panel.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CancelCommand.Execute(null)));
		panel.AddMarkupContent(9, "✕");
		panel.CloseElement();
		panel.CloseElement();

		if (Vm.HasMessage)
		{
			panel.OpenElement(10, "p");
			panel.AddAttribute(11, "class", "pms-msg");
			panel.AddContent(12, Vm.Message);
			panel.CloseElement();
		}

		// One toggle row per choice
		panel.OpenElement(13, "div");
		panel.AddAttribute(14, "class", "pms-body");
		// Every row reuses sequence numbers 15 to 26 with no key, so rows are matched to items by
		// position on re-render.
		foreach (var item in Vm.Items)
		{
			panel.OpenElement(15, "button");
			panel.AddAttribute(16, "type", "button");
			// Concatenating null gives "pms-row " for an unchecked item and "pms-row on" for a
			// checked one.
			panel.AddAttribute(17, "class", "pms-row " + (item.IsChecked ? "on" : null));
			// The C# foreach variable is fresh on each iteration, so each row's lambda toggles its
			// own item.
			panel.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Toggle(item)));
			panel.OpenElement(19, "span");
			panel.AddAttribute(20, "class", "pms-box");
			panel.AddContent(21, item.IsChecked ? "☑" : "☐");
			panel.CloseElement();
			panel.AddMarkupContent(22, "\r\n                ");
			panel.OpenElement(23, "b");
			panel.AddContent(24, item.Name);
			panel.CloseElement();
			// The small description line is emitted only when the text is non-empty.
			if (!string.IsNullOrEmpty(item.Description))
			{
				panel.OpenElement(25, "small");
				panel.AddContent(26, item.Description);
				panel.CloseElement();
			}
			panel.CloseElement();
		}
		panel.CloseElement();
		panel.AddMarkupContent(27, "\r\n\r\n    ");

		// Footer: select all, counter, confirm
		panel.OpenElement(28, "div");
		panel.AddAttribute(29, "class", "pms-foot");
		panel.OpenElement(30, "button");
		panel.AddAttribute(31, "type", "button");
		panel.AddAttribute(32, "class", "pms-all");
		panel.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.SelectAllCommand.Execute(null)));
		panel.AddContent(34, PadRes.SelectAll);
		panel.CloseElement();
		panel.AddMarkupContent(35, "\r\n        ");
		panel.OpenElement(36, "span");
		// Count, a space, then the short label, e.g. 3 selected renders "3 " followed by
		// PadRes.SelectedShort.
		panel.AddContent(37, Vm.SelectedCount);
		panel.AddContent(38, " ");
		panel.AddContent(39, PadRes.SelectedShort);
		panel.CloseElement();
		panel.AddMarkupContent(40, "\r\n        ");
		panel.OpenElement(41, "button");
		panel.AddAttribute(42, "type", "button");
		panel.AddAttribute(43, "class", "pms-ok");
		// Blazor omits a boolean attribute set to false, so confirm is disabled only while nothing
		// is selected.
		panel.AddAttribute(44, "disabled", Vm.SelectedCount == 0);
		panel.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.ConfirmCommand.Execute(null)));
		panel.AddContent(46, PadRes.Confirm);
		panel.CloseElement();
		panel.CloseElement();
	}
}

/// <summary>Editor (MAUI) parity: red line at the pad warehouse screen when integrity checks fail, one click to
/// the red detail.</summary>
public class PadHealthLine : ComponentBase
{
	private const string Styles =
		"<style>\r\n" +
		"    .phl { display: block; margin: 0 16px 8px; text-align: center; font-size: 13px; }\r\n" +
		"    .phl-dim { color: #8e8e93; }\r\n" +
		"    .phl-ko { min-height: 44px; border: 0; background: transparent; color: var(--pad-on-danger, #c62828); font: inherit; font-size: 13px; font-weight: 700; }\r\n" +
		"    .phl-list { max-height: 30vh; margin: 0 16px 8px; padding: 8px 12px 8px 28px; overflow: auto; border-radius: 8px; background: var(--pad-tint-danger, #fdecea); color: var(--pad-on-danger, #b42318); font-size: 13px; }\r\n" +
		"</style>";

	/// <summary>
	/// _Loaded becomes true only after a successful fetch; _Open tracks whether the critical list
	/// is expanded.
	/// </summary>
	private bool _Loaded, _Open;
	private Brimera.Objects.HealthReport? _Report;
	/// <summary>
	/// Starts empty so BuildRenderTree can read Length before or without a report.
	/// </summary>
	private Brimera.Objects.HealthPoint[] _Critical = Array.Empty<Brimera.Objects.HealthPoint>();

	[Inject] private HealthApiService Health { get; set; } = null!;

	protected override async Task OnInitializedAsync()
	{
		try
		{
			// Blazor renders once before this await completes, with _Loaded false, and again after
			// initialization finishes.
			var result = await Health.GetReportAsync();
			// A failed result leaves _Loaded false, so only the style block is ever rendered.
			if (!result.IsSuccess) return;
			_Report = result.Data;
			// Null points and non-Critical states are filtered out; a report with no Critical points renders
			// nothing visible.
			_Critical = (_Report?.Points ?? Array.Empty<Brimera.Objects.HealthPoint>())
				.Where(p => p is not null && p.State == Brimera.Objects.EHealthState.Critical).ToArray();
			// Set last, so a successful result whose Data is null still counts as loaded and shows
			// the no-report note.
			_Loaded = true;
		}
		catch (Exception) { /* a failed check never blocks the pad */ }
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Not loaded, or a report with zero Critical points, renders no visible element.
		if (_Loaded)
		{
			if (_Report is null)
			{
				builder.OpenElement(0, "small");
				builder.AddAttribute(1, "class", "phl phl-dim");
				builder.AddContent(2, PadRes.HealthNoReport);
				builder.CloseElement();
			}
			else if (_Critical.Length > 0)
			{
				builder.OpenElement(3, "button");
				builder.AddAttribute(4, "type", "button");
				builder.AddAttribute(5, "class", "phl phl-ko");
				// Blazor re-renders after the click callback, so flipping _Open is enough to show
				// or hide the list.
				builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _Open = !_Open));
				// One point uses the singular string; otherwise the count is formatted in, e.g. 3
				// points formats HealthPointsToFix with 3.
				builder.AddContent(7, _Critical.Length == 1 ? PadRes.HealthOnePointToFix : string.Format(PadRes.HealthPointsToFix, _Critical.Length));
				builder.CloseElement();
				if (_Open)
				{
					builder.OpenElement(8, "ul");
					builder.AddAttribute(9, "class", "phl-list");
					foreach (var p in _Critical)
					{
						builder.OpenElement(10, "li");
						builder.OpenElement(11, "b");
						builder.AddContent(12, p.Label);
						builder.CloseElement();
						builder.AddContent(13, " ");
						builder.AddContent(14, p.Message);
						builder.CloseElement();
					}
					builder.CloseElement();
				}
			}
		}
		// The style block is emitted on every render, including before the report arrives.
		builder.AddMarkupContent(15, Styles);
	}
}
