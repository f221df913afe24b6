/*
 * Edits one PaymentType in a MudBlazor dialog, keeping every editable value in private fields so
 * the caller's Item is read but never changed. OnInitialized copies Item into those fields, and
 * the inputs write back to them. CanSave compares the fields with Item and allows saving only when
 * an editable value really differs. SaveAsync builds a serialized copy of Item, applies the
 * trimmed edits and passes the copy to the caller's Save delegate. A returned message is shown as
 * an error, while a null result closes the dialog with Ok(true). Fixed payment types get no type
 * or colour inputs.
 */
using System;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

// Edit dialog for a PaymentType. Type and colours are editable only for non-fixed payment types;
// the external reference is always editable, and the cash-drawer switch is hidden for the
// ESP_AUTO payment type.
[Authorize]
public partial class PaymentTypeDialog : ComponentBase {
	/// <summary>
	/// Supplied by the enclosing MudBlazor dialog. SaveAsync closes it with Ok(true) after a
	/// successful save, and the cancel action calls Cancel on it.
	/// </summary>
	[CascadingParameter] private IMudDialogInstance MudDialog { get; set; }
	[Inject] private ISnackbar Snackbar { get; set; }

	/// <summary>The payment type being edited.</summary>
	[Parameter, EditorRequired] public PaymentType Item { get; set; }
	/// <summary>Persists the edited copy and returns an error, or null on success.</summary>
	[Parameter, EditorRequired] public Func<PaymentType, Task<string>> Save { get; set; }
	[Inject] private Microsoft.Extensions.Localization.IStringLocalizer<ReferentialsText> L { get; set; }
	[Inject] private EstablishmentCurrency Currency { get; set; }

	/// <inheritdoc />
	protected override void OnInitialized() {
		// Null values on Item become empty strings so the Trim calls in CanSave and SaveAsync
		// start from non-null text. The ExternalRef and colour comparisons in CanSave also treat a
		// null original and an empty one as the same value.
		_Type = Item.Type ?? string.Empty;
		_BackColor = Item.BackColor ?? string.Empty;
		_ForeColor = Item.ForeColor ?? string.Empty;
		_ExternalRef = Item.ExternalRef ?? string.Empty;
		_OpenCashDrawer = Item.OpenCashDrawer;
	}

	/// <summary>
	/// Working copies bound two-way to the inputs. Edits live only here until SaveAsync copies them
	/// onto a new PaymentType.
	/// </summary>
	private string _Type = string.Empty;
	private string _BackColor = string.Empty;
	private string _ForeColor = string.Empty;
	private string _ExternalRef = string.Empty;
	private bool _OpenCashDrawer;
	/// <summary>
	/// True while SaveAsync awaits Save. It makes CanSave false during the call and is also passed
	/// to EditDialogActions as Busy.
	/// </summary>
	private bool _Busy;

	/// <summary>
	/// Three conditions must all hold: no save in progress, a non-blank type unless the row is
	/// fixed, and at least one editable value that differs from Item after trimming. For fixed rows
	/// only ExternalRef and the drawer switch count. Example: with Item.BackColor "#FF0000" and the
	/// field set to " #FF0000 ", both trim to the same text, so this is not a change and CanSave
	/// stays false if nothing else was edited.
	/// </summary>
	private bool CanSave =>
		!_Busy &&
		(Item.IsFixed || !string.IsNullOrWhiteSpace(_Type)) &&
		((_ExternalRef ?? string.Empty).Trim() != (Item.ExternalRef ?? string.Empty) ||
		 _OpenCashDrawer != Item.OpenCashDrawer ||
		 (!Item.IsFixed && (_Type.Trim() != Item.Type ||
		                    _BackColor.Trim() != (Item.BackColor ?? string.Empty) ||
		                    _ForeColor.Trim() != (Item.ForeColor ?? string.Empty))));

	/// <summary>
	/// Sets _Busy, and the finally block clears it on every exit. That covers an error message
	/// returned by Save and an exception thrown from it, so a later save can still be attempted.
	/// </summary>
	private async Task SaveAsync() {
		_Busy = true;
		try {
			// Copy the row so an unsaved dialog leaves the caller's instance untouched. Type and
			// colours stay unchanged for a fixed payment type.
			var result = ObjectHelper.DeserializeObject<PaymentType>( ObjectHelper.SerializeObject( Item, isFullObjectForced: false ), isFullObjectForced: false );
			// The trimmed values are what gets saved, matching the trimmed comparisons in CanSave.
			result.ExternalRef		= _ExternalRef.Trim();
			result.OpenCashDrawer	= _OpenCashDrawer;
			// For fixed rows the copy keeps Type, BackColor and ForeColor exactly as serialized
			// from Item, whatever the private fields hold.
			if ( ! Item.IsFixed ) {
				result.Type			= _Type.Trim();
				result.BackColor	= _BackColor.Trim();
				result.ForeColor	= _ForeColor.Trim();
			}

			// The delegate returns null on success. Any other string is shown as an error snackbar
			// and the method returns early, leaving the dialog open with the user's edits intact.
			var err = await Save( result );
			if ( err != null ) {
				Snackbar.Add( err, Severity.Error );
				return;
			}

			// Closing with Ok(true) is the success signal to the caller; the saved values
			// themselves were handed over through Save.
			MudDialog.Close( DialogResult.Ok<bool>( true ) );
		}
		finally {
			_Busy = false;
		}
	}

	/// <inheritdoc />
	protected override void BuildRenderTree( RenderTreeBuilder __builder ) {
#nullable disable
__builder.OpenComponent<MudBlazor.MudDialog>(0);
__builder.AddComponentParameter(1, "Class", "dlg-compact");
__builder.AddAttribute(2, "TitleContent", (Microsoft.AspNetCore.Components.RenderFragment) ((__builder2) => {
__builder2.OpenComponent<MudBlazor.MudText>(3);
__builder2.AddComponentParameter(4, "Typo", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.h6));
__builder2.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment) ((__builder3) => {
    __builder3.AddContent(6, Item.Label);
}
));
__builder2.CloseComponent();
}
));
__builder.AddAttribute(7, "DialogContent", (Microsoft.AspNetCore.Components.RenderFragment) ((__builder2) => {
    // Fixed payment types render no Type or colour inputs, matching SaveAsync, which ignores those
    // fields for them.
    if (!Item.IsFixed) {
    
    __builder2.OpenComponent<global::MudBlazor.MudTextField<string>>(8);
    __builder2.AddComponentParameter(9, "Label", (string)((global::Microsoft.Extensions.Localization.IStringLocalizer<global::Brimera.CarreWebComponents.BackOffice.Referentials.Resources.ReferentialsText>)this.L)["Label"]);
    // The type input accepts at most 10 characters and is marked required, with the localized
    // RequiredField text as its error.
    __builder2.AddComponentParameter(10, "MaxLength", 10);
    __builder2.AddComponentParameter(11, "Required", true);
    __builder2.AddComponentParameter(12, "RequiredError", ((string)((global::Microsoft.Extensions.Localization.IStringLocalizer<global::Brimera.CarreWebComponents.BackOffice.Referentials.Resources.ReferentialsText>)this.L)["RequiredField"]));
    __builder2.AddComponentParameter(13, "Clearable", true);
    __builder2.AddComponentParameter(14, "Variant", global::MudBlazor.Variant.Outlined);
    __builder2.AddComponentParameter(15, "Margin", global::MudBlazor.Margin.Dense);
    __builder2.AddComponentParameter(16, "Class", "mb-2");
    __builder2.AddComponentParameter(17, "Value", _Type);
    // Each value change from the input is written back into _Type. The re-render that follows
    // re-evaluates CanSave for the action bar.
    __builder2.AddComponentParameter(18, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _Type = __value, _Type)));
    __builder2.CloseComponent();
    __builder2.AddMarkupContent(19, "\r\n            ");
    __builder2.OpenElement(20, "div");
    __builder2.AddAttribute(21, "class", "d-flex gap-2 mb-2");
    __builder2.OpenComponent<global::MudBlazor.MudTextField<string>>(22);
    __builder2.AddComponentParameter(23, "Label", (string)((global::Microsoft.Extensions.Localization.IStringLocalizer<global::Brimera.CarreWebComponents.BackOffice.Referentials.Resources.ReferentialsText>)this.L)["BackColorShort"]);
    // The #RRGGBB placeholder is only a hint, since no validation is attached here. The text, up
    // to 15 characters, is saved trimmed but otherwise as entered.
    __builder2.AddComponentParameter(24, "Placeholder", "#RRGGBB");
    __builder2.AddComponentParameter(25, "MaxLength", 15);
    __builder2.AddComponentParameter(26, "Clearable", true);
    __builder2.AddComponentParameter(27, "Variant", global::MudBlazor.Variant.Outlined);
    __builder2.AddComponentParameter(28, "Margin", global::MudBlazor.Margin.Dense);
    __builder2.AddComponentParameter(29, "Value", _BackColor);
    __builder2.AddComponentParameter(30, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _BackColor = __value, _BackColor)));
    __builder2.CloseComponent();
    __builder2.AddMarkupContent(31, "\r\n                ");
    __builder2.OpenComponent<global::MudBlazor.MudTextField<string>>(32);
    __builder2.AddComponentParameter(33, "Label", (string)((global::Microsoft.Extensions.Localization.IStringLocalizer<global::Brimera.CarreWebComponents.BackOffice.Referentials.Resources.ReferentialsText>)this.L)["ForeColor"]);
    __builder2.AddComponentParameter(34, "Placeholder", "#RRGGBB");
    __builder2.AddComponentParameter(35, "MaxLength", 15);
    __builder2.AddComponentParameter(36, "Clearable", true);
    __builder2.AddComponentParameter(37, "Variant", global::MudBlazor.Variant.Outlined);
    __builder2.AddComponentParameter(38, "Margin", global::MudBlazor.Margin.Dense);
    __builder2.AddComponentParameter(39, "Value", _ForeColor);
    __builder2.AddComponentParameter(40, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _ForeColor = __value, _ForeColor)));
    __builder2.CloseComponent();
    __builder2.CloseElement();
    }
    __builder2.OpenComponent<global::MudBlazor.MudTextField<string>>(41);
    __builder2.AddComponentParameter(42, "Label", (string)((global::Microsoft.Extensions.Localization.IStringLocalizer<global::Brimera.CarreWebComponents.BackOffice.Referentials.Resources.ReferentialsText>)this.L)["ExternalRef"]);
    // The external reference input is shown for every payment type, fixed or not, and accepts up
    // to 100 characters.
    __builder2.AddComponentParameter(43, "MaxLength", 100);
    __builder2.AddComponentParameter(44, "Clearable", true);
    __builder2.AddComponentParameter(45, "Variant", global::MudBlazor.Variant.Outlined);
    __builder2.AddComponentParameter(46, "Margin", global::MudBlazor.Margin.Dense);
    __builder2.AddComponentParameter(47, "Class", "mb-2");
    __builder2.AddComponentParameter(48, "Value", _ExternalRef);
    __builder2.AddComponentParameter(49, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => _ExternalRef = __value, _ExternalRef)));
    __builder2.CloseComponent();
    // The cash-drawer switch is hidden for ESP_AUTO. _OpenCashDrawer then keeps the value copied
    // from Item, so a save writes back the original setting.
    if (Item.PaymentTypeId != PaymentType.ESP_AUTO_Id)
    {
    __builder2.OpenComponent<global::MudBlazor.MudSwitch<System.Boolean>>(50);
    __builder2.AddComponentParameter(51, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>((string)((global::Microsoft.Extensions.Localization.IStringLocalizer<global::Brimera.CarreWebComponents.BackOffice.Referentials.Resources.ReferentialsText>)this.L)["OpensDrawer"]));
    __builder2.AddComponentParameter(52, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Primary));
    __builder2.AddComponentParameter(53, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(_OpenCashDrawer));
    __builder2.AddComponentParameter(54, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Boolean>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, (global::System.Boolean __value) => _OpenCashDrawer = __value, _OpenCashDrawer))));
    __builder2.CloseComponent();
    }
}
));
__builder.AddAttribute(55, "DialogActions", (Microsoft.AspNetCore.Components.RenderFragment) ((__builder2) => {
__builder2.OpenComponent<Brimera.CarreWebComponents.BackOffice.Components.EditDialogActions>(56);
// CanSave and _Busy are read on each render, so the action bar reflects the latest edits and the
// current save state.
__builder2.AddComponentParameter(57, "CanSave", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(CanSave));
__builder2.AddComponentParameter(58, "Busy", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(_Busy));
__builder2.AddComponentParameter(59, "OnSave", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, SaveAsync)));
// Cancelling closes the dialog without calling Save. Because edits were held only in the private
// fields, Item keeps its original values.
__builder2.AddComponentParameter(60, "OnCancel", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => MudDialog.Cancel())));
__builder2.AddComponentParameter(61, "SaveLabel", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>((string)((global::Microsoft.Extensions.Localization.IStringLocalizer<global::Brimera.CarreWebComponents.BackOffice.Referentials.Resources.ReferentialsText>)this.L)["Save"]));
__builder2.AddComponentParameter(62, "CancelLabel", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>((string)((global::Microsoft.Extensions.Localization.IStringLocalizer<global::Brimera.CarreWebComponents.BackOffice.Referentials.Resources.ReferentialsText>)this.L)["Cancel"]));
__builder2.CloseComponent();
}
));
__builder.CloseComponent();
#nullable restore
    }

} // class PaymentTypeDialog
