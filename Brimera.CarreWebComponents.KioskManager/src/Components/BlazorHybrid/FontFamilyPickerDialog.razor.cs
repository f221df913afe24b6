/*
 * Renders a font picker dialog whose state lives entirely in a FontFamilyPickerDialogModel. The
 * component reads SelectedAlias and SelectedEntry, passes clicks to Preview, Confirm and Cancel,
 * and re-renders whenever the model raises PropertyChanged. BuildRenderTree wraps a KioskDlgShell:
 * BuildContent builds its body, which is a preview panel and a grid of font cards, and BuildFooter
 * builds its footer. Throughout, a null alias stands for the default font, and that font has its
 * own card ahead of the UIFontFamilyList.All entries. The subscription is made in OnInitialized
 * and removed in Dispose, so ViewModel must be set before the first render.
 */
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig;
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid
{
    /// <summary>
    /// Sélecteur de police d'écriture : aperçu de la police choisie et liste des polices disponibles.
    /// </summary>
    public class FontFamilyPickerDialog : ComponentBase, IDisposable
    {
        /// <summary>
        /// Must be non-null by OnInitialized, since it is used there and in every render method
        /// without a check; Dispose unsubscribes from whichever instance the property holds at that
        /// time.
        /// </summary>
        [Parameter]
        public FontFamilyPickerDialogModel ViewModel {get;set;}

        protected override void OnInitialized()
        {
            // Every model property change triggers a re-render, so calls to Preview show up in the
            // preview stage and card highlights without any local state here.
            ViewModel.PropertyChanged += OnViewModelChanged;
        }

        private void OnViewModelChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // InvokeAsync runs StateHasChanged on the renderer's dispatcher, because the model may
            // raise the event from another thread; the returned task is discarded so the handler
            // stays synchronous.
            _ = InvokeAsync(StateHasChanged);
        }

        public void Dispose()
        {
            // Detaches the handler so the model no longer calls StateHasChanged on a component
            // that has left the render tree.
            ViewModel.PropertyChanged -= OnViewModelChanged;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<KioskDlgShell>(0);
            builder.AddAttribute(1, "Title", "Police d'écriture");
            builder.AddAttribute(2, "Kicker", "Apparence");
            builder.AddAttribute(3, "MaxWidth", "min(860px, 95vw)");
            // The shell's close action maps to Cancel, the same action as the footer's Annuler
            // button.
            builder.AddAttribute(4, "OnClose", EventCallback.Factory.Create(this, ViewModel.Cancel));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildContent);
            builder.AddAttribute(6, "Footer", (RenderFragment)BuildFooter);
            builder.CloseComponent();
            // The style block is emitted as a sibling after the shell, so the fp- classes used
            // inside the dialog are defined wherever the component is placed.
            builder.AddMarkupContent(7, Styles);
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            // The preview panel comes first, above the card grid, and BuildPreview fills it from
            // the current SelectedAlias.
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Outlined", true);
            builder.AddAttribute(2, "Class", "pa-3");
            builder.AddAttribute(3, "Style", "border-radius:14px;background:var(--mud-palette-background-grey,#FAFAF8);");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildPreview);
            builder.CloseComponent();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "fp-list");

            builder.OpenElement(7, "button");
            builder.AddAttribute(8, "type", "button");
            // The default card is marked on when SelectedAlias is null, and clicking it calls
            // Preview with null, the value that stands for the default font.
            builder.AddAttribute(9, "class", "fp-font-card " + (ViewModel.SelectedAlias == null ? "on" : ""));
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Preview(null)));
            builder.AddMarkupContent(11, "<div class=\"fp-font-card-name\" style=\"font-family: inherit;\">Aa</div>");
            builder.AddMarkupContent(12, "<div class=\"fp-font-card-label\">Défaut</div>");
            if (ViewModel.SelectedAlias == null)
            {
                // BuildCheckMark opens a region at sequence 13, so its own numbers start again at
                // 0 without clashing with the 8 to 12 used for this card.
                BuildCheckMark(builder, 13);
            }
            builder.CloseElement();

            // Each font gets a card whose sequence numbers 20 to 32 are reused on every pass;
            // Blazor accepts repeated numbers in a loop and matches the cards by position when
            // diffing.
            foreach (var font in UIFontFamilyList.All)
            {
                // Copying Alias into a local declared inside the loop gives each click lambda its
                // own value, so clicking the third card previews the third font.
                var alias = font.Alias;
                // Plain string equality, so the match is case-sensitive; a null SelectedAlias
                // never equals a non-null alias, which leaves only the default card lit.
                var isSelected = ViewModel.SelectedAlias == alias;

                builder.OpenElement(20, "button");
                builder.AddAttribute(21, "type", "button");
                builder.AddAttribute(22, "class", "fp-font-card " + (isSelected ? "on" : ""));
                builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Preview(alias)));

                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "fp-font-card-name");
                // The alias is single-quoted so names with spaces read as one family; an alias of
                // Open Sans gives font-family: 'Open Sans'.
                builder.AddAttribute(26, "style", "font-family: '" + alias + "'");
                builder.AddContent(27, font.Label);
                builder.CloseElement();

                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "fp-font-card-label");
                builder.AddAttribute(30, "style", "font-family: '" + alias + "';");
                // The second line shows a fixed sample instead of the label, drawn in the same
                // family so cards can be compared side by side.
                builder.AddContent(31, "Aa 0123");
                builder.CloseElement();

                if (isSelected)
                {
                    // Uses the same helper as the default card, at sequence 32 so it stays apart
                    // from the sibling divs at 24 to 31.
                    BuildCheckMark(builder, 32);
                }
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private void BuildPreview(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.caption);
            builder.AddAttribute(2, "Style", "color:#9CA3AF;");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(label =>
            {
                label.AddContent(0, "Aperçu — ");
                // The label comes from SelectedEntry and falls back to Défaut when there is none,
                // so choosing the default font shows Aperçu — Défaut.
                label.AddContent(1, ViewModel.SelectedEntry?.Label ?? "Défaut");
            }));
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "fp-preview-stage");
            // With no alias the stage falls back to "inherit", written unquoted as font-family: inherit.
            // A quoted keyword would be read as a font name, so the keyword is left bare to take the
            // inherited family.
            builder.AddAttribute(6, "style", "font-family: " + (ViewModel.SelectedAlias == null ? "inherit" : "'" + ViewModel.SelectedAlias + "'"));
            // These fixed samples carry no font-family of their own, so all three take the family
            // set on the stage div above.
            builder.AddMarkupContent(7, "<div class=\"fp-preview-alpha\">Aa Bb Cc Dd Ee</div>");
            builder.AddMarkupContent(8, "<div class=\"fp-preview-sentence\">Le renard brun saute par-dessus le chien paresseux.</div>");
            builder.AddMarkupContent(9, "<div class=\"fp-preview-sub\"><span class=\"fp-preview-nums\">0123456789</span>\r\n                    <span style=\"font-weight:700\">Gras</span>\r\n                    <span style=\"font-style:italic\">Italique</span></div>");
            builder.CloseElement();
        }

        private void BuildFooter(RenderTreeBuilder builder)
        {
            // The component keeps no dialog state itself, so what Annuler and Valider lead to is
            // decided entirely by Cancel and Confirm on the model.
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "Variant", Variant.Outlined);
            builder.AddAttribute(2, "Color", Color.Default);
            builder.AddAttribute(3, "FullWidth", true);
            builder.AddAttribute(4, "Size", Size.Large);
            builder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Cancel));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Annuler")));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(7);
            builder.AddAttribute(8, "Variant", Variant.Filled);
            builder.AddAttribute(9, "Color", Color.Primary);
            builder.AddAttribute(10, "FullWidth", true);
            builder.AddAttribute(11, "Size", Size.Large);
            builder.AddAttribute(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Confirm));
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Valider")));
            builder.CloseComponent();
        }

        private static void BuildCheckMark(RenderTreeBuilder builder, int sequence)
        {
            // The region gives the check mark its own sequence space, so a caller passes only one
            // number and the inner 0 to 4 cannot collide with its own.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "fp-check");
            builder.OpenComponent<MudIcon>(2);
            builder.AddAttribute(3, "Icon", Icons.Material.Filled.Check);
            builder.AddAttribute(4, "Size", Size.Small);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Selection styling depends on the on class set in BuildContent and on the --kiosk-accent
        /// variables, which this block does not define; in a 700 px wide list, minmax(160px, 1fr)
        /// with 10 px gaps fits four columns, since 4×160+3×10=670.
        /// </summary>
        private const string Styles = """
<style>
    .fp-preview-stage {
        display: flex; flex-direction: column; gap: 6px; padding: 16px; margin-top: 8px;
        background: var(--mud-palette-surface,#fff); border-radius: 12px;
        border: 1px solid var(--mud-palette-divider,rgba(0,0,0,0.08)); min-height: 100px;
    }
    .fp-preview-alpha { font-size: 28px; color: var(--mud-palette-text-primary,#111); line-height: 1.2; }
    .fp-preview-sentence { font-size: 15px; color: var(--mud-palette-text-secondary,#444); line-height: 1.4; }
    .fp-preview-sub { display: flex; gap: 16px; align-items: baseline; margin-top: 4px; font-size: 14px; color: #888; }

    .fp-list {
        padding: 4px 0 8px;
        display: grid; grid-template-columns: repeat(auto-fill, minmax(160px, 1fr));
        gap: 10px; align-content: start;
    }
    .fp-font-card {
        position: relative; display: flex; flex-direction: column; align-items: flex-start; gap: 4px;
        padding: 14px 14px 12px; border-radius: 12px;
        border: 2px solid var(--mud-palette-divider,rgba(0,0,0,0.10));
        background: var(--mud-palette-surface,#fff); cursor: pointer; text-align: left;
        transition: all .15s; touch-action: manipulation; min-height: 80px; font: inherit;
    }
    .fp-font-card:hover { border-color: rgba(var(--kiosk-accent-rgb),0.4); background: var(--mud-palette-background-grey,#FAFAF8); }
    .fp-font-card.on { border-color: var(--kiosk-accent); background: rgba(var(--kiosk-accent-rgb),0.06); }
    .fp-font-card-name { font-size: 20px; color: var(--mud-palette-text-primary,#111); line-height: 1.2; word-break: break-word; }
    .fp-font-card-label { font-size: 12px; color: #9CA3AF; }
    .fp-check { position: absolute; top: 7px; right: 8px; color: var(--kiosk-accent); display: flex; }
</style>
""";
    }
}
