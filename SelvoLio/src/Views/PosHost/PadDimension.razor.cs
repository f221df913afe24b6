/*
 * A slider edits an optional numeric dimension, where null means the dimension is computed
 * automatically. The current Value comes in from the parent. Every user action sends a value back
 * out through ValueChanged: the − and + buttons and the range drag go through Set, which bounds
 * the value and snaps it to the step, and the Auto button sends null. The component keeps no value
 * of its own, so the display changes only when the parent passes the new Value back in. The top
 * row shows the label and either the formatted value with its unit or the Auto text.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Curseur d'une dimension, avec [−] et [+] et « Auto » qui rend la dimension à son calcul automatique.
/// </summary>
public class PadDimension : ComponentBase
{
    /// <summary>Libellé de la dimension.</summary>
    [Parameter, EditorRequired] public string Label { get; set; } = string.Empty;

    /// <summary>Explication posée sous le curseur.</summary>
    [Parameter] public string? Hint { get; set; }

    /// <summary>Valeur courante ; nul : Auto.</summary>
    [Parameter] public double? Value { get; set; }

    /// <summary>
    /// Receives bounded, step-aligned numbers, or null when the user picks Auto; pair it with Value
    /// for two-way binding.
    /// </summary>
    [Parameter] public EventCallback<double?> ValueChanged { get; set; }

    /// <summary>
    /// Lower bound used both for bounding in Set and as the range input's min attribute; it
    /// defaults to 0.
    /// </summary>
    [Parameter] public double Minimum { get; set; }

    /// <summary>
    /// Upper bound for bounding and for the range's max attribute. Math.Clamp throws if Minimum is
    /// greater than Maximum.
    /// </summary>
    [Parameter] public double Maximum { get; set; } = 100;

    /// <summary>Amplitude d'une pression sur [−] ou [+].</summary>
    [Parameter] public double StepSize { get; set; } = 1;

    /// <summary>Valeur de départ du curseur quand la dimension est sur Auto.</summary>
    [Parameter] public double Default { get; set; }

    /// <summary>Unité affichée après la valeur.</summary>
    [Parameter] public string Unit { get; set; } = string.Empty;

    /// <summary>
    /// For example, Value 12.5 with Unit "mm" gives "12.5 mm". With an empty Unit, Trim drops the
    /// trailing space and gives "12.5".
    /// </summary>
    private string Text => Value is { } v ? (Num(v) + " " + Unit).Trim() : PadRes.DimAuto;

    /// <summary>Nombre au format invariant, point décimal.</summary>
    private static string Num(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>Borne puis aligne sur le pas : le curseur du navigateur renvoie des valeurs quelconques.</summary>
    private Task Set(double value) => ValueChanged.InvokeAsync(Math.Round(Math.Clamp(value, Minimum, Maximum) / StepSize) * StepSize);

    /// <summary>
    /// Starts from Default when on Auto. For example, Value null, Default 10 and StepSize 2 with +
    /// gives Set(12): it is bounded to [0, 100], then 12 / 2 = 6 is rounded and multiplied back to
    /// 12. Math.Round rounds halves to even, so with StepSize 1 a value of 2.5 snaps to 2.
    /// </summary>
    private Task Step(int direction) => Set((Value ?? Default) + (direction * StepSize));

    /// <summary>
    /// Sending null returns the dimension to Auto. Once the parent passes null back, the label
    /// shows the Auto text and the Auto button is disabled.
    /// </summary>
    private Task Reset() => ValueChanged.InvokeAsync(null);

    /// <summary>
    /// The range input reports its value as a string. It is parsed with the invariant culture to
    /// match the dot-decimal attributes written by Num.
    /// </summary>
    private Task OnSlide(ChangeEventArgs e)
    {
        if (!double.TryParse(e.Value?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var v))
        {
            // A null or unparsable value raises no callback, so the parent's value is left
            // unchanged.
            return Task.CompletedTask;
        }

        return Set(v);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "pdm");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "pdm-top");
        __builder.OpenElement(4, "b");
        __builder.AddContent(5, Label);
        __builder.CloseElement();
        __builder.AddMarkupContent(6, "\r\n        ");
        __builder.OpenElement(7, "span");
        // With a value, the class is null, and Blazor then omits the attribute entirely.
        __builder.AddAttribute(8, "class", !Value.HasValue ? "pdm-auto" : null);
        __builder.AddContent(9, Text);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(10, "\r\n\r\n    ");
        __builder.OpenElement(11, "div");
        __builder.AddAttribute(12, "class", "pdm-ctl");
        __builder.OpenElement(13, "button");
        __builder.AddAttribute(14, "type", "button");
        __builder.AddAttribute(15, "aria-label", "−");
        __builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Step(-1)));
        __builder.AddMarkupContent(17, "−");
        __builder.CloseElement();
        __builder.AddMarkupContent(18, "\r\n        ");
        __builder.OpenElement(19, "input");
        __builder.AddAttribute(20, "type", "range");
        __builder.AddAttribute(21, "min", Num(Minimum));
        __builder.AddAttribute(22, "max", Num(Maximum));
        __builder.AddAttribute(23, "step", Num(StepSize));
        // When the value is on Auto, the thumb sits at Default.
        __builder.AddAttribute(24, "value", Num(Value ?? Default));
        // oninput fires repeatedly while dragging, so the parent receives a snapped value at each
        // movement, not only on release.
        __builder.AddAttribute(25, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnSlide));
        __builder.CloseElement();
        __builder.AddMarkupContent(26, "\r\n        ");
        __builder.OpenElement(27, "button");
        __builder.AddAttribute(28, "type", "button");
        __builder.AddAttribute(29, "aria-label", "+");
        __builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Step(1)));
        __builder.AddContent(31, "+");
        __builder.CloseElement();
        __builder.AddMarkupContent(32, "\r\n        ");
        __builder.OpenElement(33, "button");
        __builder.AddAttribute(34, "type", "button");
        __builder.AddAttribute(35, "class", "pdm-reset");
        // A true value renders the disabled attribute and false omits it, so Auto can be pressed
        // only when an explicit value is set.
        __builder.AddAttribute(36, "disabled", Value is null);
        __builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Reset));
        __builder.AddContent(38, PadRes.DimAuto);
        __builder.CloseElement();
        __builder.CloseElement();
        // The hint is rendered only when it has visible text. Its sequence numbers 39 and 40 stay
        // fixed whether or not the block appears.
        if (!string.IsNullOrWhiteSpace(Hint))
        {
            __builder.OpenElement(39, "small");
            __builder.AddContent(40, Hint);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(41, "\r\n\r\n");
        __builder.AddMarkupContent(42, "<style>\r\n.pdm { margin: 0 0 14px; }\r\n\r\n.pdm-top { display: flex; align-items: center; justify-content: space-between; }\r\n\r\n.pdm-top b { font-weight: 700; }\r\n.pdm-top span { font-weight: 700; }\r\n.pdm-top .pdm-auto { color: var(--p-muted, #808080); font-weight: 400; }\r\n\r\n.pdm-ctl { display: flex; align-items: center; }\r\n\r\n/* Chromium donne au curseur la valeur du point touché dès le contact, piste comprise : la piste ne reçoit donc aucun toucher (pointer-events: none, le geste va à la page\r\n   qui défile) et seul le pouce, grossi, se saisit (pointer-events: auto). Saisi, il garde son décalage : aucun saut. pan-y : un geste vertical sur le pouce fait défiler. */\r\n.pdm-ctl input[type=range] { flex: 1; min-width: 0; height: 44px; margin: 0 4px; background: transparent; -webkit-appearance: none; appearance: none; pointer-events: none; touch-action: pan-y; }\r\n.pdm-ctl input[type=range]::-webkit-slider-runnable-track { height: 4px; border-radius: 2px; background: var(--p-divider, #c9c9d0); }\r\n.pdm-ctl input[type=range]::-webkit-slider-thumb { -webkit-appearance: none; width: 28px; height: 28px; margin-top: -12px; border: 0; border-radius: 50%; background: var(--p-primary, #2563eb); pointer-events: auto; }\r\n\r\n.pdm-ctl button {\r\n    flex: 0 0 auto;\r\n    min-width: 44px;\r\n    min-height: 44px;\r\n    margin: 2px;\r\n    padding: 0 8px;\r\n    border: 1px solid var(--p-divider, #c9c9d0);\r\n    border-radius: 8px;\r\n    background: var(--p-surface, #ffffff);\r\n    color: inherit;\r\n    font: inherit;\r\n    cursor: pointer;\r\n    touch-action: manipulation;\r\n}\r\n\r\n.pdm-ctl button:disabled { opacity: .4; }\r\n\r\n.pdm small { display: block; color: var(--p-muted, #808080); font-size: 12px; }\r\n</style>");
    }
}
