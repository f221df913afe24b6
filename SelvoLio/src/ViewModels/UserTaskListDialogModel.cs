/*
 * Backs a dialog that lists one user's time-tracking entries and lets a manager edit or finish an
 * entry, set one validation status on every entry, or export the entries to a PDF. The constructor
 * fills the header values from the passed model. The commands then act on UserTaskModel.UserTasks.
 * A status change is saved entry by entry through the task service, and a failed save offers a
 * retry.
 */
using SelvoLio.Views.TimeTrackingManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.Common;
using Brimera.Objects;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace SelvoLio.ViewModels;

public partial class UserTaskListDialogModel : BaseBusinessDialogViewModel
{
	[ObservableProperty]
	private LayoutOptions verticalOptions;

	[ObservableProperty]
	private UserTaskModel _userTaskModel;

	[ObservableProperty]
	private bool _optionsVisible;

	[ObservableProperty]
	private decimal _totalEmployee;

	[ObservableProperty]
	private decimal _hourlyRate;

	/// <summary>
	/// Gets or sets the callback.
	/// </summary>
	/// <value>The callback.</value>
	public Action<bool?> Callback { get; set; }

	public UserTaskListDialogModel(ViewModelService viewModelService, UserTaskModel userTaskModel)
		: base(viewModelService)
	{
		VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
		UserTaskModel = userTaskModel;
		// One count per entry in UserTasks, so a model holding three tasks shows 3.
		TotalEmployee = userTaskModel.UserTasks.Count();
		// If User or UserPlanning is null the chain yields null and the rate falls back to 0.
		// Otherwise the first planning entry's rate is used, and an empty entry list also gives 0
		// through FirstOrDefault.
		HourlyRate = userTaskModel.User?.UserPlanning?.PlanningEntries.Select((PlanningEntry e) => e.HourlyRate).FirstOrDefault() ?? 0m;
	}

	public override void Loaded()
	{
		base.Loaded();
	}

	[RelayCommand]
	private async Task Cancel()
	{
		// The dialog is closed before the callback runs, and the callback always receives true.
		await base.ViewModelService.CloseDialogAsync();
		Callback?.Invoke(obj: true);
	}

	[RelayCommand]
	private void ShowOptions()
	{
		OptionsVisible = !OptionsVisible;
	}

	[RelayCommand]
	private async Task ShowUserTaskEdit(UserTask userTask)
	{
		// The result callback is empty, so nothing here reacts to how the edit dialog ends.
		await base.ViewModelService.ShowUserTaskEditDialog("Modifier le pointage ", isCreatingUserTask: false, userTask, delegate(bool? dialogResult, UserTask value)
		{
		});
	}

	[RelayCommand]
	private async Task ExportPDF(Action<bool?> callback)
	{
		try
		{
			// "hh" is the 12-hour clock, so at 14:05:09 the name ends in 020509.pdf.
			string text = $"CarreTAB_PointageEnCours_{DateTime.Now:hhmmss}.pdf";
			string path = FileSystem.Current.AppDataDirectory;
			path = Path.Combine(path, text);
			// The file is written to the app data folder, and any exception while building it
			// reaches the catch, which reports false.
			base.ViewModelService.PdfServiceForTimeTrackingManager.CreatePdfForUserTask(UserTaskModel.UserTasks.ToList(), UserTaskModel.Name, DateTime.Now, path, UserTaskModel.TotalCurrentAmount, isManager: true);
			// OpenPdfAsync swallows its own errors, so a failure to open the file still leads to
			// true below.
			await OpenPdfAsync(path);
			callback?.Invoke(obj: true);
		}
		catch (Exception)
		{
			callback?.Invoke(obj: false);
		}
	}

	/// <summary>
	/// Asks the platform to open the file with a suitable app; any exception is discarded and the
	/// task completes normally.
	/// </summary>
	public async Task OpenPdfAsync(string filePath)
	{
		try
		{
			OpenFileRequest obj = new OpenFileRequest
			{
				File = new ReadOnlyFile(filePath)
			};
			await Launcher.OpenAsync(obj);
		}
		catch (Exception)
		{
		}
	}

	[RelayCommand]
	private async Task FinishUserTask(UserTask userTask)
	{
		// EndDate is set to now before the dialog so the editor shows it as the end time, and the
		// old value is kept for a rollback.
		var previousEndDate = userTask.EndDate;
		userTask.EndDate = DateTime.Now;
		await base.ViewModelService.ShowUserTaskEditDialog("Terminer la journée ? " + userTask.AffectedUserLogin, isCreatingUserTask: false, userTask, delegate(bool? dialogResult, UserTask value)
		{
			// Any result other than true, null included, restores the task's previous end date.
			if (dialogResult != true)
			{
				userTask.EndDate = previousEndDate;
			}
		});
	}

	[RelayCommand]
	public async Task ChangeStatut()
	{
		IEnumerable<ChoiceItem> collection = GetValidationStatusChoices();
		// The current status name preselects the matching choice, because each choice's Value is
		// an enum member name.
		await base.ViewModelService.ShowChoiceDialog(ManagerDashboardRes.SelectStatut, $"Nom : {UserTaskModel.Name} \n Montant : {UserTaskModel.TotalCurrentAmount:C}", UserTaskModel.UserTaskValidationStatus.ToString(), collection, 1, async delegate(bool? dialogResult, ChoiceItem selectedChoice)
		{
			if (dialogResult == true && selectedChoice?.Value != null)
			{
				// Value holds the enum name from GetValidationStatusChoices, so Enum.Parse maps it
				// back to the member.
				UserTaskModel.UserTaskValidationStatus = Enum.Parse<EUserTaskValidationStatus>(selectedChoice.Value);
				foreach (UserTask userTask in UserTaskModel.UserTasks)
				{
					userTask.ValidationStatus = Enum.Parse<EUserTaskValidationStatus>(selectedChoice.Value);
					// Saves are awaited one after another in list order, and each failing save
					// brings up its own retry prompt.
					await SaveUserTask(userTask);
				}
			}
		});
	}

	private async Task SaveUserTask(UserTask userTask)
	{
		// Success shows a toast. On failure the user is asked to retry, and a yes calls this
		// method again for the same task, with no limit on attempts.
		await CallApiAsync(() => base.ViewModelService.UserTaskService.SaveUserTaskApiAsync(userTask), "SaveUserTask", async delegate
		{
			await base.ViewModelService.ShowToastAsync("Modification enregistrée");
		}, delegate(string errorMessage, Exception error)
		{
			ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, autoRetry: false, async delegate(bool? result)
			{
				if (result.GetValueOrDefault())
				{
					await SaveUserTask(userTask);
				}
			});
		}, isBusy: true);
	}

	private IEnumerable<ChoiceItem> GetValidationStatusChoices()
	{
		// One choice per enum member, in the order Enum.GetValues returns them. Tag keeps the
		// member itself.
		return Enum.GetValues(typeof(EUserTaskValidationStatus)).Cast<EUserTaskValidationStatus>().Select((EUserTaskValidationStatus e) => new ChoiceItem
		{
			Name = e.GetDisplayName(),
			Value = e.ToString(),
			Tag = e
		});
	}
}
