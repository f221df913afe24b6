using System.Collections.ObjectModel;
using System.Globalization;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;

/// <summary>
/// This class represents the date input dialog model.
/// </summary>
public partial class DateInputDialogModel : BaseViewModel
{
	/// <summary>
	/// Gets the dialog service.
	/// </summary>
	private readonly IDialogService _DialogService;
	private IDialogService DialogService => _DialogService;

	/// <summary>
	/// Gets or sets the vertical options.
	/// </summary>
	[ObservableProperty]
	private LayoutOptions _VerticalOptions;

	/// <summary>
	/// Gets or sets the is valid button visible.
	/// </summary>
	[ObservableProperty]
	private bool _IsValidButtonVisible;

	/// <summary>
	/// Gets or sets the callback.
	/// </summary>
	public Action<bool?, DateTime?> Callback { get; set; }

	/// <summary>
	/// Gets or sets the days.
	/// </summary>
	[ObservableProperty]
	private ObservableCollection<DateItem> _Days = new ObservableCollection<DateItem>();

	/// <summary>
	/// Gets or sets the initial value.
	/// </summary>
	[ObservableProperty]
	private DateTime _InitialValue;

	/// <summary>
	/// Gets or sets the selected item.
	/// </summary>
	[ObservableProperty]
	private DateItem _SelectedItem;

	/// <summary>
	/// Gets or sets the title.
	/// </summary>
	[ObservableProperty]
	private string _Title;

	/// <summary>
	/// Gets or sets the message.
	/// </summary>
	[ObservableProperty]
	private string _Message;

	/// <summary>
	/// Gets or sets the selected month.
	/// </summary>
	[ObservableProperty]
	private DateTime _SelectedMonth;

	/// <summary>
	/// Initializes a new instance of the <see cref="DateInputDialogModel"/> class.
	/// </summary>
	public DateInputDialogModel(IDialogService dialogService, string title, string message, DateTime initialValue, bool isValidButtonVisible = false)
	{
		_DialogService = dialogService;
		_Title = title;
		_Message = message;
		_InitialValue = initialValue;
		_IsValidButtonVisible = isValidButtonVisible;
		_SelectedMonth = new DateTime(initialValue.Year, initialValue.Month, 1);
		_VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
		MainThread.BeginInvokeOnMainThread(() =>
		{
			UpdateDays();
		});
	}

	/// <summary>
	/// Updates the days.
	/// </summary>
	[RelayCommand]
	private void UpdateDays()
	{
		int selectedIndex = -1;
		if (SelectedItem != null)
		{
			selectedIndex = Days.IndexOf(SelectedItem);
		}
		if (Days.Count > 0)
		{
			Days.Clear();
		}

		DayOfWeek firstDayOfWeek = SelectedMonth.DayOfWeek;
		DateTime firstDay = SelectedMonth;
		if (firstDayOfWeek == DayOfWeek.Monday)
		{
			firstDay = SelectedMonth;
		}
		else if (firstDayOfWeek == DayOfWeek.Tuesday)
		{
			firstDay = SelectedMonth.AddDays(-1);
		}
		else if (firstDayOfWeek == DayOfWeek.Wednesday)
		{
			firstDay = SelectedMonth.AddDays(-2);
		}
		else if (firstDayOfWeek == DayOfWeek.Thursday)
		{
			firstDay = SelectedMonth.AddDays(-3);
		}
		else if (firstDayOfWeek == DayOfWeek.Friday)
		{
			firstDay = SelectedMonth.AddDays(-4);
		}
		else if (firstDayOfWeek == DayOfWeek.Saturday)
		{
			firstDay = SelectedMonth.AddDays(-5);
		}
		else if (firstDayOfWeek == DayOfWeek.Sunday)
		{
			firstDay = SelectedMonth.AddDays(-6);
		}
		for (int d = 0; d < 42; d++)
		{
			DateTime date = firstDay.AddDays(d);
			DateItem dayItem = new DateItem(date, SelectedMonth.Month)
			{
				IsDateSelected = date == InitialValue.Date
			};
			Days.Add(dayItem);
		}
		if (selectedIndex >= 0 && selectedIndex < Days.Count)
		{
			SelectedItem = Days[selectedIndex];
		}
		else
		{
			SelectInitialValue();
		}
	}

    /// <summary>
    /// Selects the initial value.
    /// </summary>
    private async void SelectInitialValue()
	{
		await Task.Delay(500);
		foreach (var item in Days)
		{
			if (item.Date.Day == InitialValue.Day && item.Date.DayOfWeek == InitialValue.DayOfWeek)
			{
				SelectedItem = item;
				break;
			}
		}
    }

    /// <summary>
    /// Opens the month dialog.
    /// </summary>
    [RelayCommand]
	public void OpenMonthDialog()
	{
		List<ChoiceItem> list = new List<ChoiceItem>();
		for (int i = 0; i < 12; i++)
		{
			ChoiceItem item = new ChoiceItem();
			list.Add(item);
			item.Value = (i + 1).ToString();
			item.Name = new DateTime(SelectedMonth.Year, 1 + i, 1).ToString("MMM", new CultureInfo("fr-FR"));
			item.Tag = i + 1;
		}
		// The choice grid is the dialog service's choice overlay.
		((Views.CommonDialogService)_DialogService).ShowChoiceDialog(SelectedMonth.Year.ToString(), null, SelectedMonth.Month.ToString(), list, 3, OnChoiceMonthDialogCallback);
    }

    /// <summary>
    /// Handles the callback for the month dialog.
    /// </summary>
    private void OnChoiceMonthDialogCallback(bool? dialogResult, ChoiceItem choice)
    {
		if (dialogResult == true && choice != null && choice.Tag != null)
		{
			SelectedMonth = new DateTime(SelectedMonth.Year, (int)choice.Tag, 1);
			UpdateDays();
		}
    }

    /// <summary>
    /// Opens the year dialog.
    /// </summary>
    [RelayCommand]
    public void OpenYearDialog()
    {
        List<ChoiceItem> list = new List<ChoiceItem>();
        for (int i = SelectedMonth.Year - 4; i <= SelectedMonth.Year + 4; i++)
        {
            ChoiceItem item = new ChoiceItem();
            list.Add(item);
            item.Value = i.ToString();
            item.Name = i.ToString("0000");
            item.Tag = i;
        }
        ((Views.CommonDialogService)_DialogService).ShowChoiceDialog(SelectedMonth.Year.ToString(), null, SelectedMonth.Year.ToString(), list, 3, OnChoiceYearDialogCallback);
    }

    /// <summary>
    /// Handles the callback for the year dialog.
    /// </summary>
    private void OnChoiceYearDialogCallback(bool? dialogResult, ChoiceItem choice)
    {
        if (dialogResult == true && choice != null && choice.Tag != null)
        {
            SelectedMonth = new DateTime((int)choice.Tag, SelectedMonth.Month, 1);
            UpdateDays();
        }
    }

    /// <summary>
    /// Goes to the previous month.
    /// </summary>
    [RelayCommand]
	private void PreviousMonth()
	{
		SelectedMonth = SelectedMonth.AddMonths(-1);
		if (SelectedMonth.Month == 0)
		{
			SelectedMonth = new DateTime(SelectedMonth.Year, 12, 1);
			SelectedMonth = SelectedMonth.AddYears(-1);
		}
		UpdateDays();
	}

	/// <summary>
	/// Goes to the next month.
	/// </summary>
	[RelayCommand]
	private void NextMonth()
	{
		SelectedMonth = SelectedMonth.AddMonths(1);
		if (SelectedMonth.Month == 13)
		{
			SelectedMonth = new DateTime(SelectedMonth.Year, 1, 1);
			SelectedMonth = SelectedMonth.AddYears(1);
		}
		UpdateDays();
	}

	/// <summary>
	/// Selects the day.
	/// </summary>
	/// <param name="dateItem"></param>
	[RelayCommand]
	private async Task SelectDay(DateItem dateItem)
	{
		if (!IsValidButtonVisible && dateItem != null)
		{
			SelectedItem = dateItem;
			await Valid();
		}
	}

    /// <summary>
    /// Validates the date.
    /// </summary>
    [RelayCommand]
    private async Task Valid()
    {
		if (SelectedItem == null)
		{
			_DialogService.ShowPopupAsync("Aucune date sélectionnée", 2000, "#323232", "White");
			return;
		}
        await _DialogService.CloseDialogAsync();
        Callback?.Invoke(true, SelectedItem.Date);
    }

    /// <summary>
    /// Handles the cancel action.
    /// </summary>
    [RelayCommand]
    private async Task Cancel()
    {
		await _DialogService.CloseDialogAsync();
		Callback?.Invoke(false, null);
	}
}
