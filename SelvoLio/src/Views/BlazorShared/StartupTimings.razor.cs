/*
 * Shows a two-column table of browser startup measurements. After the first render it evaluates an
 * inline script that reads the page's performance entries and returns "label|value" strings. These
 * are split into rows and the component re-renders. Until then the table body is empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace SelvoLio.Views.BlazorShared;

/// <summary>
/// Liste des timings de demarrage dans le panneau technique.
///
/// Source unique : les entries performance du navigateur, qui donnent les jalons DOM
/// et les durees et tailles de transfert des CSS/JS.
/// </summary>
public class StartupTimings : ComponentBase
{
    [Inject] private IJSRuntime JS { get; set; } = null!;

    /// <summary>
    /// Output order: three DOM milestones when a navigation entry exists, then one row per loaded
    /// resource whose file name ends in .css or .js, then a total. Sizes use decoded body size
    /// divided by 1024, for example 2048 bytes show as "2 Ko".
    /// </summary>
    private const string Script = @"(function () {
    var out = [];
    var nav = performance.getEntriesByType('navigation')[0];
    if (nav) {
        out.push('DOM interactif|' + Math.round(nav.domInteractive) + ' ms');
        out.push('DOM chargé|' + Math.round(nav.domContentLoadedEventEnd) + ' ms');
        out.push('Page chargée|' + Math.round(nav.loadEventEnd) + ' ms');
    }
    var total = 0;
    performance.getEntriesByType('resource').forEach(function (r) {
        var n = r.name.split('/').pop();
        if (n.match(/\.(css|js)$/)) {
            total += (r.decodedBodySize || 0);
            out.push(n + '|' + Math.round(r.duration) + ' ms · ' + Math.round((r.decodedBodySize || 0) / 1024) + ' Ko');
        }
    });
    out.push('Total CSS + JS|' + Math.round(total / 1024) + ' Ko');
    return out;
})()";

    private Timing[] _Rows = [];

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender) return;
        // Called once, after the first render, through the global eval function.
        var rows = await JS.InvokeAsync<string[]>("eval", Script);
        // Splits at every '|'. The first part is the label and the second the value, and a line
        // without '|' gets an empty value. For example, "DOM chargé|120 ms" gives label "DOM
        // chargé" and value "120 ms".
        _Rows = rows.Select(l => l.Split('|')).Select(p => new Timing(p[0], p.Length > 1 ? p[1] : string.Empty)).ToArray();
        // The rows arrive after the first render, so a second render is requested to show them.
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "table");
        __builder.AddAttribute(1, "style", "width:100%;border-collapse:collapse;font-size:.85rem;");
        __builder.OpenElement(2, "tbody");
        foreach (var timing in _Rows)
        {
            __builder.OpenElement(3, "tr");
            __builder.OpenElement(4, "td");
            __builder.AddAttribute(5, "style", "padding:5px 8px;border-bottom:1px solid #e5e5ea;");
            __builder.AddContent(6, timing.Label);
            __builder.CloseElement();
            __builder.AddMarkupContent(7, "\r\n                ");
            __builder.OpenElement(8, "td");
            __builder.AddAttribute(9, "style", "padding:5px 8px;border-bottom:1px solid #e5e5ea;text-align:right;white-space:nowrap;");
            __builder.AddContent(10, timing.Value);
            __builder.CloseElement();
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }

    private record Timing(string Label, string Value);
}
