namespace SelvoLio.Views;

#if ANDROID
using Android.Content;
using Android.Net;
using Application.Resources;
using Microsoft.Extensions.Logging;
#endif
using Brimera.ApplicationObjects;
using SelvoLio.Controls;
using SelvoLio.Resources;
using SelvoLio.ViewModels;

public partial class UserTaskDailyBoardView : ContentPage
{
    public UserTaskDailyBoardView()
	{
		InitializeComponent();

        if (ViewModel != null)
        {
            ViewModel.CurrentWeekDatesUpdated += (_, args) =>
            {
                OnPropertyChanged(nameof(LeftArrowIsVisible));
                OnPropertyChanged(nameof(RightArrowIsVisible));
            };
        }

        BindingContext = this;
	}

#if ANDROID

    private void UserTasksListViewAlternative_ItemLongPressed(object? sender, Syncfusion.Maui.ListView.ItemLongPressedEventArgs e)
    {
        UserTasksListViewAlternative.MultipleSelectionMode = Syncfusion.Maui.ListView.ListViewMultipleSelectionMode.SelectByTap;
        UserTasksListViewAlternative.MultiSelectionDirection = Syncfusion.Maui.ListView.ListViewMultiSelectionDirection.Down;
    }

    private void UserTasksListView_ItemLongPressed(object? sender, Syncfusion.Maui.ListView.ItemLongPressedEventArgs e)
    {
        UserTasksListView.MultipleSelectionMode = Syncfusion.Maui.ListView.ListViewMultipleSelectionMode.SelectByTap;
        UserTasksListView.MultiSelectionDirection = Syncfusion.Maui.ListView.ListViewMultiSelectionDirection.Right;
    }

    void onDownloadProgressChanged(object sender, Brimera.CarreWebComponents.Kiosk.DownloadProgressChangedEventArgs e)
    {
        ViewModel.RefreshDownloadProgress(e.ProgressPercentage);
    }

    private void onDownloadCompleted(object? sender, Brimera.CarreWebComponents.Kiosk.CompletedEventArgs e)
    {
        ViewModel.OnDownloadCompleted(e.Completed);
    }

    public void KioskTasksPacksSync()
    {
        if (ViewModel != null)
        {
            ViewModel.OnDownloadingTasksPack();
            Task.Run(() =>
            {
                try
                {
                    Intent intent = new Intent(Android.App.Application.Context, typeof(KioskManagerSyncService));
                    if (Android.App.Application.Context.StartForegroundService(intent) == null)
                    {
                        ((App)App.Current).Services.GetService<ILogger<UserTaskDailyBoardView>>()?.LogError("UserTaskDailyBoardView.KioskTasksPacksSync: Failed to start the service KioskManagerSyncService");
                    }
                }
                catch (Exception exc)
                {
                    ((App)App.Current).Services.GetService<ILogger<UserTaskDailyBoardView>>()?.LogError(exc, "UserTaskDailyBoardView.KioskTasksPacksSync: Exception with the downloading tasks pack");
                }
            });
        }
    }
#endif

    public DateTimeOffset LeftArrowDate => ViewModel.CurrentWeekBeginDate.AddDays(-7);
    public DateTimeOffset RightArrowDate => ViewModel.CurrentWeekBeginDate.AddDays(7);

    internal bool LeftArrowIsVisible => ViewModel.iNotifyPropertyChanged != null && LeftArrowDate >= ViewModel.iNotifyPropertyChanged.Begin;
    internal bool RightArrowIsVisible => ViewModel.iNotifyPropertyChanged != null && RightArrowDate <= ViewModel.iNotifyPropertyChanged.End;

    #region UserTasksList

    internal DataTemplate CreateUserTaskItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var image = new Image();
            image.SetBinding(Image.SourceProperty, nameof(UserTaskModel.ImageSource));

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, nameof(UserTaskModel.Name));

            var statusLabel = new Label();
            statusLabel.SetBinding(Label.TextProperty, nameof(UserTaskModel.UserTaskStatus));

            var validationStatusLabel = new Label();
            validationStatusLabel.SetBinding(Label.TextProperty, nameof(UserTaskModel.UserTaskValidationStatus));

            var beginDateLabel = new Label();
            beginDateLabel.SetBinding(Label.TextProperty, nameof(UserTaskModel.BeginDate));

            var endDateLabel = new Label();
            endDateLabel.SetBinding(Label.TextProperty, nameof(UserTaskModel.EndDate));

            var durationLabel = new Label();
            durationLabel.SetBinding(Label.TextProperty, nameof(UserTaskModel.TotalDurationString));

            var amountLabel = new Label();
            amountLabel.SetBinding(Label.TextProperty, nameof(UserTaskModel.TotalCurrentAmount));

            var layout = new VerticalStackLayout
            {
                Children = { image, nameLabel, statusLabel, validationStatusLabel, beginDateLabel, endDateLabel, durationLabel, amountLabel }
            };

            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(UserTaskDailyBoardViewModel.ShowUserTaskListCommand), source: ViewModel));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            layout.GestureRecognizers.Add(tapGesture);

            return layout;
        });
    }

    #endregion

    #region TimesList

    async void OnOkayButtonClicked(object sender, AdjectiveDateTimeEventArgs e)
    {
        try
        {
            var user = await DependencyService.Resolve<ISvoContext>().FindUserByCarreServIdAsync(System.Guid.Parse(ViewModel.ConfigParameter.AppCurrentUserId));

            var task = _userTasksNotHavingDurationList[e.FirstIndex];
            await DependencyService.Resolve<ISvoContext>().StoreEntityAsync(task);

            task.OnPropertyChanged(nameof(task.TaskCompletionPercentageString_and_BarrWidth));

            ViewModel.RefreshVisibleDataOfTimesListAsync(user);
        }
        catch (Exception ex)
        {
            await DisplayAlert("Error", ex.Message, "OK");
        }
    }

    async void OnResetWasClicked(object sender, AdjectiveDateTimeEventArgs e)
    {
        try
        {
            var task = _userTasksNotHavingDurationList[e.FirstIndex];
            task.TimeSliceList.Clear();

            await DependencyService.Resolve<ISvoContext>().StoreEntityAsync(task);

            task.OnPropertyChanged(nameof(task.TaskCompletionPercentageString_and_BarrWidth));

            var user = await DependencyService.Resolve<ISvoContext>().FindUserByCarreServIdAsync(System.Guid.Parse(ViewModel.ConfigParameter.AppCurrentUserId));
            ViewModel.RefreshVisibleDataOfTimesListAsync(user);
        }
        catch (Exception ex)
        {
            await DisplayAlert("Error", ex.Message, "OK");
        }
    }


    void OnFlashButtonClicked(object sender, TimeSlotModelDetails.EventArgs e)
    {
        _userTasksNotHavingDurationList[e.FirstIndex].TimeSliceList[e.SecondIndex].IsFlashing = false;

        try
        {
            var barcode = ((Barcode)e.CustomObject).BarcodeValue;
            _userTasksNotHavingDurationList[e.FirstIndex].TimeSliceList[e.SecondIndex].BarcodeValue = barcode;

            EditableDetails.Entries[0].ButtonBar.IsVisible = true;
            EditableDetails.ShowDetails(e.FirstIndex, e.SecondIndex);
        }
        catch (Exception ex)
        {
        }
    }

    void OnDetailsWereShown(object sender, AdjectiveDateTimeEventArgs e)
    {
        EditableDetails.Entries[0].ButtonBar.IsVisible = false;

        EditableDetails.ShowDetails(e.FirstIndex, e.SecondIndex);
    }

    #endregion

#region WeekDonutChart

    void MouseEventHandler_PointerLeftOrActionUp(object? sender, EventArgs e)
    {
        double l_XScrollTo = ViewModel.WeekChartModel.ChartAdjectiveList.Count * 9.6 * 20 + 20;
        NextPrevXScrollView.ScrollToAsync(new Point((l_XScrollTo <= 120 ? 0.0 : l_XScrollTo <= NextPrevXScrollView.Width ? 120.0 + ((this.Width - l_XScrollTo - 240) / 2) : l_XScrollTo), 0), ScrollToPosition.Start, true);
    }
    #endregion

}
