/*
 * Lays out a two-pane list/detail view: a nav column with one button per registered
 * MasterDetailPanel, and a detail section that shows the selected panel. Panels receive this
 * component through a fixed cascading value and register themselves when initialized. They ask for
 * a refresh when their title text changes, and each panel decides whether to render by calling
 * IsSelected. Selection is an index into registration order. On narrow screens the embedded styles
 * switch to one column, and _Open flips between the list and the detail pane.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Components;

[Authorize]
public class MasterDetail : ComponentBase
{
    private const string ChevronIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 6L8.59 7.41 13.17 12l-4.58 4.59L10 18l6-6z\"/>";
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

    /// <summary>
    /// Below 600px the grid drops to one column and the list items show chevrons. While _Open puts
    /// md-open on the root, the master list is hidden and the detail pane appears with its
    /// back-button header row. On wider screens both panes are visible and the header row stays
    /// hidden.
    /// </summary>
    private const string Styles =
        "<style>\r\n" +
        "    .md-root { flex: 1 1 0; min-height: 0; display: grid; grid-template-columns: 240px minmax(0, 1fr); }\r\n" +
        "    .md-master { overflow-y: auto; min-height: 0; background: var(--mud-palette-background-gray); border-right: 1px solid var(--mud-palette-lines-default); }\r\n" +
        "    .md-item { display: flex; align-items: center; width: 100%; min-height: 52px; padding: 0 12px; border: 0; background: transparent; color: inherit; font: inherit; font-weight: 600; text-align: left; cursor: pointer;\r\n" +
        "               -webkit-tap-highlight-color: transparent; touch-action: manipulation; }\r\n" +
        "    .md-item.md-selected { background: var(--mud-palette-primary); color: var(--mud-palette-primary-text); }\r\n" +
        "    .md-item-text { display: flex; flex-direction: column; min-width: 0; }\r\n" +
        "    .md-item-sub { font-size: 12px; font-weight: 400; color: var(--mud-palette-text-secondary); overflow: hidden; text-overflow: ellipsis; white-space: nowrap; }\r\n" +
        "    .md-item.md-selected .md-item-sub { color: inherit; }\r\n" +
        "    .md-chevron { display: none !important; margin-left: auto; }\r\n" +
        "    .md-detail { min-width: 0; min-height: 0; display: flex; flex-direction: column; }\r\n" +
        "    .md-detail-head { display: none; align-items: center; flex: none; padding: 2px 8px; border-bottom: 1px solid var(--mud-palette-lines-default); font-weight: 700; }\r\n" +
        "    .md-detail-body { flex: 1 1 0; min-height: 0; overflow-y: auto; padding: 16px 20px; }\r\n" +
        "    @media (max-width: 599px) {\r\n" +
        "        .md-root { grid-template-columns: minmax(0, 1fr); }\r\n" +
        "        .md-master { border-right: 0; background: transparent; }\r\n" +
        "        .md-item { min-height: 56px; border-bottom: 1px solid var(--mud-palette-lines-default); }\r\n" +
        "        .md-item.md-selected { background: transparent; color: inherit; }\r\n" +
        "        .md-item.md-selected .md-item-sub { color: var(--mud-palette-text-secondary); }\r\n" +
        "        .md-chevron { display: inline-flex !important; }\r\n" +
        "        .md-detail { display: none; }\r\n" +
        "        .md-open .md-master { display: none; }\r\n" +
        "        .md-open .md-detail { display: flex; }\r\n" +
        "        .md-detail-head { display: flex; }\r\n" +
        "        .md-detail-body { padding: 8px 12px; }\r\n" +
        "    }\r\n" +
        "</style>";

    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public string BackLabel { get; set; } = string.Empty;
    [Parameter] public RenderFragment? ChildContent { get; set; }

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Registration order sets both the order of the nav buttons and the meaning of _Selected.
    /// </summary>
    private readonly List<MasterDetailPanel> _Panels = [];
    /// <summary>
    /// Starts at 0, so the first registered panel is selected until a button is clicked.
    /// </summary>
    private int _Selected;
    /// <summary>
    /// Affects only the narrow layout, through the md-open class; Select sets it and Close clears
    /// it.
    /// </summary>
    private bool _Open;

    /// <summary>
    /// A panel that is not in the list gets IndexOf -1. _Selected is only ever set to loop indices
    /// from 0 upward, so such a panel never counts as selected.
    /// </summary>
    internal bool IsSelected(MasterDetailPanel panel) => _Panels.IndexOf(panel) == _Selected;

    /// <summary>
    /// Re-renders through InvokeAsync so the nav buttons pick up a panel's new Title or Subtitle;
    /// the returned task is not awaited.
    /// </summary>
    internal void Refresh() => InvokeAsync(StateHasChanged);

    internal void Register(MasterDetailPanel panel)
    {
        _Panels.Add(panel);
        // The panel list is not a parameter, so this re-render is what makes a newly registered
        // panel appear as a nav button.
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Removing a panel shifts later panels down one index, so _Selected then refers to whichever
    /// panel now holds that position. No re-render is requested here.
    /// </summary>
    internal void Unregister(MasterDetailPanel panel) => _Panels.Remove(panel);

    /// <summary>
    /// Called from a nav button click. The callback's receiver is this component, so it re-renders
    /// afterwards, moving md-selected and adding md-open so the narrow layout switches to the
    /// detail pane.
    /// </summary>
    private void Select(int index)
    {
        _Selected = index;
        _Open = true;
    }

    private void Close() => _Open = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The component instance itself is the cascaded value. IsFixed tells Blazor it never
        // changes, so panels receive it once and are not tracked as subscribers.
        builder.OpenComponent<CascadingValue<MasterDetail>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "md-root" + (_Open ? " md-open" : string.Empty));

            content.OpenElement(6, "nav");
            content.AddAttribute(7, "class", "md-master");
            content.AddAttribute(8, "aria-label", Label);
            for (int i = 0; i < _Panels.Count; i++)
            {
                // The copy gives each click lambda its own index; capturing i directly would make
                // every button select _Panels.Count once the loop ends.
                int index = i;
                content.OpenElement(9, "button");
                content.AddAttribute(10, "type", "button");
                content.AddAttribute(11, "class", "md-item" + (index == _Selected ? " md-selected" : string.Empty));
                // A null attribute value makes Blazor omit aria-current, so only the selected
                // button carries it.
                content.AddAttribute(12, "aria-current", index == _Selected ? "true" : null);
                content.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(index)));

                content.OpenElement(14, "span");
                content.AddAttribute(15, "class", "md-item-text");
                content.OpenElement(16, "span");
                content.AddContent(17, _Panels[index].Title);
                content.CloseElement();
                // The subtitle line is added only for a non-empty Subtitle; a whitespace-only
                // subtitle still renders.
                if (!string.IsNullOrEmpty(_Panels[index].Subtitle))
                {
                    content.OpenElement(18, "span");
                    content.AddAttribute(19, "class", "md-item-sub");
                    content.AddContent(20, _Panels[index].Subtitle);
                    content.CloseElement();
                }
                content.CloseElement();

                content.OpenComponent<MudIcon>(22);
                content.AddComponentParameter(23, "Icon", ChevronIcon);
                content.AddComponentParameter(24, "Class", "md-chevron");
                content.CloseComponent();

                content.CloseElement();
            }
            content.CloseElement();

            content.OpenElement(26, "section");
            content.AddAttribute(27, "class", "md-detail");

            content.OpenElement(28, "div");
            content.AddAttribute(29, "class", "md-detail-head");
            content.OpenComponent<MudIconButton>(30);
            content.AddComponentParameter(31, "Icon", BackIcon);
            content.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            content.AddComponentParameter(33, "aria-label", BackLabel);
            content.CloseComponent();
            content.OpenElement(35, "span");
            // The bounds check covers _Selected pointing past the list, for example before any
            // panel registers (_Selected 0, count 0) or after removals; the header text is then
            // empty.
            content.AddContent(36, _Selected < _Panels.Count ? _Panels[_Selected].Title : string.Empty);
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(38, "div");
            content.AddAttribute(39, "class", "md-detail-body");
            // Every panel is rendered here as part of ChildContent, but each one emits its content
            // only while IsSelected is true, so the body shows at most one panel.
            content.AddContent(40, ChildContent);
            content.CloseElement();

            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
        // The style block is written after the cascade, once per MasterDetail instance.
        builder.AddMarkupContent(42, Styles);
    }
}
