/*
 * Renders one MudBlazor icon button that passes clicks on to the parent's OnClick callback. Its
 * icon markup, accessible label, tooltip and CSS classes all come from the constants and
 * parameters below.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Components;

[Authorize]
public class BackButton : ComponentBase
{
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

    [Parameter] public EventCallback OnClick { get; set; }
    [Parameter] public string AriaLabel { get; set; } = "Retour / Back";
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public string? Class { get; set; }

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// The base classes "back-button rounded-circle" are always present, and Class is appended
    /// after a space only when it has visible text. For example, Class "ml-2" gives "back-button
    /// rounded-circle ml-2", while null or "  " gives just the base pair.
    /// </summary>
    private string EffectiveClass =>
        string.IsNullOrWhiteSpace(Class) ? "back-button rounded-circle" : "back-button rounded-circle " + Class;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudIconButton>(0);
        builder.AddComponentParameter(1, "Icon", BackIcon);
        builder.AddComponentParameter(2, "Color", Color.Inherit);
        builder.AddComponentParameter(3, "Size", Size.Medium);
        builder.AddComponentParameter(4, "Disabled", Disabled);
        // MudIconButton's OnClick takes a MouseEventArgs callback, so the parameterless OnClick is
        // adapted to it and the mouse arguments are dropped.
        builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
        builder.AddComponentParameter(6, "aria-label", AriaLabel);
        // The same text serves as both the tooltip title and the accessible label.
        builder.AddComponentParameter(7, "title", AriaLabel);
        builder.AddComponentParameter(8, "Class", EffectiveClass);
        builder.CloseComponent();
    }
}
