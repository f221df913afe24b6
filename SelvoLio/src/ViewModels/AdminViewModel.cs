/*
 * View models for a modal message box overlay and for the checkable entries of a multi-select
 * list. The message box builds its text blocks, button labels and colors once in the constructor,
 * then reports the user's answer through one callback. The Confirm and Cancel commands and the
 * optional countdown timer all go through Close, and the _IsClosed flag lets the callback fire
 * once at most.
 */
using System.Collections.ObjectModel;
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices;

namespace SelvoLio.ViewModels
{
	/// <summary>
	/// One paragraph of the message body with its own font size: 18 for the main message and 16 for
	/// the detail, or 16 and 14 on phones.
	/// </summary>
	public sealed class MessageBoxBlock
	{
		public string Text { get; init; } = string.Empty;
		public double FontSize { get; init; }
	}

	public partial class MessageBoxOverlayViewModel : BaseViewModel
	{
		/// <summary>
		/// Adds the remaining seconds to the label of the button that matches autoResult and ticks
		/// once a second on the app dispatcher. With seconds = 5 and autoResult true, the label
		/// reads "OK (5s)", then 4s down to 0s, and at 0 it calls Close(true). If there is no
		/// current Application, no timer starts.
		/// </summary>
		private void StartCountdown(int seconds, bool autoResult)
		{
			// The label is captured once, so each tick rebuilds it from the plain text instead of
			// stacking suffixes.
			string baseText    = autoResult ? ConfirmButtonText : CancelButtonText;
			int    remaining   = seconds;

			// Affichage initial immédiat
			{ 
				var t = $"{baseText} ({remaining}s)";
				if (autoResult) ConfirmButtonText = t; else CancelButtonText = t;
			}

			var dispatcher = Microsoft.Maui.Controls.Application.Current?.Dispatcher;
			dispatcher?.StartTimer(TimeSpan.FromSeconds(1), () =>
			{
				// Stops the timer when a button already closed the box.
				if (_IsClosed)
					return false;

				remaining--;
				var countdown = $"{baseText} ({remaining}s)";
				if (autoResult)
					ConfirmButtonText = countdown;
				else
					CancelButtonText  = countdown;

				if (remaining <= 0)
				{
					Close(autoResult);
					return false;
				}

				return true;
			});
		}
		private readonly Action<bool> _Callback;
		private         bool          _IsClosed;

		public ObservableCollection<MessageBoxBlock> MessageBlocks { get; } = new();
		/// <summary>
		/// Button texts are set before StartCountdown, so the countdown builds on the final labels.
		/// </summary>
		public MessageBoxOverlayViewModel(
			MessageBoxType type,
			string         title,
			string         message,
			Action<bool>   callback,
			string?        detailMessage     = null,
			string?        confirmButtonText = null,
			string?        cancelButtonText  = null,
			ColorPalette?  colorPalette      = null,
			int            autoSeconds       = 0,
			bool           autoResult        = true)
		{
			MessageBoxType = type;
			_Callback      = callback;

			ColorPalette = colorPalette ?? AppPalette.Current;

			if (!string.IsNullOrEmpty(title))
				Title = title;

			if (!string.IsNullOrEmpty(message))
				Message = message;

			DetailMessage    = detailMessage ?? string.Empty;
			HasDetailMessage = !string.IsNullOrEmpty(detailMessage);

			var isPhone = DeviceInfo.Idiom == DeviceIdiom.Phone;

			// Uses the property rather than the argument, so an empty message adds no block.
			if (!string.IsNullOrEmpty(Message))
				MessageBlocks.Add(new MessageBoxBlock { Text = Message, FontSize = isPhone ? 16 : 18 });

			if (HasDetailMessage)
				MessageBlocks.Add(new MessageBoxBlock { Text = DetailMessage, FontSize = isPhone ? 14 : 16 });

			// Appliquer les couleurs à partir de la palette
			HeaderColor = ColorPalette.Primary;
			ConfirmButtonText = confirmButtonText ?? (type == MessageBoxType.Confirm ? "Confirmer" : "OK");
			ConfirmButtonColor = ColorPalette.Primary;
			CancelButtonColor = ColorPalette.Primary;

			// Cancel appears for Confirm boxes, or for any type given a cancel label.
			ShowCancelButton = type == MessageBoxType.Confirm || !string.IsNullOrEmpty(cancelButtonText);
			if (ShowCancelButton)
				CancelButtonText = cancelButtonText ?? "Annuler";

			if (autoSeconds > 0)
				StartCountdown(autoSeconds, autoResult);
		}

		/// <summary>
		/// Closing twice, for example a click on the same tick the timer ends, does nothing.
		/// </summary>
		private void Close(bool result)
		{
			if (_IsClosed) return;
			_IsClosed = true;
			_Callback(result);
		}

		[ObservableProperty]
		[NotifyPropertyChangedFor(nameof(IsSuccess))]
		private MessageBoxType _MessageBoxType;

		[ObservableProperty]
		private string _Title = string.Empty;

		[ObservableProperty]
		private string _Message = string.Empty;

		[ObservableProperty]
		private string _DetailMessage = string.Empty;

		[ObservableProperty]
		private bool _HasDetailMessage;

		public ColorPalette ColorPalette { get; }

		[ObservableProperty]
		private string _ConfirmButtonText = "OK";

		[ObservableProperty]
		private string _CancelButtonText = "Annuler";

		[ObservableProperty]
		private bool _ShowCancelButton;

		[ObservableProperty]
		private string _HeaderColor = "#2196F3";

		[ObservableProperty]
		private string _ConfirmButtonColor = "#2196F3";

		[ObservableProperty]
		private string _CancelButtonColor = "#F44336";

		/// <summary>
		/// With a cancel button, confirm sits in the second column; alone, it spans both.
		/// </summary>
		public int ConfirmColumn     => ShowCancelButton ? 1 : 0;
		public int ConfirmColumnSpan => ShowCancelButton ? 1 : 2;

		public bool IsSuccess => MessageBoxType == MessageBoxType.Success;

		[RelayCommand]
		private void Confirm() => Close(true);

		[RelayCommand]
		private void Cancel() => Close(false);
	}

	public partial class MultiSelectChoiceItem : ObservableObject
	{
		/// <summary>
		/// Only IsChecked raises change notifications; the other members are plain properties.
		/// </summary>
		[ObservableProperty]
		private bool _IsChecked;
		public string? Name { get; set; }
		public string? Description { get; set; }
		public object? Tag { get; set; }
		public string? Value { get; set; }
		
		public string? ImageSource { get; set; }
		public bool HasImage => !string.IsNullOrEmpty(ImageSource);
	}
}
