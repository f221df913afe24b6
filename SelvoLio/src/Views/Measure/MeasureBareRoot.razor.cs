/*
 * Renders a root component with no markup of its own; its only child is a MeasureLeave component.
 */
namespace SelvoLio.Views.Measure;

public class MeasureBareRoot : Microsoft.AspNetCore.Components.ComponentBase
{
    protected override void OnAfterRender(bool firstRender)
    {
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        // Sequence number 0 identifies this component frame when Blazor compares render trees.
        builder.OpenComponent<MeasureLeave>(0);
        builder.CloseComponent();
    }
}
