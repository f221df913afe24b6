/*
 * Blazor input component that edits a text or numeric value and can replace the system keyboard
 * with an inline virtual keyboard driven by a JavaScript module. After the first render the module
 * is imported and initialized, reporting whether the native keyboard is used and whether the
 * virtual keyboard starts expanded. The toggle either flips that state through the module or opens
 * a dialog, and input or dialog text goes through SetValueAsync before ValueChanged is raised.
 * _Disposed is checked after each await so work begun before disposal stops, and DisposeAsync
 * detaches and releases the module.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;

namespace Brimera.Blazor.Core.Controls
{
	/// <summary>Saisie avec clavier inline : texte ou nombre.</summary>
	public partial class KeyboardInput : ComponentBase, IAsyncDisposable
	{
		private  readonly string _InputId = $"input-{Guid.NewGuid():N}";
		private  ElementReference _Root;
		private  IJSObjectReference? _Module;
		private  bool _Expanded;
		private  bool _DialogOpen;
		private  bool _Disposed;
		private  bool _Ready;
		private  bool _Switching;
		private  bool _UsesNativeKeyboard;
		private  string? _Error;

		[Inject] private ILogger<KeyboardInput> Logger { get; set; } = null!;
		[Inject] private IJSRuntime JS { get; set; } = null!;

		[Parameter] public string Value { get; set; } = string.Empty;
		[Parameter] public EventCallback<string> ValueChanged { get; set; }
		[Parameter] public string Label { get; set; } = "Saisie / Input";
		[Parameter] public string? Placeholder { get; set; }
		[Parameter] public bool Disabled { get; set; }
		[Parameter] public bool ShowToggle { get; set; } = true;
		[Parameter] public int MaxLength { get; set; }
		[Parameter] public bool AllowNewLine { get; set; }
		[Parameter] public bool IsPassword { get; set; }
		[Parameter] public EVirtualKeyboardLayout Layout { get; set; } = EVirtualKeyboardLayout.Azerty;
		[Parameter] public string? NativeInputMode { get; set; }
		[Parameter] public bool AutoFocus { get; set; }
		[Parameter] public EventCallback<VirtualKeyPress> OnKeyPressed { get; set; }
		[Parameter] public EventCallback<KeyboardEventArgs> OnKeyUp { get; set; }
		[Parameter] public EventCallback<bool> ExpandedChanged { get; set; }
		[Parameter] public string DialogConfirmText { get; set; } = "Valider / Confirm";
		[Parameter] public string DialogCancelText { get; set; } = "Annuler / Cancel";
		[Parameter] public bool ToggleOpensDialog { get; set; }
		[Parameter] public RenderFragment? ChildContent { get; set; }
		[Parameter] public string? Class { get; set; }
		[Parameter] public string? ExpandedClass { get; set; }
		[Parameter] public string? KeyboardClass { get; set; }

		private string KeyboardId => _InputId + "-keyboard";
		private bool SuppressNativeInput => _Expanded && _UsesNativeKeyboard;
		private int? InputMaxLength => MaxLength > 0 ? MaxLength : null;
		private string ToggleLabel => _Expanded ? "Replier le clavier / Hide keyboard" : "Afficher le clavier / Show keyboard";
		/// <summary>
		/// While expanded this yields "none"; otherwise NativeInputMode wins when set, else the
		/// layout decides, e.g. Decimal gives "decimal" and Azerty falls to "text".
		/// </summary>
		private string InputMode => _Expanded ? "none" : !string.IsNullOrEmpty(NativeInputMode) ? NativeInputMode : Layout switch
		{
			EVirtualKeyboardLayout.Numeric => "numeric",
			EVirtualKeyboardLayout.Decimal => "decimal",
			EVirtualKeyboardLayout.Search => "search",
			_ => "text",
		};

		/// <summary>
		/// Empty text passes, and Azerty and Search accept anything. Otherwise one leading sign is
		/// skipped and at least one ASCII digit is required. Numeric then allows digits only, while
		/// every other layout allows digits plus at most one comma or dot: "-1,5" passes for
		/// Decimal but fails for Numeric, and "+" alone fails.
		/// </summary>
		public static bool IsValidValue(EVirtualKeyboardLayout layout, string value)
		{
			if (value.Length == 0 || layout == EVirtualKeyboardLayout.Azerty || layout == EVirtualKeyboardLayout.Search)
				return true;
			int start = value[0] is '+' or '-' ? 1 : 0;
			string number = value[start..];
			if (!number.Any(char.IsAsciiDigit))
				return false;
			return layout == EVirtualKeyboardLayout.Numeric
				? number.All(char.IsAsciiDigit)
				: number.All(c => char.IsAsciiDigit(c) || c is ',' or '.')
					&& number.Count(c => c is ',' or '.') <= 1;
		}

		protected override async Task OnAfterRenderAsync(bool firstRender)
		{
			if (!firstRender) return;
			try
			{
				_Module = await JS.InvokeAsync<IJSObjectReference>("import", "./_content/Brimera.Blazor.Core/keyboardInput.js");
				// Disposal may happen while the import is awaited; DisposeAsync then found no
				// module, so it is released here instead.
				if (_Disposed)
				{
					await _Module.DisposeAsync();
					_Module = null;
					return;
				}
				_UsesNativeKeyboard = await _Module.InvokeAsync<bool>("usesNativeKeyboard");
				if (_Disposed) return;
				_Expanded = await _Module.InvokeAsync<bool>("initialize", _Root);
				if (_Disposed) return;
				// With no toggle shown the user could never expand the keyboard, so it is forced
				// open.
				if (!ShowToggle && !_Expanded)
				{
					await _Module.InvokeVoidAsync("setExpanded", _Root, true);
					_Expanded = true;
				}
				// ToggleAsync ignores clicks until this flag is set.
				_Ready = true;
				if (!_Disposed) await ExpandedChanged.InvokeAsync(_Expanded);
				if (AutoFocus && !_Expanded && !_Disposed) await _Module.InvokeVoidAsync("focusInput", _Root);
			}
			catch (JSException ex)
			{
				if (!_Disposed)
				{
					Logger.LogError(ex, "Initialisation du clavier virtuel impossible");
					_Error = "Clavier virtuel indisponible / Virtual keyboard unavailable";
				}
				// Clearing the module makes ToggleAsync and DisposeAsync treat the keyboard as
				// absent.
				if (_Module is not null)
				{
					await _Module.DisposeAsync();
					_Module = null;
				}
			}
			if (!_Disposed) StateHasChanged();
		}

		private async Task ToggleAsync()
		{
			if (Disabled)
				return;
			// Dialog mode needs no module, so it skips the readiness checks below.
			if (ToggleOpensDialog)
			{
				_DialogOpen = true;
				return;
			}
			// _Switching blocks a second toggle while the JS call is still pending.
			if (_Module is null || !_Ready || _Switching)
				return;
			_Switching = true;
			try
			{
				bool expanded = !_Expanded;
				await _Module.InvokeVoidAsync("setExpanded", _Root, expanded);
				// State changes only after the JS call succeeds, so a failure leaves _Expanded as
				// it was.
				_Expanded = expanded;
				_Error = null;
				await ExpandedChanged.InvokeAsync(_Expanded);
			}
			catch (JSException ex)
			{
				Logger.LogError(ex, "Changement de clavier impossible");
				_Error = "Repliez le clavier système, puis réessayez / Dismiss the system keyboard, then retry";
			}
			finally
			{
				_Switching = false;
			}
		}

		private async Task DialogSubmitAsync(string value)
		{
			_DialogOpen = false;
			await SetValueAsync(value);
		}

		private void DialogCancel() => _DialogOpen = false;

		private Task OnInputAsync(ChangeEventArgs args)
			=> SetValueAsync(args.Value?.ToString() ?? string.Empty);

		private Task SetValueAsync(string value)
		{
			// Truncation happens before trimming: with MaxLength 3, "12345" becomes "123".
			Value = MaxLength > 0 && value.Length > MaxLength ? value[..MaxLength] : value;
			if (Layout == EVirtualKeyboardLayout.Decimal)
				Value = TrimLeadingZeros(Value);
			return ValueChanged.InvokeAsync(Value);
		}

		/// <summary>
		/// Removes zeros after an optional sign while a digit follows: "-007.5" loses one zero at a
		/// time to "-7.5", "000" ends as "0", and "0.5" is kept because '.' is not a digit.
		/// </summary>
		private static string TrimLeadingZeros(string value)
		{
			int start = value.Length > 0 && value[0] is '+' or '-' ? 1 : 0;
			while (value.Length > start + 1 && value[start] == '0' && char.IsAsciiDigit(value[start + 1]))
				value = value.Remove(start, 1);
			return value;
		}

		/// <summary>
		/// _Disposed is set first so a pending OnAfterRenderAsync stops, and _Module is cleared
		/// before any await so a second call returns at once. A JSDisconnectedException means the
		/// circuit is gone and is ignored.
		/// </summary>
		public async ValueTask DisposeAsync()
		{
			_Disposed = true;
			IJSObjectReference? module = _Module;
			_Module = null;
			if (module is null)
				return;
			try
			{
				await module.InvokeVoidAsync("detach", _InputId);
				await module.DisposeAsync();
			}
			catch (JSDisconnectedException)
			{
			}
		}
	}
}
