/*
 * Edits the look of the quantity + / − buttons stored in a `UIButtonConfig`, inside a
 * `KioskDlgShell` with content and footer fragments. The shape chips, size chips and colour
 * swatches write straight into `Config.Border` and `Config.Text`, then call `StateHasChanged`. The
 * preview and the active-chip states are then recomputed from that same object. Nothing here
 * copies or restores the config. Both the shell's close and the "Valider" button raise the same
 * `OnClose`, and by then the edits are already applied.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brimera.Objects.UIConfig;
using System;
using System.Globalization;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig
{
    public class KioskQuantityButtonDialog : ComponentBase
    {
        [Parameter] public UIButtonConfig? Config { get; set; }
        [Parameter] public EventCallback OnClose { get; set; }

        /// <summary>
        /// The override colour takes precedence over the base colour. The hard-coded default
        /// applies only when `Config`, `Border` or both colours are null. `SetBgColor` writes both
        /// fields, so after a pick they agree.
        /// </summary>
        private string CurrentBgColor => Config?.Border?.OverrideBackColor ?? Config?.Border?.BackColor ?? "#F3F4F6";
        private string CurrentSignColor => Config?.Text?.OverrideForeColor ?? Config?.Text?.ForeColor ?? "#111111";

        /// <summary>
        /// The parsed radius is truncated to an int by the cast before any bucket or pixel
        /// comparison.
        /// </summary>
        private static int ParseRadius(string? radius) => (int)ColorOptionHelper.ParseCornerRadius(radius);

        /// <summary>
        /// Maps a chip value to a radius bucket: 999 or more means circle (current ≥ 40), 0 means
        /// square (current exactly 0), and anything else means rounded (1–39). For example, a
        /// stored "12" makes the Arrondi chip active and the Cercle chip inactive. A stored "40"
        /// counts as a circle.
        /// </summary>
        private bool IsRadius(int r)
        {
            var current = ParseRadius(Config?.Border?.CornerRadius);
            return r switch
            {
                >= 999 => current >= 40,
                0 => current == 0,
                _ => current > 0 && current < 40
            };
        }

        /// <summary>
        /// Allows ±4 px around the chip size, and a missing height counts as 52. A height of 48
        /// therefore lies within reach of both 44 and 52, and two size chips show as active.
        /// </summary>
        private bool IsSize(int s)
        {
            var h = Config?.Border?.Height ?? 52;
            return Math.Abs(h - s) <= 4;
        }

        /// <summary>
        /// Stored as an invariant-culture string so it parses back the same under any culture. It
        /// does nothing when `Border` is null.
        /// </summary>
        private void SetShape(int r)
        {
            if (Config?.Border is not null)
            {
                Config.Border.CornerRadius = r.ToString(CultureInfo.InvariantCulture);
                StateHasChanged();
            }
        }

        /// <summary>
        /// Width and height are set to the same value, so the button stays square. The font size
        /// follows separately. If `Text` is null, only the size changes, but a re-render still
        /// happens.
        /// </summary>
        private void SetSize(int s, int fontSize)
        {
            if (Config is not null)
            {
                if (Config.Border is not null)
                {
                    Config.Border.Width = s;
                    Config.Border.Height = s;
                }
                if (Config.Text is not null)
                {
                    Config.Text.FontSize = fontSize;
                }
                StateHasChanged();
            }
        }

        /// <summary>
        /// Writing both the base colour and the override ensures `CurrentBgColor` shows the pick
        /// even when an override was set earlier.
        /// </summary>
        private void SetBgColor(string hex)
        {
            if (Config?.Border is not null)
            {
                Config.Border.BackColor = hex;
                Config.Border.OverrideBackColor = hex;
                StateHasChanged();
            }
        }

        private void SetSignColor(string hex)
        {
            if (Config?.Text is not null)
            {
                Config.Text.ForeColor = hex;
                Config.Text.OverrideForeColor = hex;
                StateHasChanged();
            }
        }

        /// <summary>
        /// The preview clamps the height to 40–64 px, so a stored height of 100 previews at 64. A
        /// radius of 40 or more becomes "50%" to match the circle bucket in `IsRadius`. For
        /// example, "999" gives "50%" and "12" gives "12px".
        /// </summary>
        private string GetPreviewStyle()
        {
            var size = Math.Clamp(Config?.Border?.Height ?? 52, 40, 64);
            var radiusVal = ParseRadius(Config?.Border?.CornerRadius);
            var radius = radiusVal >= 40 ? "50%" : $"{radiusVal}px";
            var bg = CurrentBgColor;
            var sign = CurrentSignColor;
            var fs = Config?.Text?.FontSize ?? 24;

            return $"width:{size}px;height:{size}px;border-radius:{radius};background:{bg};color:{sign};font-size:{fs}px;display:flex;align-items:center;justify-content:center;font-weight:700;border:none;box-shadow:0 1px 3px rgba(0,0,0,0.1);";
        }

        /// <summary>
        /// The first element is the label shown as the swatch tooltip, and the second is the colour
        /// written into the config.
        /// </summary>
        private static (string Name, string Hex)[] GetBgColors() => new[]
        {
            ("Gris clair", "#F3F4F6"),
            ("Blanc", "#FFFFFF"),
            ("Noir", "#111827"),
            ("Orange", "#EA580C"),
            ("Rouge", "#DC2626"),
            ("Bleu", "#2563EB"),
            ("Vert", "#16A34A")
        };

        private static (string Name, string Hex)[] GetSignColors() => new[]
        {
            ("Noir", "#111827"),
            ("Blanc", "#FFFFFF"),
            ("Gris foncé", "#4B5563"),
            ("Orange", "#EA580C"),
            ("Rouge", "#DC2626")
        };

        /// <summary>
        /// Content and footer go to the shell as method-group `RenderFragment`s, so they rebuild
        /// from the current `Config` on each render. `OnClose` is rewrapped with this component as
        /// the receiver.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<KioskDlgShell>(0);
            builder.AddComponentParameter(1, "Title", "Boutons de quantité (+ / −)");
            builder.AddComponentParameter(2, "Kicker", "Panier");
            builder.AddComponentParameter(3, "BackButton", false);
            builder.AddComponentParameter(4, "MaxWidth", "min(560px, 95vw)");
            builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, OnClose));
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildContent);
            builder.AddComponentParameter(7, "Footer", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        /// <summary>
        /// Sections start at sequences 10, 20, 30 and 40. Each opens its own region, so the numbers
        /// inside it do not collide with the preview's 2–6.
        /// </summary>
        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column gap-4 pa-1");

            builder.OpenComponent<MudPaper>(2);
            builder.AddComponentParameter(3, "Outlined", true);
            builder.AddComponentParameter(4, "Class", "pa-4 d-flex flex-column align-center justify-center gap-2");
            builder.AddComponentParameter(5, "Style", "border-radius:14px;background:var(--mud-palette-background-grey,#F9F8F5);");
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildPreview);
            builder.CloseComponent();

            BuildSection(builder, 10, "Forme des boutons", "step-chips mt-1", BuildShapeChips);
            BuildSection(builder, 20, "Taille des boutons", "step-chips mt-1", BuildSizeChips);
            // The lambda captures the current colour at render time. A swatch click sets the
            // colour and re-renders, which moves the selected border.
            BuildSection(builder, 30, "Couleur de fond", "d-flex flex-wrap gap-2 mt-1 align-center",
                b => BuildSwatches(b, GetBgColors(), CurrentBgColor, SetBgColor));
            BuildSection(builder, 40, "Couleur des signes (+ / −)", "d-flex flex-wrap gap-2 mt-1 align-center",
                b => BuildSwatches(b, GetSignColors(), CurrentSignColor, SetSignColor));

            builder.CloseElement();
        }

        private void BuildPreview(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Typo", Typo.overline);
            builder.AddComponentParameter(2, "Style", "color:#9CA3AF;");
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(b => b.AddContent(0, "Aperçu direct")));
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-flex align-center gap-4 mt-1");

            builder.OpenElement(6, "button");
            builder.AddAttribute(7, "type", "button");
            builder.AddAttribute(8, "style", GetPreviewStyle());
            builder.AddContent(9, "−");
            builder.CloseElement();

            // The "1" between the buttons is a static sample quantity, present only so the preview
            // looks like a real stepper.
            builder.AddMarkupContent(10, "<span style=\"font-weight:700;font-size:18px;min-width:20px;text-align:center;\">1</span>");

            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "type", "button");
            builder.AddAttribute(13, "style", GetPreviewStyle());
            builder.AddContent(14, "+");
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// `OpenRegion` starts a fresh sequence space, so every section can reuse inner numbers 0–7
        /// whatever `sequence` the caller passes.
        /// </summary>
        private static void BuildSection(RenderTreeBuilder builder, int sequence, string label, string contentClass, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");

            builder.OpenComponent<MudText>(1);
            builder.AddComponentParameter(2, "Typo", Typo.overline);
            builder.AddComponentParameter(3, "Class", "kdlg-sec-label");
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(b => b.AddContent(0, label)));
            builder.CloseComponent();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", contentClass);
            builder.AddContent(7, content);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseRegion();
        }

        private void BuildShapeChips(RenderTreeBuilder builder)
        {
            // 0, 12 and 999 are the values the three `IsRadius` buckets test for. Clicking stores
            // exactly that number as the corner radius.
            BuildChip(builder, 0, "Carré", IsRadius(0), () => SetShape(0));
            BuildChip(builder, 1, "Arrondi", IsRadius(12), () => SetShape(12));
            BuildChip(builder, 2, "Cercle", IsRadius(999), () => SetShape(999));
        }

        private void BuildSizeChips(RenderTreeBuilder builder)
        {
            // Each size chip sets a matching font size (44→20, 52→24, 60→28), so the sign scales
            // with the button.
            BuildChip(builder, 0, "Compact (44 px)", IsSize(44), () => SetSize(44, 20));
            BuildChip(builder, 1, "Standard (52 px)", IsSize(52), () => SetSize(52, 24));
            BuildChip(builder, 2, "Grand (60 px)", IsSize(60), () => SetSize(60, 28));
        }

        /// <summary>
        /// Each chip sits in its own region keyed by `sequence`, so the three chips can share the
        /// same inner numbers. `active` only adds the `chip--active` class.
        /// </summary>
        private void BuildChip(RenderTreeBuilder builder, int sequence, string title, bool active, Action onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "chip chip--sm " + (active ? "chip--active" : ""));
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "chip-title");
            builder.AddContent(6, title);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Whether a swatch is selected is decided by `ColorOptionHelper.AreColorsEqual` rather
        /// than plain string equality. The selected swatch gets a thicker accent border. The click
        /// handler passes that swatch's own hex to `select`.
        /// </summary>
        private void BuildSwatches(RenderTreeBuilder builder, (string Name, string Hex)[] colors, string current, Action<string> select)
        {
            foreach (var color in colors)
            {
                var hex = color.Hex;
                var selected = ColorOptionHelper.AreColorsEqual(current, hex);

                builder.OpenElement(0, "button");
                builder.AddAttribute(1, "type", "button");
                builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => select(hex)));
                builder.AddAttribute(3, "title", color.Name);
                builder.AddAttribute(4, "style", "width:34px;height:34px;border-radius:8px;background:" + hex + ";border:" + (selected ? "3px solid var(--kiosk-accent)" : "1.5px solid rgba(0,0,0,0.15)") + ";cursor:pointer;");
                builder.CloseElement();
            }
        }

        /// <summary>
        /// "Valider" only raises `OnClose`, because the edits were already written into `Config`
        /// when each chip or swatch was clicked.
        /// </summary>
        private void BuildFooter(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddComponentParameter(1, "Variant", Variant.Filled);
            builder.AddComponentParameter(2, "Color", Color.Primary);
            builder.AddComponentParameter(3, "FullWidth", true);
            builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
            builder.AddComponentParameter(5, "Style", "border-radius:10px;text-transform:none;font-weight:600;");
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(b => b.AddContent(0, "Valider")));
            builder.CloseComponent();
        }
    }
}
