/*
 * Two picker dialogs, each closing itself and reporting the outcome through its Callback as a
 * success flag plus the chosen item. The first lists BlobData entries of one category from the
 * shared list base. Picking an entry whose stored content is empty opens the edit form instead of
 * returning. The second shows a fixed touch-image catalogue grouped by category and narrowed by a
 * keyword. Each re-filter replaces FilteredTouchImages and recounts TotalImage.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using Brimera.Objects.Extensions;
using SelvoLio.Views;
using SelvoLio.Views.ImageLibrary;

namespace SelvoLio.ViewModels
{
    public partial class BlobDataSelectDialogModel : BlobDataListBaseViewModel
    {
        /// <summary>
        /// The category given here scopes the list, and is written into any new BlobData created
        /// for a line that has no stored content.
        /// </summary>
        public BlobDataSelectDialogModel(ViewModelService viewModelService, BlobDataService blobDataService, string blobDataCategory) : base(viewModelService, blobDataService)
        {
            IsEditionMode = false;
            IsSelectionMode = true;
            BlobDataCategory = blobDataCategory;
        }
        /// <summary>
        /// Receives (true, line) after a successful pick, or (false, null) when cancelled; it runs
        /// only after the dialog has been closed.
        /// </summary>
        public Action<bool, BlobDataLine> Callback { get; set; }

        public override async void Loaded()
        {
            base.Loaded();
            // Recharger suite à un retour depuis un formulaire d'un objet
            await RefreshItems();
        }
        [RelayCommand]
        private async Task SelectKeyword()
        {
            // KeywordFilter changes only when the overlay is confirmed; dismissing it keeps the
            // previous filter.
            await ViewModelService.ShowKeyboardOverlayAsync("Entrer un mot clé", null, KeywordFilter, false, (dialogResult, value) =>
            {
                if (dialogResult == true)
                {
                    KeywordFilter = value;
                }
            });
        }
        [RelayCommand]
        private async Task Cancel()
        {
            await ViewModelService.CloseDialogAsync();
            Callback?.Invoke(false, null);
        }
        [RelayCommand]
        private async Task ProcessBlobDataSelection(BlobDataLine blobDataLine)
        {
            // Selection mode is set in the constructor, so this guard only trips if the flag is
            // switched off afterwards.
            if (!IsSelectionMode)
            {
                ViewModelService.ShowPopupAsync("Erreur : Le mode sélection est désactivé.", 2000, backColor: "#323232", textColor: "White");
                return;
            }
            // The full record is fetched so the check below can see whether any content bytes are
            // actually stored for the line.
            ApiResult<BlobData> result = await BlobDataService.GetBlobDataApiAsync(blobDataLine.Code);
            // A null result, null data or an empty byte array all fail this test, because a
            // null-propagated length never compares greater than zero.
            if (result?.Data?.Data?.Length > 0)
            {
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, blobDataLine);
            }
            else
            {
                // Reuses the fetched record when one exists, otherwise builds a new one from the
                // line and the dialog's category so the form opens prefilled.
                var blobData = result?.Data ?? new BlobData() { Code = blobDataLine.Code, Category = BlobDataCategory, Name = blobDataLine.Name, Description = blobDataLine.Description };
                // The dialog stays open; once the form returns, whatever its result, the list is
                // reloaded to show what was saved.
                await ViewModelService.ShowBlobDataFormDialog(blobData, async (dialogResult, value) =>
                {
                    await RefreshItems();
                });
            }
        }
    }
    public partial class TouchImageSelectDialogModel : BaseBusinessPageViewModel
    {
        [ObservableProperty]
        private List<TouchImage> _TouchImages = new List<TouchImage>();

        [ObservableProperty]
        private ObservableCollection<TouchImageGroup> _FilteredTouchImages = new ObservableCollection<TouchImageGroup>();

        [ObservableProperty]
        private int _TotalImage;

        [ObservableProperty]
        private TouchImage _SelectedTouchImage;

        [ObservableProperty]
        private string _KeywordFilter;
        public TouchImageSelectDialogModel(ViewModelService viewModelService, string initialTouchImage, string imageType) : base(viewModelService)
        {
            // Only these two type strings load a catalogue; any other value leaves TouchImages
            // empty, and nothing matches the initial name.
            if (imageType == "product")
            {
                TouchImages = TouchImage.V4ProductImages.ToList();
            }
            if (imageType == "salesLocationItem")
            {
                TouchImages = TouchImage.V4SalesLocationItemImages.ToList();
            }
            // Sets the backing field directly, so no change notification fires during
            // construction; the result is null when no image has that exact name.
            _SelectedTouchImage = TouchImages.Where(it => it.Name == initialTouchImage).FirstOrDefault();
        }
        public Action<bool, TouchImage> Callback { get; set; }

        public override void Loaded()
        {
            base.Loaded();
            // A null keyword skips filtering, so the first display shows every image.
            RefreshTouchImages(null);
        }
        partial void OnKeywordFilterChanged(string value)
        {
            // Each change to the keyword immediately rebuilds the grouped list.
            RefreshTouchImages(value);
        }

        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.CloseDialogAsync();
            Callback?.Invoke(false, null);
        }
        [RelayCommand]
        public void RefreshTouchImages(string keyword)
        {
            FilteredTouchImages.Clear();

            IQueryable<TouchImage> filteredTouchImages = TouchImages.AsQueryable();
            // Matches case-insensitively on the displayed label or the category; images with an
            // empty label or category can match only on the other field.
            if (!string.IsNullOrEmpty(keyword))
            {
                filteredTouchImages = filteredTouchImages.Where(it =>
                        (!string.IsNullOrEmpty(it.DisplayedLabel) && it.DisplayedLabel.Contains(keyword, StringComparison.InvariantCultureIgnoreCase)) ||
                        (!string.IsNullOrEmpty(it.Category) && it.Category.Contains(keyword, StringComparison.InvariantCultureIgnoreCase)));
            }

            ObservableCollection<TouchImageGroup> list = new ObservableCollection<TouchImageGroup>();
            // Images with no category are grouped under the library's "no category" label, and
            // groups are sorted by that key. For example, categories "Drinks", "Drinks" and ""
            // give a "Drinks" group of 2 and a no-category group of 1.
            foreach (var group in
                filteredTouchImages.GroupBy(img => string.IsNullOrEmpty(img.Category) ? ImageLibraryRes.NoCategory : img.Category)
                                   .OrderBy(g => g.Key)
                                   .Select(g => new TouchImageGroup(g.Key, g))
                                   .ToList())
            {
                list.Add(group);
            }
            // A new collection is assigned instead of filling the old one, so bound views get a
            // single property change.
            FilteredTouchImages = list;

            // The count covers only images that passed the filter, 3 in the example above.
            TotalImage = FilteredTouchImages.Sum(g => g.Count);
        }
        [RelayCommand]
        private async Task SelectTouchImage(TouchImage touchImage)
        {
            this.SelectedTouchImage = touchImage;
            await ViewModelService.CloseDialogAsync();
            Callback?.Invoke(true, touchImage);
        }
    }
    /// <summary>
    /// One category's images, with Category acting as the group header for grouped list display.
    /// </summary>
    public class TouchImageGroup : List<TouchImage>
    {
        public TouchImageGroup(string category, IEnumerable<TouchImage> items) : base(items)
        {
            Category = category;
        }
        public string Category { get; set; }
    }
}
