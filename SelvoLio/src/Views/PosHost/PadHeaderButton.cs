using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Bouton d'en-tête des écrans de la caisse : une icône (flèche retour par défaut, ou le tracé
/// <see cref="Path"/>) suivie d'un libellé facultatif.
/// </summary>
public class PadHeaderButton : ComponentBase
{
    /// <summary>Libellé du bouton retour.</summary>
    public const string BackLabel = "RETOUR";

    /// <summary>Libellé du bouton des options.</summary>
    public const string OptionsLabel = "OPTIONS";

    /// <summary>Tracé SVG des options (trois points verticaux).</summary>
    public const string OptionsPath = "M12 8c1.1 0 2-.9 2-2s-.9-2-2-2-2 .9-2 2 .9 2 2 2zm0 2c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0 6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z";

    /// <summary>Tracé SVG de la flèche retour.</summary>
    private const string BackPath = "M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z";

    [Parameter] public EventCallback OnClick { get; set; }

    /// <summary>Tracé SVG de l'icône ; la flèche retour s'il est absent.</summary>
    [Parameter] public string? Path { get; set; }

    [Parameter] public string? AriaLabel { get; set; }

    [Parameter] public string? Label { get; set; }

    /// <summary>Classes du bouton ; "phb" par défaut.</summary>
    [Parameter] public string? Class { get; set; }

    [Parameter] public bool Disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", Class ?? "phb");
        builder.AddAttribute(3, "aria-label", AriaLabel ?? Label ?? BackLabel);
        builder.AddAttribute(4, "disabled", Disabled);
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick.InvokeAsync()));
        builder.OpenElement(6, "svg");
        builder.AddAttribute(7, "viewBox", "0 0 24 24");
        builder.AddAttribute(8, "width", "24");
        builder.AddAttribute(9, "height", "24");
        builder.AddAttribute(10, "fill", "currentColor");
        builder.OpenElement(11, "path");
        builder.AddAttribute(12, "d", Path ?? BackPath);
        builder.CloseElement();
        builder.CloseElement();
        if (!string.IsNullOrEmpty(Label))
        {
            builder.OpenElement(13, "span");
            builder.AddContent(14, Label);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
