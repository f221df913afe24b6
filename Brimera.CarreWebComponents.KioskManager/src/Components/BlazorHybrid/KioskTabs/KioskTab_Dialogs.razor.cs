/*
 * Renders the dialogs tab of the kiosk appearance editor: a scaled preview of the kiosk screen on
 * one side and a panel of collapsible option sections on the other. The preview shows one of two
 * dialogs, the keypad dialog (number entry or name entry) or the information popup, chosen by
 * ActiveSubTab. The option sections edit the same objects the preview reads through N, M and OM,
 * and each edit calls Save. Change notifications from the N and M nodes reach
 * OnConfigPropertyChanged and re-render the tab; the subscriptions are rebuilt on every parameter
 * set and removed on Dispose. The render tree is built by hand, and each helper uses its own fixed
 * range of sequence numbers so Blazor's diff can match frames from one render to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs {
    /// <summary>
    /// Onglet « Dialogues » de l'aperçu Kiosk : saisie numpad, saisie nom
    /// et popup d'information.
    /// </summary>
    public class KioskTab_Dialogs : KioskTabBase {
        /// <summary>
        /// Lettres du clavier de saisie nom, dans l'ordre AZERTY, sans chiffres
        /// ni ponctuation.
        /// </summary>
        private static readonly string[] S_Letters =
            "AZERTYUIOPQSDFGHJKLMWXCVBN".Select(letter => letter.ToString()).ToArray();

        /// <summary>Style commun aux boutons de validation et d'annulation.</summary>
        private static readonly string S_ConfirmButtonStyle =
            $"border-radius:{ScreenCqw(12)};font-weight:600;flex:1 1 0;" +
            $"max-width:{ScreenCqw(360)};min-height:{ScreenCqw(56)};" +
            $"padding:{ScreenCqw(12)} {ScreenCqw(24)};";

        /// <summary>Sous-onglet affiché, <c>numpad</c> (défaut), <c>name</c> ou <c>popup</c>. Le numpad et le nom ne sont retenus que si le dialogue correspondant est demandé, repli sur l'autre dialogue sinon.</summary>
        private string _ActiveSubTab = "numpad";

        /// <summary>
        /// The getter never trusts the stored value on its own. "numpad" and "name" are kept only
        /// while their dialog is asked; any other case falls back to numpad, then name, then popup.
        /// Example: with _ActiveSubTab = "name", IsCustomerNameAsked false and IsTableMarkerAsked
        /// true, the result is "numpad". The field is not rewritten, so "name" comes back once the
        /// name dialog is asked again. A stored value outside the three names goes through the same
        /// fallback.
        /// </summary>
        protected string ActiveSubTab {
            get => _ActiveSubTab switch {
                "numpad" when IsTableMarkerAsked => "numpad",
                "name" when IsCustomerNameAsked => "name",
                "popup" => "popup",
                _ => IsTableMarkerAsked ? "numpad" : IsCustomerNameAsked ? "name" : "popup",
            };
            // Stores the raw choice without checking it. The getter reinterprets it on every read,
            // so the setter can be called with a sub-tab that is currently hidden.
            set => _ActiveSubTab = value;
        }

        /// <summary>Vrai pour la saisie numpad ou la saisie nom.</summary>
        protected bool IsKeypadTab => ActiveSubTab is "numpad" or "name";

        /// <summary>Section « Forme de la fenêtre » (calque numpad).</summary>
        protected bool n0 = true;

        /// <summary>Section « Titre » (calque numpad).</summary>
        protected bool n1 = true;

        /// <summary>Section « Afficheur du numéro ».</summary>
        protected bool n2 = true;

        /// <summary>Section « Touches ».</summary>
        protected bool n3 = true;

        /// <summary>Section « Boutons ».</summary>
        protected bool n4 = true;

        /// <summary>Section « Affichage » (calque popup).</summary>
        protected bool p0 = true;

        /// <summary>Section « Forme de la fenêtre » (calque popup).</summary>
        protected bool p1 = true;

        /// <summary>Section « Titre » (calque popup).</summary>
        protected bool p2 = true;

        /// <summary>Section « Message ».</summary>
        protected bool p3 = true;

        /// <summary>Section « Détail ».</summary>
        protected bool p4 = true;

        /// <summary>Section « Bouton ».</summary>
        protected bool p5 = true;

        /// <summary>
        /// N, M and OM are read through ConfigService on every access, so they follow a replaced
        /// AppearanceConfig. They are null when it or the section is missing, and all readers use
        /// null-conditional access so the preview still renders with palette and default values.
        /// </summary>
        protected KioskNumberInputConfig? N => ConfigService.AppearanceConfig?.NumberInput;
        protected KioskMessagePopupConfig? M => ConfigService.AppearanceConfig?.MessagePopup;
        /// <summary>
        /// OM is used only by the popup display switch. It is not in the Resubscribe list, so
        /// changes to it made elsewhere do not re-render this tab; the switch re-renders through
        /// its EventCallback instead.
        /// </summary>
        protected KioskOrderModeSelectionConfig? OM => ConfigService.AppearanceConfig?.OrderModeSelection;

        /// <summary>
        /// The getter returns the French text, or an empty string when N or its title is null. The
        /// setter writes only when the title node exists and then calls Save. Otherwise the typed
        /// value is dropped without saving, and the next render shows an empty field again.
        /// </summary>
        protected string NumpadTitleText {
            get => N?.Title?.TextFR ?? string.Empty;
            set {
                if (N?.Title is { } t) {
                    t.TextFR = value;
                    Save();
                }
            }
        }

        /// <summary>
        /// Works like NumpadTitleText on the popup title: the French text is read and written, Save
        /// runs only when M.Title exists, and a null node reads as an empty string.
        /// </summary>
        protected string PopupTitleText {
            get => M?.Title?.TextFR ?? string.Empty;
            set {
                if (M?.Title is { } t) {
                    t.TextFR = value;
                    Save();
                }
            }
        }

        /// <summary>
        /// Reads as empty when M or its message is null. BuildPopupDialog treats an empty value as
        /// "no message" and leaves the span out of the preview.
        /// </summary>
        protected string PopupMessageText {
            get => M?.Message?.TextFR ?? string.Empty;
            set {
                if (M?.Message is { } t) {
                    t.TextFR = value;
                    Save();
                }
            }
        }

        /// <summary>
        /// Works like PopupMessageText on the detail node. An empty value also removes the detail
        /// line from the preview.
        /// </summary>
        protected string PopupDetailText {
            get => M?.Detail?.TextFR ?? string.Empty;
            set {
                if (M?.Detail is { } t) {
                    t.TextFR = value;
                    Save();
                }
            }
        }

        /// <summary>
        /// Holds the exact objects that received the handler. N and M are re-read on each access
        /// and may return different objects after the configuration changes, so Unsubscribe depends
        /// on this list to detach from the old ones.
        /// </summary>
        private readonly List<System.ComponentModel.INotifyPropertyChanged> _Subscribed = [];

        /// <summary>
        /// Runs on first render and on every later parameter update. The configuration may have
        /// been replaced in between, so the handler is moved to the current nodes each time.
        /// </summary>
        protected override void OnParametersSet() {
            base.OnParametersSet();
            Resubscribe();
        }

        private void Resubscribe() {
            // Detaches first. Attaching the same handler again would make one property change call
            // it twice, and the old nodes would keep triggering renders of this tab.
            Unsubscribe();
            // Lists the N and M nodes whose properties the preview reads. M itself is included
            // because the popup reads its BackColor and HeaderColor directly. The KeyButton and
            // Display entries are built from nested null-conditionals, so each entry is null if
            // any link in the chain is missing.
            foreach (System.ComponentModel.INotifyPropertyChanged? node in new System.ComponentModel.INotifyPropertyChanged?[] {
                N?.Border, N?.Title, N?.Display, N?.KeyButton?.Border, N?.KeyButton?.Text,
                N?.DeleteButton?.Border, N?.DeleteButton?.Text,
                N?.ConfirmButton?.Border, N?.ConfirmButton?.Text,
                N?.CancelButton?.Border, N?.CancelButton?.Text,
                M, M?.Border, M?.Title, M?.Message, M?.Detail, M?.OkButton?.Border, M?.OkButton?.Text,
            }) {
                // A missing node is skipped and stays unobserved until the next parameter set.
                // Only non-null nodes go into _Subscribed, so Unsubscribe never meets a null.
                if (node == null) continue;
                node.PropertyChanged += OnConfigPropertyChanged;
                _Subscribed.Add(node);
            }
        }

        private void Unsubscribe() {
            foreach (System.ComponentModel.INotifyPropertyChanged node in _Subscribed) {
                node.PropertyChanged -= OnConfigPropertyChanged;
            }
            // Clearing after detaching means a second call, such as Dispose after a parameter set,
            // does nothing. Without it the same nodes would be detached twice.
            _Subscribed.Clear();
        }

        private void OnConfigPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // PropertyChanged may be raised outside the renderer's synchronization context.
            // InvokeAsync runs StateHasChanged on the component's dispatcher. The returned task is
            // discarded, so a failure there is not observed here.
            _ = InvokeAsync(StateHasChanged);
        }

        public override void Dispose() {
            // Detaches before the base cleanup. Otherwise the configuration objects would keep a
            // reference to this component and would call StateHasChanged after it has been
            // disposed.
            Unsubscribe();
            base.Dispose();
        }

        /// <summary>
        /// Produces a two-column layout: a preview column (sub-tab chips stacked above the kiosk
        /// screen) and the options column. Sequences 0 to 9 and 131 belong to this method, 10 to
        /// 130 to the preview, 132 to 335 to the options, and 336 to 359 to SubTabs.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "tab-2col");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "tab-preview-col");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "tab-preview-stack");
            // The same SubTabs fragment is rendered again in the options column header. Both chip
            // rows read and write ActiveSubTab, so they always show the same selection.
            builder.AddContent(6, SubTabs);
            // Whitespace text node between the chips and the kiosk frame. It keeps a fixed
            // sequence, so it does not change the layout from one render to the next.
            builder.AddMarkupContent(7, "\r\n\r\n        ");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "kiosk-wrap tab-preview-kiosk");
            BuildKioskPreview(builder);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // 131 follows the highest sequence used by the preview: AddDialogButton at 126 takes
            // 126 to 130.
            builder.AddMarkupContent(131, "\r\n\r\n    ");
            BuildOptionsColumn(builder);
            builder.CloseElement();
        }

        /// <summary>Écran Kiosk de l'aperçu : fond d'écran, voile et dialogue du sous-onglet actif.</summary>
        private void BuildKioskPreview(RenderTreeBuilder builder) {
            // All palette and wallpaper values may be null. A null palette leaves colour
            // declarations such as "background:;" without a value, and the browser ignores them.
            KioskGeneralAppearanceConfig? general = ConfigService.AppearanceConfig?.General;
            ColorPalette? palette = general?.Palette;
            // The URL is resolved only when ActualSource is non-empty, and the img element is
            // added only when the resolved URL is non-empty too. Any other case shows the palette
            // background alone.
            string? wallPaperUrl = !string.IsNullOrEmpty(general?.WallPaper?.ActualSource)
                ? ConfigService.ResolveImageUrl(general.WallPaper.ActualSource)
                : null;
            // Built once and passed to both dialog builders so the keypad and the popup share the
            // same shadow.
            string dialogShadow = $"box-shadow:0 {ScreenCqw(24)} {ScreenCqw(64)} rgba(0,0,0,.35);";

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "kiosk");
            // container-type:inline-size makes any cqw lengths used inside this element relative
            // to its width rather than the page. position:relative and overflow:hidden keep the
            // absolutely placed wallpaper inside the frame.
            builder.AddAttribute(12, "style", "background:" + palette?.Background + ";container-type:inline-size;position:relative;overflow:hidden;");
            if (!string.IsNullOrEmpty(wallPaperUrl)) {
                builder.OpenElement(13, "img");
                builder.AddAttribute(14, "src", wallPaperUrl);
                // The wallpaper covers the whole frame. The object-fit value comes from ImgFit
                // applied to the configured stretch mode.
                builder.AddAttribute(15, "style", "position:absolute;inset:0;width:100%;height:100%;object-fit:" + ImgFit(general?.WallPaper?.StretchMode) + ";");
                // Empty alt text: the image is background decoration only.
                builder.AddAttribute(16, "alt");
                builder.CloseElement();
            }
            builder.OpenElement(17, "div");
            // Dark translucent layer between the wallpaper and the dialog, centring the dialog in
            // flex layout the way the kiosk shows a modal.
            builder.AddAttribute(18, "style", "position:relative;flex:1;display:flex;align-items:center;justify-content:center;background:rgba(0,0,0,0.55);");
            // IsKeypadTab is true for both "numpad" and "name". Both share one builder and differ
            // only through the isName flag inside it.
            if (IsKeypadTab) {
                BuildKeypadDialog(builder, palette, dialogShadow);
            } else {
                BuildPopupDialog(builder, palette, dialogShadow);
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>Dialogue de saisie numpad ou nom.</summary>
        private void BuildKeypadDialog(RenderTreeBuilder builder, ColorPalette? palette, string dialogShadow) {
            // Read once so every part of the dialog (title, sample text, grid) agrees on one mode
            // during this render.
            bool isName = ActiveSubTab == "name";
            UIBorderConfig? border = N?.Border;
            // Priority is the border's BackColor, then the palette surface, then "#fff". Example:
            // an empty border colour with a palette whose Surface is null gives "#fff".
            string? dialogBack = string.IsNullOrEmpty(border?.BackColor) ? (palette?.Surface ?? "#fff") : border.BackColor;
            // The literal "Transparent" is handled like an empty colour and falls back to the
            // palette's SurfaceVariant, so the display box does not vanish against the dialog
            // background.
            string? displayBack = !string.IsNullOrEmpty(N?.Display?.BackColor) && N.Display.BackColor != "Transparent"
                ? N.Display.BackColor
                : palette?.SurfaceVariant;
            string? displayFore = string.IsNullOrEmpty(N?.Display?.ForeColor) ? palette?.OnSurface : N.Display.ForeColor;
            // CssThickness.ToCqw converts the configured margin. A null result leaves
            // displayMarginStyle null, and concatenating null adds nothing to the style string.
            string? displayMargin = CssThickness.ToCqw(N?.Display?.Margin, 1080);
            string? displayMarginStyle = displayMargin != null ? "margin:" + displayMargin + ";" : null;
            // Base style for every key. Wider keys append a grid-column span to a copy of this
            // string at the call site.
            string keyStyle = $"min-height:{ScreenCqw(76)};border-radius:{ScreenCqw(16)};background:{palette?.SurfaceVariant};color:{palette?.OnSurface};font-weight:700;";

            builder.OpenElement(19, "div");
            // Width comes from the border's width percentage, bounded by min-width 60% and
            // max-width 100% of the overlay. The radius goes through CqwRadius with the border's
            // corner radius and 28, and the stroke through CqwStroke. Nothing below it sets a
            // height.
            builder.AddAttribute(20, "style", "width:" + Percent(border?.WidthPercentOrDefault) + ";min-width:60%;height:auto;max-width:100%;max-height:100%;position:relative;background:" + dialogBack + ";color:" + palette?.OnSurface + ";" + CqwStroke(border) + "border-radius:" + CqwRadius(border?.CornerRadius, 28) + ";" + dialogShadow + ";display:flex;flex-direction:column;gap:" + ScreenCqw(18) + ";padding:" + ScreenCqw(28) + " " + ScreenCqw(32) + " " + ScreenCqw(30) + ";box-sizing:border-box;overflow:hidden;");

            builder.OpenElement(21, "span");
            // Close mark in the top-right corner. It has no handler in the preview.
            builder.AddAttribute(22, "style", "position:absolute;top:" + ScreenCqw(14) + ";right:" + ScreenCqw(14) + ";width:" + ScreenCqw(44) + ";height:" + ScreenCqw(44) + ";border-radius:50%;background:" + palette?.SurfaceVariant + ";color:" + palette?.OnSurface + ";display:flex;align-items:center;justify-content:center;font-size:" + ScreenCqw(24) + ";");
            builder.AddMarkupContent(23, "×");
            builder.CloseElement();
            builder.AddMarkupContent(24, "\r\n                            ");

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "style", "display:flex;flex-direction:column;align-items:center;text-align:center;padding-top:" + ScreenCqw(6) + ";");
            builder.OpenElement(27, "span");
            // Round badge in the primary palette colours. The glyph is drawn from the
            // MaterialIcons font, so it depends on that font being loaded.
            builder.AddAttribute(28, "style", "font-family:'MaterialIcons',sans-serif;font-size:" + ScreenCqw(40) + ";width:" + ScreenCqw(76) + ";height:" + ScreenCqw(76) + ";margin-bottom:" + ScreenCqw(14) + ";border-radius:50%;display:flex;align-items:center;justify-content:center;background:" + palette?.Primary + ";color:" + palette?.OnPrimary + ";line-height:1;");
            builder.AddContent(29, "\uE62D");
            builder.CloseElement();
            builder.AddMarkupContent(30, "\r\n                                ");
            builder.OpenElement(31, "span");
            builder.AddAttribute(32, "style", "font-weight:700;line-height:1.2;" + TextStyle(N?.Title, 0.6, null));
            // The name dialog shows a fixed French title. The configured title is used only for
            // the numpad, which is why the Title option section is offered only on that sub-tab.
            builder.AddContent(33, isName ? "Votre nom" : NumpadTitleText);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(34, "\r\n\r\n                            ");

            builder.OpenElement(35, "div");
            // The display font size falls back to 36 when N, Display or FontSize is null, and it
            // goes through ScreenCqw like the other sizes.
            builder.AddAttribute(36, "style", "height:" + ScreenCqw(80) + ";display:flex;align-items:center;justify-content:center;border-radius:" + ScreenCqw(16) + ";border:" + ScreenCqw(2) + " solid " + palette?.Outline + ";background:" + displayBack + ";color:" + displayFore + ";font-size:" + ScreenCqw(N?.Display?.FontSize ?? 36) + ";font-weight:700;letter-spacing:.06em;" + displayMarginStyle);
            // Sample content so the display colours and size can be judged; it is not user input.
            builder.AddContent(37, isName ? "CAMILLE" : "42");
            builder.CloseElement();

            if (isName) {
                builder.OpenElement(38, "div");
                // Ten columns: the 26 letters fill rows of 10, 10 and 6. The C and ⌫ keys (span 2
                // each) complete the third row to 10 cells, and the space key (span 10) takes a
                // full row. Because the letters are listed in keyboard order, the three grid rows
                // match the three physical keyboard rows.
                builder.AddAttribute(39, "style", "display:grid;grid-template-columns:repeat(10, 1fr);grid-auto-rows:minmax(" + ScreenCqw(72) + ", auto);gap:" + ScreenCqw(10) + ";");
                foreach (string letter in S_Letters) {
                    // Every letter uses the same sequence range from 40. The letter passed as the
                    // key lets the diff tell the 26 components apart. The letters are distinct, so
                    // the keys are unique.
                    AddKeyPreview(builder, 40, N?.KeyButton, letter, keyStyle, 22, letter);
                }
                // Both clear keys use the DeleteButton configuration, so one setting styles C and
                // ⌫ together.
                AddKeyPreview(builder, 46, N?.DeleteButton, "C", keyStyle + "grid-column:span 2;", 22);
                builder.AddMarkupContent(52, "\r\n                                    ");
                AddKeyPreview(builder, 53, N?.DeleteButton, "⌫", keyStyle + "grid-column:span 2;", 22);
                builder.AddMarkupContent(59, "\r\n                                    ");
                // The space key uses the KeyButton style like the letters but a slightly smaller
                // font, 20 instead of 22, to fit its longer label.
                AddKeyPreview(builder, 60, N?.KeyButton, "Espace", keyStyle + "grid-column:span 10;", 20);
                builder.CloseElement();
            } else {
                builder.OpenElement(66, "div");
                // Three columns: digits 1 to 9 fill three rows, and C, 0 and ⌫ make up the fourth
                // row, like a phone keypad.
                builder.AddAttribute(67, "style", "display:grid;grid-template-columns:repeat(3, 1fr);grid-auto-rows:minmax(" + ScreenCqw(76) + ", auto);gap:" + ScreenCqw(12) + ";");
                foreach (string digit in S_Keys) {
                    // Same reuse of sequence 68 for each digit as the letter loop, keyed by the
                    // digit. The fixed keys below get no key because each has its own sequence.
                    AddKeyPreview(builder, 68, N?.KeyButton, digit, keyStyle, 27, digit);
                }
                AddKeyPreview(builder, 74, N?.DeleteButton, "C", keyStyle, 27);
                builder.AddMarkupContent(80, "\r\n                                    ");
                // The 0 key is added here rather than through S_Keys so it sits between C and ⌫ in
                // the last row.
                AddKeyPreview(builder, 81, N?.KeyButton, "0", keyStyle, 27);
                builder.AddMarkupContent(87, "\r\n                                    ");
                AddKeyPreview(builder, 88, N?.DeleteButton, "⌫", keyStyle, 24);
                builder.CloseElement();
            }

            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "style", "display:flex;justify-content:center;gap:" + ScreenCqw(12) + ";");
            // Cancel is placed left of Valider. Both share S_ConfirmButtonStyle, so they split the
            // row equally up to their maximum width.
            AddDialogButton(builder, 96, N?.CancelButton, "Annuler");
            builder.AddMarkupContent(101, "\r\n                                ");
            AddDialogButton(builder, 102, N?.ConfirmButton, "Valider");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>Popup d'information.</summary>
        private void BuildPopupDialog(RenderTreeBuilder builder, ColorPalette? palette, string dialogShadow) {
            UIBorderConfig? border = M?.Border;
            // Priority is the popup's own BackColor (unless empty or "Transparent"), then the
            // border's BackColor, then the palette surface, then "#fff". A popup colour therefore
            // overrides the border colour that the keypad dialog would use.
            string? popupBack = !string.IsNullOrEmpty(M?.BackColor) && M.BackColor != "Transparent"
                ? M.BackColor
                : string.IsNullOrEmpty(border?.BackColor) ? (palette?.Surface ?? "#fff") : border.BackColor;
            // The header band uses HeaderColor unless it is empty or "Transparent", in which case
            // it takes the palette primary colour. Its text uses OnPrimary in both cases.
            string? headerColor = !string.IsNullOrEmpty(M?.HeaderColor) && M.HeaderColor != "Transparent"
                ? M.HeaderColor
                : palette?.Primary;

            builder.OpenElement(107, "div");
            // min-width 75% is wider than the keypad's 60%. The top padding is zero so the
            // coloured header touches the top edge.
            builder.AddAttribute(108, "style", "width:" + Percent(border?.WidthPercentOrDefault) + ";height:auto;min-width:75%;max-width:100%;max-height:100%;background:" + popupBack + ";color:" + palette?.OnSurface + ";" + CqwStroke(border) + "border-radius:" + CqwRadius(border?.CornerRadius, 20) + ";" + dialogShadow + ";display:flex;flex-direction:column;justify-content:center;gap:" + ScreenCqw(16) + ";padding:0 0 " + ScreenCqw(24) + ";box-sizing:border-box;text-align:center;overflow:hidden;");

            builder.OpenElement(109, "div");
            builder.AddAttribute(110, "style", "display:flex;align-items:center;justify-content:center;gap:" + ScreenCqw(10) + ";padding:" + ScreenCqw(18) + " " + ScreenCqw(24) + ";background:" + headerColor + ";color:" + palette?.OnPrimary + ";");
            builder.OpenElement(111, "span");
            builder.AddAttribute(112, "style", "font-family:'MaterialIcons',sans-serif;font-size:" + ScreenCqw(30) + ";line-height:1;");
            builder.AddContent(113, "\uE88E");
            builder.CloseElement();
            builder.AddMarkupContent(114, "\r\n                                ");
            builder.OpenElement(115, "span");
            // The title is always rendered, even when empty, so the header band keeps its icon and
            // height.
            builder.AddAttribute(116, "style", "font-size:" + ScreenCqw(28.8) + ";font-weight:700;" + TextStyle(M?.Title, 0.6, null));
            builder.AddContent(117, PopupTitleText);
            builder.CloseElement();
            builder.CloseElement();

            // white-space:pre-line keeps the line breaks typed in the message while still
            // collapsing repeated spaces.
            if (!string.IsNullOrEmpty(PopupMessageText)) {
                builder.OpenElement(118, "span");
                builder.AddAttribute(119, "style", "padding:0 " + ScreenCqw(24) + ";font-size:" + ScreenCqw(20) + ";font-weight:500;white-space:pre-line;" + TextStyle(M?.Message, 0.6, null));
                builder.AddContent(120, PopupMessageText);
                builder.CloseElement();
            }
            // Smaller and slightly faded text marks the detail as secondary to the message. It is
            // omitted when empty, like the message.
            if (!string.IsNullOrEmpty(PopupDetailText)) {
                builder.OpenElement(121, "span");
                builder.AddAttribute(122, "style", "padding:0 " + ScreenCqw(24) + ";font-size:" + ScreenCqw(16.8) + ";opacity:.85;" + TextStyle(M?.Detail, 0.6, null));
                builder.AddContent(123, PopupDetailText);
                builder.CloseElement();
            }

            builder.OpenElement(124, "div");
            builder.AddAttribute(125, "style", "display:flex;justify-content:center;padding:" + ScreenCqw(8) + " " + ScreenCqw(24) + " 0;");
            // The popup has a single button. "OK" is only the default text passed to the preview
            // component.
            AddDialogButton(builder, 126, M?.OkButton, "OK");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>Touche de clavier de l'aperçu.</summary>
        private static void AddKeyPreview(RenderTreeBuilder builder, int sequence, UIButtonConfig? config, string text, string style, double fontPx, string? key = null) {
            // Uses sequence through sequence+5, so callers must leave at least six numbers between
            // calls; hence 40, 46, 53, 60 and 68, 74, 81, 88, with markup spacers in some gaps.
            // Fill is set to true for every key.
            builder.OpenComponent<KioskButtonPreview>(sequence);
            builder.AddComponentParameter(sequence + 1, "Config", config);
            builder.AddComponentParameter(sequence + 2, "Text", text);
            builder.AddComponentParameter(sequence + 3, "ClassStyle", style);
            builder.AddComponentParameter(sequence + 4, "FontPx", fontPx);
            builder.AddComponentParameter(sequence + 5, "Fill", true);
            // The key is set only for keys created in a loop. Single keys rely on their distinct
            // sequence numbers.
            if (key != null) {
                builder.SetKey(key);
            }
            builder.CloseComponent();
        }

        /// <summary>Bouton de validation, d'annulation ou OK de l'aperçu.</summary>
        private static void AddDialogButton(RenderTreeBuilder builder, int sequence, UIButtonConfig? config, string defaultText) {
            // Uses sequence through sequence+4. The label is passed as DefaultText rather than
            // Text, unlike the keys.
            builder.OpenComponent<KioskButtonPreview>(sequence);
            builder.AddComponentParameter(sequence + 1, "Config", config);
            builder.AddComponentParameter(sequence + 2, "DefaultText", defaultText);
            builder.AddComponentParameter(sequence + 3, "ClassStyle", S_ConfirmButtonStyle);
            builder.AddComponentParameter(sequence + 4, "FontPx", 20d);
            builder.CloseComponent();
        }

        /// <summary>Section repliable du panneau d'options.</summary>
        private void AddOptsSection(RenderTreeBuilder builder, int sequence, string title, string icon, bool expanded, Action<bool> expandedChanged, RenderFragment content) {
            // Uses sequence through sequence+5. ChildContent is added as an attribute because it
            // is a RenderFragment; its content is built by its own builder, so the sequences
            // inside the lambdas start fresh and do not clash with the caller's.
            builder.OpenComponent<KioskOptsSection>(sequence);
            builder.AddComponentParameter(sequence + 1, "Title", title);
            builder.AddComponentParameter(sequence + 2, "Icon", icon);
            builder.AddComponentParameter(sequence + 3, "Expanded", expanded);
            // The receiver is this, so after expandedChanged writes the matching n or p field, the
            // tab re-renders and passes the new Expanded value back. Without the write, the
            // section would reopen or close again on the next render.
            builder.AddComponentParameter(sequence + 4, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, expandedChanged));
            builder.AddAttribute(sequence + 5, "ChildContent", content);
            builder.CloseComponent();
        }

        /// <summary>Panneau d'options du sous-onglet actif.</summary>
        private void BuildOptionsColumn(RenderTreeBuilder builder) {
            builder.OpenElement(132, "div");
            // OptionsPanelOpen adds the "open" class. When it is false, only a trailing space is
            // added to the class list.
            builder.AddAttribute(133, "class", "tab-opts-col kiosk-tab-opts " + (OptionsPanelOpen ? "open" : ""));
            builder.OpenElement(134, "div");
            builder.AddAttribute(135, "class", "opts-hd");
            builder.OpenElement(136, "span");
            builder.AddAttribute(137, "class", "opts-hd-title");
            // Keyed on the effective sub-tab, so a fallback from a hidden sub-tab also changes
            // this heading.
            builder.AddContent(138, ActiveSubTab switch {
                "numpad" => "Numéro de bipper",
                "name" => "Nom du client",
                _ => "Message d'information",
            });
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(139, "\r\n        ");
            // Second rendering of the chip row, placed in the options header. It uses sequence 140
            // here and 171 in the preview, but the fragment's own frames use 336 to 359.
            builder.AddContent(140, SubTabs);
            builder.AddMarkupContent(141, "\r\n        ");
            builder.OpenElement(142, "div");
            builder.AddAttribute(143, "class", "opts-body");
            // Must match the choice made in BuildKioskPreview, so the options always edit the
            // dialog being shown.
            if (IsKeypadTab) {
                BuildKeypadOptions(builder);
            } else {
                BuildPopupOptions(builder);
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Serves both the numpad and the name sub-tab. They share every N node, so a change made
        /// on one sub-tab also appears on the other.
        /// </summary>
        private void BuildKeypadOptions(RenderTreeBuilder builder) {
            // SizeAsPercent is true, matching the preview, which reads the width as a percentage
            // through Percent.
            AddOptsSection(builder, 144, "Forme de la fenêtre",
                "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>",
                n0, value => n0 = value, body => {
                    body.OpenElement(150, "div");
                    body.AddAttribute(151, "class", "opts-sec-body");
                    body.OpenComponent<UIBorderConfigEntryView>(152);
                    body.AddComponentParameter(153, "BorderConfig", N?.Border);
                    body.AddComponentParameter(154, "SizeAsPercent", true);
                    // The advanced border editor opens on the same N.Border object that the inline
                    // editor changes.
                    body.AddComponentParameter(155, "OnAdvance", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(N?.Border, true, null)));
                    body.CloseComponent();
                    body.CloseElement();
                });

            // Only the numpad dialog reads the configured title, so the section is hidden for the
            // name dialog.
            if (ActiveSubTab == "numpad") {
                AddOptsSection(builder, 156, "Titre",
                    "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>",
                    n1, value => n1 = value, body => {
                        body.OpenElement(162, "div");
                        body.AddAttribute(163, "class", "opts-sec-body");
                        body.OpenComponent<UITextConfigEntryView>(164);
                        body.AddComponentParameter(165, "LabelText", "Titre");
                        body.AddComponentParameter(166, "MaxLength", 80);
                        body.AddComponentParameter(167, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(N?.Title, null)));
                        body.AddComponentParameter(168, "Text", NumpadTitleText);
                        // Goes through NumpadTitleText, so the write and the Save are skipped when
                        // N.Title is null.
                        body.AddComponentParameter(169, "TextChanged", EventCallback.Factory.Create<string>(this, value => NumpadTitleText = value));
                        body.CloseComponent();
                        body.CloseElement();
                    });
            }

            AddOptsSection(builder, 170, "Afficheur du numéro",
                "<g><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g><g><g><path d=\"M20,4H4C2.9,4,2,4.9,2,6v12c0,1.1,0.9,2,2,2h16c1.1,0,2-0.9,2-2V6C22,4.9,21.1,4,20,4z M7.64,15H6.49v-4.5l-0.9,0.66 l-0.58-0.89L6.77,9h0.87V15z M13.5,15H9.61v-1.02c1.07-1.07,1.77-1.77,2.13-2.15c0.4-0.42,0.54-0.69,0.54-1.06 c0-0.4-0.31-0.72-0.81-0.72c-0.52,0-0.8,0.39-0.9,0.72l-1.01-0.42c0.01-0.02,0.18-0.76,1-1.15c0.69-0.33,1.48-0.2,1.95,0.03 c0.86,0.44,0.91,1.24,0.91,1.48c0,0.64-0.31,1.26-0.92,1.86c-0.25,0.25-0.72,0.71-1.4,1.39l0.03,0.05h2.37V15z M18.75,14.15 C18.67,14.28,18.19,15,16.99,15c-0.04,0-1.6,0.08-2.05-1.51l1.03-0.41c0.03,0.1,0.19,0.86,1.02,0.86c0.41,0,0.89-0.28,0.89-0.77 c0-0.55-0.48-0.79-1.04-0.79h-0.5v-1h0.46c0.33,0,0.88-0.14,0.88-0.72c0-0.39-0.31-0.65-0.75-0.65c-0.5,0-0.74,0.32-0.85,0.64 l-0.99-0.41C15.2,9.9,15.68,9,16.94,9c1.09,0,1.54,0.64,1.62,0.75c0.33,0.5,0.28,1.16,0.02,1.57c-0.15,0.22-0.32,0.38-0.52,0.48 v0.07c0.28,0.11,0.51,0.28,0.68,0.52C19.11,12.91,19.07,13.66,18.75,14.15z\"/></g></g>",
                n2, value => n2 = value, body => {
                    // Content for the MudButton's ChildContent. It is built in its own builder, so
                    // sequence 187 belongs to that fragment only.
                    RenderFragment customizeLabel = label => label.AddMarkupContent(187, "\r\n                            Personnaliser\r\n                        ");
                    body.OpenElement(176, "div");
                    body.AddAttribute(177, "class", "opts-sec-body");
                    body.AddAttribute(178, "style", "display:flex;align-items:center;justify-content:space-between;gap:12px;");
                    body.AddMarkupContent(179, "<div style=\"font-size:12px;color:#6B7280;line-height:1.4;\">Taille, couleur et marge du numéro en cours de saisie.</div>\r\n                        ");
                    body.OpenComponent<MudButton>(180);
                    body.AddComponentParameter(181, "Variant", MudBlazor.Variant.Outlined);
                    body.AddComponentParameter(182, "Size", MudBlazor.Size.Small);
                    body.AddComponentParameter(183, "Color", MudBlazor.Color.Primary);
                    body.AddComponentParameter(184, "StartIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17.25V21h3.75L17.81 9.94l-3.75-3.75L3 17.25zM20.71 7.04c.39-.39.39-1.02 0-1.41l-2.34-2.34c-.39-.39-1.02-.39-1.41 0l-1.83 1.83 3.75 3.75 1.83-1.83z\"/>");
                    // The display has no inline editor. Its font size, colours and margin are
                    // edited only in the dialog this opens, and the preview reads them as
                    // FontSize, BackColor, ForeColor and Margin.
                    body.AddComponentParameter(185, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.OpenUITextConfiguration(N?.Display, null)));
                    body.AddAttribute(186, "ChildContent", customizeLabel);
                    body.CloseComponent();
                    body.CloseElement();
                });

            AddOptsSection(builder, 188, "Touches",
                "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 19c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zM6 1c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0 6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0 6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm12-8c1.1 0 2-.9 2-2s-.9-2-2-2-2 .9-2 2 .9 2 2 2zm-6 8c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm6 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0-6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm-6 0c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0-6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>",
                n3, value => n3 = value, body => {
                    body.OpenElement(194, "div");
                    body.AddAttribute(195, "class", "opts-sec-body");
                    body.AddAttribute(196, "style", "gap:14px;display:flex;flex-direction:column;");
                    body.OpenElement(197, "div");
                    body.AddAttribute(198, "style", "display:grid;grid-template-columns:repeat(auto-fit, minmax(320px, 1fr));gap:14px;");

                    body.OpenElement(199, "div");
                    body.AddAttribute(200, "style", "background:#fff;border:1px solid #E5E7EB;border-radius:12px;padding:14px;display:flex;flex-direction:column;gap:10px;");
                    body.AddMarkupContent(201, "<span style=\"font-size:13px;font-weight:700;color:#1F2937;\">Touches de saisie</span>\r\n                                ");
                    body.AddMarkupContent(202, "<div style=\"font-size:12px;color:#6B7280;line-height:1.4;\">Chiffres du bipper et lettres du nom. Seuls la couleur et l'arrondi se règlent : leur taille suit le dialogue.</div>\r\n                                ");
                    body.OpenElement(203, "div");
                    body.AddAttribute(204, "style", "margin-top:auto;");
                    body.OpenComponent<UIButtonConfigEntryView>(205);
                    body.AddComponentParameter(206, "ButtonConfig", N?.KeyButton);
                    // Key labels are fixed (digits, letters, space), so text editing and images
                    // are turned off for KeyButton and DeleteButton.
                    body.AddComponentParameter(207, "CanEditText", false);
                    body.AddComponentParameter(208, "CanAddImage", false);
                    // Shows a sample that fits the current sub-tab: a letter for name entry, a
                    // digit for the numpad.
                    body.AddComponentParameter(209, "PreviewText", ActiveSubTab == "name" ? "A" : "2");
                    body.AddComponentParameter(210, "PreviewSize", 96d);
                    body.CloseComponent();
                    body.CloseElement();
                    body.CloseElement();
                    body.AddMarkupContent(211, "\r\n                            ");

                    body.OpenElement(212, "div");
                    body.AddAttribute(213, "style", "background:#fff;border:1px solid #E5E7EB;border-radius:12px;padding:14px;display:flex;flex-direction:column;gap:10px;");
                    body.AddMarkupContent(214, "<span style=\"font-size:13px;font-weight:700;color:#1F2937;\">Touches C et ⌫</span>\r\n                                ");
                    body.AddMarkupContent(215, "<div style=\"font-size:12px;color:#6B7280;line-height:1.4;\">C efface toute la saisie, ⌫ efface le dernier caractère.</div>\r\n                                ");
                    body.OpenElement(216, "div");
                    body.AddAttribute(217, "style", "margin-top:auto;");
                    body.OpenComponent<UIButtonConfigEntryView>(218);
                    // One DeleteButton configuration covers both C and ⌫ in both keyboards. The
                    // preview sample uses C.
                    body.AddComponentParameter(219, "ButtonConfig", N?.DeleteButton);
                    body.AddComponentParameter(220, "CanEditText", false);
                    body.AddComponentParameter(221, "CanAddImage", false);
                    body.AddComponentParameter(222, "PreviewText", "C");
                    body.AddComponentParameter(223, "PreviewSize", 96d);
                    body.CloseComponent();
                    body.CloseElement();
                    body.CloseElement();

                    body.CloseElement();
                    body.CloseElement();
                });

            AddOptsSection(builder, 224, "Boutons",
                "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>",
                n4, value => n4 = value, body => {
                    body.OpenElement(230, "div");
                    body.AddAttribute(231, "class", "opts-sec-body");
                    body.AddAttribute(232, "style", "gap:14px;display:flex;flex-direction:column;");
                    body.OpenElement(233, "div");
                    body.AddAttribute(234, "style", "display:grid;grid-template-columns:repeat(auto-fit, minmax(320px, 1fr));gap:14px;");

                    body.OpenElement(235, "div");
                    body.AddAttribute(236, "style", "background:#fff;border:1px solid #E5E7EB;border-radius:12px;padding:14px;display:flex;flex-direction:column;gap:10px;");
                    body.AddMarkupContent(237, "<span style=\"font-size:13px;font-weight:700;color:#1F2937;\">Valider</span>\r\n                                ");
                    body.OpenElement(238, "div");
                    body.AddAttribute(239, "style", "margin-top:auto;");
                    body.OpenComponent<UIButtonConfigEntryView>(240);
                    body.AddComponentParameter(241, "ButtonConfig", N?.ConfirmButton);
                    // Text stays editable here. The preview passes "Valider" and "Annuler" as
                    // DefaultText.
                    body.AddComponentParameter(242, "CanAddImage", false);
                    body.CloseComponent();
                    body.CloseElement();
                    body.CloseElement();
                    body.AddMarkupContent(243, "\r\n                            ");

                    body.OpenElement(244, "div");
                    body.AddAttribute(245, "style", "background:#fff;border:1px solid #E5E7EB;border-radius:12px;padding:14px;display:flex;flex-direction:column;gap:10px;");
                    body.AddMarkupContent(246, "<span style=\"font-size:13px;font-weight:700;color:#1F2937;\">Annuler</span>\r\n                                ");
                    body.OpenElement(247, "div");
                    body.AddAttribute(248, "style", "margin-top:auto;");
                    body.OpenComponent<UIButtonConfigEntryView>(249);
                    body.AddComponentParameter(250, "ButtonConfig", N?.CancelButton);
                    body.AddComponentParameter(251, "CanAddImage", false);
                    body.CloseComponent();
                    body.CloseElement();
                    body.CloseElement();

                    body.CloseElement();
                    body.CloseElement();
                });
        }

        /// <summary>
        /// The popup option sections edit M, apart from the first, which edits OM.
        /// </summary>
        private void BuildPopupOptions(RenderTreeBuilder builder) {
            AddOptsSection(builder, 252, "Affichage",
                "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 4.5C7 4.5 2.73 7.61 1 12c1.73 4.39 6 7.5 11 7.5s9.27-3.11 11-7.5c-1.73-4.39-6-7.5-11-7.5zM12 17c-2.76 0-5-2.24-5-5s2.24-5 5-5 5 2.24 5 5-2.24 5-5 5zm0-8c-1.66 0-3 1.34-3 3s1.34 3 3 3 3-1.34 3-3-1.34-3-3-3z\"/>",
                p0, value => p0 = value, body => {
                    body.OpenElement(258, "div");
                    body.AddAttribute(259, "class", "opts-sec-body");
                    body.OpenElement(260, "div");
                    body.AddAttribute(261, "style", "display:flex;align-items:center;justify-content:space-between;padding:4px 0;gap:12px;");
                    body.AddMarkupContent(262, "<div><div class=\"edit-label\">Afficher le message à l'entrée en commande</div>\r\n                                <div class=\"opt-card-desc\">Une fois par commande, juste avant le choix sur place ou à emporter.</div></div>\r\n                            ");
                    body.OpenComponent<MudSwitch<bool>>(263);
                    // Shows false when OM is null, so a missing order-mode configuration looks
                    // like an inactive popup.
                    body.AddComponentParameter(264, "Value", OM?.IsPopupInformationActive ?? false);
                    // Writes and saves only when OM exists. When it is null the toggle is dropped,
                    // and the re-render from the EventCallback sets the switch back to false.
                    body.AddComponentParameter(265, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => {
                        if (OM != null) {
                            OM.IsPopupInformationActive = value;
                            Save();
                        }
                    }));
                    body.AddComponentParameter(266, "Color", MudBlazor.Color.Primary);
                    body.AddComponentParameter(267, "Class", "ma-0");
                    body.CloseComponent();
                    body.CloseElement();
                    body.CloseElement();
                });

            AddOptsSection(builder, 268, "Forme de la fenêtre",
                "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 4H6c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 14H6V6h12v12z\"/>",
                p1, value => p1 = value, body => {
                    body.OpenElement(274, "div");
                    body.AddAttribute(275, "class", "opts-sec-body");
                    body.OpenComponent<UIBorderConfigEntryView>(276);
                    // Same border editor as the keypad, bound to M.Border. Its BackColor is the
                    // second choice for the popup body after M.BackColor.
                    body.AddComponentParameter(277, "BorderConfig", M?.Border);
                    body.AddComponentParameter(278, "SizeAsPercent", true);
                    body.AddComponentParameter(279, "OnAdvance", EventCallback.Factory.Create(this, () => Model.OpenUIBorderConfiguration(M?.Border, true, null)));
                    body.CloseComponent();
                    body.AddMarkupContent(280, "\r\n                        ");
                    body.AddMarkupContent(281, "<div style=\"font-size:11px;color:#888;margin-top:4px;line-height:1.3;\">\r\n                            Le bandeau d'en-tête prend la couleur principale de la palette, le corps sa surface.\r\n                        </div>");
                    body.CloseElement();
                });

            AddOptsSection(builder, 282, "Titre",
                "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M5 4v3h5.5v12h3V7H19V4z\"/>",
                p2, value => p2 = value, body => {
                    body.OpenElement(288, "div");
                    body.AddAttribute(289, "class", "opts-sec-body");
                    body.OpenComponent<UITextConfigEntryView>(290);
                    body.AddComponentParameter(291, "LabelText", "Titre");
                    // Limits are 80 characters for the title, 200 for the message and 300 for the
                    // detail.
                    body.AddComponentParameter(292, "MaxLength", 80);
                    body.AddComponentParameter(293, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(M?.Title, null)));
                    body.AddComponentParameter(294, "Text", PopupTitleText);
                    body.AddComponentParameter(295, "TextChanged", EventCallback.Factory.Create<string>(this, value => PopupTitleText = value));
                    body.CloseComponent();
                    body.CloseElement();
                });

            AddOptsSection(builder, 296, "Message",
                "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M3 18h12v-2H3v2zM3 6v2h18V6H3zm0 7h18v-2H3v2z\"/>",
                p3, value => p3 = value, body => {
                    body.OpenElement(302, "div");
                    body.AddAttribute(303, "class", "opts-sec-body");
                    body.OpenComponent<UITextConfigEntryView>(304);
                    body.AddComponentParameter(305, "LabelText", "Message");
                    body.AddComponentParameter(306, "MaxLength", 200);
                    body.AddComponentParameter(307, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(M?.Message, null)));
                    body.AddComponentParameter(308, "Text", PopupMessageText);
                    body.AddComponentParameter(309, "TextChanged", EventCallback.Factory.Create<string>(this, value => PopupMessageText = value));
                    body.CloseComponent();
                    body.CloseElement();
                });

            AddOptsSection(builder, 310, "Détail",
                "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M14 17H4v2h10v-2zm6-8H4v2h16V9zM4 15h16v-2H4v2zM4 5v2h16V5H4z\"/>",
                p4, value => p4 = value, body => {
                    body.OpenElement(316, "div");
                    body.AddAttribute(317, "class", "opts-sec-body");
                    body.OpenComponent<UITextConfigEntryView>(318);
                    body.AddComponentParameter(319, "LabelText", "Détail");
                    body.AddComponentParameter(320, "MaxLength", 300);
                    body.AddComponentParameter(321, "OnKeyboardRequested", EventCallback.Factory.Create(this, () => Model.OpenUITextConfiguration(M?.Detail, null)));
                    // An empty value removes the detail line from the preview.
                    body.AddComponentParameter(322, "Text", PopupDetailText);
                    body.AddComponentParameter(323, "TextChanged", EventCallback.Factory.Create<string>(this, value => PopupDetailText = value));
                    body.CloseComponent();
                    body.CloseElement();
                });

            AddOptsSection(builder, 324, "Bouton",
                "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M22,9v6c0,1.1-0.9,2-2,2h-1l0-2h1V9H4v6h6v2H4c-1.1,0-2-0.9-2-2V9c0-1.1,0.9-2,2-2h16C21.1,7,22,7.9,22,9z M14.5,19 l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38L19,12l-1.38-0.62L17,10l-0.62,1.38 L15,12l1.38,0.62L17,14z M14.5,19l1.09-2.41L18,15.5l-2.41-1.09L14.5,12l-1.09,2.41L11,15.5l2.41,1.09L14.5,19z M17,14l0.62-1.38 L19,12l-1.38-0.62L17,10l-0.62,1.38L15,12l1.38,0.62L17,14z\"/></g>",
                p5, value => p5 = value, body => {
                    body.OpenElement(330, "div");
                    body.AddAttribute(331, "class", "opts-sec-body");
                    body.OpenComponent<UIButtonConfigEntryView>(332);
                    // Text stays editable, and the preview sample shows "OK".
                    body.AddComponentParameter(333, "ButtonConfig", M?.OkButton);
                    body.AddComponentParameter(334, "CanAddImage", false);
                    body.AddComponentParameter(335, "PreviewText", "OK");
                    body.CloseComponent();
                    body.CloseElement();
                });
        }

        /// <summary>
        /// The expression-bodied property returns a new delegate on each read. The delegate reads
        /// the flags and ActiveSubTab when it runs, so both places where it is rendered show the
        /// current state.
        /// </summary>
        private RenderFragment SubTabs => builder => {
            builder.OpenElement(336, "div");
            builder.AddAttribute(337, "class", "tab-preview-tabs");
            // One column for Information plus one for each asked dialog. Example: with both asked
            // there are 3 columns; with neither, 1 column holding only the Information chip.
            builder.AddAttribute(338, "style", $"grid-template-columns:repeat({1 + (IsTableMarkerAsked ? 1 : 0) + (IsCustomerNameAsked ? 1 : 0)}, 1fr);");
            // The chip appears only when the dialog is asked, matching the fallback rules of
            // ActiveSubTab.
            if (IsTableMarkerAsked) {
                builder.OpenElement(339, "button");
                builder.AddAttribute(340, "type", "button");
                // The highlight is compared against the effective sub-tab, so after a fallback the
                // chip actually shown is the one marked active.
                builder.AddAttribute(341, "class", "chip chip--sm " + (ActiveSubTab == "numpad" ? "chip--active" : ""));
                // Writes the raw field through the setter. The EventCallback bound to this
                // triggers the re-render that updates the preview, the heading and both chip rows.
                builder.AddAttribute(342, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActiveSubTab = "numpad"));
                builder.AddAttribute(343, "style", "border:none;display:inline-flex;align-items:center;justify-content:center;gap:6px;width:100%;padding:8px 12px;white-space:nowrap;box-sizing:border-box;");
                builder.AddMarkupContent(344, "<svg width=\"15\" height=\"15\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\" stroke-linecap=\"round\" stroke-linejoin=\"round\"><rect x=\"4\" y=\"2\" width=\"16\" height=\"20\" rx=\"2\"></rect><line x1=\"9\" y1=\"8\" x2=\"9.01\" y2=\"8\"></line><line x1=\"15\" y1=\"8\" x2=\"15.01\" y2=\"8\"></line><line x1=\"9\" y1=\"13\" x2=\"9.01\" y2=\"13\"></line><line x1=\"15\" y1=\"13\" x2=\"15.01\" y2=\"13\"></line><line x1=\"9\" y1=\"18\" x2=\"15\" y2=\"18\"></line></svg>\r\n            ");
                builder.AddMarkupContent(345, "<span class=\"chip-title\">Bipper</span>");
                builder.CloseElement();
            }
            if (IsCustomerNameAsked) {
                builder.OpenElement(346, "button");
                builder.AddAttribute(347, "type", "button");
                builder.AddAttribute(348, "class", "chip chip--sm " + (ActiveSubTab == "name" ? "chip--active" : ""));
                builder.AddAttribute(349, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActiveSubTab = "name"));
                builder.AddAttribute(350, "style", "border:none;display:inline-flex;align-items:center;justify-content:center;gap:6px;width:100%;padding:8px 12px;white-space:nowrap;box-sizing:border-box;");
                builder.AddMarkupContent(351, "<svg width=\"15\" height=\"15\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\" stroke-linecap=\"round\" stroke-linejoin=\"round\"><circle cx=\"12\" cy=\"8\" r=\"4\"></circle><path d=\"M4 21c0-4 4-6 8-6s8 2 8 6\"></path></svg>\r\n            ");
                builder.AddMarkupContent(352, "<span class=\"chip-title\">Nom</span>");
                builder.CloseElement();
            }
            // The Information chip is always present, because the popup sub-tab is the last
            // fallback of ActiveSubTab.
            builder.OpenElement(353, "button");
            builder.AddAttribute(354, "type", "button");
            builder.AddAttribute(355, "class", "chip chip--sm " + (ActiveSubTab == "popup" ? "chip--active" : ""));
            builder.AddAttribute(356, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActiveSubTab = "popup"));
            builder.AddAttribute(357, "style", "border:none;display:inline-flex;align-items:center;justify-content:center;gap:6px;width:100%;padding:8px 12px;white-space:nowrap;box-sizing:border-box;");
            builder.AddMarkupContent(358, "<svg width=\"15\" height=\"15\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\" stroke-linecap=\"round\" stroke-linejoin=\"round\"><circle cx=\"12\" cy=\"12\" r=\"10\"></circle><line x1=\"12\" y1=\"16\" x2=\"12\" y2=\"12\"></line><line x1=\"12\" y1=\"8\" x2=\"12.01\" y2=\"8\"></line></svg>\r\n            ");
            builder.AddMarkupContent(359, "<span class=\"chip-title\">Information</span>");
            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// Only 1 to 9. The numpad's last row adds 0 separately between C and ⌫, and the digits are
        /// unique so they can serve as render keys.
        /// </summary>
        private static readonly string[] S_Keys = ["1", "2", "3", "4", "5", "6", "7", "8", "9"];
    }
}
