/*
 * Drives an overlay where a user attaches a photo or a drawing to a task and then confirms it.
 * Either capture path builds a BlobData into SelectedBlob. Valid then uploads that blob, and only
 * after the upload succeeds does it save UserTask. Only after that save succeeds does it show a
 * resume overlay and report back through Callback. Mode is fixed at construction and decides the
 * blob category and code, whether the task is closed, and which IsSummary/IsFinish/IsEdit flag is
 * true.
 */
using Brimera.ApplicationObjects;
using SelvoLio.Models;
using SelvoLio.Views;
using SelvoLio.Views.Dialogs;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using Brimera.Objects.Services.BusinessServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Resources.Languages;

namespace SelvoLio.ViewModels;

public partial class UserTaskFormOverlayViewModel : BaseBusinessDialogViewModel
{
    // Propriétés
    private readonly BlobDataService _BlobDataService;
    public BlobDataService BlobDataService => _BlobDataService;
    private readonly UserTaskService _UserTaskService;
    public UserTaskService UserTaskService => _UserTaskService;
    /// <summary>
    /// Invoked with (false, null) on cancel, and with (true, UserTask) once the resume overlay
    /// reports back after a successful save.
    /// </summary>
    public Action<bool?, UserTask> Callback { get; set; }
    [ObservableProperty] private UserTask userTask;
    [ObservableProperty] private BlobData selectedBlob;
    [ObservableProperty] private ImageSource imageSource;
    [ObservableProperty] private string title;
    [ObservableProperty] private bool isImageVisible;
    [ObservableProperty] private DateTime arrivedDate;
    /// <summary>
    /// Changing Mode raises change notifications for the three derived flags below, so bindings on
    /// them refresh together.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsSummary))]
    [NotifyPropertyChangedFor(nameof(IsFinish))]
    [NotifyPropertyChangedFor(nameof(IsEdit))]
    private UserTaskFormDialogModel.EUserTaskMode mode;
    [ObservableProperty] private bool isSignatureEmpty = true;
    public ColorPalette ColorPalette { get; }
    public bool IsSummary => Mode == UserTaskFormDialogModel.EUserTaskMode.Summary;
    public bool IsFinish => Mode == UserTaskFormDialogModel.EUserTaskMode.Finish;
    public bool IsEdit => Mode == UserTaskFormDialogModel.EUserTaskMode.Edit;

    // Constructeur
    public UserTaskFormOverlayViewModel(ViewModelService viewModelService, BlobDataService blobDataService, UserTaskService userTaskService,
        string title, UserTask userTask, UserTaskFormDialogModel.EUserTaskMode mode, Action<bool?, UserTask> callback, ColorPalette colorPalette = null) : base(viewModelService)
    {
        _BlobDataService = blobDataService;
        _UserTaskService = userTaskService;
        Callback = callback;
        ColorPalette = colorPalette ?? ColorPalette.DefaultPalette;

        Title = title;
        UserTask = userTask;
        Mode = mode;

        // Finish mode pre-fills EndDate from the device clock for display; Valid later overwrites
        // it with server time.
        if (Mode == UserTaskFormDialogModel.EUserTaskMode.Finish)
        {
            UserTask.EndDate = DateTime.Now;
        }

        UpdateArrivedDate(); //Détermine la date à laquelle l'utilisateur est arrivé au magasin
    }

    // Commandes
    [RelayCommand] private void Cancel() => Callback(false, null);
    [RelayCommand]
    private async Task Valid()
    {
        // A blob with a non-empty name is required; both capture paths always set one, so this
        // only fails before any capture.
        if (SelectedBlob != null && !string.IsNullOrEmpty(SelectedBlob.Name))
        {
            // Only Finish mode closes the task; Summary and Edit save it with its status
            // unchanged.
            if (Mode == UserTaskFormDialogModel.EUserTaskMode.Finish)
            {
                UserTask.TaskStatus = EUserTaskStatus.Closed;
                UserTask.EndDate = BusinessContext.Current.ServerDateTimeNow;
            }

            // The task save is chained from the blob upload's success handler, so a failed upload
            // never saves the task.
            await SaveImages(SelectedBlob);
        }
        else
        {
            await _ViewModelService.DisplayInformationAsync("Vous ne pouvez pas valider sans prendre de photo.");
        }
    }
    [RelayCommand]
    public async Task PickPicture()
    {
        await _ViewModelService.ShowCameraInputDialog("Prendre une photo", String.Empty, false, async (dialogResult, value) =>
        {
            // A cancelled or empty capture leaves any previously selected blob and preview
            // untouched.
            if (dialogResult && value != null)
            {
                string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                // Replace only swaps spaces for underscores, so a login "A B" yields a name ending
                // "_FR_A_B"; letter case is unchanged.
                string upperCaseLogin = UserTask.AffectedUserLogin.Replace(" ", "_");

                string fileName = $"{timestamp}_FR_{upperCaseLogin}";
                // The photo goes through a cache file and is read back whole into memory for the
                // blob's Data.
                string tempFilePath = Path.Combine(FileSystem.CacheDirectory, fileName);
                using (var stream = value.AsStream())
                using (var fs = File.OpenWrite(tempFilePath))
                {
                    await stream.CopyToAsync(fs);
                }
                byte[] data = File.ReadAllBytes(tempFilePath);

                string category = string.Empty;

                // Summary photos are "CheckIn"; both Finish and Edit photos fall into "CheckOut",
                // unlike drawings, which get "Edit" in Edit mode. Photo blobs use the bare task id
                // as Code, with no suffix.
                if (Mode == UserTaskFormDialogModel.EUserTaskMode.Summary)
                {
                    category = "CheckIn";
                }
                else
                {
                    category = "CheckOut";
                }

                // Création et assignation de BlobData
                var blobData = new BlobData
                {
                    Name = fileName,
                    Data = data,
                    Code = UserTask.UserTaskId.ToString(),
                    Category = category
                };

                SelectedBlob = blobData;
                // The factory opens a fresh MemoryStream over the same bytes on each call, so the
                // preview can be reloaded.
                ImageSource = ImageSource.FromStream(() => new MemoryStream(blobData.Data));
            }
        });
    }

    // Méthodes
    private async Task SaveImages(BlobData blobData)
    {
        // On failure the user is offered a retry, which calls this method again with the same
        // blob; declining just ends the flow with no callback.
        await CallApiAsync(() => BlobDataService.SaveBlobDataApiAsync(blobData), nameof(SaveImages), async (data) =>
        {
            await SaveUserTask();
        },
        (errorMessage, error) =>
            {
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
                {
                    if (result == true)
                    {
                        await SaveImages(blobData);
                    }
                });
            },
            busyMessage: AppRes.Loading);
    }
    /// <summary>
    /// Buffers a drawing into memory, builds a "_SG_" blob whose Code is the task id plus the mode
    /// suffix (for example id 42 in Finish mode gives "42CheckOut"), then validates at once. A null
    /// stream returns without doing anything. Any exception, including ones raised inside Valid
    /// before its first await, is shown as an alert instead of propagating.
    /// </summary>
    public async Task SaveDrawingAsync(Stream drawingStream)
    {
        try
        {
            if (drawingStream == null) return;

            string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            string upperCaseLogin = UserTask.AffectedUserLogin.Replace(" ", "_");
            string fileName = $"{timestamp}_SG_{upperCaseLogin}";

            string cacheDir = FileSystem.CacheDirectory;
            string tempFilePath = Path.Combine(cacheDir, fileName);

            byte[] data;
            using (var memoryStream = new MemoryStream())
            {
                await drawingStream.CopyToAsync(memoryStream);
                data = memoryStream.ToArray();
            }

            string category = string.Empty;
            string code = string.Empty;

            // In Edit mode the category is "Edit" and the code follows the same task-id pattern.
            if (Mode == UserTaskFormDialogModel.EUserTaskMode.Summary)
            {
                category = "CheckIn".ToString();
                code = (UserTask.UserTaskId.ToString() + "CheckIn".ToString());
            }
            else if (Mode == UserTaskFormDialogModel.EUserTaskMode.Finish)
            {
                category = "CheckOut".ToString();
                code = (UserTask.UserTaskId.ToString() + "CheckOut".ToString());
            }
            else
            {
                category = "Edit";
                code = (UserTask.UserTaskId.ToString() + "Edit");
            }


            // Création et assignation de BlobData
            var blobData = new BlobData
            {
                Name = fileName,
                Data = data,
                Code = code,
                Category = category
            };

            SelectedBlob = blobData;

            // The blob just set has a non-empty name, so Valid's check passes and the upload
            // starts immediately.
            await Valid();
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlertAsync("Erreur", $"Impossible d'enregistrer une signature : {ex.Message}", "OK");
        }
    }
    private async Task SaveUserTask()
    {
        await CallApiAsync(() => UserTaskService.SaveUserTaskApiAsync(UserTask), nameof(SaveUserTask), async (data) =>
        {
            // The resume overlay is told whether this save closed the task.
            bool isClosing = Mode == UserTaskFormDialogModel.EUserTaskMode.Finish;
            await ViewModelService.ShowUserTaskResumeOverlayAsync(UserTask, isClosing, result =>
            {
                // The overlay's result value is ignored; any close of the resume overlay counts as
                // a success.
                Callback(true, UserTask);
            }, ColorPalette);

        },
        (errorMessage, error) =>
        {
            // The retry re-sends only the task, because the blob upload has already succeeded.
            ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
            {
                if (result == true)
                {
                    await SaveUserTask();
                }
            });
        },
        busyMessage: AppRes.Loading);
    }
    private void UpdateArrivedDate()
    {
        // TaskCode must have at least one underscore, and its second segment must be exactly
        // fourteen digits in yyyyMMddHHmmss form; otherwise the constructor throws. For example,
        // "T_" followed by those fourteen digits gives that moment. Any further "_" segments are
        // ignored, and the null provider means the current culture is used.
        string[] splittedString = UserTask.TaskCode.Split("_");
        ArrivedDate = DateTime.ParseExact(splittedString[1], "yyyyMMddHHmmss", null);
    }

}
