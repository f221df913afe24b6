/*
 * Shows the blob lines of one category, fetched from the API, lets the user narrow them by
 * keyword, and offers editing, forced download and bulk image import. Items holds the last search
 * result and FilterItems rebuilds FilteredItems and TotalImage from it; this runs after every
 * refresh and on every keyword change. BlobDataCategory must be set before RefreshItems, since it
 * is both the search filter and the local directory key. Bulk import pairs the picked files,
 * sorted by name, with blobs sorted by code. It fills empty blobs when there are enough of them,
 * and otherwise asks which filled blobs to replace before refreshing the list.
 */
using System.Collections.ObjectModel;
using SelvoLio.Views;
using Brimera.Common;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Resources.Languages;

namespace SelvoLio.ViewModels
{
    public partial class BlobDataListBaseViewModel: BaseBusinessPageViewModel
    {
        
    readonly BlobDataService _BlobDataService;
    public BlobDataService BlobDataService => _BlobDataService;


       
        [ObservableProperty]
        private bool _IsEditionMode = false;
        [ObservableProperty]
        private bool _IsSelectionMode = false;

        [ObservableProperty]
        protected string _BlobDataCategory = "";

            [ObservableProperty]
    private ObservableCollection<string> _ImageList = [];

        /// <summary>
        /// Not observable; the UI sees it only through FilteredItems. It starts as an empty array
        /// so FilterItems works before the first refresh.
        /// </summary>
        Brimera.Objects.BlobDataLine[] Items { get; set; } = Array.Empty<Brimera.Objects.BlobDataLine>();

            [ObservableProperty]
    private ObservableCollection<Brimera.Objects.BlobDataLine> _FilteredItems = [];
      
      
        [ObservableProperty]
        private string? _KeywordFilter;
     
      
        [ObservableProperty]
        private bool _OptionsVisible = false;

        /// <summary>
        /// Every keystroke that changes the filter rebuilds the visible list at once from the
        /// cached Items, without calling the API.
        /// </summary>
        partial void OnKeywordFilterChanged(string? value)
        {
            FilterItems();
        }
        [ObservableProperty]
        private int _TotalImage = 0;

        public BlobDataListBaseViewModel(ViewModelService viewModelService, BlobDataService blobDataService) : base(viewModelService)
        {
            _BlobDataService = blobDataService;
        }

        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }



        [RelayCommand]
        private void Options()
        {
            OptionsVisible = !OptionsVisible;
        }
        [RelayCommand]
        protected async Task RefreshItems()
        {
            // Closes the options panel first so it does not stay open over the reloaded list.
            OptionsVisible = false;

            await CallApiAsync<BlobDataLineResult>(() =>
            {
                // The search is scoped only by category, so keyword filtering is done locally
                // afterwards by FilterItems.
                var filter = new BlobDataFilter { Category = BlobDataCategory };
                return BlobDataService.SearchBlobDataApiAsync(filter);
            },
           nameof(RefreshItems),
           (data) =>
           {
               Items = data.BlobDataLines;
               var dir = BlobDataService.GetBlobDataCategoryDirPath(BlobDataCategory);


               // The category's local directory is ensured only after a successful search.
               DirectoryServices.CreateIfDirectoryNotExists(dir);

               FilterItems();
           },
           (errorMessage, error) =>
           {
               // On failure the user is asked to retry; a confirmed retry calls RefreshItems
               // again, so retries repeat only as long as the user keeps confirming.
               ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
                {
                    if (result == true)
                    {
                        await RefreshItems();
                    }

                });
           },
           isBusy: true,
           busyMessage: AppRes.Loading
           );
        }

        public void FilterItems()
        {



            // With an empty or null keyword the whole Items array is shown unchanged.
            var filteredProducts = Items;

            if (!string.IsNullOrEmpty(KeywordFilter))
            {
                // The match is case-insensitive in the current culture on Name or Description, and
                // a null field counts as no match; for example, the keyword "cat" matches a Name
                // of "Catalog".
                filteredProducts = Items.Where(x =>
                (x.Name?.Contains(KeywordFilter, StringComparison.CurrentCultureIgnoreCase) ?? false) ||
                (x.Description?.Contains(KeywordFilter, StringComparison.CurrentCultureIgnoreCase) ?? false)).ToArray();


            }

            // The existing collection is cleared and refilled rather than replaced, so bindings to
            // FilteredItems keep the same instance.
            FilteredItems.Clear();
            foreach (var product in filteredProducts)
            {
                FilteredItems.Add(product);
            }


            // Counts only the lines that pass the filter, not all fetched Items.
            TotalImage = FilteredItems.Count;

        }

        [RelayCommand]
        private async Task ForceDownloadImage()
        {
            IsBusy = true;
            // IsBusy is set back to false whether or not the download throws.
            try
            {
                await BlobDataService.ForceDownloadCategory(BlobDataCategory);
            }
            finally
            {
                IsBusy = false;
            }
            // The list is reloaded only after the download completes and the busy flag is cleared.
            await RefreshItems();
            FilterItems();

        }


        [RelayCommand]
        public async Task EditBlobData(BlobDataLine blobDataLine)
        {
            // The list line is not enough for editing, so the full blob is fetched by its code.
            var blobDataResult = await BlobDataService.GetBlobDataApiAsync(blobDataLine.Code);

            if (blobDataResult == null || blobDataResult.Data == null)
            {

                ViewModelService.ShowPopupAsync($"Image {blobDataLine.Code} not found", 2000, "#323232", "White");

                return;
            }

            var blobData = blobDataResult.Data;

            // The list is reloaded whenever the dialog calls back, whatever result it reports.
            await ViewModelService.ShowBlobDataFormDialog(blobData, async (result, value) =>
            {


                await RefreshItems();
            });



        }



        [RelayCommand]
        private async Task AddMultipleImages()
        {
            OptionsVisible = false;

            try
            {
                // Files are ordered case-insensitively by name so that the nth file goes to the
                // nth blob in code order.
                var selectedFiles = (await PickMultipleImageFilesAsync())
                    .OrderBy(it => it.FileName, StringComparer.OrdinalIgnoreCase)
                    .ToList();

                if (selectedFiles.Count == 0)
                {
                    return;
                }

                // Lines with a blank code are left out, and the rest are ordered ordinally
                // ignoring case; for example, "a2" comes before "B1".
                var sortedBlobDataLines = Items
                    .Where(it => !string.IsNullOrWhiteSpace(it.Code))
                    .OrderBy(it => it.Code, StringComparer.OrdinalIgnoreCase)
                    .ToList();

                if (sortedBlobDataLines.Count == 0)
                {
                    await ViewModelService.ShowInfoDialog("Information", "Aucun blob disponible.", "OK", null);
                    return;
                }

                IsBusy = true;
                BusyMessage = "Affectation des images en cours ...";

                // assignedCount counts saved images, readErrorCount counts files that could not be
                // read or were empty, and saveErrorCount counts failed fetches or saves.
                int assignedCount = 0;
                int saveErrorCount = 0;
                int readErrorCount = 0;
                bool isReplacementMode = false;

                var sortedBlobData = new List<BlobData>();
                foreach (var blobDataLine in sortedBlobDataLines)
                {
                    // Each blob is fetched in full to learn whether it already holds image data; a
                    // failed fetch counts as a save error and drops that blob.
                    var result = await BlobDataService.GetBlobDataApiAsync(blobDataLine.Code);
                    if (result.IsSuccess == false || result.Data == null)
                    {
                        saveErrorCount++;
                        continue;
                    }

                    sortedBlobData.Add(result.Data);
                }

                var emptyBlobData = sortedBlobData.Where(it => it.Data == null || it.Data.Length == 0).ToList();
                var filledBlobData = sortedBlobData.Where(it => it.Data != null && it.Data.Length > 0).ToList();

                int currentImageIndex = 0;
                // Empty blobs are filled only when they can take every picked file. With 3 files
                // and 5 empty blobs, the first 3 empty blobs by code get the files; with 3 files
                // and 2 empty blobs, this branch is skipped.
                if (emptyBlobData.Count >= selectedFiles.Count)
                {
                    foreach (var blobData in emptyBlobData)
                    {
                        if (currentImageIndex >= selectedFiles.Count)
                        {
                            break;
                        }

                        var sourceFile = selectedFiles[currentImageIndex++];
                        // A true result means saved, null means the file could not be read, and
                        // false means the save failed.
                        var assignedByResult = await AssignImageToBlobDataAsync(sourceFile, blobData);
                        if (assignedByResult == true)
                        {
                            assignedCount++;
                        }
                        else if (assignedByResult == null)
                        {
                            readErrorCount++;
                        }
                        else
                        {
                            saveErrorCount++;
                        }
                    }
                }
                else if (filledBlobData.Count > 0)
                {
                    isReplacementMode = true;
                    // The busy state is cleared while the selection dialog is shown and set again
                    // before the replacements start.
                    IsBusy = false;

                    var blobCodesToReplace = await AskBlobsToReplaceAsync(filledBlobData, selectedFiles.Count);
                    if (blobCodesToReplace.Count == 0)
                    {
                        // Cancelling or selecting nothing ends the import with no summary; the
                        // finally block still clears the busy state.
                        return;
                    }

                    IsBusy = true;
                    BusyMessage = "Remplacement des images en cours ...";

                    foreach (var blobCode in blobCodesToReplace)
                    {
                        if (currentImageIndex >= selectedFiles.Count)
                        {
                            break;
                        }

                        // Each chosen blob is fetched again by code before it is overwritten.
                        var blobDataResult = await BlobDataService.GetBlobDataApiAsync(blobCode);
                        if (blobDataResult.IsSuccess == false || blobDataResult.Data == null)
                        {
                            saveErrorCount++;
                            continue;
                        }

                        var sourceFile = selectedFiles[currentImageIndex++];
                        var replacedByResult = await AssignImageToBlobDataAsync(sourceFile, blobDataResult.Data);
                        if (replacedByResult == true)
                        {
                            assignedCount++;
                        }
                        else if (replacedByResult == null)
                        {
                            readErrorCount++;
                        }
                        else
                        {
                            saveErrorCount++;
                        }
                    }
                }

                // For example, 4 files with 3 saved gives 1 not assigned; this covers both read
                // and save failures.
                var notAssignedCount = selectedFiles.Count - assignedCount;

                await RefreshItems();
                FilterItems();

                // A summary dialog is shown only after filling empty blobs, not after
                // replacements.
                if (!isReplacementMode)
                {
                    await ViewModelService.ShowInfoDialog(
                        "Import terminé",
                        $"Images assignées : {assignedCount}/{selectedFiles.Count}\n" +
                        $"Non assignées (pas assez de blobs vides ou erreurs) : {notAssignedCount}\n" +
                        $"Erreurs lecture : {readErrorCount}\n" +
                        $"Erreurs sauvegarde : {saveErrorCount}",
                        "OK",
                        null);
                }
            }
            catch (Exception ex)
            {
                await ViewModelService.ShowInfoDialog("Erreur", $"Impossible d'ajouter plusieurs images : {ex.Message}", "OK", null);
            }
            finally
            {
                IsBusy = false;
                BusyMessage = string.Empty;
            }
        }

        private static async Task<IEnumerable<FileResult>> PickMultipleImageFilesAsync()
        {
            var imageFileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
            {
                { DevicePlatform.MacCatalyst, ["public.image"] },
                { DevicePlatform.iOS, ["public.image"] },
                { DevicePlatform.Android, ["image/*"] },
                { DevicePlatform.WinUI, [".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp"] }
            });

            var selectedFiles = await FilePicker.PickMultipleAsync(new PickOptions
            {
                PickerTitle = "Choisir des images",
                FileTypes = imageFileTypes
            });

            // Null entries in the picker result are dropped before the files are returned.
            return selectedFiles.Where(it => it != null).Cast<FileResult>();
        }

        /// <summary>
        /// Returns null when the file cannot be opened or read, or holds no bytes, and otherwise
        /// returns the success flag of the API save.
        /// </summary>
        private async Task<bool?> AssignImageToBlobDataAsync(FileResult file, BlobData blobData)
        {
            byte[] imageBytes;

            try
            {
                await using var fileStream = await file.OpenReadAsync();
                using var memoryStream = new MemoryStream();
                await fileStream.CopyToAsync(memoryStream);
                imageBytes = memoryStream.ToArray();
            }
            catch
            {
                return null;
            }

            if (imageBytes.Length == 0)
            {
                return null;
            }


            // The category must equal "ProductMin" exactly, with case counted, to get the smaller
            // size.
            var isImageProductMin = BlobDataCategory == "ProductMin";
            // Redimensionne à 128 pixels pour les images de type ProductMin, 512 pixels pour les autres
            var resizedImageBytes = BlobDataFormDialogModel.ResizeImage(imageBytes, isImageProductMin ? 128 : 512, isImageProductMin ? 128 : 512);
            
            // The fetched object is updated in place with the resized bytes, and that same object
            // is sent to the save.
            blobData.Data = resizedImageBytes;

            // The blob is saved through the API.
            var blobDataResult = await BlobDataService.SaveBlobDataApiAsync(blobData);
            return blobDataResult.IsSuccess;
        }

        private async Task<List<string>> AskBlobsToReplaceAsync(List<BlobData> filledBlobData, int maxSelection)
        {
            // Each choice carries the blob code in Tag, which is read back to build the returned
            // list.
            var selectableItems = filledBlobData
                .OrderBy(it => it.Code, StringComparer.OrdinalIgnoreCase)
                .Select(it => new SelectableItem
                {
                    Value = it.Code,
                    Name = it.Name,
                    AdditionalInfo = it.Code,
                    ImageSource = it.Code,
                    Tag = it.Code
                })
                .ToList();

            // The dialog reports through a callback, so this source turns that callback into a
            // task that can be awaited. A result other than true resolves it to null.
            var tcs = new TaskCompletionSource<List<SelectableItem>?>();

            await ViewModelService.ShowMultiSelectionDialog(
                "Choisir les blobs à remplacer",
                $"Sélectionnez jusqu'à {maxSelection} blob(s) à remplacer.",
                selectableItems,
                columnsCount: 1,
                callback: (result, items) => tcs.TrySetResult(result == true ? items : null),
                maxSelectionCount: maxSelection);

            var selected = await tcs.Task;
            if (selected == null || selected.Count == 0)
            {
                return [];
            }

            // Entries without a string Tag are dropped, and the list is capped at maxSelection
            // even if the dialog returns more.
            return selected
                .Select(it => it.Tag as string)
                .Where(it => !string.IsNullOrWhiteSpace(it))
                .Cast<string>()
                .Take(maxSelection)
                .ToList();
        }



    }
}
