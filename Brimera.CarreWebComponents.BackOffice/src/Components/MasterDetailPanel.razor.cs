/*
 * Registers with the enclosing MasterDetail and renders ChildContent only while that parent
 * reports it as selected. Its Title and Subtitle label the parent's nav button. Every lifecycle
 * method dereferences the cascaded Parent.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.BackOffice.Components;

[Authorize]
public class MasterDetailPanel : ComponentBase, IDisposable
{
    [Parameter, EditorRequired] public string Title { get; set; } = string.Empty;
    [Parameter] public string? Subtitle { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    [CascadingParameter] private MasterDetail? Parent { get; set; }

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    private string? _Shown;

    protected override void OnInitialized()
        => Parent!.Register(this);

    protected override void OnParametersSet()
    {
        // Title and Subtitle are joined so that a change to either is detected. The first call
        // only records the key, and later changes trigger Refresh; for example, Title "A" to "B"
        // with a null Subtitle moves the key from "A\n" to "B\n".
        string Key = Title + "\n" + Subtitle;
        if (_Shown != null && _Shown != Key)
            Parent!.Refresh();
        _Shown = Key;
    }

    public void Dispose()
        => Parent!.Unregister(this);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Parent!.IsSelected(this))
            builder.AddContent(0, ChildContent);
    }
}
