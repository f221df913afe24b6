/*
 * Two page view models over the shared BlobData list base, differing only in type. Navigation
 * query parameters set the category and the edit and selection flags. Each time a page is shown,
 * its items are reloaded.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Views;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// These attributes map navigation query keys with the same names onto the inherited properties
    /// before the page is shown.
    /// </summary>
    [QueryProperty(nameof(BlobDataCategory), nameof(BlobDataCategory))]
    [QueryProperty(nameof(IsEditionMode), nameof(IsEditionMode))]
    [QueryProperty(nameof(IsSelectionMode), nameof(IsSelectionMode))]
    public class BlobDataListMinViewModel : BlobDataListBaseViewModel
    {
        public BlobDataListMinViewModel(ViewModelService viewModelService, BlobDataService blobDataService) : base(viewModelService, blobDataService)
        {
        }
        public override async void Loaded()
        {
            // Base loading runs first, then the items are fetched again, so changes saved in a
            // form opened from this list appear on return.
            base.Loaded();
            // Recharger suite à un retour depuis un formulaire d'un objet
            await RefreshItems();
        }
    }
    [QueryProperty(nameof(BlobDataCategory), nameof(BlobDataCategory))]
    [QueryProperty(nameof(IsEditionMode), nameof(IsEditionMode))]
    [QueryProperty(nameof(IsSelectionMode), nameof(IsSelectionMode))]
    public class BlobDataListNormalViewModel : BlobDataListBaseViewModel
    {
        public BlobDataListNormalViewModel(ViewModelService viewModelService, BlobDataService blobDataService) : base(viewModelService, blobDataService)
        {
        }
        public override async void Loaded()
        {
            // Same sequence as the lighter page: base loading, then a fresh reload so the list
            // reflects edits made elsewhere.
            base.Loaded();
            // Recharger suite à un retour depuis un formulaire d'un objet
            await RefreshItems();
        }
    }
}
