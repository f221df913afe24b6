/*
 * Dialog for reordering a product's pages: it works on a copy of the Pages list, lets the selected
 * page swap places with a neighbour, and on submit renumbers each page's PageIndex to its new
 * position. The dialog closes returning only the pages whose index changed.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs
{
    public partial class ProductPageReorderDialog : ComponentBase
    {
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; }
        /// <summary>
        /// En lecture seule, les pages qui existent déjà
        /// </summary>
        [Parameter, EditorRequired]
        public List<ProductPage> Pages { get; set; } = [];
        /// <summary>
        /// Working order, copied at initialization so swaps don't reorder the caller's list; the
        /// ProductPage objects inside are shared.
        /// </summary>
        private List<ProductPage> _Pages = [];
        private ProductPage _Selected;
        private int SelectedIndex => _Selected != null ? _Pages.IndexOf(_Selected) : -1;
        protected override void OnInitialized()
        {
            _Pages = Pages.ToList();
        }
        /// <summary>
        /// Swaps the selected page with the one offset positions away, so the selection follows the
        /// moved page.
        /// </summary>
        private void Move(int offset)
        {
            var from = SelectedIndex;
            var to = from + offset;
            (_Pages[from], _Pages[to]) = (_Pages[to], _Pages[from]);
        }
        /// <summary>
        /// Example: pages indexed 0,1,2 with page 1 moved up by -1 become pages 1,0,2. Both swapped
        /// pages get new indices and are returned; page 2 is not.
        /// </summary>
        private void Submit()
        {
            List<ProductPage> toUpdate = new();
            for (var i = 0; i < _Pages.Count; i++)
            {
                if (_Pages[i].PageIndex != i)
                {
                    _Pages[i].PageIndex = i;
                    toUpdate.Add(_Pages[i]);
                }
            }
            MudDialog.Close(DialogResult.Ok(toUpdate));
        }
    }
}
