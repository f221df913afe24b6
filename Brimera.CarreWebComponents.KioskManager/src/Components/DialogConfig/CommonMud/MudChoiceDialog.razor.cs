/*
 * Shows a single-choice picker inside KioskDlgShell, driven entirely by the ChoiceDialogModel
 * passed as ViewModel. The body lays the model's Choices out as tiles in a grid with ColumnCount
 * columns. Clicking a tile writes it to ViewModel.SelectedChoice, and the re-render that follows
 * marks that tile as selected. The header close button calls ViewModel.Cancel and the footer's
 * Valider button calls ViewModel.Valid, so what happens to the selection is up to the model.
 * ViewModel must be set before the first render, since every part of the tree reads from it.
 */
namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud
{
    public class MudChoiceDialog : Microsoft.AspNetCore.Components.ComponentBase
    {
        [Microsoft.AspNetCore.Components.Parameter] public Brimera.CarreWebComponents.Models.ChoiceDialogModel ViewModel { get; set; }
    
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<KioskDlgShell>(0);
            // ViewModel is dereferenced here and throughout with no null check, so a missing
            // ViewModel throws during rendering.
            __builder.AddComponentParameter(1, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ViewModel.Title));
            // Overrides the shell's default with a narrower 480px cap, still limited to 95% of the
            // viewport width.
            __builder.AddComponentParameter(2, "MaxWidth", "min(480px, 95vw)");
            // The shell's close button is the only cancel path, and this delegate is bound to the
            // ViewModel instance present when this render runs.
            __builder.AddComponentParameter(3, "OnClose", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new System.Action(ViewModel.Cancel))));
            __builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                // The message line is skipped when it is null or whitespace, which leaves the grid
                // directly under the header.
                if (!string.IsNullOrWhiteSpace(ViewModel.Message))
                {
                    __builder2.OpenComponent<MudBlazor.MudText>(5);
                    __builder2.AddComponentParameter(6, "Typo", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Typo>(MudBlazor.Typo.body2));
                    __builder2.AddComponentParameter(7, "Align", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Align>(MudBlazor.Align.Center));
                    __builder2.AddComponentParameter(8, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Secondary));
                    __builder2.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                    {
                        __builder3.AddContent(10, ViewModel.Message);
                    }));
                    __builder2.CloseComponent();
                }
                __builder2.OpenElement(11, "div");
                __builder2.AddAttribute(12, "class", "kdlg-choice-grid");
                // ColumnCount is written into the CSS as it is: 3 gives
                // "grid-template-columns:repeat(3,1fr);", three equal columns, with further
                // choices flowing onto new rows. A value of 0 makes the declaration invalid, and
                // the browser drops it.
                __builder2.AddAttribute(13, "style", "grid-template-columns:repeat(" + ViewModel.ColumnCount.ToString() + ",1fr);");
                // Tiles carry no key, so Blazor matches them by position between renders, and
                // reordering Choices reuses the existing elements in place.
                foreach (var c in ViewModel.Choices)
                {
                    // A local copy of the item, captured by the click lambda and used for the
                    // rendering below.
                    var it = c;
                    // Selection is compared by reference, so only the exact object stored in
                    // SelectedChoice is highlighted and never an equal copy; a null SelectedChoice
                    // highlights no tile.
                    var f = object.ReferenceEquals(ViewModel.SelectedChoice, it);
                    __builder2.OpenElement(14, "div");
                    __builder2.AddAttribute(15, "class", "kdlg-choice " + (f ? "on" : ""));
                    // Clicking assigns the tile to SelectedChoice. Because the callback is created
                    // with this component as its receiver, the component re-renders after the
                    // click, and the on class and check mark move to the new tile. Clicking the
                    // already selected tile leaves it selected.
                    __builder2.AddAttribute(16, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action(() => { ViewModel.SelectedChoice = it; })));
                    if (f)
                    {
                        __builder2.OpenElement(17, "span");
                        __builder2.AddAttribute(18, "class", "kdlg-choice-check");
                        __builder2.OpenComponent<MudBlazor.MudIcon>(19);
                        __builder2.AddComponentParameter(20, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>"));
                        __builder2.AddComponentParameter(21, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Size>(MudBlazor.Size.Small));
                        __builder2.CloseComponent();
                        __builder2.CloseElement();
                    }
                    if (!string.IsNullOrWhiteSpace(it.IconUrl))
                    {
                        __builder2.OpenElement(22, "img");
                        __builder2.AddAttribute(23, "src", it.IconUrl);
                        __builder2.AddAttribute(24, "class", "kdlg-choice-img");
                        // alt is emitted without a value, which marks the icon as decorative,
                        // since the label next to it carries the text.
                        __builder2.AddAttribute(25, "alt");
                        __builder2.CloseElement();
                    }
                    __builder2.OpenElement(26, "span");
                    __builder2.AddAttribute(27, "class", "kdlg-choice-name");
                    __builder2.AddContent(28, it.Label);
                    __builder2.CloseElement();
                    if (!string.IsNullOrWhiteSpace(it.Description))
                    {
                        __builder2.OpenElement(29, "span");
                        __builder2.AddAttribute(30, "class", "kdlg-choice-desc");
                        __builder2.AddContent(31, it.Description);
                        __builder2.CloseElement();
                    }
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
            }));
            __builder.AddAttribute(32, "Footer", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<MudBlazor.MudButton>(33);
                __builder2.AddComponentParameter(34, "Variant", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Variant>(MudBlazor.Variant.Filled));
                __builder2.AddComponentParameter(35, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Primary));
                __builder2.AddComponentParameter(36, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Size>(MudBlazor.Size.Large));
                __builder2.AddComponentParameter(37, "Style", "min-width:160px;");
                // Valid is called whether or not any tile is selected; this component makes no
                // check of its own before calling it.
                __builder2.AddComponentParameter(38, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Action(ViewModel.Valid))));
                __builder2.AddAttribute(39, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                {
                    __builder3.AddContent(40, "Valider");
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
