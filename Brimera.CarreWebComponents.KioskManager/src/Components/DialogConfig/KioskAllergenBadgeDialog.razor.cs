/*
 * Renders a dialog that edits the look of allergen badges on a button configuration: corner shape,
 * border style and colour, background, icon size, and label size and colour. Each setter writes
 * straight into the `Config` object passed in, re-renders, and raises `OnChanged`, so a live
 * preview and the parent see every edit at once. The preview's inline CSS is rebuilt on every
 * render from the current config and colour palette. Unset values fall back to palette colours or
 * fixed defaults. Closing through the shell or the footer button only raises `OnClose`; it does
 * not undo any edit.
 */
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig
{
    public class KioskAllergenBadgeDialog : ComponentBase
    {
        /// <summary>
        /// Declared non-null, but every read goes through `?.`, so a null config or null
        /// sub-objects still render using the defaults.
        /// </summary>
        [Parameter] public UIButtonConfig Config { get; set; } = null!;
        [Parameter] public ColorPalette? Palette { get; set; }

        /// <summary>
        /// Raised by both the shell's close action and the footer button, through `HandleClose`.
        /// </summary>
        [Parameter] public EventCallback OnClose { get; set; }
        /// <summary>
        /// Raised after every successful edit, once the config object has already been changed in
        /// place.
        /// </summary>
        [Parameter] public EventCallback OnChanged { get; set; }

        /// <summary>
        /// Kept apart from `Config.Border.BorderWidth`: it is copied from the config once at
        /// start-up and then only changed by `SetBorderStyle`, so the preview keeps working even
        /// when `Border` is null.
        /// </summary>
        private int _BorderStyleMode = 4; // 0=none, 1=complet, 2=fin, 4=fort

        private const string SelectedSwatchBorder = "3px solid var(--kiosk-accent,#2563EB)";

        /// <summary>
        /// Maps the stored width onto the four modes the chips offer. A null config or border gives
        /// 4. Any width other than 0, 1 or 2 also becomes 4, so a stored width of 3 shows as the
        /// strong edge.
        /// </summary>
        protected override void OnInitialized()
        {
            int b = Config?.Border?.BorderWidth ?? 4;
            _BorderStyleMode = b == 0 ? 0 : b == 1 ? 1 : b == 2 ? 2 : 4;
        }

        /// <summary>
        /// Read fresh on every call, so the palette-based fallbacks and swatch lists follow a new
        /// `Palette` parameter.
        /// </summary>
        private ColorPalette EffectivePalette => Palette ?? ColorPalette.DefaultPalette;

        private string CurrentBgColor => Config?.Border?.BackColor ?? EffectivePalette.SurfaceVariant;
        private string CurrentBorderColor => Config?.Border?.BorderColor ?? EffectivePalette.Primary;
        private string CurrentTextColor => Config?.Text?.ForeColor ?? EffectivePalette.OnSurface;
        /// <summary>
        /// Only the width is read, because `SetIconSize` always writes width and height together.
        /// </summary>
        private int CurrentIconSize => Config?.Image?.Width ?? 40;
        private int CurrentFontSize => Config?.Text?.FontSize ?? 18;

        /// <summary>
        /// Keeps only the first comma-separated part, so "8,8,8,8" gives 8. A null, empty or
        /// non-numeric value gives the default 14.
        /// </summary>
        private static int ParseRadius(string? r)
        {
            if (int.TryParse(r?.Split(',')[0].Trim(), out int v)) return v;
            return 14;
        }

        /// <summary>
        /// Sorts the stored radius into one of the four chip buckets: 0 for square, 1 to 10 for
        /// light, 11 to 39 for rounded, and 40 or more for pill. For example, a stored "12" lights
        /// the 14 px chip. A negative stored radius matches no chip.
        /// </summary>
        private bool IsRadius(int r)
        {
            int cur = ParseRadius(Config?.Border?.CornerRadius);
            if (r >= 999) return cur >= 40;
            if (r == 0)   return cur == 0;
            if (r == 8)   return cur > 0 && cur <= 10;
            return cur > 10 && cur < 40;
        }

        /// <summary>
        /// Does nothing, not even a re-render, when the config has no `Border`. Choosing the pill
        /// stores "999", and `GetBadgeStyle` renders that as a full pill.
        /// </summary>
        private void SetCornerRadius(int r) { if (Config?.Border != null) { Config.Border.CornerRadius = r.ToString(); TriggerChanged(); } }

        private void SetBorderStyle(int mode)
        {
            // Updated before the null check, so the preview and chip highlight change even when
            // there is no `Border` to write the width into.
            _BorderStyleMode = mode;
            if (Config?.Border != null) { Config.Border.BorderWidth = mode; TriggerChanged(); }
        }

        private void SetBorderColor(string hex) { if (Config?.Border != null) { Config.Border.BorderColor = hex; TriggerChanged(); } }
        private void SetBgColor(string hex)     { if (Config?.Border != null) { Config.Border.BackColor  = hex; TriggerChanged(); } }
        /// <summary>
        /// Keeps the icon square by writing the same size to both dimensions.
        /// </summary>
        private void SetIconSize(int sz)        { if (Config?.Image  != null) { Config.Image.Width = sz; Config.Image.Height = sz; TriggerChanged(); } }
        private void SetFontSize(int sz)        { if (Config?.Text   != null) { Config.Text.FontSize = sz; TriggerChanged(); } }
        private void SetTextColor(string hex)  { if (Config?.Text   != null) { Config.Text.ForeColor = hex; TriggerChanged(); } }

        /// <summary>
        /// Re-renders first so the preview updates, then starts the `OnChanged` callback without
        /// awaiting it.
        /// </summary>
        private void TriggerChanged() { StateHasChanged(); OnChanged.InvokeAsync(); }
        private async Task HandleClose() => await OnClose.InvokeAsync();

        private string GetBadgeStyle()
        {
            int r = ParseRadius(Config?.Border?.CornerRadius);
            // Any radius of 40 or more renders as 999px, so values between 40 and 999 all look
            // like a pill.
            string rs = r >= 40 ? "999px" : $"{r}px";
            string bg = CurrentBgColor;
            string bc = CurrentBorderColor;

            string bs;
            if (_BorderStyleMode == 0)       bs = "border:none;";
            else if (_BorderStyleMode == 1)  bs = $"border:1px solid {bc};";
            else                             bs = $"border:none;border-left:{_BorderStyleMode}px solid {bc};";

            // Left-edge modes get 4 px less left padding than the no-border and full-outline
            // modes.
            int extraLeft = _BorderStyleMode >= 2 ? 14 : 18;
            return $"display:inline-flex;align-items:center;gap:12px;padding:8px 18px 8px {extraLeft}px;border-radius:{rs};background:{bg};{bs};box-shadow:0 1px 3px rgba(0,0,0,0.06);";
        }

        private string GetIconStyle()
        {
            int sz = CurrentIconSize;
            return $"width:{sz}px;height:{sz}px;object-fit:contain;";
        }

        private string GetTextStyle()
        {
            int fs = CurrentFontSize;
            string col = CurrentTextColor;
            // Adds a quoted font family only when one is set; otherwise the element inherits the
            // surrounding font.
            string ff = !string.IsNullOrEmpty(Config?.Text?.FontFamily) ? $"font-family:'{Config.Text.FontFamily}';" : "";
            return $"font-size:{fs}px;font-weight:600;color:{col};{ff}";
        }

        /// <summary>
        /// Palette-based entries come first and fixed colours after. Each swatch is matched
        /// case-insensitively against the current colour, so if a palette colour equals one of the
        /// fixed hex values, both swatches show as selected.
        /// </summary>
        private (string Name, string Hex)[] GetBorderColors() => new (string, string)[]
        {
            ("Couleur principale", EffectivePalette.Primary),
            ("Secondaire",        EffectivePalette.Secondary),
            ("Contour",           EffectivePalette.Outline),
            ("Noir",              "#111827"),
            ("Rouge / Alerte",    "#DC2626"),
            ("Vert",              "#16A34A"),
        };

        private (string Name, string Hex)[] GetBgColors() => new (string, string)[]
        {
            ("Fond nuancé",   EffectivePalette.SurfaceVariant),
            ("Surface",       EffectivePalette.Surface),
            ("Fond page",     EffectivePalette.Background),
            ("Blanc pur",     "#FFFFFF"),
            ("Gris doux",     "#F3F4F6"),
            ("Sombre",        "#1F2937"),
        };

        private (string Name, string Hex)[] GetTextColors() => new (string, string)[]
        {
            ("Texte surface", EffectivePalette.OnSurface),
            ("Noir",         "#111827"),
            ("Gris",         "#4B5563"),
            ("Principal",    EffectivePalette.Primary),
            ("Blanc",        "#FFFFFF"),
        };

        /// <summary>
        /// Wraps the editor in `KioskDlgShell`, handing it the body and footer as fragments along
        /// with the close callback.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<KioskDlgShell>(0);
            builder.AddComponentParameter(1, "Title", "Pastille d'allergène");
            builder.AddComponentParameter(2, "Kicker", "Fiche produit");
            builder.AddComponentParameter(3, "BackButton", false);
            builder.AddComponentParameter(4, "MaxWidth", "min(580px, 95vw)");
            builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, HandleClose));
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildBody);
            builder.AddComponentParameter(7, "Footer", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbers are fixed per source position, so the diff stays stable. Loop items
        /// reuse one number each (34, 44, 71), and the conditional border-colour block has its own
        /// range.
        /// </summary>
        private void BuildBody(RenderTreeBuilder b)
        {
            b.OpenElement(0, "div");
            b.AddAttribute(1, "class", "d-flex flex-column gap-4 pa-1");

            // Live preview
            b.OpenComponent<MudPaper>(2);
            b.AddComponentParameter(3, "Outlined", true);
            b.AddComponentParameter(4, "Class", "pa-4 d-flex flex-column align-center justify-center gap-2");
            b.AddComponentParameter(5, "Style", "border-radius:14px;background:var(--mud-palette-background-grey,#F9F8F5);min-height:120px;");
            b.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildPreview);
            b.CloseComponent();

            // Corner shape
            b.OpenElement(10, "div");
            b.AddContent(11, SectionLabel("Forme des pastilles"));
            b.OpenElement(12, "div");
            b.AddAttribute(13, "class", "step-chips mt-1");
            b.AddContent(14, Chip("Carré", IsRadius(0), () => SetCornerRadius(0)));
            b.AddContent(15, Chip("Léger (8 px)", IsRadius(8), () => SetCornerRadius(8)));
            b.AddContent(16, Chip("Arrondi (14 px)", IsRadius(14), () => SetCornerRadius(14)));
            b.AddContent(17, Chip("Pilule", IsRadius(999), () => SetCornerRadius(999)));
            b.CloseElement();
            b.CloseElement();

            // Border style
            b.OpenElement(20, "div");
            b.AddContent(21, SectionLabel("Style de liseré / bordure"));
            b.OpenElement(22, "div");
            b.AddAttribute(23, "class", "step-chips mt-1");
            b.AddContent(24, Chip("Sans bordure", _BorderStyleMode == 0, () => SetBorderStyle(0)));
            b.AddContent(25, Chip("Contour complet", _BorderStyleMode == 1, () => SetBorderStyle(1)));
            b.AddContent(26, Chip("Liseré fin (2 px)", _BorderStyleMode == 2, () => SetBorderStyle(2)));
            b.AddContent(27, Chip("Liseré fort (4 px)", _BorderStyleMode == 4, () => SetBorderStyle(4)));
            b.CloseElement();
            b.CloseElement();

            // Border colour
            if (_BorderStyleMode > 0)
            {
                b.OpenElement(30, "div");
                b.AddContent(31, SectionLabel("Couleur du liseré"));
                b.OpenElement(32, "div");
                b.AddAttribute(33, "class", "d-flex flex-wrap gap-2 mt-1 align-center");
                foreach (var col in GetBorderColors())
                {
                    // When no border colour is set, the palette primary is treated as current, so
                    // the first swatch shows as selected.
                    bool selected = string.Equals(CurrentBorderColor, col.Hex, StringComparison.OrdinalIgnoreCase);
                    b.AddContent(34, Swatch(col, selected, 34, 8, "1.5px solid rgba(0,0,0,0.15)", SetBorderColor));
                }
                b.CloseElement();
                b.CloseElement();
            }

            // Background colour
            b.OpenElement(40, "div");
            b.AddContent(41, SectionLabel("Couleur de fond"));
            b.OpenElement(42, "div");
            b.AddAttribute(43, "class", "d-flex flex-wrap gap-2 mt-1 align-center");
            foreach (var col in GetBgColors())
            {
                // A missing background falls back to the palette's surface variant, so the first
                // background swatch is highlighted by default.
                bool selected = string.Equals(CurrentBgColor, col.Hex, StringComparison.OrdinalIgnoreCase);
                b.AddContent(44, Swatch(col, selected, 34, 8, "1.5px solid rgba(0,0,0,0.15)", SetBgColor));
            }
            b.CloseElement();
            b.CloseElement();

            // Icon size
            b.OpenElement(50, "div");
            b.AddContent(51, SectionLabel("Taille de l'icône"));
            b.OpenElement(52, "div");
            b.AddAttribute(53, "class", "step-chips mt-1");
            // The three chips match exact pixel values. A stored width such as 36 highlights none
            // of them.
            b.AddContent(54, Chip("Compacte (32 px)", CurrentIconSize == 32, () => SetIconSize(32)));
            b.AddContent(55, Chip("Standard (40 px)", CurrentIconSize == 40, () => SetIconSize(40)));
            b.AddContent(56, Chip("Grande (48 px)", CurrentIconSize == 48, () => SetIconSize(48)));
            b.CloseElement();
            b.CloseElement();

            // Label text
            b.OpenElement(60, "div");
            b.AddContent(61, SectionLabel("Texte du libellé"));
            b.OpenElement(62, "div");
            b.AddAttribute(63, "class", "d-flex align-center gap-3 mt-1");
            b.OpenElement(64, "div");
            b.AddAttribute(65, "class", "step-chips flex-1");
            // Like the icon chips, these match exact values only, and an unset size counts as 18.
            b.AddContent(66, Chip("16 pt", CurrentFontSize == 16, () => SetFontSize(16)));
            b.AddContent(67, Chip("18 pt", CurrentFontSize == 18, () => SetFontSize(18)));
            b.AddContent(68, Chip("20 pt", CurrentFontSize == 20, () => SetFontSize(20)));
            b.CloseElement();
            b.OpenElement(69, "div");
            b.AddAttribute(70, "class", "d-flex align-center gap-1");
            foreach (var col in GetTextColors())
            {
                bool selected = string.Equals(CurrentTextColor, col.Hex, StringComparison.OrdinalIgnoreCase);
                b.AddContent(71, Swatch(col, selected, 30, 6, "1px solid rgba(0,0,0,0.15)", SetTextColor));
            }
            b.CloseElement();
            b.CloseElement();
            b.CloseElement();

            b.CloseElement();
        }

        /// <summary>
        /// Draws two sample badges with fixed icons and labels. Each badge calls the style getters
        /// at render time, so it reflects the latest edits.
        /// </summary>
        private void BuildPreview(RenderTreeBuilder b)
        {
            b.OpenComponent<MudText>(0);
            b.AddComponentParameter(1, "Typo", Typo.caption);
            b.AddComponentParameter(2, "Style", "color:#9CA3AF;align-self:flex-start;");
            b.AddComponentParameter(3, "ChildContent", (RenderFragment)(t => t.AddContent(0, "Aperçu direct")));
            b.CloseComponent();

            b.OpenElement(4, "div");
            b.AddAttribute(5, "class", "d-flex align-center flex-wrap justify-center gap-3 py-1");
            b.AddAttribute(6, "style", "width:100%;");
            b.AddContent(7, BadgePreview("/_content/Brimera.CarreWebComponents/defaults/arachide.png", "Arachides"));
            b.AddContent(8, BadgePreview("/_content/Brimera.CarreWebComponents/defaults/lait.png", "Lait"));
            b.CloseElement();
        }

        /// <summary>
        /// The confirm button only closes the dialog, because every change has already been written
        /// into `Config` as it was made.
        /// </summary>
        private void BuildFooter(RenderTreeBuilder b)
        {
            b.OpenComponent<MudButton>(0);
            b.AddComponentParameter(1, "Variant", Variant.Filled);
            b.AddComponentParameter(2, "Color", MudBlazor.Color.Primary);
            b.AddComponentParameter(3, "FullWidth", true);
            b.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClose));
            b.AddComponentParameter(5, "Style", "border-radius:10px;text-transform:none;font-weight:600;");
            b.AddComponentParameter(6, "ChildContent", (RenderFragment)(t => t.AddContent(0, "Valider")));
            b.CloseComponent();
        }

        /// <summary>
        /// Computes the badge, icon and text styles inside the fragment, so each re-render picks up
        /// the current config values.
        /// </summary>
        private RenderFragment BadgePreview(string iconSrc, string label) => b =>
        {
            b.OpenElement(0, "div");
            b.AddAttribute(1, "style", GetBadgeStyle());
            b.OpenElement(2, "img");
            b.AddAttribute(3, "src", iconSrc);
            b.AddAttribute(4, "style", GetIconStyle());
            // An `alt` attribute with no value is added to the icon.
            b.AddAttribute(5, "alt");
            b.CloseElement();
            b.OpenElement(6, "span");
            b.AddAttribute(7, "style", GetTextStyle());
            b.AddContent(8, label);
            b.CloseElement();
            b.CloseElement();
        };

        /// <summary>
        /// Static because it only needs the text; it uses the shared `kdlg-sec-label` class for
        /// section captions.
        /// </summary>
        private static RenderFragment SectionLabel(string text) => b =>
        {
            b.OpenComponent<MudText>(0);
            b.AddComponentParameter(1, "Typo", Typo.caption);
            b.AddComponentParameter(2, "Class", "kdlg-sec-label");
            b.AddComponentParameter(3, "ChildContent", (RenderFragment)(t => t.AddContent(0, text)));
            b.CloseComponent();
        };

        /// <summary>
        /// The active flag is captured when the fragment is built, so the highlight changes only
        /// after a re-render, which each setter triggers.
        /// </summary>
        private RenderFragment Chip(string title, bool active, Action onClick) => b =>
        {
            b.OpenElement(0, "button");
            b.AddAttribute(1, "type", "button");
            b.AddAttribute(2, "class", "chip chip--sm " + (active ? "chip--active" : ""));
            b.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            b.OpenElement(4, "span");
            b.AddAttribute(5, "class", "chip-title");
            b.AddContent(6, title);
            b.CloseElement();
            b.CloseElement();
        };

        /// <summary>
        /// `size`, `radius` and `idleBorder` let the same button serve the larger border and
        /// background swatches and the smaller text-colour ones. A selected swatch swaps the idle
        /// border for the accent border.
        /// </summary>
        private RenderFragment Swatch((string Name, string Hex) col, bool selected, int size, int radius, string idleBorder, Action<string> onPick) => b =>
        {
            b.OpenElement(0, "button");
            b.AddAttribute(1, "type", "button");
            // Passes the swatch's hex string back to the given setter, which writes it into the
            // matching config property.
            b.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => onPick(col.Hex)));
            b.AddAttribute(3, "title", col.Name);
            b.AddAttribute(4, "style", $"width:{size}px;height:{size}px;border-radius:{radius}px;background:{col.Hex};border:{(selected ? SelectedSwatchBorder : idleBorder)};cursor:pointer;");
            b.CloseElement();
        };
    }
}
