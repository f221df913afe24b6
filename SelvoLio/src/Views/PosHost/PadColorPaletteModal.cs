/*
 * Edits a POS color palette on the pad: choosing and applying a light template with a preview,
 * renaming the palette, and changing each color either by typing its value or through a color
 * picker. The modal body switches between the editor and a PadColorPicker: Choose stores the row
 * and a picker model built by the view model, Pick writes the chosen color back and clears both,
 * and the header's back button drops the picker without changing anything. The component listens
 * to PropertyChanged on both the view model and its ColorPalette, re-rendering on any change, and
 * detaches both handlers in Dispose. Closing goes through the view model's Callback.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost.Theming;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Palette de couleurs du POS : templates + édition des couleurs d'un thème.
/// </summary>
public class PadColorPaletteModal : ComponentBase, IDisposable
{
    [Parameter][EditorRequired] public UIColorPaletteDialogModel Vm { get; set; } = null!;
    /// <summary>
    /// Set together with _Picker in Choose and cleared together in Pick; the back button clears
    /// only _Picker, so this stays set until the next Choose replaces it.
    /// </summary>
    private PaletteColorRow?      _Row;   //Currently edited color
    /// <summary>
    /// Its nullness alone decides whether the header and body show the picker or the editor.
    /// </summary>
    private ColorSelectDialogModel?  _Picker;

    /// <summary>
    /// Both objects are subscribed because palette fields such as Name raise their notifications on
    /// ColorPalette, not on the view model.
    /// </summary>
    protected override void OnInitialized()
    {
        Vm.PropertyChanged              += OnChanged;
        Vm.ColorPalette.PropertyChanged += OnChanged;
    }

    /// <summary>
    /// Any notification from either source queues a re-render on the renderer's dispatcher; the
    /// task is not awaited.
    /// </summary>
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args)
        => InvokeAsync(StateHasChanged);

    /// <summary>
    /// The null-conditional call makes closing a no-op when no Callback is set.
    /// </summary>
    private void Close() => Vm.Callback?.Invoke(true);

    /// <summary>
    /// The view model builds the picker from the row's property name and label; setting _Picker
    /// switches the body to the picker on the next render.
    /// </summary>
    private void Choose(PaletteColorRow row)
    {
        _Row    = row;
        _Picker = Vm.CreateColorPicker(row.PropertyName, row.Label);
    }

    /// <summary>
    /// An empty or whitespace color is ignored but still closes the picker, so Pick("  ") returns
    /// to the editor with the row's color unchanged.
    /// </summary>
    private void Pick(string color)
    {
        if (_Row is not null && !string.IsNullOrWhiteSpace(color))
            _Row.Color = color;

        _Row = null;
        _Picker = null;
    }

    /// <summary>
    /// La valeur XAML d'une couleur (« DarkCyan », « #FFF9DB », « Blue@20% »), si
    /// absente du CSS, l'emplacement reste neutre.
    /// </summary>
    private static string Css(string? color) => PadStyle.Color(color) ?? "transparent";

    /// <summary>
    /// Unsubscribes from the same two sources as OnInitialized, reading Vm.ColorPalette again at
    /// this point.
    /// </summary>
    public void Dispose()
    {
        Vm.PropertyChanged              -= OnChanged;
        Vm.ColorPalette.PropertyChanged -= OnChanged;
    }

    /// <summary>
    /// The ChildContent lambda starts its own sequence numbers at 0, and the style block follows
    /// the modal as a sibling.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PadModal>(0);
        builder.AddComponentParameter(1, "ZIndex", 9300);
        builder.AddComponentParameter(2, "PanelClass", "pcl-panel");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            RenderHead(content);

            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "pcl-body");
            // The picker replaces the whole editor inside the same scrolling body; RenderHead
            // switches the header to match.
            if (_Picker is not null)
            {
                content.OpenComponent<PadColorPicker>(2);
                content.AddComponentParameter(3, "Vm", _Picker);
                content.AddComponentParameter(4, "OnPick", new Action<string>(Pick));
                content.CloseComponent();
            }
            else
            {
                RenderEditor(content);
            }
            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(4, Style);
    }

    private void RenderHead(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pcl-head");
        // Picker mode puts a back arrow before the picker's title; editor mode puts the palette
        // title before a close button.
        if (_Picker is not null)
        {
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "type", "button");
            builder.AddAttribute(4, "aria-label", PadRes.Back);
            // Back only discards the picker, so no color is written.
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _Picker = null; }));
            builder.AddMarkupContent(6, "‹");
            builder.CloseElement();

            builder.OpenElement(7, "span");
            builder.AddContent(8, _Picker.Title);
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(9, "span");
            builder.AddContent(10, Vm.Title);
            builder.CloseElement();

            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "type", "button");
            builder.AddAttribute(13, "aria-label", PadRes.Back);
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            builder.AddMarkupContent(15, "✕");
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private void RenderEditor(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pcl-lbl");
        builder.AddContent(2, PadRes.PaletteTemplates);
        builder.CloseElement();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "pcl-row");

        // The leading empty option lets a null or empty SelectedTemplateName show as blank;
        // SetUpdatesAttributeName keeps the renderer's "value" in step with the binder's writes.
        builder.OpenElement(5, "select");
        builder.AddAttribute(6, "class", "pcl-in");
        builder.AddAttribute(7, "value", BindConverter.FormatValue(Vm.SelectedTemplateName));
        builder.AddAttribute(8, "onchange", EventCallback.Factory.CreateBinder(this,
            (string? value) => { Vm.SelectedTemplateName = value; }, Vm.SelectedTemplateName));
        builder.SetUpdatesAttributeName("value");
        builder.OpenElement(9, "option");
        builder.AddAttribute(10, "value");
        builder.CloseElement();
        // The template list is ColorPalette.LightPaletteNames, not anything on the view model.
        foreach (string name in ColorPalette.LightPaletteNames)
        {
            builder.OpenElement(11, "option");
            builder.AddAttribute(12, "value", name);
            builder.AddContent(13, name);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenElement(14, "button");
        builder.AddAttribute(15, "type", "button");
        builder.AddAttribute(16, "class", "pcl-btn");
        // Blazor omits a boolean attribute set to false, so the button is disabled only while no
        // template is selected.
        builder.AddAttribute(17, "disabled", string.IsNullOrEmpty(Vm.SelectedTemplateName));
        builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => { Vm.ApplyPaletteTemplateCommand.Execute(null); }));
        builder.AddContent(19, PadRes.Apply);
        builder.CloseElement();

        builder.CloseElement();

        // The preview block is rendered only when the view model supplies a
        // TemplatePreviewPalette.
        var preview = Vm.TemplatePreviewPalette;
        if (preview is not null)
            builder.AddContent(20, Preview(preview));

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "pcl-lbl");
        builder.AddContent(23, PadRes.PaletteName);
        builder.CloseElement();

        builder.OpenElement(24, "input");
        builder.AddAttribute(25, "class", "pcl-in pcl-name");
        builder.AddAttribute(26, "type", "text");
        builder.AddAttribute(27, "value", BindConverter.FormatValue(Vm.ColorPalette.Name));
        // The name uses oninput, so Name updates on each keystroke, while the color inputs below
        // commit only on change.
        builder.AddAttribute(28, "oninput", EventCallback.Factory.CreateBinder(this,
            (string? value) => { Vm.ColorPalette.Name = value; }, Vm.ColorPalette.Name));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();

        // Each row yields a label line with its description and a line holding a swatch, a text
        // input and, when allowed, a Choose button.
        foreach (PaletteColorRow row in Vm.ColorRows)
        {
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "pcl-lbl");
            builder.AddContent(31, row.Label);
            builder.AddContent(32, " ");
            builder.OpenElement(33, "small");
            builder.AddMarkupContent(34, "• ");
            builder.AddContent(35, row.Description);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "pcl-row");

            builder.OpenElement(38, "span");
            builder.AddAttribute(39, "class", "pcl-bd");
            // The outer span paints the backdrop color and the inner element paints the row's
            // color over it, so a partly transparent color is seen against its backdrop; an
            // unknown value falls back to transparent.
            builder.AddAttribute(40, "style", "background:" + Css(row.BackdropColor));
            builder.OpenElement(41, "i");
            builder.AddAttribute(42, "style", "background:" + Css(row.Color));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(43, "input");
            builder.AddAttribute(44, "class", "pcl-in");
            builder.AddAttribute(45, "type", "text");
            // The raw value is written without a binder or SetUpdatesAttributeName, and the
            // handler stores the string, or null when the event carries no value.
            builder.AddAttribute(46, "value", row.Color);
            builder.AddAttribute(47, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                (ChangeEventArgs e) => { row.Color = e.Value?.ToString(); }));
            builder.CloseElement();

            // Only the picker button depends on AllowManualColorEdit; the text input stays
            // editable either way.
            if (Vm.AllowManualColorEdit)
            {
                builder.OpenElement(48, "button");
                builder.AddAttribute(49, "type", "button");
                builder.AddAttribute(50, "class", "pcl-btn");
                builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { Choose(row); }));
                builder.AddContent(52, PadRes.Choose);
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }

    /// <summary>
    /// The first row pairs the four main colors with their matching on-colors; the second row shows
    /// the status colors, all using OnPrimary for their symbol.
    /// </summary>
    private RenderFragment Preview(ColorPalette p) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pcl-prev");

        builder.OpenElement(2, "b");
        builder.AddContent(3, p.Name);
        builder.CloseElement();

        builder.OpenElement(4, "div");
        Swatch(builder, p.Primary, p.OnPrimary, "Primary");
        Swatch(builder, p.Secondary, p.OnSecondary, "Secondary");
        Swatch(builder, p.Surface, p.OnSurface, "Surface");
        Swatch(builder, p.Background, p.OnBackground, "Background");
        builder.CloseElement();

        builder.OpenElement(5, "div");
        Swatch(builder, p.Success, p.OnPrimary, "✓");
        Swatch(builder, p.Danger, p.OnPrimary, "✕");
        Swatch(builder, p.Warning, p.OnPrimary, "⚠");
        Swatch(builder, p.Info, p.OnPrimary, "ℹ");
        builder.CloseElement();

        builder.CloseElement();
    };

    /// <summary>
    /// Both colors go through Css, so a value PadStyle cannot map renders as transparent instead of
    /// producing an invalid style.
    /// </summary>
    private static void Swatch(RenderTreeBuilder builder, string? background, string? foreground, string text)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "style", "background:" + Css(background) + ";color:" + Css(foreground));
        builder.AddContent(2, text);
        builder.CloseElement();
    }

    /// <summary>
    /// The body scrolls inside the panel because the body has min-height 0 with overflow-y auto
    /// while the header does not shrink; preview swatches float at 23% width with a 2% margin, so
    /// four fit per row.
    /// </summary>
    private const string Style = """
        <style>
        .pcl-panel { width: 94%; max-width: 640px; max-height: 94%; border-radius: 16px; background: var(--p-surface, #ffffff); color: var(--p-on-surface, #1e1e2e); }
        .pcl-head { flex-shrink: 0; display: flex; align-items: center; padding: 10px 8px 10px 16px; background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); font-size: 17px; font-weight: 700; }
        .pcl-head span { flex: 1; min-width: 0; }
        .pcl-head button { width: 40px; height: 40px; border: none; border-radius: 20px; background: transparent; color: inherit; font-size: 18px; font-weight: 700; cursor: pointer; touch-action: manipulation; }
        .pcl-body { flex: 1; min-height: 0; overflow-y: auto; padding: 4px 12px 12px; }
        .pcl-lbl { margin: 10px 0 4px; font-size: 14px; font-weight: 700; }
        .pcl-lbl small { color: var(--p-muted, #707078); font-size: 12px; font-weight: 400; }
        .pcl-row { display: flex; align-items: center; }
        .pcl-in { flex: 1; min-width: 0; height: 44px; padding: 0 10px; border: 1px solid var(--p-divider, #c9c9d0); border-radius: 10px; background: var(--p-surface, #ffffff); color: inherit; font: inherit; }
        .pcl-name { display: block; width: 100%; box-sizing: border-box; }
        .pcl-btn { height: 44px; margin-left: 8px; padding: 0 14px; border: 0; border-radius: 10px; background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); font: inherit; font-weight: 700; cursor: pointer; touch-action: manipulation; }
        .pcl-btn[disabled] { opacity: .4; }
        .pcl-bd { flex-shrink: 0; display: inline-block; width: 44px; height: 44px; margin-right: 8px; border: 1px solid var(--p-divider, #c9c9d0); border-radius: 8px; overflow: hidden; }
        .pcl-bd i { display: block; width: 100%; height: 100%; }
        .pcl-prev { margin: 8px 0; padding: 8px; border-radius: 8px; background: var(--p-control, #e3e3e8); }
        .pcl-prev b { display: block; margin-bottom: 6px; text-align: center; }
        .pcl-prev div { overflow: hidden; }
        .pcl-prev span { float: left; width: 23%; margin: 0 2% 6px 0; padding: 10px 0; border: 1px solid var(--p-divider, #c9c9d0); border-radius: 6px; text-align: center; font-size: 13px; }
        </style>
        """;
}
