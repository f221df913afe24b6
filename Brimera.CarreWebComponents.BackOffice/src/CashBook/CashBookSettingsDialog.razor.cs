/*
 * Edits cash-fund settings in a MudBlazor dialog. AskAsync opens it with the established settings
 * as Current, and OnInitialized copies four of their values into the private working copy
 * _Settings. Every control in the hand-built render tree reads and writes that copy, never
 * Current. Save closes the dialog with the copy as its result, Cancel cancels it, and AskAsync
 * returns either that copy or null. The blind-check warning depends on SelectUseCashFund, which
 * compares the chosen switch value with the established one in Current.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.CashBook.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.CashBook;

/// <summary>
/// The cash-fund settings dialog. It edits a working copy of the established values and
/// hands it back, so a cancelled dialog leaves nothing changed.
/// </summary>
[Authorize]
public class CashBookSettingsDialog : ComponentBase {

	/// <summary>
	/// Settings being edited. Set before the dialog opens, read back once it is validated.
	/// </summary>
	[Parameter, EditorRequired] public CashBookSettings Current { get; set; } = null!;

	/// <summary>
	/// Cascaded by the MudBlazor dialog host. Closing or cancelling through it completes the
	/// reference that AskAsync awaits.
	/// </summary>
	[CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

	[Inject] private IStringLocalizer<CashBookText> L { get; set; } = null!;
	[Inject] private EstablishmentCurrency Currency { get; set; } = null!;

	/// <summary>
	/// Replaced in OnInitialized, so this initial instance is never shown or returned.
	/// </summary>
	private CashBookSettings _Settings = new();
	/// <summary>
	/// Starts false, so the warning stays hidden on open. It is recomputed on every change of the
	/// cash-fund switch.
	/// </summary>
	private bool _AskBlindCheck;

	/// <summary>
	/// Only these four values are copied. SwitchToBlindCheck therefore starts at the default of a
	/// new CashBookSettings. IsSemiAutomaticControl is always read from Current, never from the
	/// copy.
	/// </summary>
	protected override void OnInitialized() {
		_Settings = new CashBookSettings {
			UseCashFund = Current.UseCashFund,
			ESPValue = Current.ESPValue,
			ResumePreviousFund = Current.ResumePreviousFund,
			AutoClosingWithdrawal = Current.AutoClosingWithdrawal
		};
	}

	/// <summary>
	/// Does enabling the cash fund need the blind-check question, i.e. the control currently
	/// works semi-automatically? Refers to the established value, so merely opening the
	/// screen never asks.
	/// </summary>
	public static bool AsksBlindCheck(CashBookSettings current, bool useCashFund) =>
		useCashFund && !current.UseCashFund && current.IsSemiAutomaticControl;

	/// <summary>
	/// Example: Current has UseCashFund false and IsSemiAutomaticControl true. Switching on gives
	/// true and shows the warning. Switching back off gives false and clears SwitchToBlindCheck, so
	/// a checkbox ticked while visible cannot leak into the saved result after it is hidden.
	/// </summary>
	private void SelectUseCashFund(bool value) {
		_Settings.UseCashFund = value;
		_AskBlindCheck = AsksBlindCheck(Current, value);
		if (!_AskBlindCheck) {
			_Settings.SwitchToBlindCheck = false;
		}
	}

	/// <summary>
	/// Hands back the working copy itself as the result data, which AskAsync reads.
	/// </summary>
	private void Save() => MudDialog.Close(DialogResult.Ok(_Settings));

	private void Cancel() => MudDialog.Cancel();

	/// <summary>
	/// Opens the dialog and returns the edited settings, or null when it was cancelled.
	/// </summary>
	public static async Task<CashBookSettings?> AskAsync(IDialogService dialogService, CashBookSettings current) {
		// Sets Current before OnInitialized runs, which OnInitialized relies on when it copies
		// from it.
		DialogParameters<CashBookSettingsDialog> parameters = new() {
			{ x => x.Current, current }
		};
		// Escape and backdrop clicks do not close the dialog, so it ends through the Save or
		// Cancel action.
		DialogOptions options = new() {
			MaxWidth = MaxWidth.Small,
			FullWidth = true,
			CloseOnEscapeKey = false,
			BackdropClick = false
		};
		// The title is left empty because the heading comes from TitleContent in BuildRenderTree.
		IDialogReference reference = await dialogService.ShowAsync<CashBookSettingsDialog>(string.Empty, parameters, options);
		DialogResult? result = await reference.Result;
		// Returns null for a missing or cancelled result. The as cast also yields null if the data
		// is not CashBookSettings.
		return result?.Canceled == false ? result.Data as CashBookSettings : null;
	}

	/// <summary>
	/// The markup is built by hand. Each sequence number is a fixed constant tied to its position
	/// in the code, so the renderer can match frames between renders.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		builder.OpenComponent<MudBlazor.MudDialog>(0);
		builder.AddComponentParameter(1, "Class", "dlg-compact");
		builder.AddAttribute(2, "TitleContent", (RenderFragment)(title => {
			title.OpenComponent<MudText>(3);
			title.AddComponentParameter(4, "Typo", Typo.h6);
			title.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, L["SettingsTitle"].Value)));
			title.CloseComponent();
		}));
		builder.AddAttribute(7, "DialogContent", (RenderFragment)(content => {
			content.OpenComponent<MudStack>(8);
			content.AddComponentParameter(9, "Spacing", 1);
			content.AddAttribute(10, "ChildContent", (RenderFragment)(stack => {
				stack.OpenComponent<MudSwitch<bool>>(11);
				// The switch shows the copy's value, but changes go through SelectUseCashFund
				// rather than a direct assignment, so the warning state is updated with them.
				stack.AddComponentParameter(12, "Value", _Settings.UseCashFund);
				stack.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<bool>(this, SelectUseCashFund));
				stack.AddComponentParameter(14, "Label", L["UseCashFund"].Value);
				stack.AddComponentParameter(15, "Color", Color.Primary);
				stack.CloseComponent();

				stack.OpenComponent<MudText>(17);
				stack.AddComponentParameter(18, "Typo", Typo.caption);
				stack.AddComponentParameter(19, "Class", "mud-text-secondary");
				stack.AddAttribute(20, "ChildContent", (RenderFragment)(text => text.AddContent(21, L["UseCashFundHelp"].Value)));
				stack.CloseComponent();

				// The warning and its checkbox exist in the tree only while the question applies.
				// Removing them does not reset the value, which is why SelectUseCashFund clears
				// it.
				if (_AskBlindCheck) {
					stack.OpenComponent<MudAlert>(22);
					stack.AddComponentParameter(23, "Severity", Severity.Warning);
					stack.AddComponentParameter(24, "Dense", true);
					stack.AddAttribute(25, "ChildContent", (RenderFragment)(alert => {
						alert.AddContent(26, L["SemiAutomaticControl"].Value);
						alert.OpenComponent<MudCheckBox<bool>>(28);
						alert.AddComponentParameter(29, "Label", L["SwitchToBlindCheck"].Value);
						alert.AddComponentParameter(30, "Dense", true);
						alert.AddComponentParameter(31, "Value", _Settings.SwitchToBlindCheck);
						alert.AddComponentParameter(32, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _Settings.SwitchToBlindCheck = value));
						alert.CloseComponent();
					}));
					stack.CloseComponent();
				}

				stack.OpenComponent<NumberField<decimal>>(33);
				stack.AddComponentParameter(34, "Value", _Settings.ESPValue);
				stack.AddComponentParameter(35, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => _Settings.ESPValue = value));
				stack.AddComponentParameter(36, "Label", L["DefaultFund"].Value);
				stack.AddComponentParameter(37, "HelperText", L["DefaultFundHelp"].Value);
				stack.AddComponentParameter(38, "Variant", Variant.Outlined);
				stack.AddComponentParameter(39, "Margin", Margin.Dense);
				stack.AddComponentParameter(40, "Immediate", true);
				stack.AddComponentParameter(41, "Min", (decimal?)0m);
				stack.AddComponentParameter(42, "Format", "0.##");
				// The invalid-amount text is formatted with one empty argument.
				stack.AddComponentParameter(43, "InvalidText", L["InvalidAmount", string.Empty].Value);
				stack.CloseComponent();

				stack.OpenComponent<MudSwitch<bool>>(45);
				stack.AddComponentParameter(46, "Label", L["ResumePreviousFund"].Value);
				stack.AddComponentParameter(47, "Color", Color.Primary);
				stack.AddComponentParameter(48, "Value", _Settings.ResumePreviousFund);
				stack.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _Settings.ResumePreviousFund = value));
				stack.CloseComponent();

				stack.OpenComponent<MudText>(51);
				stack.AddComponentParameter(52, "Typo", Typo.caption);
				stack.AddComponentParameter(53, "Class", "mud-text-secondary");
				stack.AddAttribute(54, "ChildContent", (RenderFragment)(text => text.AddContent(55, L["ResumePreviousFundHelp"].Value)));
				stack.CloseComponent();

				stack.OpenComponent<MudSwitch<bool>>(57);
				stack.AddComponentParameter(58, "Label", L["AutoClosingWithdrawal"].Value);
				stack.AddComponentParameter(59, "Color", Color.Primary);
				stack.AddComponentParameter(60, "Value", _Settings.AutoClosingWithdrawal);
				stack.AddComponentParameter(61, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _Settings.AutoClosingWithdrawal = value));
				stack.CloseComponent();

				stack.OpenComponent<MudText>(63);
				stack.AddComponentParameter(64, "Typo", Typo.caption);
				stack.AddComponentParameter(65, "Class", "mud-text-secondary");
				stack.AddAttribute(66, "ChildContent", (RenderFragment)(text => text.AddContent(67, L["AutoClosingWithdrawalHelp"].Value)));
				stack.CloseComponent();
			}));
			content.CloseComponent();
		}));
		builder.AddAttribute(68, "DialogActions", (RenderFragment)(actions => {
			actions.OpenComponent<EditDialogActions>(69);
			// Saving is never disabled here. Any amount check is left to the field's own Min,
			// Format and InvalidText settings.
			actions.AddComponentParameter(70, "CanSave", true);
			actions.AddComponentParameter(71, "OnSave", EventCallback.Factory.Create(this, Save));
			actions.AddComponentParameter(72, "OnCancel", EventCallback.Factory.Create(this, Cancel));
			actions.AddComponentParameter(73, "SaveLabel", L["Validate"].Value);
			actions.AddComponentParameter(74, "CancelLabel", L["Cancel"].Value);
			actions.CloseComponent();
		}));
		builder.CloseComponent();
	}
}
