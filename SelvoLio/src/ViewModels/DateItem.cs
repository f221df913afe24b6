using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

/// <summary>
/// This class represents a date item for date input dialog
/// </summary>
public partial class DateItem : ObservableObject
{
	/// <summary>
	/// Gets or sets the date.
	/// </summary>
	[ObservableProperty]
	private DateTime _Date;

	/// <summary>
	/// Gets or sets the month.
	/// </summary>
	[ObservableProperty]
	private int _Month;

	/// <summary>
	/// Gets or sets a value indicating whether the date is selected.
	/// </summary>
	[ObservableProperty]
	private bool _IsDateSelected;

	/// <summary>
	/// Initializes a new instance of the <see cref="DateItem"/> class.
	/// </summary>
	/// <param name="date"></param>
	/// <param name="month"></param>
	public DateItem(DateTime date, int month)
	{
		// Fields are set directly rather than through the generated properties, so no change
		// notifications are raised while the item is built.
		_Date = date;
		// IsInMonth compares this with Date.Month, which is 1 to 12, so any other value leaves
		// IsInMonth false.
		_Month = month;
	}

	/// <summary>
	/// Gets a value indicating whether the date is in the current month.
	/// </summary>
	public bool IsInMonth => Date.Month == Month;
}
