using System.Diagnostics;
using Brimera.Blazor.Core.Controls;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost;
using Brimera.Objects.UIConfig;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views;

/// <summary>
/// Dialogs sur les views Caisse. <see cref="ShowInPadHostAsync"/> attend que l'hôte de vente puisse afficher la requête.
/// </summary>
public class CommonDialogService : DialogService
{
	private readonly ILoggerFactory _LoggerFactory;
	private readonly ILogger<CommonDialogService> _Logger;
	private readonly ICommonSettingsService _CommonSettingsService;
	
	/// <summary>
	/// Single host shared by every overlay method here; it is also exposed to subclasses through
	/// PadHost.
	/// </summary>
	protected readonly PadDialogHost _PadDialogHost;

    public ILoggerFactory LoggerFactory => _LoggerFactory;
    public ILogger<CommonDialogService> Logger => _Logger;
    public ICommonSettingsService CommonSettingsService => _CommonSettingsService;
	
	/// <summary>
	/// Read from the MAUI DeviceInfo each time it is accessed, so no instance is needed.
	/// </summary>
	public static bool IsPhoneDevice => DeviceInfo.Idiom == DeviceIdiom.Phone;
	
	public bool IsPadHostMounted => _PadDialogHost.IsMounted;
	
	protected PadDialogHost PadHost => _PadDialogHost;
	
	/// <summary>
	/// Polls tryShow every 250 ms until it succeeds, so the returned task completes once the dialog
	/// is displayed, not when it is answered. While the host is mounted and on screen, a native
	/// overlay is visible, or onAbandon is null, the away timer is reset and the wait is unbounded.
	/// Otherwise the first away poll records a timestamp, and the first poll more than 30 s later
	/// abandons. Example: the host leaves the screen at t=0 and comes back at t=20 s; the timer
	/// resets, so a later absence gets a fresh 30 s.
	/// </summary>
	protected async Task ShowInPadHostAsync(string name, Func<bool> tryShow, Action? onAbandon)
	{
		// Zero marks "not timing"; a non-zero value is the Stopwatch timestamp of the first poll
		// that saw the host away.
		long awaySince = 0;
		while (!tryShow())
		{
			// Fermeture du surtout ou animation de repli : la requête attend son hôte.
			if ((_PadDialogHost.IsMounted && _PadDialogHost.IsOnScreen) || IsNativeOverlayVisible || onAbandon is null)
			{
				awaySince = 0;
			}
			else if (awaySince == 0)
			{
				// First poll with the host away: start the 30 s window, but still retry below.
				awaySince = Stopwatch.GetTimestamp();
			}
			else if (Stopwatch.GetElapsedTime(awaySince) > S_HostAwayTimeout)
			{
				// Fenêtre de vente gelée : la requête attendrait indéfiniment.
				_Logger.LogWarning("[Dialog] {Overlay} abandonné : hôte de vente hors écran depuis {Seconds} s", name, S_HostAwayTimeout.TotalSeconds);

				// The caller is told of the failure through onAbandon, and the method then returns
				// without having shown anything.
				onAbandon();

				return;
			}

			// Yields the caller's context between attempts instead of spinning.
			await Task.Delay(250);
		}
	}
	
	/// <summary>
	/// Continuous time the host may stay away before ShowInPadHostAsync gives up.
	/// </summary>
	private static readonly TimeSpan S_HostAwayTimeout = TimeSpan.FromSeconds(30);

	/// <summary>
	/// The host path only receives the text. Colours and callback reach the dialog only through the
	/// base toast. Toasts shorter than 500 ms never try the host. When the host is mounted, the
	/// message is dropped even if TryShowToast declined or was skipped, and the base toast is not
	/// used either.
	/// </summary>
	public override Task ShowToastAsync(
		string message,
		int durationMs = 2000,
		string backcolor = "#323232",
		string textcolor = "White",
		Action<bool?>? callback = null)
	{
		// L'hôte de vente absorbe le message.
		if ((durationMs >= 500 && _PadDialogHost.TryShowToast(message)) || _PadDialogHost.IsMounted)
			return Task.CompletedTask;

		return base.ShowToastAsync(message, durationMs, backcolor, textcolor, callback);
	}
	
	#region CTOR
	
	/// <summary>
	/// The base class gets its own logger typed for DialogService, while this class keeps a
	/// separate one for its own messages.
	/// </summary>
	public CommonDialogService(ILoggerFactory loggerFactory, ISettingsService settingsService, PadDialogHost padDialogHost)
		: base(loggerFactory.CreateLogger<DialogService>())
	{
		_PadDialogHost = padDialogHost;

		_LoggerFactory = loggerFactory;
		_Logger = loggerFactory.CreateLogger<CommonDialogService>();
		
		_CommonSettingsService = settingsService; 
		
		// Sets the process-wide vertical placement once, at construction: End when the setting
		// asks for bottom dialogs, otherwise Center. A later change to the setting is not picked
		// up here.
		AppDialogPreferences.DialogVerticalOptions = _CommonSettingsService.IsDialogOnBottom ? LayoutOptions.End : LayoutOptions.Center;
	}
	
	#endregion
	
	#region Dialogs spécialisés pour la POS

	/// <summary>
	/// Phone and Numeric both open the numeric pad. Only Numeric gets the decimal layout, because
	/// withDecimalChar is true only for it. The string-callback overload is chosen, so the typed
	/// text is returned unparsed. Every other keyboard type opens the full keyboard. A null title
	/// becomes empty only on the numeric path.
	/// </summary>
	public Task ShowEntryInputDialog(string title, string message, string initialValue, ESystemKeyboardType keyboardType, Action<bool?, string> callback, bool isPassword = false)
	{
		if (keyboardType is ESystemKeyboardType.Phone or ESystemKeyboardType.Numeric)
		{
			return ShowNumericOverlayAsync(
				title: title ?? string.Empty,
				message: message,
				callback: callback,
				isPassword: isPassword,
				initialValue: initialValue,
				withDecimalChar: keyboardType == ESystemKeyboardType.Numeric);
		}
		
		return ShowKeyboardOverlayAsync(title, message, initialValue, isPassword, callback);
	}
	
	public Task ShowCameraInputDialog(string title, string message, bool canSwitchCam, Action<bool, Microsoft.Maui.Graphics.IImage?> callback, bool isFrontCamera = false)
	{
		// Differs from ShowMultiCameraInputDialog only in the sixth argument (false here, true
		// there) and in the missing photo limit.
		var viewModel = new CameraInputDialogModel(this, title, message, canSwitchCam, isFrontCamera, false);
		return OpenDialogAsync(new CameraInputDialog(viewModel, callback));
	}

	/// <summary>Scanne le menu papier.</summary>
	public Task ShowMenuScanDialog(string title, Action<bool, byte[]?> callback)
	{
		// The dialog instance is built eagerly and handed to OpenDialogAsync, like the camera
		// dialogs.
		var viewModel = new MenuScanDialogModel(this, title);
		return OpenDialogAsync(new MenuScanDialog(viewModel, callback));
	}

	public Task ShowMultiCameraInputDialog(string title, string message, bool canSwitchCam, Action<bool, List<string>> callback, bool isFrontCamera = false, int? maxCapturedPhotos = null)
	{
		var viewModel = new CameraInputDialogModel(this, title, message, canSwitchCam, isFrontCamera, true, maxCapturedPhotos);
		return OpenDialogAsync(new CameraInputDialog(viewModel, callback));
	}
	
	public Task ShowEditorInputDialog(string title, string message, string initialValue, ESystemKeyboardType keyboardType, Action<bool?, string> callback)
	{
		// keyboardType is ignored: this always opens the full keyboard with new lines allowed.
		return ShowKeyboardOverlayAsync(title, message, initialValue, isPassword: false, callback, isMultiLine: true);
	}

	public Task ShowTimeInputDialog(string title, string message, TimeSpan initialValue, int minuteStep, Action<bool?, TimeSpan?> callback)
	{
		return ShowTimeInputOverlayAsync(title, message, initialValue, minuteStep, callback);
	}

	/// <summary>
	/// Affiche la fenêtre de choix.
	/// La liste 'choices' doit être une liste de 'ChoiceItem', chaque élément pouvant définir les valeurs 'Value' et 'Name' ou uniquement la valeur 'Name'
	/// 'initialValue' permet de spécifier la valeur initiale du choix sélectionné
	/// </summary>
	public Task ShowChoiceDialog(
		string title, string message, string initialValue,
		IEnumerable<ChoiceItem> choices,
		int columnCount, Func<bool?, ChoiceItem, Task> callback) => ShowChoiceDialog(title, message, initialValue, choices, columnCount,
		callback == null ? null : (dialogResult, value) => FireAndForget.Forget(callback(dialogResult, value), nameof(ShowChoiceDialog)));

	public Task ShowChoiceDialog(
		string title, string message, string initialValue,
		IEnumerable<ChoiceItem> choices,
		int columnCount, Action<bool?, ChoiceItem> callback)
	{
		// Both overloads end here. The Func overload above adapts its async callback with
		// FireAndForget, so the caller's task is not awaited by the dialog.
		return ShowChoiceOverlayAsync(title, message, initialValue, choices, columnCount, callback);			
	}

	/// <summary>
	/// Affiche la fenêtre de choix avec la liste des 'double' passée en paramètre
	/// </summary>
	public Task ShowDoubleListDialog(
		string title, string message,
		double? initialValue,
		IEnumerable<double> values, int columnCount,
		Action<bool?, double?> callback)
	{
		// Conversion des valeurs en ChoiceItem
		var choices = values.Select(it => new ChoiceItem { Value = it.ToString(), Name = it.ToString(), Tag = it });
		
		// Value and Name come from double.ToString in the current culture, and a null initialValue
		// becomes an empty string. The original double rides in Tag, so the result is returned
		// exactly instead of being reparsed from text. A cancel, or an accept with no choice,
		// passes null.
		return ShowChoiceOverlayAsync(title, message, initialValue.ToString(), choices, columnCount, (dialogResult, choice) =>
		{
			if (dialogResult == true && choice != null)
			{
				callback?.Invoke(dialogResult, (double?)choice.Tag);
			}
			else
			{
				callback?.Invoke(dialogResult, null);
			}
		});
	}

	/// <summary>
	/// Affiche la fenêtre de choix avec la liste des chaînes passée en paramètre
	/// </summary>
	public Task ShowStringListDialog(
		string title, string message,
		string initialValue,
		IEnumerable<string> values, int columnCount,
		Action<bool?, string> callback)
	{
		// Conversion des valeurs en ChoiceItem
		var choices = values.Select(it => new ChoiceItem { Value = it.ToString(), Name = it.ToString(), Tag = it });
		
		// Same mapping as the double list, with the string itself kept in Tag. A null initialValue
		// stays null here, because the null-conditional skips ToString.
		return ShowChoiceOverlayAsync(title, message, initialValue?.ToString(), choices, columnCount, (dialogResult, choice) =>
		{
			if (dialogResult == true && choice != null)
			{
				callback?.Invoke(dialogResult, (string)choice.Tag);
			}
			else
			{
				callback?.Invoke(dialogResult, null);
			}
		});
	}

	#endregion
	
	#region Réimpression d'un document déjà émis
	//
	// Motif collecté pour toute réimpression d'un document déjà émis ;
	// l'appelant traite 'null' comme un abandon silencieux.

	/// <summary>Motifs pré-remplis pour une réimpression, repris de <see cref="ReceiptDeliverRules"/>.</summary>
	private static readonly string[] S_ReprintReasons = ReceiptDeliverRules.DuplicataReasons;

	/// <summary>
	/// Appended after the predefined reasons and recognised by comparing the selected text with
	/// this constant.
	/// </summary>
	private const string OtherReprintReason = "AUTRE MOTIF…";

	/// <summary>Toast/inline commun quand la tablette est hors ligne.</summary>
	public const string ReprintOfflineMessage = "RÉIMPRESSION IMPOSSIBLE HORS CONNEXION";

	/// <summary>
	/// Vrai tant que le réseau est tombé : la réimpression est alors impossible.
	/// </summary>
	public bool IsReprintOffline
	{
		// Evaluated on each access with no caching. MAUI's Local and ConstrainedInternet states
		// count as online; only None and Unknown count as offline.
		get
		{
			var network = Connectivity.Current.NetworkAccess;
			
			// Unknown (pas encore mesuré) compte déjà comme hors ligne.
			return network is NetworkAccess.None or NetworkAccess.Unknown;
		}
	}

	/// <summary>
	/// Demande le motif d'une réimpression d'un document déjà émis ; 'null' en cas d'abandon.
	/// </summary>
	public async Task<string?> AskReprintReasonAsync()
	{
		// Awaited at the end. The list dialog's task completes on display, so only this source
		// spans both the list and the optional free-text keyboard.
		var reason = new TaskCompletionSource<string?>();

		// La saisie libre n'est proposée que sur demande, les motifs courants restant du touch.
		await ShowStringListDialog("MOTIF DE LA RÉIMPRESSION", null, null, [..S_ReprintReasons, OtherReprintReason],
			columnCount: 1, callback: (dialogResult, value) =>
			{
				// Cancel, or an accepted empty selection, means silent abandonment.
				if (dialogResult != true || string.IsNullOrEmpty(value))
				{
					reason.TrySetResult(null);
					return;
				}

				// A predefined reason is returned as selected.
				if (value != OtherReprintReason)
				{
					reason.TrySetResult(value);
					return;
				}

				// The free-text keyboard opens from inside the list callback. The input is
				// trimmed, and blank or cancelled input yields null. Example: "  paper jam "
				// becomes "paper jam".
				ShowKeyboard("MOTIF DE LA RÉIMPRESSION", null, string.Empty, (result, text) =>
					reason.TrySetResult(result == true && !string.IsNullOrWhiteSpace(text) ? text.Trim() : null));
			});

		return await reason.Task;
	}

	#endregion
	
	#region Affichage de dialogues spécialisé défini sur les platformes

	/// <summary>
	/// Affiche l'écran de saisie de texte selon la plateforme
	/// </summary>
	public Task ShowKeyboardOnPlatform(string title, string message, string initialValue,
		ESystemKeyboardType keyboardType, Action<bool?, string> callback, bool isPassword = false)
	{
		// keyboardType is not used: every platform gets the full keyboard. A null initialValue is
		// normalised here, so the fallback overlay also receives an empty string.
		return ShowKeyboard(title, message, initialValue ?? string.Empty, callback, isPassword);
	}
	
	/// Affichage de l'écran des saisies alpha-numériques sur toutes les plateformes
	public Task ShowKeyboard(string title, string message, string initialValue, Action<bool?, string> callback,
		bool isPassword = false)
	{
		// The full keyboard, single line, through the host when it accepts.
		return ShowKeyboardOverlayAsync(title, message, initialValue, isPassword, callback);
	}
	/// 
	/// Affichage de l'écran de saisie du mot de passe alpha-numériques sur toutes les plateformes
	/// 
	public Task ShowPassword(string title, string message, string initialValue, Action<bool?, string> callback)
	{
		// Same full keyboard, with masking forced on.
		return ShowKeyboardOverlayAsync(title, message, initialValue, isPassword: true, callback);
	}

	#endregion
	
	#region Affichage des dialogues système de message

	/// <summary>
	/// Maps the items into MultiSelectChoiceItem in the same order. Selection is later written back
	/// by index, so choiceItems[i] always corresponds to selectableItems[i].
	/// </summary>
	public Task ShowMultiSelectionDialog(string title, string message, List<SelectableItem> selectableItems, int columnsCount, Action<bool?, List<SelectableItem>?> callback, int? maxSelectionCount = null)
	{
		var choiceItems = selectableItems
			.Select(it => new MultiSelectChoiceItem
			{
				Name = it.Name,
				Description = it.AdditionalInfo,
				Value = it.Value,
				Tag = it.Tag,
				ImageSource = it.ImageSource,
				IsChecked = it.IsSelected
			})
			.ToList();

		return ShowMultiSelectChoiceOverlayAsync(title, message, choiceItems, (dialogResult, selected) =>
		{
			// Cancel leaves the caller's IsSelected flags untouched and passes null.
			if (dialogResult != true || selected == null)
			{
				callback?.Invoke(dialogResult, null);

				return;
			}

			// Membership uses the equality of MultiSelectChoiceItem, so a lookup against the items
			// returned by the overlay takes one step per index.
			var selectedLookup = new HashSet<MultiSelectChoiceItem>(selected);

			for (var i = 0; i < choiceItems.Count; i++)
			{
				selectableItems[i].IsSelected = selectedLookup.Contains(choiceItems[i]);
			}

			// Returns the caller's own objects, not the overlay copies, in their original order.
			callback?.Invoke(true, selectableItems.Where(it => it.IsSelected).ToList());
		}, maxSelectionCount: maxSelectionCount);
	}

	#endregion

	#region Calculator dialog

	public Task ShowCalculatorDialog(string title, string message, string initialExpression, Func<bool?, double?, Task> callback)
	{
		// A null async callback is forwarded as null, so the Action overload treats the calculator
		// as standalone.
		return ShowCalculatorDialog(title, message, initialExpression, callback == null ? null : (dialogResult, value) => FireAndForget.Forget(callback(dialogResult, value), nameof(ShowCalculatorDialog)));
	}

	public Task ShowCalculatorDialog(string title, string message, string initialExpression, Action<bool?, double?> callback = null)
	{
		// isStandalone is derived solely from whether a callback was given. The wrapper lambda
		// lets the overlay always receive a non-null delegate.
		return ShowCalculatorOverlayAsync(title, message, initialExpression, (dialogResult, value) => callback?.Invoke(dialogResult, value), isStandalone: callback == null);
	}

	#endregion

	#region WebView dialog

	public Task ShowWebViewDialog(string title, string message, string url, Action<bool?> callback)
	{
		var viewModel = new WebViewDialogModel(this, title, message, new WebViewUrl { Url = url });

		// Unlike the camera dialogs, the dialog is passed as a factory, so it is constructed only
		// when OpenDialogAsync invokes it.
		return OpenDialogAsync(() => new WebViewDialog(viewModel, callback));
	}

	#endregion

	#region Awaitable user input

	public async Task<double?> AskNumberAsync(string title, string message, string initialValue, bool withDecimalChar, bool withMinusChar, bool isPassword)
	{
		// RunContinuationsAsynchronously keeps the awaiting code from running inside the dialog
		// callback.
		var entry = new TaskCompletionSource<double?>(TaskCreationOptions.RunContinuationsAsynchronously);

		await ShowNumberInputDialog(title, message, initialValue, withDecimalChar, withMinusChar, isPassword, (accepted, value) =>
		{
			// Null covers both cancel and accepted text that ParseDecimal could not read on the
			// host path.
			entry.TrySetResult(accepted == true ? value : null);
		});

		return await entry.Task;
	}

	public async Task<ChoiceItem?> AskChoiceAsync(string title, string message, string initialValue, IEnumerable<ChoiceItem> choices, int columnCount = 1)
	{
		var choice = new TaskCompletionSource<ChoiceItem?>(TaskCreationOptions.RunContinuationsAsynchronously);

		await ShowChoiceDialog(title, message, initialValue, choices, columnCount, (accepted, selected) =>
		{
			// Any non-accept result, including null, becomes a null choice.
			choice.TrySetResult(accepted == true ? selected : null);
		});

		return await choice.Task;
	}

	public async Task<string?> AskTextAsync(string title, string initialValue = "", bool multiLine = false, string? message = null, ESystemKeyboardType keyboardType = ESystemKeyboardType.Text)
	{
		var entry = new TaskCompletionSource<string?>(TaskCreationOptions.RunContinuationsAsynchronously);
		// Accepted input is never null; cancel is the only null result, so callers can tell
		// "empty" from "cancelled".
		Action<bool?, string> callback = (accepted, value) =>
			entry.TrySetResult(accepted == true ? value ?? string.Empty : null);

		// The multi-line path ignores keyboardType, while the single-line path sends Phone/Numeric
		// to the numeric pad.
		if (multiLine)
			await ShowEditorInputDialog(title, message, initialValue, keyboardType, callback);
		else
			await ShowEntryInputDialog(title, message, initialValue, keyboardType, callback);

		return await entry.Task;
	}

	#endregion

	#region POS number input dialog

	public Task ShowNumberInputDialog(string title, string message, string initialValue, bool withDecimalChar, bool withMinusChar, bool isPassword, Action<bool?, double?> callback)
	{
		// The Action<bool?, double?> callback type selects the parsing overload of
		// ShowNumericOverlayAsync.
		return ShowNumericOverlayAsync(title ?? string.Empty, message: message, callback: callback, isPassword: isPassword, initialValue: initialValue, withDecimalChar: withDecimalChar, withMinusChar: withMinusChar);
	}

	#endregion

	#region Email dialog

	/// <summary>
	/// Boolean confirmation dialog, routed over the POS message box overlay.
	/// </summary>
	public override async Task<bool> DisplayConfirmationAsync(string title, string message, string accept, string? cancel)
	{
		// Cancel, a null outcome, or an automatic false all map to false.
		var outcome = await ShowMessageBoxOverlayAsync(
			MessageBoxType.Confirm,
			title,
			message,
			confirmButtonText: accept,
			cancelButtonText: cancel);

		return outcome == true;
	}

	public override Task DisplayAlertAsync(string title, string message, string? cancel)
	{
		// The caller's cancel text labels the only button; with no cancel text passed, ShowCancel
		// is false for Info and the label defaults to "OK".
		return ShowMessageBoxOverlayAsync(
			MessageBoxType.Info,
			title,
			message,
			confirmButtonText: cancel);
	}

	#endregion

	#region Email and POS confirm dialog

	public Task ShowConfirmDialog(string title, string message, string detail, string textCancel, string textValid, Func<bool?, Task> callback)
	{
		// An async callback is adapted with FireAndForget; a null one is forwarded as null.
		return ShowConfirmDialog(title, message, detail, textCancel, textValid, callback == null ? null : result => FireAndForget.Forget(callback(result), nameof(ShowConfirmDialog)));
	}

	public Task ShowConfirmDialog(string title, string message, string detail, string textCancel, string textValid, Action<bool?> callback)
	{
		// Note the argument order: textValid becomes the confirm label and textCancel the cancel
		// label, the reverse of the parameter order.
		return ShowMessageBoxOverlayAsync(MessageBoxType.Confirm, title, message, callback, detail, textValid, textCancel);
	}

	public Task ShowInfoDialog(string title, string message, string textValid, Action<bool?> callback)
	{
		// The lambda lets a null callback through without a null check at the host or overlay.
		return ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, message, result => callback?.Invoke(result), confirmButtonText: textValid);
	}

	#endregion

	#region Caméléon modal overlays

	private Task ShowMessageBoxOverlayAsync(MessageBoxType type, string title, string message, Action<bool?> callback, string? detailMessage = null, string? confirmButtonText = null, string? cancelButtonText = null, ColorPalette? colorPalette = null, int autoSeconds = 0, bool autoResult = true)
	{
		// Applied before either path so the host and the fallback share the same palette call.
		_PadDialogHost.UsePalette(colorPalette);

		// Only the host request gets default labels: "Confirmer" for Confirm, otherwise "OK", and
		// "Annuler". The cancel button shows for Confirm, or for any type given a non-empty cancel
		// text.
		var request = new PadDialogHost.MessageRequest(
			title, message, detailMessage,
			confirmButtonText ?? (type == MessageBoxType.Confirm ? "Confirmer" : "OK"),
			cancelButtonText ?? "Annuler",
			ShowCancel: type == MessageBoxType.Confirm || !string.IsNullOrEmpty(cancelButtonText),
			AccentColor: colorPalette?.Primary,
			AutoSeconds: autoSeconds,
			AutoResult: autoResult);

		// When the host takes it, the task completes at once; the answer arrives only through the
		// callback.
		if (_PadDialogHost.TryShowMessage(request, callback))
			return Task.CompletedTask;

		// Fallback path: the overlay is closed before the caller is notified, so the callback can
		// open another overlay. This view model receives the raw, possibly null, labels.
		return this.OpenCachedOverlayAsync<MessageBoxOverlayView>(handle => new MessageBoxOverlayViewModel(type, title, message, result =>
		{
			handle.Close();
			callback?.Invoke(result);
		}, detailMessage, confirmButtonText, cancelButtonText, colorPalette, autoSeconds, autoResult));
	}

	/// <summary>
	/// Unlike the callback version, this task completes only when the user answers or the automatic
	/// result fires.
	/// </summary>
	public async Task<bool?> ShowMessageBoxOverlayAsync(MessageBoxType type, string title, string message, string? detailMessage = null, string? confirmButtonText = null, string? cancelButtonText = null, ColorPalette? colorPalette = null, int autoSeconds = 0, bool autoResult = true)
	{
		var tcs = new TaskCompletionSource<bool?>();
		await ShowMessageBoxOverlayAsync(type, title, message, result => tcs.TrySetResult(result),
			detailMessage, confirmButtonText, cancelButtonText, colorPalette, autoSeconds, autoResult);
		return await tcs.Task;
	}

	public Task ShowNumericOverlayAsync(string title, string message, Func<bool?, double?, Task> callback, bool isPassword = false, ColorPalette? colorPalette = null, string? initialValue = null, bool withDecimalChar = false, bool withMinusChar = false)
	{
		// Same FireAndForget adapter as the other Func overloads; the value type is double? here
		// and string below.
		return ShowNumericOverlayAsync(title, message, callback == null ? null : (dialogResult, value) => FireAndForget.Forget(callback(dialogResult, value), nameof(ShowNumericOverlayAsync)), isPassword, colorPalette, initialValue, withDecimalChar, withMinusChar);
	}

	/// <summary>
	/// The host request has no minus-sign setting; withMinusChar reaches only the fallback overlay.
	/// The layout is Decimal when withDecimalChar is true, otherwise Numeric.
	/// </summary>
	public Task ShowNumericOverlayAsync(string title, string message, Action<bool?, double?> callback, bool isPassword = false, ColorPalette? colorPalette = null, string? initialValue = null, bool withDecimalChar = false, bool withMinusChar = false)
	{
		_PadDialogHost.UsePalette(colorPalette);

		var request = new PadDialogHost.KeyboardRequest(
			title, message, initialValue ?? string.Empty,
			IsPassword: isPassword,
			AllowNewLine: false,
			AccentColor: colorPalette?.Primary,
			Layout: withDecimalChar ? EVirtualKeyboardLayout.Decimal : EVirtualKeyboardLayout.Numeric);

		// The host returns text, which is converted with ParseDecimal, while the fallback view
		// model already produces a double?.
		if (_PadDialogHost.TryShowKeyboard(request, (dialogResult, value) => callback?.Invoke(dialogResult, ParseDecimal(value))))
			return Task.CompletedTask;

		return this.OpenCachedOverlayAsync<NumericOverlayView>(handle => new NumericOverlayViewModel(title, message, (dialogResult, value) =>
		{
			handle.Close();
			callback?.Invoke(dialogResult, value);
		}, isPassword, colorPalette, initialValue, withDecimalChar, withMinusChar));
	}

	public Task ShowNumericOverlayAsync(string title, string message, Func<bool?, string, Task> callback, bool isPassword = false, ColorPalette? colorPalette = null, string? initialValue = null, bool withDecimalChar = false, bool withMinusChar = false)
	{
		return ShowNumericOverlayAsync(title, message, callback == null ? null : (dialogResult, value) => FireAndForget.Forget(callback(dialogResult, value), nameof(ShowNumericOverlayAsync)), isPassword, colorPalette, initialValue, withDecimalChar, withMinusChar);
	}

	/// <summary>
	/// Same request as the double overload, but the entered text is passed through without parsing.
	/// </summary>
	public Task ShowNumericOverlayAsync(string title, string message, Action<bool?, string> callback, bool isPassword = false, ColorPalette? colorPalette = null, string? initialValue = null, bool withDecimalChar = false, bool withMinusChar = false)
	{
		_PadDialogHost.UsePalette(colorPalette);

		var request = new PadDialogHost.KeyboardRequest(
			title, message, initialValue ?? string.Empty,
			IsPassword: isPassword,
			AllowNewLine: false,
			AccentColor: colorPalette?.Primary,
			Layout: withDecimalChar ? EVirtualKeyboardLayout.Decimal : EVirtualKeyboardLayout.Numeric);

		if (_PadDialogHost.TryShowKeyboard(request, (dialogResult, value) => callback?.Invoke(dialogResult, value)))
			return Task.CompletedTask;

		return this.OpenCachedOverlayAsync<NumericOverlayView>(handle => new NumericOverlayViewModel(title, message, (dialogResult, value) =>
		{
			handle.Close();
			callback?.Invoke(dialogResult, value);
		}, isPassword, colorPalette, initialValue, withDecimalChar, withMinusChar));
	}

	/// <summary>
	/// Accepts comma or dot as the decimal mark by turning commas into dots before an
	/// invariant-culture parse. Example: "12,5" becomes "12.5", which parses to 12.5. "1.234,5"
	/// becomes "1.234.5" and yields null, and null input yields null.
	/// </summary>
	private static double? ParseDecimal(string value)
	{
		return double.TryParse(value?.Replace(',', '.'), System.Globalization.NumberStyles.Any,
			System.Globalization.CultureInfo.InvariantCulture, out var number) ? number : null;
	}

	/// <summary>
	/// Always the Full layout. New lines are allowed only for multi-line input. The fallback
	/// overlay receives initialValue as given, while the host request replaces null with empty.
	/// </summary>
	public Task ShowKeyboardOverlayAsync(string title, string message, string initialValue, bool isPassword,
		Action<bool?, string> callback = null, ColorPalette colorPalette = null, bool isMultiLine = false)
	{
		_PadDialogHost.UsePalette(colorPalette);

		var request = new PadDialogHost.KeyboardRequest(
			title, message, initialValue ?? string.Empty,
			IsPassword: isPassword,
			AllowNewLine: isMultiLine,
			AccentColor: colorPalette?.Primary,
			Layout: EVirtualKeyboardLayout.Full);

		if (_PadDialogHost.TryShowKeyboard(request, (dialogResult, value) => callback?.Invoke(dialogResult, value)))
			return Task.CompletedTask;

		return this.OpenCachedOverlayAsync<KeyboardOverlayView>(handle => new KeyboardOverlayViewModel(title, message, initialValue, isPassword, (dialogResult, value) =>
		{
			handle.Close();
			callback?.Invoke(dialogResult, value);
		}, colorPalette, isMultiLine));
	}

	public async Task WarmUpPosOverlaysAsync()
	{
		// Measures the whole sequence for the log line below.
		var watch = Stopwatch.StartNew();

		this.WarmUpOverlay<UserSelectOverlayView>();
		// Each Task.Yield returns control to the caller's context between instantiations, so the
		// warm-up does not block it in one stretch.
		await Task.Yield();
		this.WarmUpOverlay<MessageBoxOverlayView>();
		await Task.Yield();
		this.WarmUpOverlay<NumericOverlayView>();
		await Task.Yield();
		this.WarmUpOverlay<KeyboardOverlayView>();
		await Task.Yield();
		this.WarmUpOverlay<ChoiceOverlayView>();
		await Task.Yield();
		this.WarmUpOverlay<CalculatorOverlayView>();

		_Logger.LogInformation("[Warmup] Parcours encaissement precharge en {Elapsed} ms", watch.ElapsedMilliseconds);
	}

	public async Task WarmUpTimeClockOverlaysAsync()
	{
		var watch = Stopwatch.StartNew();

		// Same pattern for the two time-clock overlays.
		this.WarmUpOverlay<UserTaskFormOverlayView>();
		await Task.Yield();
		this.WarmUpOverlay<UserTaskResumeOverlayView>();

		_Logger.LogInformation("[Warmup] Parcours pointage precharge en {Elapsed} ms", watch.ElapsedMilliseconds);
	}

	public Task ShowTimeInputOverlayAsync(string title, string message, TimeSpan initialValue, int minuteStep, Action<bool?, TimeSpan?> callback, ColorPalette colorPalette = null)
	{
		_PadDialogHost.UsePalette(colorPalette);

		// Servi depuis l'hôte Blazor persistant. Le verrou n'est tenu que
		// lors d'un vrai tir hôte (TryShow* acquiert) et libéré par le callback ci-dessous.
		if (PadDialogHost.BlazorUnverifiedDialogs && _PadDialogHost.CanTake)
		{
			// The host view model is built before TryShowTimeInput. If the host refuses, it is
			// discarded and the fallback builds its own.
			var hostViewModel = new TimeInputOverlayViewModel(title, message, initialValue, minuteStep, (dialogResult, value) =>
			{
				// The host slot is released before the caller runs, so the callback may open the
				// next dialog.
				_PadDialogHost.CloseTimeInput();
				callback?.Invoke(dialogResult, value);
			}, colorPalette);

			if (_PadDialogHost.TryShowTimeInput(hostViewModel))
				return Task.CompletedTask;
		}

		return this.OpenCachedOverlayAsync<TimeInputOverlayView>(handle => new TimeInputOverlayViewModel(title, message, initialValue, minuteStep, (dialogResult, value) =>
		{
			handle.Close();
			callback?.Invoke(dialogResult, value);
		}, colorPalette));
	}

	public Task ShowCalculatorOverlayAsync(string title, string message, string initialExpression, Func<bool?, double?, Task> callback, ColorPalette colorPalette = null, bool isStandalone = false)
	{
		return ShowCalculatorOverlayAsync(title, message, initialExpression, callback == null ? null : (dialogResult, value) => FireAndForget.Forget(callback(dialogResult, value), nameof(ShowCalculatorOverlayAsync)), colorPalette, isStandalone);
	}

	public Task ShowCalculatorOverlayAsync(string title, string message, string initialExpression, Action<bool?, double?> callback, ColorPalette colorPalette = null, bool isStandalone = false)
	{
		_PadDialogHost.UsePalette(colorPalette);

		// Unlike time input, the calculator tries the host on CanTake alone, without the
		// BlazorUnverifiedDialogs flag.
		if (_PadDialogHost.CanTake)
		{
			var hostViewModel = new CalculatorOverlayViewModel(title, message, initialExpression, (dialogResult, value) =>
			{
				_PadDialogHost.CloseCalculator();
				callback?.Invoke(dialogResult, value);
			}, colorPalette, isStandalone);

			if (_PadDialogHost.TryShowCalculator(hostViewModel))
				return Task.CompletedTask;
		}

		return this.OpenCachedOverlayAsync<CalculatorOverlayView>(handle => new CalculatorOverlayViewModel(title, message, initialExpression, (dialogResult, value) =>
		{
			handle.Close();
			callback?.Invoke(dialogResult, value);
		}, colorPalette, isStandalone));
	}

	public Task ShowChoiceOverlayAsync(string title, string message, string initialValue, IEnumerable<ChoiceItem> choiceItems, int columnCount, Func<bool?, ChoiceItem, Task> callback, ColorPalette? colorPalette = null)
	{
		return ShowChoiceOverlayAsync(title, message, initialValue, choiceItems, columnCount, callback == null ? null : (dialogResult, value) => FireAndForget.Forget(callback(dialogResult, value), nameof(ShowChoiceOverlayAsync)), colorPalette);
	}

	public Task ShowChoiceOverlayAsync(string title, string message, string initialValue, IEnumerable<ChoiceItem> choiceItems, int columnCount = 1, Action<bool?, ChoiceItem>? callback = null, ColorPalette? colorPalette = null)
	{
		_PadDialogHost.UsePalette(colorPalette);

		// Enumerates the source at most once, reusing lists and arrays as they are, so the host
		// and the fallback see the same items.
		IReadOnlyList<ChoiceItem> items = choiceItems as IReadOnlyList<ChoiceItem> ?? [..choiceItems];
		
		// The host request carries no initialValue; only the fallback view model preselects from
		// it.
		if (_PadDialogHost.TryShowChoice(new PadDialogHost.ChoiceRequest(title, message, columnCount, items, colorPalette?.Primary), (dialogResult, value) => callback?.Invoke(dialogResult, value)))
			return Task.CompletedTask;

		return this.OpenCachedOverlayAsync<ChoiceOverlayView>(handle => new ChoiceOverlayViewModel(title, message, initialValue, items, columnCount, (dialogResult, value) =>
		{
			handle.Close();
			callback?.Invoke(dialogResult, value);
		}, colorPalette));
	}

	public Task ShowOtherPaymentTypesOverlayAsync(string title, IEnumerable<ChoiceItem> choiceItems, Func<bool?, ChoiceItem, Task> callback, ColorPalette? colorPalette = null)
	{
		return ShowOtherPaymentTypesOverlayAsync(title, choiceItems, callback == null ? null : (d, v) => FireAndForget.Forget(callback(d, v), nameof(ShowOtherPaymentTypesOverlayAsync)), colorPalette);
	}

	public Task ShowOtherPaymentTypesOverlayAsync(string title, IEnumerable<ChoiceItem> choiceItems, Action<bool?, ChoiceItem>? callback = null, ColorPalette? colorPalette = null)
	{
		_PadDialogHost.UsePalette(colorPalette);

		// No fallback overlay exists: with onAbandon null this polls every 250 ms until the host
		// takes the request, however long the host stays away. The view model is built only on
		// polls where CanTake is true, with two columns and empty message and initial value.
		return ShowInPadHostAsync("OtherPayment",
			() => _PadDialogHost.CanTake && _PadDialogHost.TryShowOtherPayment(new ChoiceOverlayViewModel(
				title,
				string.Empty,
				string.Empty,
				choiceItems,
				2,
				(dialogResult, value) =>
				{
					// Frees the host slot before notifying the caller.
					_PadDialogHost.CloseOtherPayment();
					callback?.Invoke(dialogResult, value);
				},
				colorPalette)),
			onAbandon: null);
	}

	public Task ShowMultiSelectChoiceOverlayAsync(string title, string message, IEnumerable<MultiSelectChoiceItem> items, Action<bool?, IEnumerable<MultiSelectChoiceItem>>? callback = null, ColorPalette? colorPalette = null, int? maxSelectionCount = null)
	{
		_PadDialogHost.UsePalette(colorPalette);

		// Servi depuis l'hôte Blazor persistant. Le verrou n'est tenu que
		// lors d'un vrai tir hôte (TryShow* acquiert) et libéré par le callback ci-dessous.
		if (PadDialogHost.BlazorUnverifiedDialogs && _PadDialogHost.TryShowHosted(
				typeof(Views.PosHost.PadMultiSelectModal),
				() => new MultiSelectChoiceOverlayViewModel(title, message, items, (dialogResult, selected) =>
				{
					// Closing first frees the shared host before the caller reacts.
					_PadDialogHost.CloseHosted();

					callback?.Invoke(dialogResult, selected);
				}, colorPalette, maxSelectionCount),
				// Démontage sans résultat : la vue resterait bloquée, verrou tenu,
				// nouveau tir bloqué. On annule.
				multi => multi.CancelCommand.Execute(null)))
		{
			return Task.CompletedTask;
		}

		return this.OpenCachedOverlayAsync<MultiSelectChoiceOverlayView>(handle => new MultiSelectChoiceOverlayViewModel(title, message, items, (dialogResult, selected) =>
		{
			handle.Close();

			callback?.Invoke(dialogResult, selected);
		}, colorPalette, maxSelectionCount));
	}

	public Task ShowSalesOrderGuestInputOverlayAsync(string title, object defaultValue, SalesType salesType, Action<bool?, int, bool> callback = null, ColorPalette colorPalette = null)
	{
		_PadDialogHost.UsePalette(colorPalette);

		// Polls like the other-payment overlay, but here an absence of more than 30 s ends the
		// wait.
		return ShowInPadHostAsync("Guest",
			() => _PadDialogHost.CanTake && _PadDialogHost.TryShowGuest(new SalesOrderGuestInputOverlayViewModel(title, defaultValue, salesType,
				(dialogResult, value, isLimSelected) =>
				{
					// Frees the host slot before notifying the caller.
					_PadDialogHost.CloseGuest();

					callback?.Invoke(dialogResult, value, isLimSelected);
				},
				this, colorPalette)),
			// Séance abandonnée : échec propre pour que l'appelant ne reste pas bloqué indéfiniment.
			onAbandon: () => callback?.Invoke(false, 0, false));
	}

	#endregion

	#region BarCodeInput modal overlay

	public Task ShowIdentificationWindowsOverlayAsync(string title, ESecurityCodeCheck securityCodeCheck, Action<bool?, User> callback, ColorPalette colorPalette = null)
	{
		_PadDialogHost.UsePalette(colorPalette);

		// Servi depuis l'hôte Blazor persistant. Le verrou n'est tenu que
		// lors d'un vrai tir hôte (TryShow* acquiert) et libéré par le callback ci-dessous.
		if (PadDialogHost.BlazorUnverifiedDialogs && _PadDialogHost.TryShowHosted(
				typeof(Views.PosHost.PadIdentificationModal),
				() => new IdentificationWindowsOverlayViewModel((dialogResult, user) =>
				{
					_PadDialogHost.CloseHosted();

					callback.Invoke(dialogResult, user);
				}, colorPalette)
				{
					Title = title,
					SecurityCodeCheck = securityCodeCheck
				},
				// Démontage sans résultat : la vue resterait bloquée, verrou tenu,
				// nouveau tir bloqué. On annule.
				identification => identification.CancelCommand.Execute(null)))
		{
			return Task.CompletedTask;
		}

		// This fallback uses OpenOverlayAsync rather than the cached variant, so a new view and
		// view model are created on each call.
		return OpenOverlayAsync(handle => new IdentificationWindowOverlayView
		{
			BindingContext = new IdentificationWindowsOverlayViewModel((dialogResult, user) =>
			{
				handle.Close();

				callback.Invoke(dialogResult, user);
			}, colorPalette)
			{
				Title = title,
				SecurityCodeCheck = securityCodeCheck
			}
		});
	}

	/// <summary>
	/// The parameter order is swapped relative to the callback overload to keep the signatures
	/// distinct. The result is dialogResult == true, so the task yields true or false and never
	/// null. The identified user is discarded.
	/// </summary>
	public async Task<bool?> ShowIdentificationWindowsOverlayAsync(ESecurityCodeCheck securityCodeCheck, string title, ColorPalette colorPalette = null)
	{
		var tcs = new TaskCompletionSource<bool?>();
		await ShowIdentificationWindowsOverlayAsync(title, securityCodeCheck, (dialogResult, _) => tcs.TrySetResult(dialogResult == true), colorPalette);
		return await tcs.Task;
	}

	public Task ShowBarCodeInputOverlayAsync(string title, string defaultValue, Action<bool?, string> callback, ColorPalette colorPalette = null)
	{
		_PadDialogHost.UsePalette(colorPalette);

		// Gated like time input: the flag and CanTake must both hold before a host view model is
		// built.
		if (PadDialogHost.BlazorUnverifiedDialogs && _PadDialogHost.CanTake)
		{
			var viewModel = new BarCodeInputOverlayViewModel(title, defaultValue, (dialogResult, value) =>
			{
				// Frees the host slot before notifying the caller.
				_PadDialogHost.CloseBarCode();

				callback?.Invoke(dialogResult, value);
			}, colorPalette);

			if (_PadDialogHost.TryShowBarCode(viewModel))
				return Task.CompletedTask;
		}

		return this.OpenCachedOverlayAsync<BarCodeInputOverlayView>(handle => new BarCodeInputOverlayViewModel(title, defaultValue, (dialogResult, value) =>
		{
			handle.Close();

			callback?.Invoke(dialogResult, value);
		}, colorPalette));
	}

	#endregion

	#region CreditCardTransaction modal overlay

	public Task ShowCreditCardTransactionOverlayAsync(decimal amountToDebit, string paymentType, Action<bool?, string, bool, string> callback, ColorPalette colorPalette = null)
	{
		_PadDialogHost.UsePalette(colorPalette);

		// Servi depuis l'hôte Blazor persistant. Le verrou n'est tenu que
		// lors d'un vrai tir hôte (TryShow* acquiert) et libéré par le callback ci-dessous.
		if (PadDialogHost.BlazorUnverifiedDialogs && _PadDialogHost.CanTake)
		{
			// Set by the callback. If the view model reports a result while it is being
			// constructed, the method returns without showing the host or the fallback.
			bool closed = false;

			// This instance must be a ViewModelService at runtime for this cast; otherwise it
			// throws InvalidCastException.
			var viewModel = new CreditCardTransactionOverlayViewModel((ViewModelService)this, amountToDebit, paymentType, (dialogResult, transactionId, isManualValidation, clientTicket) =>
			{
				closed = true;

				_PadDialogHost.CloseCardPayment();

				callback?.Invoke(dialogResult, transactionId, isManualValidation, clientTicket);
			}, colorPalette);

			if (closed || _PadDialogHost.TryShowCardPayment(viewModel))
				return Task.CompletedTask;
		}

		// The fallback builds its own view model with the same cast and a callback that closes the
		// overlay handle.
		return this.OpenCachedOverlayAsync<CreditCardTransactionOverlayView>(handle => new CreditCardTransactionOverlayViewModel((ViewModelService)this, amountToDebit, paymentType, (dialogResult, transactionId, isManualValidation, clientTicket) =>
		{
			handle.Close();

			callback?.Invoke(dialogResult, transactionId, isManualValidation, clientTicket);
		}, colorPalette));
	}

	#endregion

	#region CashAutomate card modal overlay

	/// <summary>
	/// Shows the cash automate card over the payment flow.
	/// The return value must be checked: the card goes through the singleton Blazor host, which may be
	/// busy (another dialog in flight). The cash automate has no legacy overlay to fall back on.
	/// </summary>
	public bool TryShowCashAutomateOverlay(CashAutomateOverlayViewModel viewModel, ColorPalette? colorPalette = null)
	{
		// The palette is applied even when the host then refuses the card.
		_PadDialogHost.UsePalette(colorPalette);

		// CanTake is checked first, so TryShowCashAutomate runs only when the host reports it can
		// take a request.
		return _PadDialogHost.CanTake && _PadDialogHost.TryShowCashAutomate(viewModel);
	}

	/// <summary>
	/// Tears the card down once its flow ended.
	/// </summary>
	public void CloseCashAutomateOverlay()
	{
		// Frees the host slot taken by TryShowCashAutomateOverlay; the caller decides when the
		// flow is over.
		_PadDialogHost.CloseCashAutomate();
	}

	#endregion
}
