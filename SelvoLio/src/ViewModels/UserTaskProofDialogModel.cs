/*
 * Backs a dialog that shows the proof photos taken when a user task was checked in and, once the
 * task has ended, checked out. Loaded calls LoadMainPage. LoadMainPage asks the blob data service
 * for a path built from the task id plus a suffix, and it shows a photo only when that file
 * exists. When no check-out photo can be shown, Message explains why.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace SelvoLio.ViewModels;

public partial class UserTaskProofDialogModel : BaseBusinessDialogViewModel
{
	[ObservableProperty]
	private LayoutOptions verticalOptions;

	[ObservableProperty]
	private UserTask userTask;

	[ObservableProperty]
	private string selectedCheckInImageSource = string.Empty;

	[ObservableProperty]
	private string selectedCheckOutImageSource = string.Empty;

	[ObservableProperty]
	private bool isCheckInVisible;

	[ObservableProperty]
	private bool isCheckOutVisible;

	[ObservableProperty]
	private string message = string.Empty;

	/// <summary>
	/// Gets or sets the callback.
	/// </summary>
	/// <value>The callback.</value>
	public Action<bool?> Callback { get; set; }

	public UserTaskProofDialogModel(ViewModelService viewModelService, UserTask userTask)
		: base(viewModelService)
	{
		VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
		UserTask = userTask;
	}

	public override void Loaded()
	{
		base.Loaded();
		LoadMainPage();
	}

	[RelayCommand]
	private async Task Cancel()
	{
		await base.ViewModelService.CloseDialogAsync();
		// The callback receives true after the dialog closes, whatever led to closing it.
		Callback?.Invoke(obj: true);
	}

	private void LoadMainPage()
	{
		// A check-out photo is looked for only once the task has an end date.
		if (UserTask.EndDate.HasValue)
		{
			// The key is the task id followed by "CheckOut"; the check-in photo uses the same id
			// with "CheckIn".
			string num = base.ViewModelService.BlobDataService.GetBlobDataPath(UserTask.UserTaskId.ToString() + "CheckOut");
			if (File.Exists(num))
			{
				SelectedCheckOutImageSource = num;
				IsCheckOutVisible = true;
			}
			else
			{
				Message = "Aucune preuve de fin de service disponible.";
				IsCheckOutVisible = false;
			}
		}
		else
		{
			// IsCheckOutVisible is left untouched here, so it keeps its earlier value, which is
			// false by default.
			Message = "Service pas encore terminé, aucune preuve disponible.";
		}
		// The check-in photo is looked up regardless of the end date. If it is missing, its image
		// is hidden but no message is set.
		string text = base.ViewModelService.BlobDataService.GetBlobDataPath(UserTask.UserTaskId.ToString() + "CheckIn");
		if (File.Exists(text))
		{
			SelectedCheckInImageSource = text;
			IsCheckInVisible = true;
		}
		else
		{
			IsCheckInVisible = false;
		}
	}
}
