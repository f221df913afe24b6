/*
 * Draws a grid of product keys. Keys are either placed by each product item's Row and Column or,
 * in the Flow style, laid out in reading order across FlowColumns columns. OnParametersSet resets
 * or clamps the current page, and PageItems keeps only that page's ten-row band. BuildRenderTree
 * then emits one button per kept product, styled by KeyStyle and NameStyle; clicking it runs the
 * product's TouchItemCommand. _Page and _PageKey persist across renders, and up and down buttons
 * move _Page when products span more than ten rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects.Pad;
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Maui.Graphics;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

public class PadProductKeyboard : ComponentBase
{
    /// <summary>
    /// Positioned keyboards never get more than five grid columns, whatever Columns asks for.
    /// </summary>
    const int MaxColumns = 5;

    // XAML ProductsRow 0..9 : jamais plus de dix rangées par page.
    const int MaxRows = 10;

    /// <summary>
    /// Zero-based index of the ten-row band on screen. Only OnParametersSet and the page buttons
    /// change it.
    /// </summary>
    int _Page;
    /// <summary>
    /// ProductPageId of the first item at the last parameter set, used to detect a new catalogue.
    /// It is null when Items is empty or the first item has no product item.
    /// </summary>
    Guid? _PageKey;

    [Parameter, EditorRequired]
    public IReadOnlyList<PosProductItemModel> Items { get; set; } = Array.Empty<PosProductItemModel>();

    /// <summary>
    /// Column count for positioned styles. GridVariables clamps it to 1..MaxColumns, and NameStyle
    /// also uses it to estimate key width.
    /// </summary>
    [Parameter]
    public int Columns { get; set; } = 5;

    /// <summary>
    /// Column count used only in Flow style; values below 1 become 1.
    /// </summary>
    [Parameter]
    public int FlowColumns { get; set; } = 3;

    /// <summary>
    /// Passed through unchanged as the data-kb-swipe attribute of the grid.
    /// </summary>
    [Parameter]
    public string SwipeKinds { get; set; }

    [Parameter]
    public EPadKeyboardStyle Style { get; set; }

    /// <summary>
    /// Selects the pkb-dense look and enables the long-word font shrinking in NameStyle.
    /// </summary>
    [Parameter]
    public bool Dense { get; set; }

    [Parameter]
    public bool HideImages { get; set; }

    /// <summary>
    /// Every style except Flow places keys by Row and Column.
    /// </summary>
    bool IsPositioned => Style != EPadKeyboardStyle.Flow;
    
    int PageCount
    // Toutes les rangées tiennent : un seul écran.
    {
        get
        {
            if (!IsPositioned || Items.Count <= 0)
            {
                return 1;
            }

            // Each page covers ten rows, counted up to the highest Row; items without a product
            // item count as row 0. For example, a largest Row of 23 gives 23 / 10 + 1 = 3 pages.
            // Rows 0 and 25 alone also give 3 pages, with the middle one empty.
            return Items.Max(product => product.ProductItem?.Row ?? 0) / MaxRows + 1;
        }
    }
    
    IEnumerable<PosProductItemModel> PageItems
    {
        get
        {
            if (PageCount <= 1)
            {
                // With a single page every item is shown, which in Flow style means Row is ignored
                // entirely.
                return Items;
            }

            // Keeps the current page's band: with _Page 1, that is rows 10 to 19.
            return Items.Where(product => (product.ProductItem?.Row ?? 0) / MaxRows == _Page);
        }
    }

    // Remet la page à zéro quand le catalogue affiché change (ex. sous-catégorie).
    protected override void OnParametersSet()
    {
        // The first item's page id stands for the whole list.
        var key = Items.Count > 0 ? Items[0].ProductItem?.ProductPageId : null;

        // For an unchanged list, the page is clamped instead. For example, on page 3 of 3,
        // removing the only row-20 item drops PageCount to 2, and _Page becomes Math.Min(2, 1) =
        // 1.
        if (key != _PageKey)
        {
            _PageKey = key;
            _Page = 0;
        }
        else
        {
            // Un élément retiré ne doit pas laisser une page à l'index inexistant (écran vide sans moyen d'en sortir).
            _Page = Math.Min(_Page, PageCount - 1);
        }
    }

    // Grille du clavier : positionné = nombre fixe de colonnes et de rangées ; peu de produits rend les rangées vides aux bonnes cellules. En flux, les colonnes suivent la largeur.
    string GridVariables()
    {
        // Flow uses equal columns that stretch with the width; row heights come from the .pkb-flow
        // CSS.
        if (!IsPositioned)
        {
            return $"grid-template-columns:repeat({Math.Max(FlowColumns, 1)},1fr);";
        }

        // For example, Columns 8 is clamped to 5. Exactly ten rows of --pad-tile-h are declared
        // even when fewer are used, so every key keeps its cell, and the CSS puts the page bar in
        // row 11.
        return $"grid-template-columns:repeat({Math.Clamp(Columns, 1, MaxColumns)},1fr);" +
               $"grid-template-rows:repeat({MaxRows},var(--pad-tile-h,92px));";
    }

    // Emplacement d'un bouton : cellule (Row, Column) étirée sur ses RowSpan × ColumnSpan, avec les couleurs XAML du produit.
    string KeyStyle(PosProductItemModel product)
    {
        // Flow keys get no inline style, so they keep the CSS background and text colour.
        if (!IsPositioned)
        {
            return string.Empty;
        }

        var productItem = product.ProductItem;
        // A span of zero or less, or a missing product item, becomes a span of 1.
        var rowSpan = productItem is { RowSpan: > 1 } ? productItem.RowSpan : 1;
        var columnSpan = productItem is { ColumnSpan: > 1 } ? productItem.ColumnSpan : 1;

        // CSS grid lines start at 1, and the row is taken within its page. For example, Row 23,
        // Column 2 gives grid-row:4/span 1 and grid-column:3/span 1.
        return $"grid-row:{(productItem?.Row ?? 0) % MaxRows + 1}/span {rowSpan};" +
               $"grid-column:{(productItem?.Column ?? 0) + 1}/span {columnSpan};" +
               $"background:{BackCss(product.BackColorValue)};" +
               $"color:{Css(product.TextColorValue, Colors.Black)};";
    }

    // Fond d'une touche sans couleur : blanc.
    static string BackCss(Color color) => Css(color, Colors.White);

    static string Css(Color color, Color fallback)
    {
        // A colour with zero alpha takes the fallback, so text defaults to black and backgrounds
        // to white. Alpha is never written to the output.
        if (color.Alpha <= 0)
        {
            color = fallback;
        }

        // Channels in 0..1 are scaled and truncated: red 1, green 0.5, blue 0 give rgb(255,127,0).
        return $"rgb({(int)(color.Red * 255)},{(int)(color.Green * 255)},{(int)(color.Blue * 255)})";
    }

    // Taille du nom : en clavier dense, un mot trop long pour la largeur de la touche réduit la police pour tenir entier.
    string NameStyle(PosProductItemModel product)
    {
        var name = product.Name;
        var fontSize = ItemFontSize(product);
        // Without an item size, the base is the --pad-tile-font variable, so any scaling stays
        // relative to the configured font.
        var baseSize = fontSize.HasValue ? $"{fontSize.Value}px" : "var(--pad-tile-font, 13px)";

        // Outside dense mode, or for a blank name, no scaling is attempted.
        if (!Dense || string.IsNullOrWhiteSpace(name))
        {
            return FixedSize(fontSize);
        }

        // Words split at spaces, hyphens, slashes and apostrophes, so "AB-CDEFGH" has a longest
        // word of 6.
        var longestWord = name.Split(' ', '-', '/', '\'').Max(word => word.Length);
        // Estimates the letters that fit across a key from a 360px reference. With 5 columns, (360
        // / 5 - 8) / 8.84 ≈ 7.24, so a 10-letter word gives 0.72. The clamp keeps the result
        // within 0.55..1.
        var scale = Math.Clamp((360d / Math.Max(1, Columns) - 8d) / 8.84 / Math.Max(1, longestWord), 0.55, 1d);

        // Scales of 0.99 and above leave the size alone. Invariant formatting keeps a dot decimal,
        // e.g. calc(var(--pad-tile-font, 13px) * 0.72).
        if (scale < 0.99)
        {
            return FormattableString.Invariant($"font-size:calc({baseSize} * {scale:0.##});");
        }

        return FixedSize(fontSize);
    }

    /// <summary>
    /// Returning null leaves the style attribute out, so the CSS size applies.
    /// </summary>
    static string FixedSize(int? fontSize) =>
        fontSize.HasValue ? FormattableString.Invariant($"font-size:{fontSize.Value}px;") : null;

    static int? ItemFontSize(PosProductItemModel product) => null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "main");
        // The lowercased style name becomes the pkb-<style> class the CSS targets, such as
        // pkb-flow; Dense adds pkb-dense.
        builder.AddAttribute(1, "class", "pkb pkb-" + Style.ToString().ToLowerInvariant() + " " + (Dense ? "pkb-dense" : null));
        builder.AddAttribute(2, "style", GridVariables());
        builder.AddAttribute(3, "data-kb-swipe", SwipeKinds);

        // Sequence numbers inside the loop repeat for every product. Blazor's diff needs them to
        // be fixed literals, so any new element needs new numbers rather than a renumbering.
        foreach (var product in PageItems)
        {
            builder.OpenElement(4, "button");
            builder.AddAttribute(5, "class", "pkb-key");
            builder.AddAttribute(6, "style", KeyStyle(product));
            // foreach gives each iteration its own product variable, so every key runs its own
            // product's command with that product as argument. Binding to this component
            // re-renders it after the click.
            builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => product.TouchItemCommand.Execute(product)));

            if (!HideImages)
            {
                // A null or empty URL renders no img; name and price remain.
                var imageUrl = BlazorHostSession.BlobUrl(product.ProductImageName);

                if (!string.IsNullOrEmpty(imageUrl))
                {
                    builder.OpenElement(8, "img");
                    builder.AddAttribute(9, "src", imageUrl);
                    builder.AddAttribute(10, "alt");
                    builder.CloseElement();
                }
            }

            builder.OpenElement(11, "b");
            builder.AddAttribute(12, "style", NameStyle(product));
            builder.AddContent(13, product.Name);
            builder.CloseElement();
            builder.AddMarkupContent(14, "\r\n            ");
            builder.OpenElement(15, "span");
            builder.AddContent(16, product.UnitPriceString);
            builder.CloseElement();

            // No stock line is shown when StockText is null; out-of-stock items also get stk-out.
            if (product.StockText is { } stockText)
            {
                builder.OpenElement(17, "i");
                builder.AddAttribute(18, "class", "stk " + (product.IsOutOfStock ? "stk-out" : null));
                builder.AddContent(19, stockText);
                builder.CloseElement();
            }

            // Unavailable products keep their button and handler; the .pkb-off overlay covers the
            // whole key and shows the message rotated.
            if (product.IsUnavailable)
            {
                builder.OpenElement(20, "i");
                builder.AddAttribute(21, "class", "pkb-off");
                builder.OpenElement(22, "span");
                builder.AddContent(23, product.UnavailableMessage);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        // The page bar appears only when rows exceed ten.
        if (PageCount > 1)
        {
            builder.OpenElement(24, "nav");
            builder.AddAttribute(25, "class", "pkb-pages");

            builder.OpenElement(26, "button");
            builder.AddAttribute(27, "type", "button");
            builder.AddAttribute(28, "aria-label", "▲");
            // Disabling the buttons at the ends keeps _Page within 0..PageCount-1, so the
            // decrement and increment handlers need no bounds checks of their own.
            builder.AddAttribute(29, "disabled", _Page == 0);
            builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _Page--));
            builder.AddMarkupContent(31, "▲");
            builder.CloseElement();
            builder.AddMarkupContent(32, "\r\n            ");

            builder.OpenElement(33, "span");
            // Shown one-based, e.g. "2/3".
            builder.AddContent(34, _Page + 1);
            builder.AddContent(35, "/");
            builder.AddContent(36, PageCount);
            builder.CloseElement();
            builder.AddMarkupContent(37, "\r\n            ");

            builder.OpenElement(38, "button");
            builder.AddAttribute(39, "type", "button");
            builder.AddAttribute(40, "aria-label", "▼");
            builder.AddAttribute(41, "disabled", _Page >= PageCount - 1);
            builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _Page++));
            builder.AddMarkupContent(43, "▼");
            builder.CloseElement();

            builder.CloseElement();
        }

        builder.CloseElement();
        builder.AddMarkupContent(44, "\r\n\r\n\r\n");
        // The style text is emitted after the grid, outside the main element, on every render.
        builder.AddMarkupContent(45, """
            <style>
                /* Le clavier occupe la bande qui lui reste, et defile si les dix lignes n'y tiennent pas. */
                .pkb {
                    display: grid;
                    overflow-y: auto;
                    align-content: start;
                    min-height: 0;
                    padding: 2px;
                    background: var(--pad-paper-2, #f2f2f7);
                }

                /* Barre des pages : onzième rangée, sur toute la largeur, toujours visible au bas du clavier (sticky). Marges et non gap (Chromium 80). */
                .pkb-pages {
                    position: sticky;
                    bottom: 0;
                    z-index: 1;
                    display: flex;
                    grid-column: 1 / -1;
                    grid-row: 11;
                    align-items: center;
                    justify-content: center;
                    height: 40px;
                    background: var(--pad-paper-2, #f2f2f7);
                    font-weight: 700;
                }

                .pkb-pages button {
                    width: 64px;
                    height: 34px;
                    margin: 0 12px;
                    border: 0;
                    border-radius: 8px;
                    background: var(--pad-paper, #ffffff);
                    font: inherit;
                    color: var(--pad-ink, #1e1e2e);
                    touch-action: manipulation;
                }

                .pkb-pages button:disabled {
                    opacity: .35;
                }

                /* En flux, la hauteur de ligne reste celle d'origine : contenu, avec un plancher. En clavier
                   positionne, les dix lignes sont declarees en hauteur fixe par grid-template-rows. */
                .pkb-flow {
                    grid-auto-rows: var(--pad-tile-h, minmax(76px, auto));
                    padding: 4px;
                }

                .pkb-key {
                    position: relative;
                    background: var(--pad-paper, #fff);
                    display: flex;
                    flex-direction: column;
                    overflow: hidden;
                    margin: 1px;
                    padding: 2px 4px;
                    border: 0;
                    border-radius: 4px;
                    font: inherit;
                    cursor: pointer;
                    touch-action: manipulation;
                }

                .pkb-key img {
                    max-height: 32px;
                    object-fit: contain;
                }

                /* Police réglable (--pad-tile-font) ; le nom se coupe à --pad-tile-lines lignes (aucune limite sans réglage), jamais en débordement. */
                .pkb-key b {
                    display: -webkit-box;
                    -webkit-box-orient: vertical;
                    -webkit-line-clamp: var(--pad-tile-lines, none);
                    overflow: hidden;
                    font-size: var(--pad-tile-font, 12px);
                    line-height: 1.1;
                }

                /* Le prix ne retrecit pas quand le nom prend deux lignes. */
                .pkb-key span {
                    flex: 0 0 auto;
                    font-size: var(--pad-tile-price-font, 11px);
                    line-height: 1.3;
                    opacity: .85;
                }

                /* ── Flux : l'allure d'origine, tuile centree sur fond blanc ─────────────── */
                .pkb-flow .pkb-key {
                    align-items: center;
                    justify-content: center;
                    margin: 2px;
                    padding: 4px 4px 6px;
                    border-radius: 6px;
                    text-align: center;
                }

                /* ── Claviers positionnes : les libelles se SUPERPOSENT ──────────────────
                   Le XAML met les quatre elements d'une touche dans une seule cellule de Grid, chacun ancre par
                   ses propres HorizontalOptions/VerticalOptions : ils se recouvrent au lieu de se pousser. Les
                   empiler en colonne flex, comme le fait le mode flux, paraissait equivalent et ne l'est pas —
                   des qu'un nom passait sur deux lignes il chassait le prix hors de la touche, que `overflow`
                   rognait sans rien dire. Vu a l'ecran sur A920Pro : NEMS POULET affichait son image et son nom,
                   jamais son prix. D'ou ces ancrages absolus, qui ne peuvent rien chasser. */
                .pkb-pos .pkb-key, .pkb-pad .pkb-key {
                    align-items: center;
                    justify-content: center;
                    padding: 0;
                }

                .pkb-pos .pkb-key b, .pkb-pad .pkb-key b,
                .pkb-pos .pkb-key span, .pkb-pad .pkb-key span {
                    position: absolute;
                    max-width: 100%;
                    padding: 0 3px;
                }

                /* Pos : prix en haut a droite, nom centre en bas. */
                .pkb-pos .pkb-key span {
                    top: 1px;
                    right: 0;
                }

                .pkb-pos .pkb-key b {
                    right: 0;
                    bottom: 1px;
                    left: 0;
                    text-align: center;
                }

                /* Pad : nom a gauche en haut, prix en bas a droite. */
                .pkb-pad .pkb-key b {
                    top: 1px;
                    right: 0;
                    left: 0;
                    text-align: left;
                }

                .pkb-pad .pkb-key span {
                    right: 0;
                    bottom: 1px;
                }

                /* ── Dense : l'ancien CarrePAD. Touches jointives (un filet clair tient lieu de marge), grille jusqu'au bas. */
                .pkb-dense { padding: 0; background: var(--pad-paper, #fff); }

                /* Tuiles arrondies (--pad-radius), séparées par 2 px de marge : un seul style de bouton pour tout l'écran. */
                .pkb-dense .pkb-key {
                    margin: 1px;
                    border-radius: var(--pad-radius, 12px);
                    box-shadow: none;
                }

                .pkb-dense .pkb-key b {
                    font-size: var(--pad-tile-font, 13px);
                    font-weight: 700;
                    line-height: 1.05;
                    text-transform: uppercase;
                    /* Pas de césure : « DECLINAI-SON » se lit mal. Un mot trop long réduit sa police pour tenir entier (NameStyle) ; en dernier recours seulement, il se coupe. */
                    overflow-wrap: break-word;
                    -webkit-hyphens: manual;
                    hyphens: manual;
                }

                .pkb-dense .pkb-key span { font-size: var(--pad-tile-price-font, 11px); opacity: 1; }

                /* Le voile couvre la touche entiere, seul le texte tourne : `transform` sur le voile lui-meme
                   laisserait les quatre coins decouverts et cliquables a l'oeil. */
                .pkb-off {
                    position: absolute;
                    top: 0; right: 0; bottom: 0; left: 0;
                    display: flex;
                    align-items: center;
                    justify-content: center;
                    overflow: hidden;
                    background: rgba(128, 128, 128, .67);
                    font-size: 11px;
                    font-style: normal;
                    font-weight: bold;
                }

                /* Couleur et taille redites : `.pkb-key span` cible aussi ce span, a specificite egale, et
                   l'emporterait sur l'heritage de .pkb-off — texte grise sur voile gris. */
                .pkb-off > span {
                    position: static;
                    padding: 0;
                    color: #fff;
                    font-size: 11px;
                    opacity: 1;
                    transform: rotate(-30deg);
                }
            </style>
            """);
    }
}
