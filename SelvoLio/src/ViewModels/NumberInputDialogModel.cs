using System;
using System.Globalization;
using System.Threading.Tasks;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;

/// <inheritdoc cref="System.ComponentModel.INotifyPropertyChanged" />
/// <summary>
/// View model for <inheritdoc cref="SelvoLio.Views.Dialogs.NumberInputDialog" />
/// </summary>
public partial class NumberInputDialogModel : BaseViewModel
{
	#region Constantes :

	/// <summary>
	/// This constant contains the default concrete value.
	/// </summary>
	private const string DefaultValue = "0";

	/// <summary>
	/// This constant contains the minus char.
	/// </summary>
	private const string MinusChar = "-";

	#endregion

	#region Champs :

	#region Services :

	/// <summary>
	/// This field contains the display dialog service.
	/// </summary>
	private readonly IDialogService _DialogService;

	#endregion

	/// <summary>
	/// This field contains the system decimal separator character.
	/// </summary>
	[ObservableProperty]
	private string _DecimalSeparator;

	/// <summary>
	/// This field indicates if the decimal char key have to be displayed.
	/// </summary>
	[ObservableProperty]
	private bool _WithDecimalChar;

	/// <summary>
	/// This field indicates if the '-' key have to be displayed.
	/// </summary>
	[ObservableProperty]
	private bool _WithMinusChar;

	/// <summary>
	/// This field indicates if the input value have to be displayed as a password.
	/// </summary>
	[ObservableProperty]
	private bool _IsPasseword;

	/// <summary>
	/// This observable property contains the vertical options.
	/// </summary>
	[ObservableProperty]
	private LayoutOptions _VerticalOptions;

	/// <summary>
	/// This field contains the message to display in the dialog box
	/// </summary>
	[ObservableProperty]
	private string _Message;

	/// <summary>
	/// This field contains the value displayed in the input box
	/// </summary>
	[ObservableProperty]
	private string _Value;

	/// <summary>
	/// This field contains the real raw value.
	/// </summary>
	private string _ActualValue = DefaultValue;

	/// <summary>
	/// This field indicates if it is the first input.
	/// </summary>
	[ObservableProperty]
	private bool _IsFirstInput = true;

	/// <summary>
	/// This field contains the title of the InputDialog
	/// </summary>
	[ObservableProperty]
	private string _Title;

	/// <summary>
	/// This field contains the color palette to adapt the dialog to context (mail, sms) .
	/// </summary>
	[ObservableProperty]
	private ColorPalette _ColorPalette = ColorPalette.GrayLightPalette;

	#endregion

	#region Parametres :

	#region Services :

	/// <summary>
	/// The display dialog service.
	/// </summary>
	private IDialogService DialogService => _DialogService;

	#endregion

	/// <summary>
	/// Constructor allow to initialize a new instance of <see cref="NumberInputDialogModel"/> class.
	/// </summary>
	/// <param name="dialogService">The service that manage the modal dialogs box.</param>
	/// <param name="title">The title of the input box.</param>
	/// <param name="message">The message of the input box.</param>
	/// <param name="initialValue">The initial value to display.</param>
	/// <param name="withDecimalChar">Indicates if the decimal char must be displayed.</param>
	/// <param name="withMinusChar">Indicates if the minus char'-' must be displayed.</param>
	/// <param name="isPassword">Indicates if the input value have to be displayed like a password.</param>
	/// <param name="colorPalette">Color palette to adapt the dialog to context (mail, sms). Null uses default palette. Defaults to null.</param>
	public NumberInputDialogModel(IDialogService dialogService, string title, string message, string initialValue, bool withDecimalChar, bool withMinusChar, bool isPassword, ColorPalette? colorPalette = null)
	{
		this._DialogService = dialogService;
		this._Title = title;
		this._Message = message;
		this._ActualValue = initialValue;
		this._Value = initialValue;
		this._WithDecimalChar = withDecimalChar;
		this._WithMinusChar = withMinusChar;
		this._IsPasseword = isPassword;
		this._VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
		// The separator is read once at construction, so later culture changes do not affect this
		// dialog.
		this._DecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		this._ColorPalette = colorPalette ?? ColorPalette.DefaultPalette;
	}

	#endregion

	/// <summary>
	/// This delegate is invoked after dialog user's interaction.
	/// </summary>
	/// <value>
	/// Callback in charge to treat the user's choice.
	/// </value>
	public Action<bool?, double?> Callback { set; get; }

	#region Méthodes :

	#region Private :

	/// <summary>
	/// This method update the visible <see cref="Value" /> base on the <see cref="_ActualValue" /> field content.
	/// </summary>
	private void UpdateDisplayValue()
	{
		if(IsPasseword && (string.IsNullOrEmpty(_ActualValue) == false))
		{
			// Only digits are masked, so sign and separator stay visible. For example, "-12.5" is
			// shown as "-**.*".
			string passwordDisplay = "";
			foreach(char c in _ActualValue)
			{
				if(char.IsDigit(c))
				{
					passwordDisplay += "*";
				}
				else
				{
					passwordDisplay += c;
				}
			}
			Value = passwordDisplay;
		}
		else
		{
			Value = _ActualValue;
		}
	}

	#endregion

	#region Commands :

	/// <summary>
	/// This <see cref="RelayCommand"/> is binded by the '1','2','3'...'.' and '-' keys,
	/// it allows to add a char in the inut box.
	/// </summary>
	/// <param name="c">Char to add.</param>
	[RelayCommand]
	private void Char(string c)
	{
		if(IsFirstInput)
		{
			// When the separator is the first key, it is appended to the existing value rather
			// than replacing it. For example, an initial "12" becomes "12.". It is appended only
			// if the value is non-empty and has no separator yet.
			if(c == DecimalSeparator && c != DefaultValue)
			{
				if(string.IsNullOrEmpty(_ActualValue) == false && _ActualValue.Contains(DecimalSeparator) == false)
				{
					_ActualValue += c;
				}
			}
			else
			{
				// Any other first key replaces the initial value. For example, an initial "5"
				// followed by "7" gives "7", not "57".
				_ActualValue = c;
			}
			IsFirstInput = false;
		}
		else
		{
			IsFirstInput = false;

			// This stops repeated leading zeros: "0" then "0" stays "0". It only applies when the
			// whole value is "0", so "10" then "0" still gives "100".
			if(c == "0" && _ActualValue == "0")
			{
				return;
			}
			// Only one minus sign is kept in the value.
			if(c == "-" && string.IsNullOrEmpty(_ActualValue) == false && _ActualValue.Contains("-"))
			{
				return;
			}
			// Only one decimal separator is kept in the value.
			if(c == DecimalSeparator && string.IsNullOrEmpty(_ActualValue) == false && _ActualValue.Contains(DecimalSeparator))
			{
				return;
			}

			_ActualValue += c;
		}
		UpdateDisplayValue();
	}

	/// <summary>
	/// This <see cref="RelayCommand"/> is binded by the 'C' key.
	/// It resets the <see cref="_ActualValue"/> field.
	/// </summary>
	[RelayCommand]
	private void ResetChar()
	{
		// The value is cleared to empty rather than "0", and the next key starts a fresh entry.
		_ActualValue = "";
		IsFirstInput = true;
		UpdateDisplayValue();
	}

	/// <summary>
	/// This <see cref="AsyncRelayCommand"/> is binded by the '<![CDATA[<=]]>' key.
	/// </summary>
	[RelayCommand]
	private async Task Cancel()
	{
		// The dialog is closed first, then the callback receives (false, null) and no value.
		await DialogService.CloseDialogAsync();
		Callback?.Invoke(false, null);
	}

	/// <summary>
	/// This <see cref="RelayCommand"/> is binded by the '+/-' key.
	/// </summary>
	[RelayCommand]
	private void ToggleSign()
	{
		if(string.IsNullOrEmpty(_ActualValue))
		{
			return;
		}
		// Replace strips every minus sign, not just a leading one.
		if(_ActualValue.Contains("-"))
		{
			_ActualValue = _ActualValue.Replace("-", string.Empty);
		}
		else
		{
			// The sign is always placed in front of the number, wherever the cursor would be.
			_ActualValue = "-" + _ActualValue;
		}
		// Toggling the sign counts as input, so a following digit is appended instead of replacing
		// the value.
		IsFirstInput = false;
		UpdateDisplayValue();
	}

	/// <summary>
	/// This <see cref="RelayCommand"/> is binded by the '<![CDATA[<=>]]>' key.
	/// </summary>
	[RelayCommand]
	private void BackSpaceChar()
	{
		if(string.IsNullOrWhiteSpace(_ActualValue) == false)
		{
			_ActualValue = _ActualValue.Remove(_ActualValue.Length - 1);
		}
		// Deleting the last character returns to first-input mode, so the next key starts a new
		// value.
		if(string.IsNullOrEmpty(_ActualValue))
		{
			_ActualValue = "";
			IsFirstInput = true;
		}
		UpdateDisplayValue();
	}

	/// <summary>
	/// Close the input dialog box with dialog result true and return the value inputed.
	/// </summary>
	[RelayCommand]
	private async Task Valid()
	{
		// The dialog is closed before the callback runs, so the callback sees it already
		// dismissed.
		await DialogService.CloseDialogAsync();
		// An empty or unparsable entry is confirmed as 0, not null. Null is only sent on cancel.
		Callback?.Invoke(true, GetValueAsDouble(0));
	}

	/// <summary>
	/// Convert the value inputed in a double representation.
	/// </summary>
	/// <param name="defaultValue">The default value if the input value is not valid (not a double or empty).</param>
	/// <returns>Value of the input as a double.</returns>
	public double GetValueAsDouble(double defaultValue)
	{
		// TryParse uses the current culture, so it reads the same separator captured in
		// DecimalSeparator. Input that cannot be parsed, such as "" or a lone "-", returns
		// defaultValue instead.
		if(double.TryParse(_ActualValue, out double valueConverted))
		{
			return valueConverted;
		}
		else
		{
			return defaultValue;
		}
	}
	#endregion

	#endregion
}
