/*
 * Drives a dialog that records a check-in, check-out or edit of a user task by attaching one
 * image, either a camera photo or a drawn signature, then saving the image and the task in turn.
 * PickPicture and SaveDrawingAsync each build a BlobData and store it in SelectedBlob, and
 * SaveDrawingAsync goes on to call Valid itself. Valid requires that blob, marks the task ended in
 * Finish mode, and calls SaveImages. Only when the image save succeeds does SaveUserTask run, and
 * only when that succeeds is the dialog closed and Callback invoked. Mode decides the blob
 * category, the blob code and the confirmation message.
 */
using SelvoLio.Views;
using SelvoLio.Views.TimeTracking;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    public partial class UserTaskFormDialogModel : BaseBusinessDialogViewModel
    {
        private readonly Brimera.Objects.Services.BusinessServices.BlobDataService _BlobDataService;
        private readonly Brimera.Objects.Services.BusinessServices.UserTaskService _UserTaskService;

        public Brimera.Objects.Services.BusinessServices.BlobDataService BlobDataService { get { return _BlobDataService; } }
        public Brimera.Objects.Services.BusinessServices.UserTaskService UserTaskService { get { return _UserTaskService; } }

        [ObservableProperty]
        LayoutOptions verticalOptions;

        [ObservableProperty]
        Brimera.Objects.UserTask userTask;

        [ObservableProperty]
        Brimera.Objects.BlobData selectedBlob;

        [ObservableProperty]
        ImageSource imageSource;

        [ObservableProperty]
        string title;

        [ObservableProperty]
        bool isImageVisible = false;

        [ObservableProperty]
        DateTime arrivedDate;

        [ObservableProperty]
        EUserTaskMode mode;

        [ObservableProperty]
        bool isSignatureEmpty = true;

        /// <summary>
        /// These derived flags are not generated properties, so OnModeChanged must raise their
        /// change notifications or bindings on them go stale.
        /// </summary>
        public bool IsSummary => Mode == EUserTaskMode.Summary;

        public bool IsFinish => Mode == EUserTaskMode.Finish;

        public bool IsEdit => Mode == EUserTaskMode.Edit;

        public UserTaskFormDialogModel(
            ViewModelService viewModelService,
            Brimera.Objects.Services.BusinessServices.BlobDataService blobDataService,
            Brimera.Objects.Services.BusinessServices.UserTaskService userTaskService,
            string title, Brimera.Objects.UserTask userTask, EUserTaskMode mode) : base(viewModelService)
        {
            Title = title;
            _BlobDataService = blobDataService;
            _UserTaskService = userTaskService;
            UserTask = userTask;
            Mode = mode;

            VerticalOptions = AppDialogPreferences.DialogVerticalOptions;

            // Prefills the end time from the device clock for display; Valid overwrites it with
            // the server time before saving.
            if (Mode == EUserTaskMode.Finish)
                UserTask.EndDate = DateTime.Now;

            // Runs in the constructor, so a TaskCode that does not fit the format
            // UpdateArrivedDate expects makes construction throw.
            UpdateArrivedDate();

        }

        /// <summary>
        /// Invoked only once both saves have succeeded, and always with true; Cancel closes the
        /// dialog without invoking it.
        /// </summary>
        public Action<bool?, Brimera.Objects.UserTask> Callback { get; set; }

        partial void OnModeChanged(EUserTaskMode value)
        {
            OnPropertyChanged(nameof(IsSummary));
            OnPropertyChanged(nameof(IsFinish));
            OnPropertyChanged(nameof(IsEdit));
        }

        [RelayCommand]
        async Task Cancel()
        {
            await ViewModelService.CloseDialogAsync();
        }

        [RelayCommand]
        async Task Valid()
        {
            // Both image paths set a non-empty Name, so this error appears only when no photo or
            // signature has been captured yet.
            if (SelectedBlob != null && !string.IsNullOrEmpty(SelectedBlob.Name))
            {
                // Only Finish changes the status; Summary and Edit send the task as it stands.
                if (Mode == EUserTaskMode.Finish)
                {
                    UserTask.TaskStatus = Brimera.Objects.EUserTaskStatus.Ended;
                    UserTask.EndDate = Brimera.ApplicationObjects.BusinessContext.Current.ServerDateTimeNow;
                }

                // SaveImages chains SaveUserTask on success, so the image is stored before the
                // task.
                await SaveImages(SelectedBlob);
            }
            else
            {
                await ViewModelService.DisplayInformationAsync(TimeTrackingRes.PhotoRequiredError);
            }
        }

        [RelayCommand]
        public async Task PickPicture()
        {

            await ViewModelService.ShowCameraInputDialog(TimeTrackingRes.TakePhotoTitle, string.Empty,
                false, async (dialogResult, value) =>
                {
                    // Runs only for a confirmed dialog that returned a value; a cancelled camera
                    // leaves any earlier blob in place.
                    if (dialogResult == true && value != null)
                    {
                        // On recompose le nom du fichier à partir de l'employé et de la date
                        var fileDate = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                        var fileEmployee = UserTask.AffectedUserLogin.Replace(" ", "_");
                        // The name is the local timestamp, then "_FR_", then the login with each
                        // space turned into an underscore, so login "a b" gives
                        // "<timestamp>_FR_a_b".
                        var fileName = $"{fileDate}_FR_{fileEmployee}";

                        string tempFilePath = Path.Combine(FileSystem.CacheDirectory, fileName);
                        using (var stream = value.AsStream())
                        using (var fs = File.OpenWrite(tempFilePath))
                            await stream.CopyToAsync(fs);

                        // The photo goes through a cache file and is read back as bytes, which
                        // become the blob data.
                        var placeBytes = File.ReadAllBytes(tempFilePath);
                        var category = string.Empty;
                        // Any mode other than Summary, Edit included, files the photo as
                        // "CheckOut".
                        if (Mode == EUserTaskMode.Summary)
                            category = "CheckIn";
                        else
                            category = "CheckOut";

                        // Code is the bare task id here, whereas SaveDrawingAsync appends the
                        // category to it.
                        var blob = new Brimera.Objects.BlobData
                        {
                            Name = fileName,
                            Data = placeBytes,
                            Code = UserTask.UserTaskId.ToString(),
                            Category = category
                        };
                        SelectedBlob = blob;
                        // The factory opens a new MemoryStream over the same bytes each time the
                        // image is loaded, so it can be read more than once.
                        ImageSource = ImageSource.FromStream(() => new MemoryStream(blob.Data));
                    }
                }, false);
        }

        private async Task SaveImages(Brimera.Objects.BlobData blobData)
        {
            // On failure the retry prompt reruns SaveImages with the same blob, so the image is
            // sent again before the task is saved.
            await CallApiAsync(
                () => BlobDataService.SaveBlobDataApiAsync(blobData, false),
                nameof(SaveImages),
                async data =>
                {
                    await SaveUserTask();
                },
                (errorMessage, error) =>
                {
                    ConfirmRetry(
                        SelvoLio.Resources.Languages.AppRes.ConfirmRetry,
                        errorMessage, error,
                        false,
                        async result => { if (result == true) await SaveImages(blobData); });
                },
                true,
                SelvoLio.Resources.Languages.AppRes.Loading);
        }

        public async Task SaveDrawingAsync(Stream drawingStream)
        {

            try
            {
                // A null stream returns quietly without validating anything.
                if (drawingStream == null)
                    return;

                // On recompose le nom du fichier à partir de l'employé et de la date
                var fileDate = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                var fileEmployee = UserTask.AffectedUserLogin.Replace(" ", "_");
                var fileName = $"{fileDate}_SG_{fileEmployee}";

                string tempFilePath = Path.Combine(
                    FileSystem.CacheDirectory, fileName);
                byte[] byteArray;
                using (var memoryStream = new MemoryStream())
                {
                    await drawingStream.CopyToAsync(memoryStream);
                    byteArray = memoryStream.ToArray();
                }

                var category = string.Empty;
                var code = string.Empty;
                // With task id 42, Summary gives code "42CheckIn" and Finish gives "42CheckOut";
                // Edit uses category "Edit" and leaves the code empty.
                if (Mode == EUserTaskMode.Summary)
                {
                    category = "CheckIn".ToString();
                    code = UserTask.UserTaskId.ToString() + "CheckIn".ToString();
                }
                else if (Mode == EUserTaskMode.Finish)
                {
                    category = "CheckOut".ToString();
                    code = UserTask.UserTaskId.ToString() + "CheckOut".ToString();
                }
                else
                    category = "Edit";

                var blob = new Brimera.Objects.BlobData
                {
                    Name = fileName,
                    Data = byteArray,
                    Code = code,
                    Category = category
                };
                // The name set above is never empty, so the Valid call below always goes on to the
                // save chain.
                SelectedBlob = blob;

                // Automatically validate the task once the drawing is saved
                await Valid();
            }
            catch (Exception ex)
            {
                // Catches exceptions raised while copying the stream or thrown out of Valid, and
                // shows their message in a format string.
                await Shell.Current.DisplayAlertAsync(
                    TimeTrackingRes.GenericErrorTitle,
                    string.Format(TimeTrackingRes.SignatureSaveErrorFormat, ex.Message),
                    "OK");
            }
        }

        // Sauvegarde de la tache
        private async Task SaveUserTask()
        {
            await CallApiAsync(
                () => UserTaskService.SaveUserTaskApiAsync(UserTask),
                "SaveUserTask",
                async data =>
                {
                    // Edit mode falls into the else branch and shows the check-out message.
                    if (Mode == EUserTaskMode.Summary)
                    {
                        await ViewModelService.DisplayInformationAsync(TimeTrackingRes.CheckInRecordedMessage);
                    }
                    else
                    {
                        await ViewModelService.DisplayInformationAsync(TimeTrackingRes.CheckOutRecordedMessage);
                    }
                    // The dialog is closed before Callback runs, so the caller gets control after
                    // the dialog is gone.
                    await ViewModelService.CloseDialogAsync();

                    Callback?.Invoke(true, UserTask); // Notify the caller on success
                },
                (errorMessage, error) =>
                {
                    // This retry reruns only the task save; the image saved earlier is not sent
                    // again.
                    ConfirmRetry(
                        SelvoLio.Resources.Languages.AppRes.ConfirmRetry,
                        errorMessage, error,
                        false,
                        async result => { if (result == true) await SaveUserTask(); });
                },
                true,
                SelvoLio.Resources.Languages.AppRes.Loading);
        }

        private void UpdateArrivedDate()
        {
            // TaskCode must hold at least one underscore, and its second segment must be exactly
            // 14 digits in yyyyMMddHHmmss form. A code without an underscore throws
            // IndexOutOfRangeException, and a wrong-format segment throws FormatException. The
            // null provider means the current culture is used.
            var arrivedHour = UserTask.TaskCode.Split("_");
            ArrivedDate = DateTime.ParseExact(arrivedHour[1], "yyyyMMddHHmmss", null);
        }

        public enum EUserTaskMode
        {
            Summary = 0,
            Finish = 1,
            /// <summary>
            /// Takes the value 2, following Finish.
            /// </summary>
            Edit
        }
    }
}
