/*
 * Edits one SalesLocationItem in a MudBlazor dialog, or creates one when IsNew is set.
 * OnInitialized copies the item's values into private fields, the hand-built render tree binds
 * each input to one of those fields, and CanSave compares the fields with the untouched Item to
 * enable saving. SaveAsync sends a serialized clone carrying the edited values to the Save
 * callback, while CopyAsync sends the original Item and a per-dialog Guid to the optional Copy
 * callback. In both cases a null result closes the dialog with an Ok result, and any other string
 * is shown in a snackbar while the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

[Authorize]
public class SalesLocationItemDialog : ComponentBase
{
	[Inject]
	IStringLocalizer<ReferentialsText> L { get; set; }
	[Inject]
	EstablishmentCurrency Currency { get; set; }

	[CascadingParameter] IMudDialogInstance MudDialog { get; set; }

	/// <summary>
	/// The original item: the dialog only reads it, so CanSave can always compare the edits against
	/// its values.
	/// </summary>
	[Parameter, EditorRequired] public SalesLocationItem Item { get; set; }
	[Parameter] public IReadOnlyList<SalesType> SalesTypes { get; set; } = Array.Empty<SalesType>();
	[Parameter] public IReadOnlyList<PreparationProfil> Profils { get; set; } = Array.Empty<PreparationProfil>();
	/// <summary>
	/// Returns null on success, or an error message to show while the dialog stays open.
	/// </summary>
	[Parameter, EditorRequired] public Func<SalesLocationItem, Task<string>> Save { get; set; }
	[Parameter] public bool IsNew { get; set; }
	/// <summary>
	/// Optional: the copy button is rendered only when this is set.
	/// </summary>
	[Parameter] public Func<SalesLocationItem, Guid, Task<string>> Copy { get; set; }
	[Inject] ISnackbar Snackbar { get; set; }

	/// <summary>
	/// Working copies of the item's values; the inputs write into these fields, never into Item.
	/// </summary>
	string _Name = string.Empty;
	Guid _SalesTypeId;
	int _Capacity;
	string _ProfilId = string.Empty;
	int _Top;
	int _Left;
	int _Width;
	int _Height;
	string _Group;
	string _Image;
	string _ForeColor = string.Empty;
	bool _Busy;
	/// <summary>
	/// Created once per dialog instance, so every Copy click from the same dialog passes the same
	/// Guid.
	/// </summary>
	readonly Guid _CopyId = Guid.NewGuid();

	protected override void OnInitialized()
	{
		// Null strings become empty so that the inputs and the comparisons in CanSave work on
		// non-null values.
		_Name = Item.Name ?? string.Empty;
		_SalesTypeId = Item.SalesTypeId;
		_Capacity = Item.Capacity;
		_Top = Item.Top;
		_Left = Item.Left;
		_Width = Item.Width;
		_Height = Item.Height;
		_Group = Item.Group;
		_ForeColor = Item.ForeColor ?? string.Empty;
		_Image = Item.ImageSource ?? string.Empty;
		_ProfilId = Item.ProfilId ?? string.Empty;
	}

	bool CanSave
	{
		get
		{
			// A Guid.Empty sales type blocks saving in both modes, and _Busy blocks it while a
			// callback is running.
			if (_Busy || _SalesTypeId == Guid.Empty) return false;
			// Création : nom facultatif.
			if (IsNew) return true;
			// Editing needs a non-blank name and at least one difference from Item. For example,
			// with Item.Name "T1" and input " T1 ", the trimmed name is equal, so Save stays
			// disabled unless another field differs.
			return !string.IsNullOrWhiteSpace(_Name)
				&& (_Name.Trim() != Item.Name
					|| _SalesTypeId != Item.SalesTypeId
					|| _Capacity != Item.Capacity
					|| (_Group ?? string.Empty).Trim() != (Item.Group ?? string.Empty)
					|| (_Image ?? string.Empty) != (Item.ImageSource ?? string.Empty)
					|| (_ForeColor ?? string.Empty) != (Item.ForeColor ?? string.Empty)
					|| _ProfilId != (Item.ProfilId ?? string.Empty)
					|| PlacementChanged);
		}
	}

	/// <summary>
	/// Always false for new items, whose placement inputs are not rendered.
	/// </summary>
	bool PlacementChanged => !IsNew && (_Top != Item.Top || _Left != Item.Left
		|| _Width != Item.Width || _Height != Item.Height);


	async Task CopyAsync()
	{
		// Setting _Busy disables the buttons until the callback completes; the finally block
		// clears it even if the callback throws.
		_Busy = true;
		try
		{
			// The same _CopyId is sent on every attempt, including a retry after an error.
			var error = await Copy(Item, _CopyId);
			if (error != null)
				Snackbar.Add(error, MudBlazor.Severity.Error);
			else
				MudDialog.Close(DialogResult.Ok(true));
		}
		finally
		{
			_Busy = false;
		}
	}

	async Task SaveAsync()
	{
		_Busy = true;
		try
		{
			// On envoie une copie : Item reste intact.
			var clone = ObjectHelper.DeserializeObject<SalesLocationItem>(
				ObjectHelper.SerializeObject(Item, indented: false), false);
			clone.Name = _Name.Trim();
			clone.SalesTypeId = _SalesTypeId;
			clone.Capacity = _Capacity;
			// A blank group is stored as an empty string; any other group is trimmed.
			clone.Group = string.IsNullOrWhiteSpace(_Group) ? string.Empty : _Group.Trim();
			clone.ImageSource = _Image;
			clone.ForeColor = _ForeColor ?? string.Empty;
			clone.ProfilId = _ProfilId;
			clone.Top = _Top;
			clone.Left = _Left;
			clone.Width = _Width;
			clone.Height = _Height;
			var error = await Save(clone);
			if (error != null)
				Snackbar.Add(error, MudBlazor.Severity.Error);
			else
				MudDialog.Close(DialogResult.Ok(true));
		}
		finally
		{
			_Busy = false;
		}
	}

	/// <summary>
	/// The markup is built by hand. Each sequence number is a fixed literal for its position, as
	/// Blazor's diffing expects, and the fragment lambdas are rebuilt on every render.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<MudBlazor.MudDialog>(0);
		builder.AddComponentParameter(1, "Class", "dlg-compact");
		builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
		{
			title.OpenComponent<MudText>(3);
			title.AddComponentParameter(4, "Typo", Typo.h6);
			title.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
				text.AddContent(6, IsNew ? L["NewTable"] : L["Table"] + " " + Item.Name)));
			title.CloseComponent();
		}));
		builder.AddAttribute(7, "DialogContent", (RenderFragment)BuildContent);
		builder.AddAttribute(118, "DialogActions", (RenderFragment)BuildActions);
		builder.CloseComponent();
	}

	void BuildContent(RenderTreeBuilder content)
	{
		content.OpenComponent<MudTextField<string>>(8);
		content.AddComponentParameter(9, "Label", (string)L["TableName"]);
		// The help text and the Required flag depend on IsNew, matching CanSave: a new item may be
		// saved without a name.
		content.AddComponentParameter(10, "HelperText", IsNew ? (string)L["NameAutoHelp"] : null);
		content.AddComponentParameter(11, "MaxLength", 15);
		content.AddComponentParameter(12, "Required", !IsNew);
		content.AddComponentParameter(13, "RequiredError", (string)L["RequiredField"]);
		content.AddComponentParameter(14, "Immediate", true);
		content.AddComponentParameter(15, "Variant", Variant.Outlined);
		content.AddComponentParameter(16, "Margin", Margin.Dense);
		content.AddComponentParameter(17, "Class", "mb-2");
		content.AddComponentParameter(18, "Value", _Name);
		// The callback receiver is this component, so each change re-renders it and CanSave is
		// re-evaluated.
		content.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Name = value));
		content.CloseComponent();

		content.OpenComponent<MudSelect<Guid>>(21);
		content.AddComponentParameter(22, "Label", (string)L["SalesType"]);
		content.AddComponentParameter(23, "Variant", Variant.Outlined);
		content.AddComponentParameter(24, "Margin", Margin.Dense);
		content.AddComponentParameter(25, "Class", "mb-2");
		content.AddComponentParameter(26, "Value", _SalesTypeId);
		content.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<Guid>(this, value => _SalesTypeId = value));
		// One option is rendered per sales type; with an empty list the select has no options and
		// _SalesTypeId keeps its initial value.
		content.AddAttribute(28, "ChildContent", (RenderFragment)(items =>
		{
			foreach (var type in SalesTypes)
			{
				items.OpenComponent<MudSelectItem<Guid>>(29);
				items.AddComponentParameter(30, "Value", type.SalesTypeId);
				items.AddAttribute(31, "ChildContent", (RenderFragment)(text => text.AddContent(32, type.Name)));
				items.CloseComponent();
			}
		}));
		content.CloseComponent();

		content.OpenComponent<BoNumericField<int>>(34);
		content.AddComponentParameter(35, "Label", (string)L["Capacity"]);
		content.AddComponentParameter(36, "Min", 0);
		content.AddComponentParameter(37, "Immediate", true);
		content.AddComponentParameter(38, "Variant", Variant.Outlined);
		content.AddComponentParameter(39, "Margin", Margin.Dense);
		content.AddComponentParameter(40, "Class", "mb-2");
		content.AddComponentParameter(41, "Value", _Capacity);
		content.AddComponentParameter(42, "ValueChanged", EventCallback.Factory.Create<int>(this, value => _Capacity = value));
		content.CloseComponent();

		// Without profiles the select is omitted and _ProfilId keeps the value copied from Item.
		if (Profils.Count > 0)
		{
			content.OpenComponent<MudSelect<string>>(43);
			content.AddComponentParameter(44, "Label", (string)L["PrintProfile"]);
			content.AddComponentParameter(45, "Variant", Variant.Outlined);
			content.AddComponentParameter(46, "Margin", Margin.Dense);
			content.AddComponentParameter(47, "Class", "mb-2");
			content.AddComponentParameter(48, "Value", _ProfilId);
			content.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _ProfilId = value));
			content.AddAttribute(50, "ChildContent", (RenderFragment)(items =>
			{
				foreach (var profil in Profils)
				{
					items.OpenComponent<MudSelectItem<string>>(51);
					items.AddComponentParameter(52, "Value", profil.Id);
					items.AddAttribute(53, "ChildContent", (RenderFragment)(text =>
						text.AddContent(54, string.IsNullOrEmpty(profil.Id) ? (string)L["Default"] : profil.FullDisplayName)));
					items.CloseComponent();
				}
			}));
			content.CloseComponent();
		}

		content.OpenComponent<MudTextField<string>>(55);
		content.AddComponentParameter(56, "Label", (string)L["Square"]);
		content.AddComponentParameter(57, "MaxLength", 100);
		content.AddComponentParameter(58, "Immediate", true);
		content.AddComponentParameter(59, "Variant", Variant.Outlined);
		content.AddComponentParameter(60, "Margin", Margin.Dense);
		content.AddComponentParameter(61, "Class", "mb-2");
		content.AddComponentParameter(62, "Value", _Group);
		content.AddComponentParameter(63, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Group = value));
		content.CloseComponent();

		content.OpenComponent<PlanImageSelect>(65);
		content.AddComponentParameter(66, "Value", _Image);
		content.AddComponentParameter(67, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Image = value));
		content.CloseComponent();

		content.OpenComponent<ColorSelect>(69);
		content.AddComponentParameter(70, "Label", (string)L["DecorationForeColor"]);
		content.AddComponentParameter(71, "Value", _ForeColor);
		content.AddComponentParameter(72, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _ForeColor = value));
		content.CloseComponent();

		// Placement inputs are shown only for existing items, which is why PlacementChanged
		// ignores new ones.
		if (!IsNew)
		{
			content.OpenComponent<MudText>(73);
			content.AddComponentParameter(74, "Typo", Typo.button);
			content.AddComponentParameter(75, "Class", "mt-2");
			content.AddAttribute(76, "ChildContent", (RenderFragment)(text => text.AddContent(77, (string)L["PlacementOnPlan"])));
			content.CloseComponent();

			content.OpenElement(79, "div");
			content.AddAttribute(80, "class", "d-flex gap-2");
			// Each call uses nine sequence numbers starting at its first argument (81–89, 91–99,
			// 101–109, 110–118), so the starting values must stay at least nine apart.
			AddPlacementField(content, 81, "Top", 0, 5000, _Top, value => _Top = value);
			AddPlacementField(content, 91, "Left", 0, 5000, _Left, value => _Left = value);
			// Width and Height pass no minimum, so only a Max is set on those inputs.
			AddPlacementField(content, 101, "Width", null, 1000, _Width, value => _Width = value);
			AddPlacementField(content, 110, "Height", null, 1000, _Height, value => _Height = value);
			content.CloseElement();
		}
	}

	/// <summary>
	/// Offsets are fixed per parameter, so skipping Min leaves sequence + 2 unused and the other
	/// parameters keep the same sequence numbers between renders.
	/// </summary>
	void AddPlacementField(RenderTreeBuilder content, int sequence, string labelKey, int? min, int max, int value, Action<int> setValue)
	{
		content.OpenComponent<BoNumericField<int>>(sequence);
		content.AddComponentParameter(sequence + 1, "Label", (string)L[labelKey]);
		if (min.HasValue)
			content.AddComponentParameter(sequence + 2, "Min", min.Value);
		content.AddComponentParameter(sequence + 3, "Max", max);
		content.AddComponentParameter(sequence + 4, "Immediate", true);
		content.AddComponentParameter(sequence + 5, "Variant", Variant.Outlined);
		content.AddComponentParameter(sequence + 6, "Margin", Margin.Dense);
		content.AddComponentParameter(sequence + 7, "Value", value);
		content.AddComponentParameter(sequence + 8, "ValueChanged", EventCallback.Factory.Create<int>(this, setValue));
		content.CloseComponent();
	}

	void BuildActions(RenderTreeBuilder actions)
	{
		// When present, the copy button is disabled together with the save button while _Busy is
		// set.
		if (Copy != null)
		{
			actions.OpenComponent<MudButton>(119);
			actions.AddComponentParameter(120, "StartIcon", Icons.Material.Filled.ContentCopy);
			actions.AddComponentParameter(121, "Class", "mr-auto");
			actions.AddComponentParameter(122, "Disabled", _Busy);
			actions.AddComponentParameter(123, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CopyAsync));
			actions.AddAttribute(124, "ChildContent", (RenderFragment)(text => text.AddContent(125, (string)L["CopyTable"])));
			actions.CloseComponent();
		}
		actions.OpenComponent<EditDialogActions>(126);
		// CanSave is read at each render, so it follows every input change and the busy state.
		actions.AddComponentParameter(127, "CanSave", CanSave);
		actions.AddComponentParameter(128, "Busy", _Busy);
		actions.AddComponentParameter(129, "OnSave", EventCallback.Factory.Create(this, SaveAsync));
		// Cancel closes the dialog without calling Save or Copy, leaving Item unchanged.
		actions.AddComponentParameter(130, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog.Cancel()));
		actions.AddComponentParameter(131, "SaveLabel", (string)L["Save"]);
		actions.AddComponentParameter(132, "CancelLabel", (string)L["Cancel"]);
		actions.CloseComponent();
	}
}
